/*
 * A seekable stream that forwards every operation to an inner stream. The inner stream starts as a
 * MemoryStream. After any write that leaves it longer than Options.StreamWrapperTired bytes, its
 * contents move to a temporary FileStream opened with DeleteOnClose under the configured shared
 * temp folder. From then on all reads, writes and seeks use the file. Disposal truncates, closes
 * and deletes that file. MessageWriter and MimeReader use it as scratch space for envelopes and
 * MIME parts.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Transport.Utility;
using ELRALIN.Logging;
using ELRALIN.Transport.Transport.Exceptions;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// A stream used as a wrapper around another stream. 
    /// This can be disposed in its entirety to make attachment lifetime
    /// more manageable...   
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public sealed class StreamWrapper : Stream
    {
        Stream innerStream = StreamFactory.createInitial();

        /// <summary>
        /// Null while the data is in memory. It is set once the data moves to a file, which stops
        /// the size check on every later write.
        /// </summary>
        private string filename;

        public override long Position
        {
            get
            {
                return innerStream.Position;
            }
            set
            {
                innerStream.Position = value;
            }
        }

        public override long Length
        {
            get { return innerStream.Length; }
        }

        public override bool CanWrite
        {
            get { return innerStream.CanWrite; }
        }

        /// <summary>
        /// copy from this to output
        /// </summary>
        /// <param name="output"></param>
        internal void WriteTo(Stream output)
        {
            innerStream.CopyTo(output);
        }

        public override void Flush()
        {
            innerStream.Flush();
        }

        // XXX - Not thread safe ;) XXX..
        /// <summary>
        /// update the inner stream if we need to create a temp file..
        /// </summary>
        void replaceInnerStreamIfNeeded()
        {
            innerStream = StreamFactory.replaceIfNeeded(innerStream, ref filename);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            innerStream.Write(buffer, offset, count);
            // The size is checked after the bytes are written, so one large write can push well
            // past the limit before the switch.
            if (filename == null) replaceInnerStreamIfNeeded();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return innerStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return innerStream.Seek(offset, origin);
        } 
        
        public override void SetLength(long value)
        {
            innerStream.SetLength(value);
        }

        public override bool CanSeek
        {
            // Always true, since both possible inner streams, memory and file, can seek.
            get { return true; }
        }

        private static class StreamFactory
        {
            /// <summary>
            /// Creates a new inital MemoryStream
            /// </summary>
            /// <returns></returns>
            public static Stream createInitial()
            {
                return new MemoryStream();
            }
            
            /// <summary>
            /// Replaces with a filesystem-stream if neccesary...
            /// </summary>
            /// <param name="s"></param>
            /// <param name="filename"></param>
            /// <returns></returns>
            public static Stream replaceIfNeeded(Stream s, ref string filename)
            {
                // A limit of 0 turns spilling off completely.
                if (Options.StreamWrapperTired == 0) return s;

                MemoryStream m = s as MemoryStream;
                // Strictly greater: with the default of 8,388,608 bytes, a length of exactly
                // 8,388,608 stays in memory and 8,388,609 moves to a file.
                if (m != null && m.Length > Options.StreamWrapperTired)
                {
                    FileStream fs = null;

                    try
                    {
                        string tmp_path = Path.Combine(ELRALIN.Configuration.CommonSetting.Default.SharedPathEDI, ELRALIN.Configuration.CommonSetting.Default.TempFolder);
                        Directory.CreateDirectory(tmp_path);
                        string fname = Path.Combine(tmp_path, Path.GetRandomFileName());
                        fs = File.Create(fname, 4096, FileOptions.DeleteOnClose);
                        // WriteTo copies the whole memory buffer, so after the switch the position
                        // is at the end of the data, wherever it was before.
                        m.WriteTo(fs);
                        s = fs;
                        m.Dispose();

                        filename = fname;
                        // Cleared so the catch block does not dispose the file that is now the
                        // live inner stream.
                        fs = null;
                    }
                    catch
                    {
                        if(fs != null)
                        {
                            fs.Dispose();
                        }
                        // On failure innerStream is not replaced, so the data stays in the
                        // MemoryStream and Write passes the exception on.
                        throw;
                    }
                }

                return s;
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~StreamWrapper()
        {
            Dispose(false);
        }

        public override bool CanRead
        {
            get { return innerStream.CanRead; }
        }

        private bool disposed = false;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch { }
            // base.Dispose runs on every call. The file cleanup below runs only once.
            if (disposed) return;

            try
            {
                FileStream fs = innerStream as FileStream;
                if (fs != null)
                {
                    fs.SetLength(0);
                    fs.Flush();
                    fs.Close();
                    // Deletes by the stored name after the close. Any error in this cleanup is
                    // swallowed so disposal and finalization never throw.
                    File.Delete(filename);
                }
            }
            catch { }

            disposed = true;
        }
    }
}
