using System.Security.Cryptography.X509Certificates;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// A source read part by part; GetNext returns null after the last part.
    /// </summary>
    public interface IProvider<T>
    {
        T GetNext();

        void Close();
    }

    public interface ICertificateTokenBuilder
    {
        bool GetIssuerSerial(X509Certificate2 certificate, out string issuerName, out string serialNumber);

        bool GetSubjectKeyIdentifier(X509Certificate2 certificate, out string subjectKeyIdentifier);

        bool GetBinarySecurityToken(X509Certificate2 certificate, out byte[] binarySecurityToken);
    }

    /// <summary>
    /// State of the light client; every state from 121 on is an error (see IsFatal).
    /// </summary>
    public enum As4State
    {
        Ready = 0,
        Connecting = 1,
        Uploading = 2,
        Waiting = 3,
        Downloading = 4,
        Complete = 5,

        SpecificError = 121,
        PolicyViolation,
        ConnectFail,
        CertificateError,
        ServerReturnedError,
        DnsError,
        BadResponse,
        ValidationError,
        GenericError,
        ReceivedError,
        NoPingReceipt,
        Other,
        ProxyDenied,
        SendFail,
        Timeout,
        PullFail,
        MimeError,
        ValueNotRecognised,
        FutureNotSupported,
        ValueInconsistency,
        FeatureNotSupportedAll,
        InvalidHeader,
        ProcessingModeMismatch,
        PayloadError,
        AuthenticationError,
        FailedDescription,
        DysfunctionalReliability,
        SslError,
        HttpStatusHandled,
        ExceptionOccured
    }

    public enum TransportState
    {
        Ready,
        Wait_For_Receipt,
        Complete
    }

    public static class Constants
    {
        /// <summary>
        /// Boundary given to the reader of a stored envelope; the reader takes the real one from
        /// the first line of the stored body.
        /// </summary>
        public const string MmHttpContentTypeEbms0 = "elralin-stored-envelope";
    }
}

namespace ELRALIN.Transport.Transport.Messages
{
    using System;

    public interface IHasMessageInfo
    {
        string MessageId { get; set; }

        string RefMessageId { get; set; }

        DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// Kind of signal. The number is stored as the signal response master id (1001 and 1002 are
    /// used for error envelopes and unrecognised signals), and orders the signals of a message.
    /// </summary>
    public enum SignalMessageType
    {
        PullRequest = 1,
        Receipt = 2,
        Error = 3
    }

    public enum AttachmentSignatureTransform
    {
        AttachmentContentSignatureTransform,
        AttachmentCompleteSignatureTransform
    }
}

namespace ELRALIN.Transport.Transport.LightClient
{
    using System.IO;
    using System.Xml;
    using ELRALIN.Transport.Transport.Messages;

    /// <summary>
    /// Receives every step of a light client exchange.
    /// </summary>
    public interface ILightClientUser
    {
        void SetStateDescription(string stateDescription);

        void SetLogErrorMessage(string errorMessage);

        void EnvelopSignalReceived(int signalResponseMasterId);

        void EnvelopReceived(XmlDocument envelop, bool isSignalMessage, bool isEdiMessage, bool isResultFile);

        void EnvelopGenerated(Stream envelop, string envelopGuid, string endPoint);

        void ErrorReceived(Error errorObject);

        void ErrorTransaction(string errorObject);

        void MessageReceived(UserMessage userMessage);

        bool ResetTransaction();

        void MessageSent(string response);

        void MessageSentError(string errorObject, string errorCode);
    }
}
