/*
 * Inherits every certificate lookup from the default builder except issuer and serial, where the
 * serial number text is rewritten.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using ELRALIN.Transport.Utility;
namespace ELRALIN.Transport.Transport
{
    public class DecimalCertificateTokenBuilder : DefaultCertificateTokenBuilder
    {
        public override bool GetIssuerSerial(X509Certificate2 certificate, out string issuerName, out string serialNumber)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            issuerName = certificate.Issuer;
            // X509Certificate2 gives SerialNumber as hex text, so it is parsed with radix 16 and
            // ToString then writes the value out, replacing the hex form the base class returns.
            BigInteger bigInteger = new BigInteger(certificate.SerialNumber, 16);
            serialNumber = bigInteger.ToString();
            return true;
        }
    }
}
