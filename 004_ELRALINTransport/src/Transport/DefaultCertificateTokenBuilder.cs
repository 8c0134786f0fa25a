/*
 * Reads three kinds of certificate reference from an X509Certificate2: issuer with serial number,
 * the subject key identifier, and the raw certificate bytes. Each method throws
 * ArgumentNullException for a null certificate and hands its result through out parameters. Only
 * the subject key identifier lookup can return false. The methods are virtual, so a subclass can
 * change one form, such as the serial text, and keep the rest.
 */
using System;
using System.Security.Cryptography.X509Certificates;
namespace ELRALIN.Transport.Transport
{
    public class DefaultCertificateTokenBuilder : ICertificateTokenBuilder
    {
        public virtual bool GetIssuerSerial(X509Certificate2 certificate, out string issuerName, out string serialNumber)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            issuerName = certificate.Issuer;
            // Passed on exactly as X509Certificate2 gives it, a hexadecimal string.
            serialNumber = certificate.SerialNumber;
            return true;
        }
        public virtual bool GetSubjectKeyIdentifier(X509Certificate2 certificate, out string subjectKeyIdentifier)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            // The first subject key identifier extension found wins; a certificate without one
            // leaves the identifier null and returns false.
            foreach (X509Extension x509Extension in certificate.Extensions)
            {
                X509SubjectKeyIdentifierExtension x509SubjectKeyIdentifierExtension = x509Extension as X509SubjectKeyIdentifierExtension;
                if (x509SubjectKeyIdentifierExtension != null)
                {
                    subjectKeyIdentifier = x509SubjectKeyIdentifierExtension.SubjectKeyIdentifier;
                    return true;
                }
            }
            subjectKeyIdentifier = null;
            return false;
        }
        public virtual bool GetBinarySecurityToken(X509Certificate2 certificate, out byte[] binarySecurityToken)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            // RawData is the DER encoding of the whole certificate.
            binarySecurityToken = certificate.RawData;
            return true;
        }
    }
}
