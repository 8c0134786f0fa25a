using ELRALIN.Transport.Transport.Messages;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace ELRALIN.Transport.Transport.Exceptions
{
    /// <summary>
    /// Base for protocol faults that can be answered with an error signal tied to the offending
    /// message.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public abstract class As4Exception : Exception
    {
        /// <summary>
        /// Id of the incoming message the error refers to, so the reply can point back at it.
        /// </summary>
        public string RefToMessageInError { get; private set; }
        protected As4Exception(string refMessageInError, string message) : base(message)
        {
            this.RefToMessageInError = refMessageInError;
        }
        /// <summary>
        /// Adds the reference id to the serialized data so it survives crossing a serialization
        /// boundary.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            if (info != null)
            {
                info.AddValue("RefToMessageInError", RefToMessageInError);
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]//This cannot be a property as this is an abstract class and will require the implementation to be a property too.
        public abstract Error GetError();
    }
}
