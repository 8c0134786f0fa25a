/*
 * Gzip-compresses an attachment into the output stream and feeds the compressed bytes to the given
 * hash. Prepare chooses a path by whether the output can seek. A seekable output is compressed in
 * place, then rewound and hashed. Otherwise the data is compressed into a seekable StreamWrapper
 * first and then copied out with the hash through PreparePreCompressed.
 */
using System;
using System.IO.Compression;
using System.Security.Cryptography;

using System.Diagnostics.CodeAnalysis;
using System.IO;

using ELRALIN.Transport.Utility;

namespace ELRALIN.Transport.Transport
{
    internal static class AttachmentPreparer
    {
        public static void PreparePreCompressed(Stream compressed, Stream output, HashAlgorithm hash)
        {
            compressed.CopyTo(output, hash);
        }

        private static void PrepareSeekable(Stream input, Stream output, HashAlgorithm hash)
        {
            // The start position is saved so the output can be rewound to where this attachment's
            // compressed bytes begin before hashing.
            long position = output.Position;
            // leaveOpen is true so disposing the gzip stream does not close output, which is still
            // needed for the seek and hash below.
            using (GZipStream gz = new GZipStream(output, CompressionMode.Compress, true))
            {
                input.CopyTo(gz);

                gz.Flush();
            }
            // The rewind comes after the using block because disposing the GZipStream writes its
            // last bytes; rewinding any earlier would hash incomplete data.
            output.Seek(position, SeekOrigin.Begin);

            Util.hash(output, hash);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times",
            Justification = "You can safely calll dispose multiple times.")]
        public static void Prepare(Stream input, Stream output, HashAlgorithm hash)
        {
            if (output.CanSeek)
            {
                PrepareSeekable(input, output, hash);
                return;
            }

            // A non-seekable output can't be rewound, so the compressed bytes go to a wrapper that
            // can be.
            using (StreamWrapper wrapper = new StreamWrapper())
            {
                using (GZipStream gz = new GZipStream(wrapper, CompressionMode.Compress, true))
                {
                    input.CopyTo(gz);
                    gz.Flush();
                }
                wrapper.Seek(0, SeekOrigin.Begin);
                PreparePreCompressed(wrapper, output, hash);
            }
        }
    }
}
