/*
 * Builds an outgoing message as either a bare SOAP 1.2 envelope or a multipart/related MIME body,
 * and reports its content type, content length and the Nonrepudiation value from SoapWriter.
 * Without attachments, and unless the policy forces multipart, the envelope goes straight to the
 * output. Otherwise each attachment part goes first into a temporary buffer, and the closing
 * boundary is added. Then the envelope part, with any preamble and the first boundary, is written
 * to the output, and the buffer is copied after it. Every envelope is also copied to
 * envelopOutput, so callers can keep what was sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Logging;
using ELRALIN.Transport.Utility;
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// write messages form xml.
    /// </summary>
    public sealed class MessageWriter : IDisposable
    {
        const string SOAP_12_CONTENT_TYPE = "application/soap+xml";

        /// <summary>
        /// Caller-owned target for the finished message; it is never disposed here.
        /// </summary>
        readonly Stream output;
        string boundary = "boundary";
        /// <summary>
        /// Caller-owned stream that receives a second copy of the SOAP envelope.
        /// </summary>
        Stream envelopOutput;

        /// <summary>
        /// Collects the attachment parts and the closing boundary, because the envelope part must
        /// come first in the output but is written last.
        /// </summary>
        Stream buffer;

        long contentLength;
        string contentType;

        Nonrepudiation nonRepudiation;
        Message head;

        IPolicy policy;

        private MessageWriter(Message head, Stream _output, IPolicy policy, Stream _envelopOutput)
        {
            if (head == null) throw new ArgumentNullException("head");

            this.policy = policy ?? DefaultPolicy.Instance;
            // A fresh GUID in "N" form (32 hex digits) makes a new boundary for each writer, and
            // this replaces the field's initial "boundary".
            boundary = string.Format(CultureInfo.InvariantCulture,
                "------------{0}-elralin-messagewriter@advanced", Guid.NewGuid().ToString("N"));
            this.output = _output;
            this.buffer = new StreamWrapper();
            this.head = head;
            this.envelopOutput = _envelopOutput;
        }

        /// <summary>
        /// writes the message
        /// </summary>
        public void DoWrite()
        {
            // shortcut: if no attachments, don't wrap it as mime
            if (!policy.AlwaysMultipart())
            {
                // This check only runs when the policy does not force multipart, so User can still
                // be null further down only in the forced case.
                if (head.User == null || head.User.AttachmentCount == 0)
                {
                    doPlainXml();
                    return;
                }
            }
            // head.user might be null, if used as AS4 RCPT..
            if (head.User != null)
            {
                // Parts are written in the order UserMessage enumerates them. Each Write call
                // stores the digest on its AttachInfo before writeheader passes head to
                // SoapWriter.Write.
                foreach (AttachInfo d in head.User)
                {
                    Write(d);
                }
            }

            buffer.WriteLine("\r\n--{0}--", boundary);
            // Flushed before writeheader reads buffer.Length to compute the content length.
            buffer.Flush();
            writeheader();
            // The buffer is rewound after the envelope part has reached output, so the attachments
            // follow it in one pass.
            buffer.Seek(0, SeekOrigin.Begin);
            buffer.CopyTo(output);
            output.Flush();
        }

        void writeheader()
        {
            using (Stream soap = new StreamWrapper())
            {
                // MIME lines end in CRLF on every platform (Mono would write LF).
                StreamWriter sw = new StreamWriter(soap) { NewLine = "\r\n" };

                // When the policy asks for it, a preamble goes before the first boundary. The
                // 'Content-Length' computed below includes it.
                if (policy.SendJunkBeforeFirstPart())
                {
                    sw.WriteLine("\r\n\r\nThis is a multi-part message in MIME format.\r\n\r\n");
                }
                sw.WriteLine("--{0}", boundary);
                sw.WriteLine("Content-Type: " + SOAP_12_CONTENT_TYPE);
                sw.WriteLine("Content-ID: <header>");
                sw.WriteLine();
                // This flush must happen before writeSoap writes directly into soap, or the part
                // headers would land after the envelope. sw is left undisposed because disposing a
                // StreamWriter also closes soap.
                sw.Flush();

                writeSoap(soap);

                soap.Seek(0, SeekOrigin.Begin);

                // Example: a 900-byte envelope part and 5,000 bytes of buffered attachments give a
                // content length of 5,900.
                long length = buffer.Length + soap.Length;

                contentType = string.Format(CultureInfo.InvariantCulture,
                        "multipart/related; boundary=\"{0}\"; type=\"{1}\"; action=ebms3", boundary, SOAP_12_CONTENT_TYPE);
                
                contentLength = length;

                soap.CopyTo(output);
                output.Flush();
            }
        }

        /// <summary>
        /// Writes the SOAP envelope once to a temporary stream and copies it to envelopOutput and
        /// to target, so target need not be seekable.
        /// </summary>
        void writeSoap(Stream target)
        {
            using (Stream xml = new StreamWrapper())
            {
                // nonRepudiation is only set here, so WriteMessage can return it only after
                // DoWrite has run.
                nonRepudiation = SoapWriter.Write(head, xml, policy);
                xml.Seek(0, SeekOrigin.Begin);

                xml.CopyTo(envelopOutput);
                envelopOutput.Flush();

                // The temporary stream is rewound a second time because copying to envelopOutput
                // left it at the end. target is not flushed here; callers flush it.
                xml.Seek(0, SeekOrigin.Begin);
                xml.CopyTo(target);
            }
        }

        void doPlainXml()
        {
            contentType = SOAP_12_CONTENT_TYPE;

            writeSoap(output);

            // -1 means the length is unknown: output.Length throws NotSupportedException on
            // streams that cannot seek. When the stream can seek, the value is its total length,
            // not a count of bytes written by this call.
            contentLength = -1;
            try
            {
                contentLength = output.Length;
            }
            catch (NotSupportedException)
            {
            }
        }

        /// <summary>
        /// Writes the content-type and content-length re the formated xml.
        /// It's possible to read xml-stream longer that the given content-length.
        /// </summary>
        /// <param name="head"></param>
        /// <param name="output"></param>
        /// <param name="contentType"></param>
        /// <param name="contentLength"></param>
        /// <param name="policy"></param>
        /// <returns></returns>
        public static Nonrepudiation WriteMessage(Message head, Stream output, 
            out string contentType, out long contentLength, 
            IPolicy policy, Stream envelopOutput)
        {
            // The writer is single-use. Disposing it releases only the attachment buffer, after
            // the out values have been copied.
            using (MessageWriter mw = new MessageWriter(head, output, policy, envelopOutput))
            {
                mw.DoWrite();
                contentLength = mw.contentLength;
                contentType = mw.contentType;
                return mw.nonRepudiation;
            }
        }

        void Write(AttachInfo chunk)
        {
            // The content id and MIME type are both required, but only the content id reaches the
            // part headers. The declared Content-Type is always application/gzip.
            if (chunk.ContentId == null)
                throw new MimeException("Content id not set");
            if (chunk.MimeType == null)
                throw new MimeException("MIME type not set");

            // データ部の区切り文字 Attachment開始行
            buffer.WriteLine("\r\n--{0}", boundary);

            CanonMime mh = new CanonMime();
            // ファイル名
            string filename = chunk.FileName;
            if (filename != null)                   // ファイル名がある場合（データ部）
            {
                mh.AppendFormat("Content-Disposition: attachment;filename=\"{0}\"\r\n", filename);
            }

            mh.AppendFormat("Content-ID: <{0}>\r\n", chunk.ContentId);
            mh.AppendFormat("Content-Type: {0}\r\n", "application/gzip");
            mh.AddString("Transfer-Encoding: binary");
            mh.AddString("Content-Transfer-Encoding: binary");

            buffer.Write(mh.ToString());
            buffer.Flush();

            // Preprocessed data is copied byte for byte, and no Digest or IsCompressed value is
            // set on the chunk.
            if (chunk.preprocessed)
            {
                // pass as is, and don't try to sign it, that is up to the
                // caller.
                chunk.Data.CopyTo(buffer);
                return;
            }

            // Digest is hash + mime header
            using (SHA1Managed digester = new SHA1Managed())
            {
                // attachment全体のダイジェスト
                string mimeheader = "";

                // mimeheader stays empty when header signing is off. It also stays empty when the
                // transform is neither of the two named ones. In those cases an empty string is
                // still passed to the digester; only the content transform skips that call.
                if (policy.SignMimeHeaders())
                {
                    if (chunk.Transform == AttachmentSignatureTransform.AttachmentCompleteSignatureTransform)
                    {
                        // MimeBlock.getCanonHeader builds the same canonical form that
                        // MimeBlock.complete_sig uses on the receiving side, so digests from both
                        // sides can be compared. The MimeBlock is used only for that header text.
                        using (MimeBlock mb = new MimeBlock()
                        {
                            content_id = chunk.ContentId,
                            content_type = "application/gzip",
                            content_disposition = chunk.FileName,
                        })
                        {
                            mimeheader = mb.getCanonHeader();
                        }
                    }
                    else if (chunk.Transform == AttachmentSignatureTransform.AttachmentContentSignatureTransform)
                    {
                        mimeheader = null;
                    }
                }

                if (mimeheader != null)
                {
                    digester.Write(mimeheader);
                }
                // AttachmentPreparer.Prepare receives the source data, the part buffer and the
                // digester together. The final hash is read only after it returns.
                AttachmentPreparer.Prepare(chunk.Data, buffer, digester);
                // Pass the hash on the chunk..
                chunk.Digest = digester.GetFinalHash();
                chunk.IsCompressed = true;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// disposes the buffer
        /// </summary>
        public void Dispose()
        {
            // The buffer is nulled so a second Dispose call does nothing. output and envelopOutput
            // stay open.
            if (buffer != null)
            {
                buffer.Dispose();
                buffer = null;
            }
        }
 
        #endregion
    }
}
