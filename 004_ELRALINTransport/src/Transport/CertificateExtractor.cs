/*
 * Finds the signing certificate named in a SOAP envelope's WS-Security header and reports the xml
 * id of the element that identifies it. GetCertificate walks header, security, signature and
 * KeyInfo in turn and throws CertificateNotFoundException at the first missing piece. It then
 * picks a profile in a fixed order: a BinarySecurityToken in the header first, then X509Data
 * issuer/serial, then a KeyIdentifier. Only the binary token is decoded here. The issuer/serial
 * and subject-key-identifier hooks throw unless a subclass overrides them.
 */
using System;
using ELRALIN.Transport.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// Thrown for every case where GetCertificate or its lookup hooks cannot produce a certificate;
    /// it carries only a message.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class CertificateNotFoundException : Exception
    {
        public CertificateNotFoundException(string message) : base(message)
        {
        }
    }

    public class CertificateExtractor
    {
        /// <summary>
        /// A single empty certificate, created once and returned by InvalidCertificate, so every
        /// caller gets the same instance.
        /// </summary>
        private static readonly X509Certificate2 _INVALID_CERT = new X509Certificate2();

        public static X509Certificate2 InvalidCertificate
        {
            get { return _INVALID_CERT; }
        }

	    /// <summary>
	    /// Hook for the IssuerSerial profile; the base version throws, so a subclass must override
	    /// it to resolve certificates by issuer name and serial.
	    /// </summary>
	    protected virtual X509Certificate2 FromIssuerSerial(string issuer, string serial)
        {
            throw new CertificateNotFoundException("Issuer Serial is not supported for certificate");
        }

        protected virtual X509Certificate2 FromSubjectKeyIdentifier(string ski)
        {
            throw new CertificateNotFoundException("Subject Key Identifier is not supported for certificate");
        }

        /// <summary>
        /// Encoding and value type are checked before decoding. Malformed base64 still makes
        /// Convert.FromBase64String throw FormatException, which is not turned into
        /// CertificateNotFoundException.
        /// </summary>
        protected virtual X509Certificate2 FromBinarySecurityToken(BinarySecurityTokenType securityToken)
        {
            if (securityToken == null)
            {
                throw new CertificateNotFoundException("Missing BinarySecurityToken tag for certificate");
            }
            if (!WssConstants.IsBase64EncType(securityToken.EncodingType))
            {
                throw new CertificateNotFoundException("Only base64 encoding types are supported for binary security tokens for certificate");
            }
            if (!WssConstants.IsX509ValueType(securityToken.ValueType))
            {
                throw new CertificateNotFoundException("Only the X509 token type is allowed as a binary security token for certificate");
            }
            return new X509Certificate2(Convert.FromBase64String(securityToken.Value), String.Empty);
        }

        public virtual void GetCertificate(Envelope soapEnvelope, out X509Certificate2 certificate, out string id)
        {
            if (soapEnvelope == null)
            {
                throw new ArgumentNullException("soapEnvelope");
            }
            if (soapEnvelope.Header == null)
            {
                throw new CertificateNotFoundException("No soap header provided for certificate");
            }
            if (soapEnvelope.Header.security == null)
            {
                throw new CertificateNotFoundException("No security tag on soap header for certificate");
            }
            SecurityHeaderType hdr = soapEnvelope.Header.security;
            if (hdr.signature == null)
            {
                throw new CertificateNotFoundException("No signature in security header for certificate");
            }
            if (hdr.signature.KeyInfo == null)
            {
                throw new CertificateNotFoundException("No key information in signature for certificate");
            }

            // The token is checked before the SecurityTokenReference, so a header with a token
            // succeeds even when KeyInfo has no reference.
            if (hdr.BinarySecurityToken != null)
            {
                var bst = hdr.BinarySecurityToken;

                // Id wins over id; if both are null, the reported id is null.
                id = bst.Id ?? bst.id;
                certificate = FromBinarySecurityToken(bst);
                return;
            }
            if (hdr.signature.KeyInfo.SecurityTokenReference == null)
            {
                throw new CertificateNotFoundException("No security token referenced in the signature for certificate");
            }
            SecurityTokenReference xmlSTR = hdr.signature.KeyInfo.SecurityTokenReference;
            // For both remaining profiles, the reported id comes from KeyInfo, not from the token
            // reference.
            id = hdr.signature.KeyInfo.Id ?? hdr.signature.KeyInfo.id;

            // X509Data takes precedence over KeyIdentifier when a reference carries both.
            if (xmlSTR.X509Data != null)
            {
                if (xmlSTR.X509Data.X509IssuerSerial == null)
                {
                    throw new CertificateNotFoundException("X509Data provided, but no IssuerSerial tag for certificate");
                }
                X509IssuerSerialType issSer = xmlSTR.X509Data.X509IssuerSerial;

                certificate = FromIssuerSerial(issSer.X509IssuerName, issSer.X509SerialNumber);
                return;
            }
            if (xmlSTR.KeyIdentifier != null)
            {
                // Both the value type and the encoding must match; the value is passed on still
                // base64-encoded.
                if (!WssConstants.IsX509SkiValueType(xmlSTR.KeyIdentifier.ValueType))
                {
                    throw new CertificateNotFoundException("Unsupported KeyIdentifier ValueType for certificate");
                }
                if (!WssConstants.IsBase64EncType(xmlSTR.KeyIdentifier.EncodingType))
                {
                    throw new CertificateNotFoundException("Only base64 encoding allowed in WS-Security headers for certificate");
                }
                certificate = FromSubjectKeyIdentifier(xmlSTR.KeyIdentifier.Value);
                return;
            }
            // Reached when the reference has neither X509Data nor a KeyIdentifier.
            throw new CertificateNotFoundException("No supported X509 profile found for certificate");
        }
    }
}
