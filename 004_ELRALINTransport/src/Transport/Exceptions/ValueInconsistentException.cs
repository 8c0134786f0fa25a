/*
 * Carries a value-inconsistency fault. Its text is formatted from format and args with invariant
 * culture, and GetError passes that same text and the referenced message id to ErrorFactory.
 */
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using System;
using System.Globalization;
namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    public class ValueInconsistentException : As4Exception
    {
        public override Error GetError()
        {
            return ErrorFactory.ValueInconsistent(this.RefToMessageInError, this.Message);
        }
        public ValueInconsistentException(string messageId, string format, params object[] args) :
            base(messageId, string.Format(CultureInfo.InvariantCulture, format, args))
        {
        }
    }
}
