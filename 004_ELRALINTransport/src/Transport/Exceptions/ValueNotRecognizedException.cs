/*
 * Reports an unrecognised value. The message is built from format and args with invariant culture,
 * and GetError hands that same text plus the referenced message id to
 * ErrorFactory.ValueNotRecognized.
 */
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using System;
using System.Globalization;
namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    public class ValueNotRecognizedException : As4Exception
    {
        public override Error GetError()
        {
            return ErrorFactory.ValueNotRecognized(this.RefToMessageInError, this.Message);
        }
        public ValueNotRecognizedException(string messageId, string format, params object[] args) :
            base(messageId, string.Format(CultureInfo.InvariantCulture, format, args))
        {
        }
    }
}
