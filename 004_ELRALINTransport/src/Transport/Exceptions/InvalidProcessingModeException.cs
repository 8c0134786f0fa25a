/*
 * As4Exception for a message whose service or other processing-mode value was not recognized. It
 * reports as a processing-mode-mismatch error for the message it refers to.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InvalidProcessingModeException : As4Exception
    {
        /// <summary>
        /// The error is built by ErrorFactory from the inherited RefToMessageInError.
        /// </summary>
        public override Messages.Error GetError()
        {
            return ErrorFactory.ProcessingModeMismatch(RefToMessageInError);
        }

        public InvalidProcessingModeException(string messageId, string service)
            : base(messageId, "The service value " + service + " was not recognized")
        {
        }

        /// <summary>
        /// The invariant culture keeps numbers in the message text the same whatever the thread's
        /// culture.
        /// </summary>
        public InvalidProcessingModeException(string messageId, string format, params object[] parameters)
            : base(messageId, String.Format(System.Globalization.CultureInfo.InvariantCulture, format, parameters))
        {
        }
    }
}
