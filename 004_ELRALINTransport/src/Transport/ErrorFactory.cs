/*
 * Builds the Error records that report ebMS processing problems, with one static method per error
 * code. Each method fills a fixed ErrorCode, Category, Severity, Description and ShortDescription,
 * and all but one also set Origin. Callers pass the id of the message in error and, for some
 * codes, a detail text. Exception types such as ValidationException and PayloadNotFoundException
 * call these methods from GetError and then often overwrite ErrorDetail with their own message.
 * Each call returns a new Error, so changing one result leaves others untouched, and the class
 * holds no state, so calls can come in any order.
 */
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// Origin groups the codes: "ebms" for EBMS:0001 to EBMS:0011, "security" for EBMS:0101 to
    /// EBMS:0103, and "reliability" for EBMS:0201 and EBMS:0202. Severity is "failure" everywhere
    /// except the two "warning" codes, EBMS:0002 and EBMS:0006.
    /// </summary>
    public static class ErrorFactory
    {
        /// <summary>
        /// EBMS:0001 is a Content failure for a value that could not be recognized. errorDetail is
        /// stored as given, so a null detail stays null.
        /// </summary>
        public static Error ValueNotRecognized(string refToMessage, string errorDetail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           ErrorDetail = errorDetail,
                           Category = "Content",
                           ErrorCode = "EBMS:0001",
                           Severity = "failure",
                           Description =
                               "Although the message document is well formed and schema valid, some element/attribute contains a value that could not be recognized and therefore could not be used by the MSH.",
                           ShortDescription = "ValueNotRecognised",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0002 is only a warning and takes no detail. Its ShortDescription
        /// "FeatureNotSupported" is also used by EBMS:0008 from FeatureNotSupportedFail, so only
        /// ErrorCode, Category or Severity tell the two apart.
        /// </summary>
        public static Error FeatureNotSupported(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Content",
                           ErrorCode = "EBMS:0002",
                           Severity = "warning",
                           Description =
                               "Although the message document is well formed and schema valid, some element/attribute value cannot be processed as expected because the related feature is not supported by the MSH.",
                           ShortDescription = "FeatureNotSupported",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0003 is a Content failure carrying errorDetail. Its Description separates it from
        /// EBMS:0001: the value was read but clashes with other values, with the processing mode or
        /// with the normative rules.
        /// </summary>
        public static Error ValueInconsistent(string refToMessage, string errorDetail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           ErrorDetail = errorDetail,
                           Category = "Content",
                           ErrorCode = "EBMS:0003",
                           Severity = "failure",
                           Description =
                               "Although the message document is well formed and schema valid, some element/attribute value is inconsistent either with the content of other element/attribute, or with the processing mode of the MSH, or with the normative requirements of the ebMS specification.",
                           ShortDescription = "ValueInconsistent",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0004 is the catch-all code with a generic Description, so errorDetail is the only
        /// place the actual cause is recorded.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NonConformance")]
        public static Error Other(string refToMessage, string errorDetail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Content",
                           ErrorCode = "EBMS:0004",
                           Severity = "failure",
                           Description = "There was an unspecified processing error on the remote MSH.",
                           ShortDescription = "Other",
                           ErrorDetail = errorDetail,
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0005 is a Communication failure without a detail parameter. Callers that want the
        /// transport error text in the result must set ErrorDetail on the returned object.
        /// </summary>
        public static Error ConnectionFailure(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Communication",
                           ErrorCode = "EBMS:0005",
                           Severity = "failure",
                           Description = "The MSH is experiencing temporary or permanent failure in trying to open a transport connection with a remote MSH.",
                           ShortDescription = "ConnectionFailure",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0006 is a warning, not a failure: it reports that a pull found nothing to deliver
        /// for the channel, which the Description treats as a momentary state.
        /// </summary>
        public static Error EmptyMessagePartitionChannel(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Content",
                           ErrorCode = "EBMS:0006",
                           Severity = "warning",
                           Description = "There is no message available for pulling from this MPC at this moment.",
                           ShortDescription = "EmptyMessagePartitionChannel",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// Forwards a null detail, so the result equals calling the two-argument form with null.
        /// </summary>
        public static Error MimeInconsistency(string refToMessage)
        {
            return MimeInconsistency(refToMessage, null);
        }
        /// <summary>
        /// EBMS:0007 is an Unpackaging failure for MIME structure problems. detail may be null and
        /// is stored unchanged.
        /// </summary>
        public static Error MimeInconsistency(string refToMessage, string detail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Unpackaging",
                           ErrorCode = "EBMS:0007",
                           Severity = "failure",
                           Description = "The use of MIME is not consistent with the required usage in this specification.",
                           ShortDescription = "MimeInconsistency",
                           ErrorDetail = detail,
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// Forwards a null detail to the two-argument overload below.
        /// </summary>
        public static Error FeatureNotSupportedFail(string refToMessage)
        {
            return FeatureNotSupportedFail(refToMessage, null);
        }

        /// <summary>
        /// EBMS:0008 is the failing counterpart of EBMS:0002. It has the Unpackaging category and
        /// Severity "failure", but the same ShortDescription "FeatureNotSupported".
        /// </summary>
        public static Error FeatureNotSupportedFail(string refToMessage, string detail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Unpackaging",
                           ErrorCode = "EBMS:0008",
                           Severity = "failure",
                           Description =
                               "Although the message document is well formed and schema valid, the presence or absence of some element/ attribute is not consistent with the capability of the MSH, with respect to supported features.",
                           ShortDescription = "FeatureNotSupported",
                           ErrorDetail = detail,
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// Unlike the other factories, this one takes the exception rather than a message id and
        /// never sets RefToMessageInError. ErrorDetail becomes the exception's Message, or null
        /// when no exception is given. InvalidHeaderException.GetError passes itself here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static Error InvalidHeader(InvalidHeaderException exception)
        {
            return new Error
                       {
                           Category = "Unpackaging",
                           ErrorCode = "EBMS:0009",
                           Severity = "failure",
                           Description =
                               "The ebMS header is either not well formed as an XML document, or does not conform to the ebMS packaging rules.",
                           ShortDescription = "InvalidHeader",
                           ErrorDetail = exception == null ? null : exception.Message,
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0010 is a Processing failure for headers that do not fit what the associated
        /// processing mode expects; it has no detail parameter.
        /// </summary>
        public static Error ProcessingModeMismatch(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0010",
                           Severity = "failure",
                           Description = "The ebMS header or another header (e.g. reliability, security) expected by the MSH is not compatible with the expected content, based on the associated P-Mode.",
                           ShortDescription = "ProcessingModeMismatch",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// EBMS:0011 is used by As4AttachmentException and PayloadNotFoundException, which both
        /// fill the unset ErrorDetail with their own message afterwards.
        /// </summary>
        public static Error ExternalPayloadError(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Content",
                           ErrorCode = "EBMS:0011",
                           Severity = "failure",
                           Description = "The MSH is unable to resolve an external payload reference (i.e. a Part that is not contained within the ebMS Message, as identified by a PartInfo/href URI).",
                           ShortDescription = "ExternalPayloadError",
                           Origin = "ebms"
                       };
        }

        /// <summary>
        /// Forwards a null detail. ValidationException uses this overload and then sets ErrorDetail
        /// itself.
        /// </summary>
        public static Error FailedAuthentication(string refToMessage)
        {
            return FailedAuthentication(refToMessage, null);
        }
        /// <summary>
        /// EBMS:0101 is the first of the three codes with Origin "security"; detail is stored as
        /// given.
        /// </summary>
        public static Error FailedAuthentication(string refToMessage, string detail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0101",
                           Severity = "failure",
                           Description = "The signature in the Security header intended for the \"ebms\" SOAP actor, could not be validated by the Security module.",
                           ShortDescription = "FailedAuthentication",
                           ErrorDetail = detail,
                           Origin = "security"
                       };
        }

        /// <summary>
        /// EBMS:0102 is a "security" Processing failure for encrypted data that could not be
        /// decrypted; it takes no detail.
        /// </summary>
        public static Error FailedDecryption(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0102",
                           Severity = "failure",
                           Description = "The encrypted data reference the Security header intended for the 'ebms' SOAP actor could not be decrypted by the Security Module.",
                           ShortDescription = "FailedDecryption",
                           Origin = "security"
                       };
        }

        /// <summary>
        /// Forwards a null detail. PolicyViolationException calls this form and then sets
        /// ErrorDetail to its own message.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NonConformance")]
        public static Error PolicyNoncompliance(string refToMessage)
        {
            return PolicyNoncompliance(refToMessage, null);
        }

        /// <summary>
        /// EBMS:0103 is a "security" Processing failure for unmet security policy; detail is stored
        /// as given.
        /// </summary>
        public static Error PolicyNoncompliance(string refToMessage, string detail)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0103",
                           Severity = "failure",
                           Description = "The processor determined that the message's security methods, parameters, scope or other security policy-level requirements or agreements were not satisfied.",
                           ShortDescription = "PolicyNoncompliance",
                           ErrorDetail = detail,
                           Origin = "security"
                       };
        }

        /// <summary>
        /// EBMS:0201 has Origin "reliability" and covers a reliability function or sequence state
        /// that is not usable.
        /// </summary>
        public static Error DysfunctionalReliability(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0201",
                           Severity = "failure",
                           Description = "Some reliability function as implemented by the Reliability module, is not operational, or the reliability state associated with this message sequence is not valid.",
                           ShortDescription = "DysfunctionalReliability",
                           Origin = "reliability"
                       };
        }

        /// <summary>
        /// EBMS:0202 has Origin "reliability" and covers a message whose delivery could not be
        /// confirmed even after resending.
        /// </summary>
        public static Error DeliveryFailure(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Processing",
                           ErrorCode = "EBMS:0202",
                           Severity = "failure",
                           Description = "Although the message was sent under Guaranteed delivery requirement, the Reliability module could not get assurance that the message was properly delivered, in spite of resending efforts.",
                           ShortDescription = "DeliveryFailure",
                           Origin = "reliability"
                       };
        }

        /// <summary>
        /// EBMS:0303 is a Communication failure that sets no Origin, so that property keeps
        /// whatever Error starts with. Its ShortDescription is "DecompressionFailure", not the
        /// method name.
        /// </summary>
        public static Error DecompressionFailed(string refToMessage)
        {
            return new Error
                       {
                           RefToMessageInError = refToMessage,
                           Category = "Communication",
                           ErrorCode = "EBMS:0303",
                           Severity = "failure",
                           Description = "An error occurred during the decompression.",
                           ShortDescription = "DecompressionFailure"
                       };
        }


    }
}
