using System;
using System.IO;
using ELRALIN.Transport.Transport;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Utility
{
    /// <summary>
    /// How messages are written and how faults in received ones are handled (see DefaultPolicy).
    /// </summary>
    public interface IPolicy
    {
        void CertificateNotSigned(string messageId);

        void SignatureVerificationFailed(string messageId, string xmlId);

        CertificateExtractor GetCertificateExtractor();

        X509TokenType CertificateSerializationMethod();

        string PackageVersion();

        string PackageName();

        bool AlwaysMultipart();

        bool SendJunkBeforeFirstPart();

        bool AssumeCompression();

        bool DecompressAttachments();

        bool IndentXml();

        bool SignSoapBody();

        void ZeroContentLengthEncountered();

        void SignatureMissing(Message header);

        void CertificateMissing(Message header);

        void UnsignedError(string messageId, Error exception);

        void MessagingNotSigned(string messageId);

        void DigestNotMatchedForFragment(string messageId, string xmlId, byte[] expected, byte[] actual);

        bool SignMimeHeaders();

        bool SignMessageTag();

        bool IncludeNonrepudiationInReceipt();

        bool SignErrors();

        ICertificateTokenBuilder GetCertificateTokenBuilder();
    }

    /// <summary>
    /// How the signing certificate is referred to from the signature.
    /// </summary>
    public enum X509TokenType
    {
        BinarySecurityToken,
        IssuerSerial,
        SubjectKeyIdentifier
    }

    /// <summary>
    /// Splits a stream at a separator: each call copies the next block to output.
    /// </summary>
    internal interface IMultiBlock
    {
        bool next(Stream output);
    }

    /// <summary>
    /// Whole number read from hexadecimal digits, written in decimal.
    /// </summary>
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger value;

        public BigInteger(string digits, int radix)
        {
            if (radix != 16)
                throw new ArgumentOutOfRangeException("radix", "Only base 16 is supported");
            value = System.Numerics.BigInteger.Parse("0" + digits, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
