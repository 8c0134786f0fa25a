/*
 * Exception for unmet security policy that GetError turns into an EBMS:0103 PolicyNoncompliance
 * error, replacing the factory's null detail with this exception's message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class PolicyViolationException : As4Exception
    {
        public override Error GetError()
        {
            Error error = ErrorFactory.PolicyNoncompliance(RefToMessageInError);
            error.ErrorDetail = Message;
            return error;
        }

        public PolicyViolationException(string messageId, string errorMessage)
            : base(messageId, errorMessage)
        {
        }
    }

    /// <summary>
    /// Adds no behaviour, so a missing nonrepudiation record is reported exactly like any other
    /// policy violation, as EBMS:0103.
    /// </summary>
    [Serializable]
    public class MissingNonrepudiationException : PolicyViolationException
    {
        public MissingNonrepudiationException(string messageId, string errorMessage)
            : base(messageId, errorMessage)
        {
        }
    }
}
