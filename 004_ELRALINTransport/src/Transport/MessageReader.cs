/*
 * Reads one incoming MIME multipart message from a connection. The constructor takes the first
 * MIME block as the SOAP envelope and builds the Message header from its Messaging element. It
 * then gets the sender certificate through the policy and verifies the XML signature, along with
 * the digests of the Messaging and certificate fragments. Each later GetNext call reads one more
 * block, pairs it with the user-message attachment that has the same content id, checks its digest
 * against the matching SignedInfo reference and may gunzip it. referencesDic, filled during
 * verification, and foundReferences, filled by GetNext, link the two phases; once the blocks run
 * out, every declared attachment must have been seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using ELRALIN.Transport.Transport.Connectivity;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using ELRALIN.Transport.Xml;
using SignalMessage = ELRALIN.Transport.Transport.Messages.SignalMessage;

namespace ELRALIN.Transport.Transport
{
    /// <summary>
    /// Read messages from a connection.
    /// </summary>
    public sealed class MessageReader : IProvider<AttachInfo>, IDisposable
    {
        /// <summary>
        /// Source of every MIME block. It is closed when construction fails and set to null by
        /// Dispose.
        /// </summary>
        private MimeReader mr;

        /// <summary>
        /// Content ids that GetNext has already matched. checkAllReferences requires a true entry
        /// for every declared part.
        /// </summary>
        private readonly IDictionary<string, bool> foundReferences = new Dictionary<string, bool>();

        /// <summary>
        /// Maps each SignedInfo reference URI ("cid:..." for attachments, "#..." for XML fragments)
        /// to its expected digest. It stays empty when verifySecurity is skipped or returns early,
        /// so every digest lookup then throws As4AttachmentException.
        /// </summary>
        private IDictionary<string, byte[]> referencesDic = new Dictionary<string, byte[]>();


        /// <summary>
        /// Read a message from the connection.
        /// </summary>
        /// <param name="input">The source for the reader</param>
        /// <param name="policy">The policy to use - <c>null</c> gives the default policy</param>
        public MessageReader(IConnection input, IPolicy policy)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // A null policy falls back to DefaultPolicy.Instance, so Policy is never null after
            // construction.
            Policy = policy ?? DefaultPolicy.Instance;
            try
            {
                mr = new MimeReader(input);
                readEnvelopePart();
            }
            catch (Exception e)
            {
                // Any failure closes the MIME reader, whether it is rethrown or swallowed.
                if (mr != null)
                    mr.Close();
                // A failure before the envelope became an XmlDocument propagates. A later one is
                // swallowed and kept as ErrorSignalMessage, for example a missing Messaging tag or
                // a policy callback throwing during signature checks. Callers must therefore test
                // ErrorSignalMessage after construction.
                if (XmlDocumentObject == null)
                    throw;
                // The error carries an empty first argument and the full text of the innermost
                // exception.
                ErrorSignalMessage =
                    SignalMessage.MakeError(ErrorFactory.Other(string.Empty, e.GetBaseException().ToString()));
            }
        }

        /// <summary>
        /// Expose the XmlDocument content of the envelope for potential tampering.
        /// </summary>
        public XmlDocument XmlDocumentObject { get; set; }


        /// <summary>
        /// The Error Signal in the soap header...
        /// </summary>
        public SignalMessage ErrorSignalMessage { get; set; }

        /// <summary>
        /// What is the policy being used?
        /// </summary>
        public IPolicy Policy { get; private set; }

        /// <summary>
        /// The raw envelope with which we were constructed.
        /// </summary>
        public Envelope EnvelopeObject { get; private set; }

        /// <summary>
        /// The message header from the messagereader
        /// </summary>
        public Message Header { get; private set; }

        /// <summary>
        /// Helper for logging - reads out whole stream as string as UTF-8 with BOM.
        /// </summary>
        /// <param name="stream">Stream to be read</param>
        public static string StreamToString(Stream stream)
        {
            string result;
            // A null stream yields an empty string. Otherwise the stream is rewound to 0, so it
            // must be seekable, and disposing the StreamReader also closes the stream passed in.
            if (stream != null)
            {
                stream.Position = 0;
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    result = reader.ReadToEnd();
            }
            else
                return string.Empty;

            return result;
        }

        /// <summary>
        /// Read next attach from source.
        /// When there are no more parts, returns <c>null</c>.
        /// </summary>
        /// <returns>The next attach or <c>null</c>.</returns>
        public AttachInfo GetNext()
        {
            AttachInfo attach = null;

            // Each call consumes exactly one MIME block, and the block is disposed when the using
            // ends.
            using (MimeBlock blk = mr.GetNext())
            {
                if (blk == null)
                {
                    // Completeness is checked only when the blocks run out. Callers must keep
                    // reading until null, or a declared but absent part goes unnoticed.
                    checkAllReferences();
                    return null;
                }

                try
                {
                    string contentId = blk.content_id;

                    // The block is matched by content id against the user message's parts; an id
                    // with no matching part throws As4AttachmentException.
                    attach = Header.User.FirstOrDefault(a => a.ContentId == contentId);
                    if (attach == null)
                        throw new As4AttachmentException(Header.User.MessageId, "Attachment {0} not found", contentId);

                    attach.FileName = blk.content_disposition;
                    // getTransformFor throws when SignedInfo has no "cid:" reference for this id,
                    // so an attachment that is not referenced in the signature is rejected before
                    // its digest is looked up.
                    attach.Transform = getTransformFor(contentId);
                    attach.Digest = getHashForContentID(contentId);

                    // That ID is done...
                    foundReferences[blk.content_id] = true;

                    // Check the digest...
                    blk.data.Seek(0L, SeekOrigin.Begin);
                    byte[] actual = null;
                    // With the Complete transform the actual digest comes from complete_sig; with
                    // any other transform it comes from content_sig.
                    switch (attach.Transform)
                    {
                        case AttachmentSignatureTransform.AttachmentCompleteSignatureTransform:
                            actual = blk.complete_sig();
                            break;

                        default:
                            actual = blk.content_sig();
                            break;
                    }
                    // A mismatch is reported to the policy with both digests. If the policy does
                    // not throw, the attachment is still returned.
                    if (!attach.Digest.eq(actual))
                        Policy.DigestNotMatchedForFragment(Header.GetMessageId(), blk.content_id, attach.Digest, actual);

                    // Decompression happens only when the policy enables it. It then applies to
                    // parts flagged compressed (a Compressed or gzip CompressionType property) or
                    // to all parts when the policy assumes compression.
                    if (Policy.DecompressAttachments())
                    {
                        if (attach.IsCompressed || Policy.AssumeCompression())
                        {
                            attach.Data = new StreamWrapper();
                            // leaveOpen true keeps blk.data open after the GZipStream is disposed.
                            // The inflated bytes go into a fresh StreamWrapper, which is rewound
                            // before it is returned.
                            using (GZipStream unzip = new GZipStream(blk.data, CompressionMode.Decompress, true))
                                unzip.CopyTo(attach.Data);
                            attach.Data.Seek(0L, SeekOrigin.Begin);
                            return attach;
                        }
                    }
                    // Uncompressed data is handed over as the block's own stream. Clearing
                    // blk.data detaches it from the block before the using disposes the block.
                    attach.Data = blk.data;
                    blk.data = null;
                    attach.Data.Seek(0, SeekOrigin.Begin);
                    return attach;
                }
                catch
                {
                    // On failure the matched attachment's data is released before rethrowing, but
                    // the attachment itself stays in Header.User.
                    if (attach != null)
                        attach.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Close the input connection.
        /// </summary>
        public void Close()
        {
            // Only the MIME reader is closed; attachments keep their streams until Dispose.
            if (mr != null)
                mr.Close();
        }

        /// <summary>
        /// free resources
        /// </summary>
        public void Dispose()
        {
            if (mr != null)
                mr.Dispose();
            mr = null;
            // Every attachment of the user message is disposed, including streams already returned
            // by GetNext, so callers must finish with attachment data before disposing the reader.
            if (Header != null && Header.User != null) {
                foreach (AttachInfo attachinfo in Header.User)
                   attachinfo.Dispose();
            }
        }

        /// <summary>
        /// Expects the first MIME block to be the envelope. Its data is parsed twice: into the
        /// Envelope object model, and into an XmlDocument used for hashing. That is why the
        /// position is reset between the two reads.
        /// </summary>
        private void readEnvelopePart()
        {
            try
            {
                using (MimeBlock blk = mr.GetNext())
                {
                    EnvelopeObject = XmlFactory.DeserializeEnvelope(blk.data);
                    blk.data.Position = 0L;
                    XmlDocumentObject = XmlFactory.ToXmlDocument(blk.data);
                }
            }
            catch (XmlException)
            {
                // XmlDocumentObject is still null here, so after this rethrow as
                // InvalidHeaderException the constructor lets the exception escape.
                mr.Close();
                throw new InvalidHeaderException("There was a problem parsing the Envelope XML");
            }
            catch (InvalidOperationException)
            {
                // InvalidOperationException is how XmlSerializer reports malformed input, so it is
                // treated like an XML parse error.
                mr.Close();
                throw new InvalidHeaderException("There was a problem parsing the Envelope XML");
            }

            // Missing anything...
            if (EnvelopeObject == null)
                throw new InvalidHeaderException("No SOAP envelope found in received envelope");
            // These checks run after XmlDocumentObject is set, so a missing Header or Messaging
            // tag ends up in ErrorSignalMessage rather than leaving the constructor.
            if (EnvelopeObject.Header == null)
                throw new InvalidHeaderException("No SOAP Header found in received envelope");
            if (EnvelopeObject.Header.messaging == null)
                throw new InvalidHeaderException("No Messaging tag in SOAP header in received envelope");

            // Header is built before the certificate lookup so that policy callbacks can use its
            // message id.
            Header = new Message(EnvelopeObject.Header.messaging);

            X509Certificate2 cert;
            String cer_id;

            try
            {
                // cer_id names the envelope element holding the certificate; its digest is later
                // looked up under "#" + cer_id.
                Policy.GetCertificateExtractor().GetCertificate(EnvelopeObject, out cert, out cer_id);
            }
            catch (CertificateNotFoundException)
            {
                // Without a certificate the policy is notified and signature checks are skipped.
                // Header.Certificate then stays null and referencesDic stays empty.
                Policy.CertificateMissing(Header);
                return;
            }

            // The Certificate setter throws CryptographicException for a key that is not RSA,
            // unless the certificate is the InvalidCertificate sentinel.
            Header.Certificate = cert;

            verifySecurity(cer_id);
        }

        private void verifySecurity(string cer_id)
        {
            // The InvalidCertificate sentinel bypasses every signature and digest check.
            if (CertificateExtractor.InvalidCertificate.Equals(Header.Certificate))
                return;


            SecurityHeaderType sec = EnvelopeObject.Header.security;
            if (sec == null)
                throw new InvalidHeaderException("Missing Security tag in received envelope");
            if (sec.signature == null)
                throw new InvalidHeaderException("No signature provided in received envelope");

            if (sec.signature.SignedInfo == null)
                throw new InvalidHeaderException(
                    "No signed info in signature in received envelope");
            if (sec.signature.SignedInfo.Reference == null)
                throw new InvalidHeaderException(
                    "No references in signedinfo in received envelope");
            if (sec.signature.SignatureValue == null)
                throw new InvalidHeaderException(
                    "No signature value in received envelope");
            if (sec.signature.SignedInfo.Reference.Length == 0)
                throw new InvalidHeaderException("No references in signedinfo in received envelope");
            // Keys are reference URIs, so two references with the same URI make ToDictionary throw
            // ArgumentException.
            referencesDic = EnvelopeObject.Header.security.signature.SignedInfo.Reference.ToDictionary(x => x.URI,
                x => x.DigestValue);
            if (sec.signature.SignatureValue == null)
            {
                Policy.SignatureMissing(Header);
                return;
            }
            byte[] signature = sec.signature.SignatureValue.Value;

            // The Certificate setter rejects any key that is not RSACryptoServiceProvider, and the
            // sentinel case returned above, so this cast yields a provider.
            RSACryptoServiceProvider RSAkey = Header.Certificate.PublicKey.Key as RSACryptoServiceProvider;
            // ReSharper disable UseObjectOrCollectionInitializer
            byte[] signedInfoDigest = XmlFactory.HashXml(XmlDocumentObject, sec.signature.SignedInfo.Id);
            // When the SignedInfo Id cannot be resolved, the element is located by its name in the
            // xmldsig namespace instead.
            if (signedInfoDigest == null)
            {
                signedInfoDigest = XmlFactory.HashXmlTagName(XmlDocumentObject, "SignedInfo",
                    "http://www.w3.org/2000/09/xmldsig#");
            }
            if (signedInfoDigest == null)
                throw new PolicyViolationException(Header.GetMessageId(), "Could not calculate digest for SignedInfo in received envelope");
            // ReSharper restore UseObjectOrCollectionInitializer
            if (RSAkey.VerifyHash(signedInfoDigest, CryptoConfig.MapNameToOID("SHA1"), signature))
            {
                // The fragment digests are compared only after the RSA/SHA-1 check of the
                // SignedInfo hash passes. A bad signature goes straight to
                // SignatureVerificationFailed.
                try
                {
                    // Work out the MessageId - that may be in the Body...
                    var msgId = EnvelopeObject.Header.messaging.id;
                    // The Messaging element's id is taken from id, then Id, then xmlid, using the
                    // first one that is not null.
                    if (msgId == null)
                        msgId = EnvelopeObject.Header.messaging.Id;
                    if (msgId == null)
                        msgId = EnvelopeObject.Header.messaging.xmlid;

                    // For msgId "m1" the expected digest is stored under "#m1". If there is no
                    // such reference, getHashFor throws As4AttachmentException, which is reported
                    // as MessagingNotSigned.
                    byte[] msgDigest = getHashFor("#" + msgId);
                    byte[] msgActual = XmlFactory.HashXml(XmlDocumentObject, msgId);
                    if (!msgDigest.eq(msgActual))
                        Policy.DigestNotMatchedForFragment(Header.GetMessageId(), msgId, msgDigest, msgActual);
                }
                catch (As4AttachmentException)
                {
                    // Messaging MUST be signed, and cannot be...
                    Policy.MessagingNotSigned(Header.GetMessageId());
                }

                // Check the certificate was signed...
                try
                {
                    // The same check is applied to the certificate element. A missing "#" + cer_id
                    // reference becomes CertificateNotSigned.
                    byte[] actual = XmlFactory.HashXml(XmlDocumentObject, cer_id);

                    byte[] digest = getHashFor("#" + cer_id);
                    if (!digest.eq(actual))
                        Policy.DigestNotMatchedForFragment(Header.GetMessageId(), cer_id, digest, actual);
                }
                catch (As4AttachmentException)
                {
                    // Needs to be signed...
                    Policy.CertificateNotSigned(Header.GetMessageId());
                }
            }
            else
                Policy.SignatureVerificationFailed(Header.GetMessageId(), sec.signature.SignedInfo.Id);
        }

        private byte[] getHashForContentID(string content_id)
        {
            // Content id "abc" is looked up as "cid:abc".
            return getHashFor("cid:" + content_id);
        }

        private byte[] getHashFor(string href)
        {
            byte[] result = null;
            // An href that has no SignedInfo reference throws instead of returning null.
            if (!referencesDic.TryGetValue(href, out result))
            {
                throw new As4AttachmentException("No hash found for'{0}' in received envelope", href);
            }

            return result;
        }


        private AttachmentSignatureTransform getTransformFor(string content_id)
        {
            SignedInfoType info = EnvelopeObject.Header.security.signature.SignedInfo;

            // The first reference whose URI is "cid:" + content_id decides the result. Within it,
            // the first transform with one of the two known algorithms wins.
            foreach (ReferenceType r in info.Reference)
            {
                if (r.URI == "cid:" + content_id)
                {
                    foreach (TransformType t in r.Transforms)
                    {
                        if (t.Algorithm == "http://docs.oasis-open.org/wss/oasis-wss-SwAProfile-1.1#Attachment-Complete-Signature-Transform")
                            return AttachmentSignatureTransform.AttachmentCompleteSignatureTransform;
                        if (t.Algorithm == "http://docs.oasis-open.org/wss/oasis-wss-SwAProfile-1.1#Attachment-Content-Signature-Transform")
                            return AttachmentSignatureTransform.AttachmentContentSignatureTransform;
                    }
                    // A reference with no recognised transform is rejected.
                    throw new As4AttachmentException(
                        "No transform specified for attachment '{0}' in received envelope.", content_id);
                }
            }
            throw new As4AttachmentException("No such content id '{0}' in received envelope", content_id);
        }

        private void checkAllReferences()
        {
            if (Header.User != null)
            {
                foreach (AttachInfo part in Header.User)
                {
                    bool wasFound;
                    // A part counts as received only when its content id is present and marked
                    // true.
                    if (!foundReferences.ContainsKey(part.ContentId) || !foundReferences.TryGetValue(part.ContentId, out wasFound) || !wasFound)
                        throw new PayloadNotFoundException(Header.User.MessageId, part.ContentId);
                }
            }
        }
    }
}
