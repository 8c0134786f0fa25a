/*
 * Signals that an attachment could not be decompressed. The content id goes only into the
 * exception text, while GetError builds the ebMS error from the referenced message id alone.
 */
using ELRALIN.Transport.Transport.Messages;
using System;
namespace ELRALIN.Transport.Transport.Exceptions
{
    [Serializable]
    public class DecompressionFailedException : As4Exception
    {
        public override Error GetError()
        {
            return ErrorFactory.DecompressionFailed(this.RefToMessageInError);
        }
        public DecompressionFailedException(string messageId, string contentId) :
            base(messageId, "The attachment with content id " + contentId + " failed decompression")
        {
        }
    }
}
