/*
 * Wraps a password-protected certificate that must carry a private key, built by
 * CertificateFactory from bytes or from a file, and hands it to ELRALINAccessKey, which reads and
 * checks its identifiers. The properties forward to that key. Either constructor therefore also
 * throws whatever ELRALINAccessKey throws for missing or malformed identifiers.
 */
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ELRALIN.Framework.Exceptions;
using ELRALIN.Transport.Utility;

namespace ELRALIN.Framework.ApplicationProgramInterface
{
    public class ABCertificateInfo : ICertificateInfo
    {

        private ELRALINAccessKey access;
        public ReadOnlyCollection<string> AwardingBodyId
        {
            get { return access.AwardingBodyId; }
        }

        public ReadOnlyCollection<string> CentreNumbers
        {
            get { return access.CentreNumbers; }
        }

        public X509Certificate2 Certificate
        {
            get { return access.Certificate; }
        }

        public ABCertificateInfo(byte[] certData, string password)
        {
            X509Certificate2 c = CertificateFactory.ConstructFromBlob(certData, password);
            c.PrivateKey.ToString(); //causes an exception if the certificate does not have a private key (public-certificate)
            access = new ELRALINAccessKey(c);
        }

        public byte[] Export()
        {
            // Exports certificate and key as PFX protected by an empty password.
            return Certificate.Export(X509ContentType.Pfx, "");
        }


        public ABCertificateInfo(string fileName, string password)
        {
            try
            {
                X509Certificate2 c = CertificateFactory.ConstructFromFile(fileName, password);
                if (c.PrivateKey == null)
                {
                    throw new CryptographicException("No centre numbers specified for certificate");
                }
                access = new ELRALINAccessKey(c);
            }
            catch (CryptographicException e)
            {
                // Only this HResult becomes PasswordException; every other CryptographicException
                // is rethrown unchanged.
                if (e.GetHResult() == unchecked((int)0x80070056))
                {
                    throw new PasswordException();
                }
                throw;
            }
        }
    }
}
