using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ELRALIN.Transport.Utility
{
    /// <summary>
    /// Loads a certificate with its private key from PKCS#12 data.
    /// </summary>
    public static class CertificateFactory
    {
        /// <summary>
        /// HRESULT of a wrong PKCS#12 password (ERROR_INVALID_PASSWORD), which callers test for.
        /// </summary>
        private const int InvalidPassword = unchecked((int)0x80070056);

        public static X509Certificate2 ConstructFromBlob(byte[] data, string password)
        {
            try
            {
                return new X509Certificate2(data, password, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException e)
            {
                // Windows reports a wrong password with its own HRESULT; Mono does not, so a
                // PKCS#12 blob that does not open is reported the same way here.
                if (e.HResult != InvalidPassword && X509Certificate2.GetCertContentType(data) == X509ContentType.Pfx)
                    throw new CryptographicException(InvalidPassword);
                throw;
            }
        }

        public static X509Certificate2 ConstructFromFile(string fileName, string password)
        {
            return ConstructFromBlob(File.ReadAllBytes(fileName), password);
        }
    }
}
