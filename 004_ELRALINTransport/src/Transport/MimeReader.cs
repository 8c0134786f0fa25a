/*
 * Splits a received HTTP body into MimeBlock parts, each holding its own parsed headers and a
 * rewindable data stream. If the top-level Content-Type is not multipart/related, the whole body
 * becomes one block. Otherwise the reader skips to the first boundary line and hands the rest to a
 * MultiBlockSearchBlocking. Each GetNext call then takes the bytes up to the next "\r\n--boundary"
 * marker and splits them into header lines and body. GetNext returns null once the closing "--"
 * marker or the single-part body has been read. MimeBlock also builds the canonical header text
 * and SHA-1 digests used to check attachment signatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using ELRALIN.Transport.Transport.Connectivity;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Utility;
using System.Security.Cryptography;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    ///  Represents a single mime part
    /// </summary>
    sealed class MimeBlock : IDisposable
    {
        private Stream _data = null;

        /// <summary>
        /// Filled by GetNext from the parsed part headers. MessageWriter sets content_id,
        /// content_type and content_disposition only to obtain getCanonHeader text.
        /// </summary>
        public string content_id;
        public string content_type;
        public string content_disposition;
        public string content_description;
        public string content_location;
        public string transfer_encoding;
        public string content_encoding;

        /// <summary>
        /// the actual header
        /// </summary>
        public string actual_header;

        /// <summary>
        /// default constructor.
        /// </summary>
        public MimeBlock()
        {
            // Every block owns a StreamWrapper from the start. Assigning a new stream through data
            // disposes this one.
            data = new StreamWrapper();
        }

        /// <summary>
        /// Expected hash
        /// </summary>
        /// <returns></returns>
        public byte[] complete_sig()
        {
            // The data is rewound before and after hashing, so callers can read the block's data
            // again after verifying it. Header inclusion follows the global
            // Options.SignMimeHeaders, not a per-message policy.
            data.Seek(0, SeekOrigin.Begin);

            using (SHA1Managed sha = new SHA1Managed())
            {
                if (Options.SignMimeHeaders)
                {
                    sha.Write(getCanonHeader());
                }

                sha.WriteStream(data);
                data.Seek(0, SeekOrigin.Begin);
                return sha.GetFinalHash();
            }
        }

        /// <summary>
        /// Hashes the body alone, for the content-only signature transform where MessageWriter
        /// skips the headers.
        /// </summary>
        public byte[] content_sig()
        {
            data.Seek(0, SeekOrigin.Begin);

            using (SHA1Managed sha = new SHA1Managed())
            {
                sha.WriteStream(data);
                data.Seek(0, SeekOrigin.Begin);
                return sha.GetFinalHash();
            }
        }


        /// <summary>
        /// convert to canonicalized mime header as a string
        /// </summary>
        /// <returns></returns>
        public string getCanonHeader()
        {
            // Header names are lower-case and come in a fixed order: description, disposition, id,
            // location, type. Null fields are skipped, and the two encoding fields are never
            // included. The disposition field holds a bare file name and is wrapped here as
            // attachment;filename="…".
            CanonMime mc = new CanonMime();

            if (content_description != null)
                mc.AppendFormat("content-description: {0}\r\n", content_description);
            if (content_disposition != null)
                mc.AppendFormat("content-disposition: attachment;filename=\"{0}\"\r\n", content_disposition);
            if (content_id != null)
                mc.AppendFormat("content-id: <{0}>\r\n", content_id);
            if (content_location != null)
                mc.AppendFormat("content-location: {0}\r\n", content_location);
            if (content_type != null)
                mc.AppendFormat("content-type: {0}\r\n", content_type);

            return mc.ToString();
        }

        /// <summary>
        /// the stream.
        /// </summary>
        public Stream data
        {
            get { return _data;}
            // The old stream is disposed only when the new value is non-null. Assigning null just
            // drops the reference, which is why Dispose disposes first and only then clears it.
            set
            {
                if (_data != null && value != null)
                {
                    _data.Dispose();
                }
                _data = value;
            }
        }

        /// <summary>
        /// Disposes this.
        /// </summary>
        public void Dispose()
        {
            if (data != null)
            {
                data.Dispose();
            }
            data = null;
        }
    }

    /// <summary>
    /// reads messages..
    /// </summary>
    sealed class MimeReader : IProvider<MimeBlock>, IDisposable
    {
        /// <summary>
        /// Set either from the boundary parameter of the Content-Type or from the first line of an
        /// existing envelope stream.
        /// </summary>
        private string boundary;
        const string BOUNDARY = "boundary";

        internal string top_level_content_type { get; private set; }

        /// <summary>
        /// Once true, GetNext returns null on every later call.
        /// </summary>
        bool endHit = false;

        // END OF MIME MESSAGE
        static readonly byte[] ending = { 0x2d, 0x2d };
        /// <summary>
        /// The search stops just before "--boundary", so the two bytes after it are "--" for the
        /// closing delimiter or CRLF for an ordinary boundary line.
        /// </summary>
        static readonly byte[] crlf = { 0x0d, 0x0a };

        bool singlePartOnly;

        /// <summary>
        /// MBS
        /// </summary>
        IMultiBlock mbs;

        Stream input;

        /// <summary>
        /// The whole connection body is copied into memory before parsing, so the connection stream
        /// is fully read when this returns.
        /// </summary>
        public MimeReader(IConnection input)
        {
            this.input = new MemoryStream();
            input.ContentStream.CopyTo(this.input);
            this.input.Seek(0, SeekOrigin.Begin);
            this.contentLength = input.ContentLength;
            parseContentType(input.ContentType);
            getToStart();
        }

        /// <summary>
        /// For a body read back from storage: the boundary is taken from the stream's first line,
        /// and the boundary parameter of contentType is overwritten.
        /// </summary>
        public MimeReader(MemoryStream stream, long contentLenght, string contentType)
        {
            input = stream;
            input.Seek(0 , SeekOrigin.Begin);
            this.contentLength = contentLenght;
            parseContentType(contentType);
            getToStartReadExistingEnvelope();
        }

        #region IDisposable Members

        /// <summary>
        /// Close runs first, so the remaining parts are drained through the search before the input
        /// is disposed.
        /// </summary>
        public void Dispose()
        {
            Close();
            if (mbs != null)
            {
                mbs = null;
            }
            if (input != null)
            {
                input.Dispose();
                input = null;
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Reads every remaining block into a NullStream to consume the input to its end.
        /// Single-part readers have no search and skip this.
        /// </summary>
        public void Close()
        {
            if (!singlePartOnly && mbs != null)
            {
                using (NullStream ns = new NullStream())
                {
                    while (mbs.next(ns)) ;
                }
            }
        }

        /// <summary>
        /// Gets next part.
        /// </summary>
        /// <returns></returns>
        /// http://tools.ietf.org/html/rfc2046#section-5.1
        /// Or (in protected mode) throws an exception on corrupt mime:(
        /// also http://www.w3.org/TR/SOAP-attachments#Minimal_SOAP_MIME
        public MimeBlock GetNext()
        {
            if (endHit) return null;
            if (singlePartOnly) return NextXmlOnly();

            MimeBlock mime = null;

            try
            {
                using (Stream tmp = new StreamWrapper())
                {
                    // next returns false when the input ends before another marker. A body without
                    // its closing delimiter therefore fails here instead of returning null.
                    if (!mbs.next(tmp))
                    {
                        throw new MimeException("Final boundary marker not found. Unexpected end of stream (possibly incomplete data)");
                    }
                    tmp.Seek(0, SeekOrigin.Begin);

                    // CRLF-- e.g. last block or end of preamble...
                    byte[] test = new byte[2];
                    tmp.Read(test, 0, 2);

                    if (Util.eq(test, ending))
                    {// found end of final block.
                        endHit = true;
                        return null;
                    }
                    // The first block begins straight after the boundary line that getToStart
                    // already consumed, so it usually has no leading CRLF. Any bytes other than
                    // CRLF are rewound and read as headers.
                    if (!Util.eq(test, crlf))
                    {
                        tmp.Seek(0, SeekOrigin.Begin);            // rtfm
                    }

                    string headLine = tmp.ReadLine();
                    StringBuilder sb = new StringBuilder();
                    CanonMime mimeHeaders = new CanonMime();

                    // Headers end at the first empty line. Example: the block "\r\nContent-ID:
                    // <x>\r\n\r\nBODY" skips the CRLF, reads one header line and leaves "BODY" as
                    // the data.
                    while (!string.IsNullOrEmpty(headLine))
                    {
                        sb.AppendLine(headLine);
                        mimeHeaders.AddString(headLine);
                        headLine = tmp.ReadLine();
                    }
                    // strong thing to have...
                    sb.AppendLine();

                    mime = new MimeBlock();
                    // Copies from tmp's current position, so the data holds only the body after
                    // the blank line.
                    tmp.CopyTo(mime.data);
                    mime.data.Seek(0, SeekOrigin.Begin);

                    mime.actual_header = mimeHeaders.ToString();
                    mime.content_type = mimeHeaders["Content-Type"];
                    mime.content_description = mimeHeaders["Content-Description"];
                    // Stores the bare file name from CanonMime, matching the form getCanonHeader
                    // expects when it rebuilds the disposition for digest checks.
                    mime.content_disposition = mimeHeaders.FileName;
                    mime.content_id = mimeHeaders.Cid;
                    mime.transfer_encoding = mimeHeaders["Transfer-Encoding"];
                    mime.content_encoding = mimeHeaders["Content-Encoding"];
                    return mime;
                }
            }
            catch
            {
                // A partly built block is disposed so its temporary stream is not left behind. The
                // original exception is then rethrown.
                if (mime != null)
                {
                    mime.Dispose();
                }
                throw;
            }
        }

        /// <summary>
        /// parses content type
        /// </summary>
        /// <param name="ct"></param>
        void parseContentType(string ct)
        {
            // Example: `multipart/related; boundary="abc"; type="application/soap+xml"` gives the
            // boundary abc and the marker "--abc". Any other first token, including a different
            // casing, switches to single-part reading.
            top_level_content_type = ct;
            IList<string> parts = CanonMime.splitMimeHeader(ct);
            string type = parts.FirstOrDefault();

            if (parts == null)
            {
                throw new MimeException("Missing content type: {0}", ct);
            }

            if (type != "multipart/related")
            {
                this.singlePartOnly = true;
                return;
            }

            SortedDictionary<string, string> h = CanonMime.ExtractParameters(ct);
            h.TryGetValue(BOUNDARY, out boundary);

            if (boundary == null)
            {
                throw new MimeException("multipart/related must have a boundary parameter");
            }

            boundary = boundary.StripQuotes();
        }

        /// <summary>
        /// -1 means the sender gave no length. The boundary search then runs without a byte limit.
        /// </summary>
        readonly long contentLength = -1;
                
        /// <summary>
        /// Lines before the boundary form the preamble. Each line counts as its byte length plus 2
        /// for CRLF. Example: "junk" (6) and "--abc" (7) give 13, so the search may read
        /// contentLength − 13 more bytes. Only an exact match with the marker ends the loop.
        /// </summary>
        void getToStart()
        {
            if (singlePartOnly) return;

            int bytesVisited = 0;
            string line = null;

            do
            {
                line = input.ReadLine();
                if (line == null) throw new MimeException("Multipart message did not have initial boundary");

                bytesVisited += Util.Encoding.GetByteCount(line) + 2;

            } while (!line.Equals(this.BoundaryMarker));

            if (contentLength == -1)
            {
                mbs = new MultiBlockSearchBlocking("\r\n" + BoundaryMarker, input, -1);
            }
            else
            {
                mbs = new MultiBlockSearchBlocking("\r\n" + BoundaryMarker, input, contentLength - bytesVisited);
            }
        }

        /// <summary>
        /// Takes the first line as the boundary line without comparing it to anything. The regex
        /// removes only its first "--", so "--abc" becomes "abc".
        /// </summary>
        void getToStartReadExistingEnvelope()
        {
            if (singlePartOnly) return;

            int bytesVisited = 0;
            string line = input.ReadLine();

            if (line == null) throw new MimeException("Multipart message did not have initial boundary");

            bytesVisited += Util.Encoding.GetByteCount(line) + 2;
            Regex rx = new Regex("--");
            boundary = rx.Replace(line, string.Empty, 1);

            if (contentLength == -1)
            {
                mbs = new MultiBlockSearchBlocking("\r\n" + BoundaryMarker, input, -1);
            }
            else
            {
                mbs = new MultiBlockSearchBlocking("\r\n" + BoundaryMarker, input, contentLength - bytesVisited);
            }
        }

        private string BoundaryMarker
        {
            get { return "--" + boundary; }
        }

        /// <summary>
        /// Copies the rest of the input into one block. It stops at contentLength bytes, or at
        /// Int32.MaxValue when the length is unknown, or earlier at end of stream. Assigning dest
        /// to data disposes the wrapper the MimeBlock constructor created.
        /// </summary>
        MimeBlock NextXmlOnly()
        {
            MimeBlock mb = null;

            try
            {
                mb = new MimeBlock();
                Stream dest = new StreamWrapper();
                mb.content_type = top_level_content_type;
                mb.data = dest;
                byte[] buf = new byte[Options.BufferSize];
                int cntread = 0;
                long clen = contentLength == -1 ? Int32.MaxValue : contentLength;

                while (cntread < clen)
                {
                    int cnt = input.Read(buf, 0, buf.Length);
                    if (cnt == 0) break;
                    dest.Write(buf, 0, cnt);
                    cntread += cnt;
                }

                // Set before returning, so the next GetNext call returns null.
                endHit = true;
                dest.Seek(0, SeekOrigin.Begin);
                return mb;
            }
            catch
            {
                if (mb != null)
                {
                    mb.Dispose();
                }
                throw;
            }
        }
    }
}
