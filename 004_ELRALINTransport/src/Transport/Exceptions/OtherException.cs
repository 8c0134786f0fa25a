/*
 * Abstract exception base offering only message and message-plus-inner constructors, both
 * protected, so only subclasses can be created.
 */
using System;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    public abstract class OtherException : Exception
    {
        protected OtherException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected OtherException(string message)
            : base(message)
        {
        }
    }
}
