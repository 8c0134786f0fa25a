using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Utility;
using ELRALIN.Transport.Xml;

namespace ELRALIN.Transport.Transport.Messages
{
    /// <summary>
    /// Information about an attached payload.
    /// </summary>
    public sealed class AttachInfo : IDisposable
    {
        /// <summary>
        /// Set by PreProcessed: the data is already compressed, and Digest covers the compressed
        /// bytes.
        /// </summary>
        internal bool preprocessed;

        /// <summary>
        /// Optional transform used for signing.
        /// </summary>
        public AttachmentSignatureTransform Transform { get; set; }

        /// <summary>
        /// Construct Attachinfo, use empty properties list and random contentId
        /// </summary>
        public AttachInfo()
        {
            // Properties must exist before MimeType or IsCompressed are touched, since both live
            // in it.
            Properties = new Dictionary<string,string>();
            Transform = AttachmentSignatureTransform.AttachmentContentSignatureTransform;
            // For example "<32 hex digits>@advance", the same shape Factory uses for message IDs.
            ContentId = Guid.NewGuid().ToString("N") + "@advance";
        }

        /// <summary>
        /// Construct an attach block
        /// </summary>
        /// <param name="data">The full data to send in the attachment</param>
        /// <param name="fileName">Name of file - leave null to use ContentId</param>
        /// <param name="mimeType">MIME type of data</param>
        /// <param name="digest">Optional - when data is not the entire payload</param>
        public AttachInfo(byte[] data, string fileName, string mimeType, byte[] digest) : this() {
            if (data == null)
                throw new ArgumentNullException("data");

            MimeType = mimeType;
            FileName = fileName;
            // Supplying a digest marks the data as already compressed.
            if (digest != null)
                PreProcessed(digest);
            Data = new StreamWrapper();
            try {
                // Rewound so readers start at the first byte.
                Data.Write(data, 0, data.Length);
                Data.Seek(0L, SeekOrigin.Begin);
            } catch {
                if (Data != null)
                    Data.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Construct an attach block from a supplied data stream
        /// </summary>
        /// <param name="data">The full data to send in the attachment</param>
        /// <param name="fileName">Name of file - leave null to use ContentId</param>
        /// <param name="mimeType">MIME type of data</param>
        /// <param name="digest">Optional - when data is not the entire payload</param>
        public AttachInfo(Stream data, string fileName, string mimeType, byte[] digest) : this()
        {
            MimeType = mimeType;
            FileName = fileName;
            if (digest != null)
                PreProcessed(digest);
            // Kept as given, neither copied nor rewound. Dispose closes it.
            Data = data;
        }

        /// <summary>
        /// Indicate that this data has been gzip'ed already.
        /// </summary>
        /// <param name="digest">Digest of the preprocessed data - not the unprocessed data</param>
        public void PreProcessed(byte[] digest)
        {
            // Also records compression in Properties, so toPartInfo carries the Compressed and
            // CompressionType entries.
            IsCompressed = true;
            preprocessed = true;
            Digest = digest;
        }

        /// <summary>
        /// For received parts the href must start with "cid:". For example "cid:a1@x" gives
        /// ContentId "a1@x".
        /// </summary>
        internal AttachInfo(PartInfo pi)
        {
            if (pi == null)
                throw new ArgumentNullException("pi");

            Properties = pi.ToDictionary();
            if (pi.href == null)
                throw new InvalidHeaderException("Partinfo needs a HREF in received envelope");
            else if (pi.href.StartsWith("cid:", StringComparison.Ordinal))
                ContentId = pi.href.Substring(4);
            else
                throw new InvalidHeaderException("PartInfo HREF must reference content id  in received envelope");
        }

        internal PartInfo toPartInfo()
        {
            return new PartInfo
                {
                    href = "cid:" + ContentId,
                    PartProperties = Properties.ToProperties()
                };
        }

        /// <summary>
        /// The filename for the content - if this is null, we use the ContentId...
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// ContentId of link
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// Any mime type associated with the data (can be and is by default, null)
        /// </summary>
        public string MimeType
        {
            get
            {
                string result = null;
                Properties.TryGetValue("MimeType", out result);
                return result;
            }
            set
            {
                // Null removes the entry, so the property reads back as absent rather than empty.
                if (value == null)
                    Properties.Remove("MimeType");
                else
                    Properties["MimeType"] = value;
            }
        }

        /// <summary>
        /// When reading, this is the ONLY way to work out the size...
        /// also the only way to verify the data is legit...
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] Digest { get; internal set; }


        /// <summary>
        /// Data associated with block. Length of stream may not mean anything!
        /// </summary>
        public Stream Data { get; set; }

        /// <summary>
        /// Is this content compressed in transit...
        /// </summary>
        public bool IsCompressed
        {
            get
            {
                // A "Compressed" entry counts whatever its value. Otherwise only CompressionType
                // "application/gzip" counts.
                if (Properties.ContainsKey("Compressed"))
                    return true;
                string type;
                Properties.TryGetValue("CompressionType", out type);
                return type == "application/gzip";
            }
            set
            {
                if (value)
                {
                    Properties["Compressed"] = "true";
                    Properties["CompressionType"] = "application/gzip";
                }
                else
                {
                    // Both keys are removed, so neither test in the getter still holds.
                    Properties.Remove("Compressed");
                    Properties.Remove("CompressionType");
                }
            }
        }

        /// <summary>
        /// Any extra meta data or properties for the message. The following are standard AS4
        /// note changes to this parameter are not flushed.
        /// </summary>
        public IDictionary<string, string> Properties { get; private set; }

        #region IDisposable Members

        /// <summary>
        /// Free underlying resources.
        /// </summary>
        public void Dispose()
        {
            // Repeat calls are harmless because Data is cleared.
            if (Data != null)
                Data.Dispose();
            Data = null;
        }

        #endregion
    }
}
