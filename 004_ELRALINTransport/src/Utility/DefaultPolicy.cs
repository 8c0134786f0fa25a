/*
 * Default IPolicy: virtual answers and hooks that the transport consults for signing, compression
 * and validation. Query methods return fixed values: sign the messaging tag, MIME headers and
 * errors, don't sign the body, and identify the certificate by issuer/serial. Violation hooks
 * throw PolicyViolationException or ValidationException, so a subclass can relax a rule by
 * overriding a hook to return. The static constructor creates one shared instance and one shared
 * certificate token builder.
 */
using System;
using System.Linq;
using ELRALIN.Transport.Transport;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using System.Security.Cryptography.X509Certificates;

namespace ELRALIN.Transport.Utility
{
    public class DefaultPolicy : IPolicy
    {
        /// <summary>
        /// Set once by the static constructor; the private setter keeps outside code from replacing
        /// it.
        /// </summary>
        public static DefaultPolicy Instance
        {
            get;
            private set;
        }

        static DefaultPolicy()
        {
            Instance = new DefaultPolicy();
            // ctb is static, so every DefaultPolicy and subclass shares this builder unless it
            // overrides GetCertificateTokenBuilder.
            ctb = new DefaultCertificateTokenBuilder();
        }

        public virtual void CertificateNotSigned(string messageId)
        {
            throw new PolicyViolationException(messageId, "No entry in signedinfo for the certificate. Unable to verify message");
        }

        public virtual void SignatureVerificationFailed(string messageId, string xmlId)
        { 
            throw new ValidationException(messageId, xmlId);
        }

        /// <summary>
        /// Each policy object gets its own base CertificateExtractor, which resolves only
        /// BinarySecurityToken headers.
        /// </summary>
        private CertificateExtractor cr = new CertificateExtractor();
        public virtual CertificateExtractor GetCertificateExtractor()
        {
            return cr;
        }

        /// <summary>
        /// Makes SoapWriter put the issuer name and serial number into KeyInfo.
        /// </summary>
        public virtual X509TokenType CertificateSerializationMethod()
        {
            return X509TokenType.IssuerSerial;
        }

        public virtual string PackageVersion()
        {
            return "1.1";
        }

        public virtual string PackageName()
        {
            return "Weldetec AS4 Layer";
        }

        public virtual bool AlwaysMultipart()
        {
            return false;
        }

        public virtual bool SendJunkBeforeFirstPart()
        {
            return false;
        }

        /// <summary>
        /// If the partner did not send us a gzip contentencoding then we assume it's actually compressed anyways in AS2.  So it should
        /// be decompressable.
        /// </summary>
        public virtual bool AssumeCompression()
        {
            return true;
        }

        public virtual bool DecompressAttachments()
        {
            return true;
        }

        public virtual bool IndentXml()
        {
            return false;
        }

        public virtual bool SignSoapBody()
        {
            return false;
        }

        /// <summary>
        /// Empty by default, so a zero content length is accepted silently.
        /// </summary>
        public virtual void ZeroContentLengthEncountered()
        {
        }

        public virtual void SignatureMissing(ELRALIN.Transport.Transport.Messages.Message header)
        {
            if (header == null)
            {
                throw new ArgumentNullException("header");
            }
            throw new PolicyViolationException(header.GetMessageId(), "Signature value is required");
        }

        public virtual void CertificateMissing(ELRALIN.Transport.Transport.Messages.Message header)
        {
            if (header == null)
            {
                throw new ArgumentNullException("header");
            }
            // A message whose only signal is an Error goes to UnsignedError with its first error
            // and is allowed; every other message without a certificate throws.
            if (header.SignalList.Count == 1)
            {
                SignalMessage signal = header.SignalList.Single();
                if (signal.MessageType == SignalMessageType.Error)
                {
                    UnsignedError(signal.MessageId, signal.Errors.First());
                    return;
                }
            }
            throw new PolicyViolationException(header.GetMessageId(), "No Certificate found");
        }

        /// <summary>
        /// Empty by default, so unsigned errors are accepted; override to reject them.
        /// </summary>
        public virtual void UnsignedError(string messageId, ELRALIN.Transport.Transport.Messages.Error exception)
        {
        }

        public virtual void MessagingNotSigned(string messageId)
        {
            throw new PolicyViolationException(messageId, "No entry in signedinfo for the AS4 Header. Unable to verify message");
        }

        public virtual void DigestNotMatchedForFragment(string messageId, string xmlId, byte[] expected, byte[] actual)
        {
            throw new ValidationException(messageId, xmlId, expected, actual);
        }

        public virtual bool SignMimeHeaders()
        {
            return true;
        }

        public virtual bool SignMessageTag()
        {
            return true;
        }

        public virtual bool IncludeNonrepudiationInReceipt()
        {
            return true;
        }

        /// <summary>
        /// True here, so SoapWriter's unsigned-error shortcut is never taken with this policy.
        /// </summary>
        public virtual bool SignErrors()
        {
            return true;
        }

        static ICertificateTokenBuilder ctb;

        public virtual ICertificateTokenBuilder GetCertificateTokenBuilder()
        {
            return ctb;
        }
    }
}
