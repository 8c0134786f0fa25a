/*
 * Exception for attachment problems that reports itself as an EBMS:0011 external payload error,
 * with its formatted message as the error detail.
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
    public sealed class As4AttachmentException : As4Exception
    {
        public override Error GetError()
        {
            Error error = ErrorFactory.ExternalPayloadError(this.RefToMessageInError);
            error.ErrorDetail = this.Message;
            return error;
        }

        /// <summary>
        /// The message is formatted with the invariant culture. A format naming more placeholders
        /// than there are args throws FormatException.
        /// </summary>
        public As4AttachmentException(string messageId, string format, params object[] args)
            : base(messageId, string.Format(CultureInfo.InvariantCulture, format, args))
        {
        }
    }
}
