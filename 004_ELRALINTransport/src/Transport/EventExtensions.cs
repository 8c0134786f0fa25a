/*
 * Extension helpers linking ebMS-style error codes, the As4State enum and display text. Format
 * gives a fixed label for each state, ToState maps an Error's code onto a state, and IsReady and
 * IsFatal classify a state. ImprovedLightClient passes a processing exception's Error through
 * ToState to set its State, so this mapping decides which state a failed inbound message leaves
 * behind. Labels and state names do not always match, and two states share one label.
 */
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using System;
using System.Diagnostics.CodeAnalysis;
namespace ELRALIN.Transport.Transport
{
    public static class EventExtensions
    {
        /// <summary>
        /// The labels are plain display text: FutureNotSupported and FeatureNotSupportedAll both
        /// give "Feature Not Supported", so the text alone cannot tell those two states apart.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static string Format(this As4State that)
        {
            switch (that)
            {
                case As4State.Ready:
                    return "Ready";
                case As4State.Downloading:
                    return "Downloading..";
                case As4State.Uploading:
                    return "Uploading...";
                case As4State.Complete:
                    return "Complete";
                case As4State.Connecting:
                    return "Connecting";
                case As4State.SpecificError:
                    return "Error";
                case As4State.PolicyViolation:
                    return "Policy Violation";
                case As4State.ConnectFail:
                    return "Connection Error";
                case As4State.CertificateError:
                    return "Access Expired";
                case As4State.ServerReturnedError:
                    return "Server Error";
                case As4State.DnsError:
                    return "DNS Error";
                case As4State.BadResponse:
                    return "Invalid Response";
                case As4State.ValidationError:
                    return "Validation Error";
                case As4State.GenericError:
                    return "Connection Problem";
                case As4State.ReceivedError:
                    return "Data read Error";
                case As4State.NoPingReceipt:
                    return "No receipt for ping";
                case As4State.Other:
                    return "Processing Error";
                case As4State.ProxyDenied:
                    return "Proxy Error";
                case As4State.SendFail:
                    return "Sending Error";
                case As4State.Timeout:
                    return "Timed Out";
                case As4State.PullFail:
                    return "Pull Fail";
                case As4State.MimeError:
                    return "MIME Error";
                case As4State.Waiting:
                    return "Waiting";
                case As4State.ValueNotRecognised:
                    return "Value Unrecognised";
                case As4State.FutureNotSupported:
                    return "Feature Not Supported";
                case As4State.ValueInconsistency:
                    return "Value Inconsistent";
                case As4State.FeatureNotSupportedAll:
                    return "Feature Not Supported";
                case As4State.InvalidHeader:
                    return "Invalid Header";
                case As4State.ProcessingModeMismatch:
                    return "Unknown P-Mode";
                case As4State.PayloadError:
                    return "Payload Error";
                case As4State.AuthenticationError:
                    return "Authentication error";
                case As4State.FailedDescription:
                    return "Decryption Error";
                case As4State.DysfunctionalReliability:
                    return "Dysfunctional Reliability";
                case As4State.SslError:
                    return "SSL error";
                case As4State.HttpStatusHandled:
                    return "HTTP Error";
                case As4State.ExceptionOccured:
                    return "Exception Occurred";
                // A state without a case, including an undefined value cast from an integer,
                // prints as "Unknown state: " followed by its ToString, which for an undefined
                // value is its number.
                default:
                    return "Unknown state: " + that.ToString();
            }
        }
        /// <summary>
        /// Compares the code with exact, case-sensitive string matching. For example "EBMS:0010"
        /// gives ProcessingModeMismatch, while "ebms:0010", an unlisted code such as "EBMS:0012",
        /// or a null ErrorCode all fall to GenericError. A null Error itself throws
        /// ArgumentNullException.
        /// </summary>
        public static As4State ToState(this Error error)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }
            switch (error.ErrorCode)
            {
                case "EBMS:0001":
                    return As4State.ValueNotRecognised;
                case "EBMS:0002":
                    return As4State.FutureNotSupported;
                case "EBMS:0003":
                    return As4State.ValueInconsistency;
                case "EBMS:0004":
                    // EBMS:0004 maps to Other, which Format shows as "Processing Error".
                    return As4State.Other;
                case "EBMS:0005":
                    return As4State.ConnectFail;
                case "EBMS:0006":
                    return As4State.PullFail;
                case "EBMS:0007":
                    return As4State.MimeError;
                case "EBMS:0008":
                    return As4State.FeatureNotSupportedAll;
                case "EBMS:0009":
                    return As4State.InvalidHeader;
                case "EBMS:0010":
                    return As4State.ProcessingModeMismatch;
                case "EBMS:0011":
                    return As4State.PayloadError;
                case "EBMS:0101":
                    return As4State.AuthenticationError;
                case "EBMS:0102":
                    return As4State.FailedDescription;
                case "EBMS:0103":
                    return As4State.PolicyViolation;
                case "EBMS:0201":
                    return As4State.DysfunctionalReliability;
                case "EBMS:0202":
                    return As4State.SendFail;
                // GenericError formats as "Connection Problem", so any unlisted code is displayed
                // that way.
                default:
                    return As4State.GenericError;
            }
        }
        /// <summary>
        /// Only Ready and Complete count as ready. In-progress states such as Waiting or Uploading
        /// do not, and neither does any error state.
        /// </summary>
        public static bool IsReady(this As4State that)
        {
            return that == As4State.Complete || that == As4State.Ready;
        }
        /// <summary>
        /// Relies on the numeric order of the enum: every state from SpecificError on counts as
        /// fatal, so reordering or renumbering As4State changes this result.
        /// </summary>
        public static bool IsFatal(this As4State that)
        {
            return that >= As4State.SpecificError;
        }
    }
}
