/*
 * Raised when a payload's attachment is missing from a message. GetError reports it as an
 * EBMS:0011 external payload error whose detail is this exception's message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public sealed class PayloadNotFoundException : As4Exception
    {
        public override Error GetError()
        {
            Error error = ErrorFactory.ExternalPayloadError(this.RefToMessageInError);
            error.ErrorDetail = this.Message;
            return error;
        }

        /// <summary>
        /// Example: contentId "p1" gives the message "The attachment for payload p1 was not found
        /// in the message".
        /// </summary>
        public PayloadNotFoundException(string messageId, string contentId)
            : base(messageId, string.Format(CultureInfo.InvariantCulture, "The attachment for payload {0} was not found in the message", contentId))
        {
        }
    }
}
