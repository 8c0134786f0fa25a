using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ELRALIN.Transport.Xml;

namespace ELRALIN.Transport.Transport.Messages
{
    /// <summary>
    /// Error sent in response to system exceptions/errors
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
    public class Error
    {
        /// <summary>
        /// The description language is always written as "english".
        /// </summary>
        internal Xml.Error toError()
        {
            return new Xml.Error
                {
                    Description = new Description() {lang = "english", Value = Description},
                    errorCode = ErrorCode,
                    ErrorDetail = ErrorDetail,
                    refToMessageInError = RefToMessageInError,
                    category = Category,
                    origin = Origin,
                    severity = Severity,
                    shortDescription = ShortDescription
                };
        }


        /// <summary>
        /// Only the description text is kept; its language is dropped. A missing Description
        /// element leaves Description null.
        /// </summary>
        internal Error(Xml.Error err)
        {
            if (err.Description != null) Description = err.Description.Value;
            ErrorCode = err.errorCode;
            ErrorDetail = err.ErrorDetail;
            RefToMessageInError = err.refToMessageInError;
            Category = err.category;
            Origin = err.origin;
            Severity = err.severity;
            ShortDescription = err.shortDescription;
        }

        /// <summary>
        /// Construct an empty error
        /// </summary>
        public Error()
        {
        }

        /// <summary>
        /// Return a human readable description of the error.
        /// </summary>
        public override string ToString()
        {
            // Missing fields print as empty, and ErrorDetail wins over Description. For example
            // Severity "failure", ErrorCode "E1", Description "bad", ref "m1" gives "failure: E1
            // bad on m1".
            return string.Format(CultureInfo.InvariantCulture,
                "{0}: {1} {2} on {3}",
                Severity ?? "",
                ErrorCode ?? "",
                ErrorDetail ?? Description ?? "",
                RefToMessageInError ?? "");
        }

        /// <summary>
        /// Description of error
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// A longer description of the error.
        /// </summary>
        public string ErrorDetail { get; set; }

        /// <summary>
        ///  Can be used to assist in grouping errors of a similar kind
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Associate an error with a message. Usually the UserMessageID of the unprocessable message.
        /// </summary>
        public string RefToMessageInError { get; set; }

        /// <summary>
        /// Error code - corresponds to Description
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// The uri to the party that caused the error
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// Failure or warning. Usually failure
        /// </summary>
        public string Severity { get; set; }


        /// <summary>
        /// An identifier for the type of error
        /// </summary>
        public string ShortDescription { get; set; }
    }
}
