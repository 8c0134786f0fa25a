/*
 * Implements Stream so that every write is accepted and dropped. Read returns 0 without touching
 * the buffer, so a reader sees end of stream at once; Flush and SetLength do nothing, while
 * Length, Position and Seek throw NotSupportedException, in line with CanSeek being false.
 */
using System;
using System.IO;

namespace ELRALIN.Transport.Utility
{
    /// <summary>
    /// A write-only stream that discards everything written to it.
    /// </summary>
    public class NullStream : Stream
    {
        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }
}
