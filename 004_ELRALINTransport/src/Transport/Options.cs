using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// runtime options.
    /// </summary>
    public static class Options
    {
        /// <summary>
        /// installs the client ssl check, which accepts certificates that pass the platform's chain and name validation
        /// </summary>
        public static bool AllowInvalidSslCertificatesForClient
        {
            // The getter always reports false. Setting false throws. Setting true replaces the
            // process-wide ServicePointManager callback with one that accepts a certificate only
            // when SslPolicyErrors is None.
            get { return false; }
            set
            {
                if (!value)
                {
                    throw new InvalidOperationException("Can not re-enable SSL validation.");
                }
                ServicePointManager.ServerCertificateValidationCallback
                    = (x, y, z, w) => w == SslPolicyErrors.None;
            }
        }

        /// <summary>
        /// Whether or not to sign the mime headers.
        /// If you set this to false, messages will be signed most likely
        /// not meet the ebms spec. <c>True</c> is default.
        /// </summary>
        public static bool SignMimeHeaders
        {
            get { return _SignMimeHeaders; }
            set { _SignMimeHeaders = value; }
        }
        /// <summary>
        /// Defaults to true and is read by MimeBlock.complete_sig on the receiving side. Like every
        /// setting here it is a process-wide static without locking, so a change affects all
        /// messages in flight.
        /// </summary>
        static bool _SignMimeHeaders = true;

        public static bool SupportZeroContentLength
        {
            get { return _Support_Zero_Content_Length; }
            set { _Support_Zero_Content_Length = value; }
        }
        static bool _Support_Zero_Content_Length = true;

        /// <summary>
        /// Streams buffer size
        /// </summary>
        public static int BufferSize
        {
            get { return p_BUF_LEN; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                p_BUF_LEN = value;
            }
        }
        /// <summary>
        /// Size in bytes of read buffers, such as the single-part read in MimeReader. It must be at
        /// least 1.
        /// </summary>
        static int p_BUF_LEN = 4096;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mbs")]
        public static int MbsBlockSize
        {
            get { return p_MBS_Block_Size; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");

                p_MBS_Block_Size = value;
            }
        }
        static int p_MBS_Block_Size = 8192;

        public static int StreamWrapperTired
        {
            get { return p_StreamWrapperTired; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                p_StreamWrapperTired = value;
            }
        }

        /// <summary>
        /// Byte threshold at which a StreamWrapper moves from memory to a temporary file: 8 * 1024
        /// * 1024 = 8,388,608. Zero keeps every StreamWrapper in memory.
        /// </summary>
        static int p_StreamWrapperTired = 8 * 1024 * 1024;
        /// <summary>
        /// Copied into each new UserMessage's Properties when the message is constructed.
        /// </summary>
        static string _packageName = "Weldetec AS4 Layer";
        static string _packageVersion = "1.0";

        public static string PackageName
        {
            get { return _packageName; }
            set { _packageName = value; }
        }

        public static string PackageVersion
        {
            get { return _packageVersion; }
            set { _packageVersion = value; }
        }

        static bool _AlwaysMultipart = false;
        
        /// <summary>
        /// If this doesn't help, use Util.write.* to add boundary markers
        /// </summary>
        public static bool JunkBeforeFirstPart
        {
            get { return _JUNK_BEFORE_FIRST_PART; }
            set
            {
                _JUNK_BEFORE_FIRST_PART = value;
            }
        }
        static bool _JUNK_BEFORE_FIRST_PART = false;

        /// <summary>
        /// For testing use only.
        /// </summary>
        public static bool AlwaysMultipart
        {
            get { return _AlwaysMultipart; }
            set { _AlwaysMultipart = value; }
        }

        /// <summary>
        /// Produce indented XML
        /// </summary>
        public static bool IndentXml
        {
            get { return _IndentXml; }
            set
            {
                _IndentXml = value;
            }
        }

        /// <summary>
        /// should we use wsu:id for the message part id?
        /// </summary>
        public static bool UseWsuIdForMessagingReference { get; set; }
        /// <summary>
        /// should we use Id for the message part id?
        /// </summary>
        public static bool UseXmlIdForMessagingReference { get; set; }

        static bool _IndentXml = false;

        static bool _requireAngleBracketsInContentId = false;

        public static bool RequireAngleBracketsInContentId
        {
            get { return _requireAngleBracketsInContentId; }
            set { _requireAngleBracketsInContentId = value; }
        }

        static bool _Client_Validate_Service_Value = true;
        /// <summary>
        /// Pass onto the server client patched service name.
        /// </summary>
        public static bool ClientValidateServiceValue
        {
            get { return _Client_Validate_Service_Value; }
            set { _Client_Validate_Service_Value = value; }
        }

        /// <summary>
        /// Unlike the buffer sizes, neither this nor HttpTimeout is range-checked.
        /// </summary>
        static int _MaxRedirectAttempts = 10;
        /// <summary>
        /// Whether to begin listening in a ready state.
        /// </summary>
        public static bool StartLightClientInReadyState { get; set; }

        /// <summary>
        /// to attempt to allow POST on HTTP redirect.
        /// </summary>
        public static int MaxRedirectAttempts
        {
            get { return _MaxRedirectAttempts; }
            set { _MaxRedirectAttempts = value; }
        }

        static int _httpTimeout = 100000;
        /// <summary>
        /// Http Request 'timeout'
        /// </summary>
        public static int HttpTimeout
        {
            get { return _httpTimeout; }
            set { _httpTimeout = value; }
        }
    }
}
