/*
 * Exception for a malformed or nonconforming ebMS header, which GetError turns into an EBMS:0009
 * error with the message as detail.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public sealed class InvalidHeaderException : As4Exception
    {
        /// <summary>
        /// ErrorFactory.InvalidHeader copies no message id, so an id given to the two-argument
        /// constructor does not appear in the returned Error.
        /// </summary>
        public override Error GetError()
        {
            return ErrorFactory.InvalidHeader(this);
        }

        public InvalidHeaderException(string message)
            : base(null, message)
        {
        }

        public InvalidHeaderException(string messageId, string message)
            : base(messageId, message)
        {
        }

        /// <summary>
        /// The default message repeats the EBMS:0009 Description text.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ebMS")]
        public InvalidHeaderException()
            : this("The ebMS header is either not well formed as an XML document, or does not conform to the ebMS packaging rules.")
        {
        }
    }
}
