/*
 * Splits a stored multipart MIME body into its SOAP envelope and gzip-compressed attachments. The
 * constructor reads the first part at once and hands its stream to EnvelopeStream, so envelope
 * errors surface during construction. Each later GetNext call reads the next part, decompresses it
 * into a new stream and returns it as an AttachInfo, in body order. Dispose releases only the
 * underlying MimeReader, so the caller must dispose EnvelopeStream.
 */
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
namespace ELRALIN.Transport.Transport
{
    public class EnvelopeReader : IProvider<AttachInfo>, IDisposable
    {
        private MimeReader mr;
        public Stream EnvelopeStream { get; set; }
        public SignalMessage ErrorSignalMessage { get; set; }
        public EnvelopeReader(MemoryStream stream, long contentLength)
        {
            // The boundary here is a placeholder; the reader takes the real one from the first line
            // of the stored body.
            string contentType = string.Format(CultureInfo.InvariantCulture, "multipart/related; boundary=\"{0}\"; type=\"{1}\"; action=ebms3", Constants.MmHttpContentTypeEbms0, "application/soap+xml");
            this.Policy = DefaultPolicy.Instance;
            this.mr = new MimeReader(stream, contentLength, contentType);
            this.readEnvelopePart();
        }
        public IPolicy Policy { get; private set; }
        public AttachInfo GetNext()
        {
            AttachInfo attachInfo = null;
            using (MimeBlock mb = this.mr.GetNext())
            {
                try
                {
                    mb.data.Seek(0, SeekOrigin.Begin);
                    attachInfo = new AttachInfo();
                    attachInfo.Data = new StreamWrapper();
                    // leaveOpen is true, so closing the gzip stream leaves the part's stream for
                    // the block's own using to release.
                    using (GZipStream compressionStream = new GZipStream(mb.data, CompressionMode.Decompress, true))
                    {
                        compressionStream.CopyTo(attachInfo.Data);
                    }
                    // Rewound so the caller reads the decompressed payload from its start.
                    attachInfo.Data.Seek(0, SeekOrigin.Begin);

                    return attachInfo;
                }
                catch
                {
                    // A corrupt gzip part throws during the copy; the half-filled AttachInfo is
                    // disposed before the exception goes on.
                    if (attachInfo != null)
                    {
                        attachInfo.Dispose();
                    }
                    throw;
                }
            }
        }
        public void Close()
        {
            if (this.mr != null)
            {
                this.mr.Close();
            }
        }
        /// <summary>
        /// Unlike Close, Dispose clears the reader, so later Close or Dispose calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.mr != null)
            {
                this.mr.Dispose();
            }
            this.mr = null;
        }
        private void readEnvelopePart()
        {
            try
            {
                using (MimeBlock mb = this.mr.GetNext())
                {
                    mb.data.Position = 0;
                    this.EnvelopeStream = mb.data;
                    // Clearing mb.data hands the stream to EnvelopeStream, so the block's cleanup
                    // at the end of the using has no stream to act on.
                    mb.data = null;
                }
            }
            catch (XmlException)
            {
                this.mr.Close();
                throw new InvalidHeaderException("There was a problem parsing the Envelope XML");
            }
            catch (InvalidOperationException)
            {
                this.mr.Close();
                throw new InvalidHeaderException("There was a problem parsing the Envelope XML");
            }
        }
    }
}
