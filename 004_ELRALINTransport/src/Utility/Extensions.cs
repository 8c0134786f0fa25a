/*
 * Extension helpers for stream line reading and writing, gzip detection, array chunking, quote and
 * line-ending trimming, and feeding data into HashAlgorithm objects. Text written to streams and
 * hashes is encoded with Util.Encoding, and the buffered loops size their buffer from
 * Transport.Options.BufferSize. Hashing spans several calls: Write, WriteStream or the hashing
 * CopyTo feed blocks, and GetFinalHash must come last to close the hash and read its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELRALIN.Transport.Utility
{
	public static class Extensions
	{
        static readonly byte[] GzipMagic = new byte[] { 0x1f, 0x8b };
        /// <summary>
        /// Rewinds to position 0, reads two bytes, rewinds again and compares them with GzipMagic,
        /// so the stream is left at its start whatever its earlier position. The second byte is
        /// compared only if the first matches, and on a stream shorter than two bytes the unread
        /// probe slots stay zero.
        /// </summary>
        public static bool IsCompressed(this Stream data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (!data.CanSeek)
            {
                throw new ArgumentException("The stream provided must be seekable", "data");
            }
            data.Position = 0;
            var probe = new byte[2];
            data.Read(probe, 0, 2);
            data.Position = 0;
            var compressed = true;

            compressed = (probe[0] == GzipMagic[0]);
            if (compressed)
            {
                compressed = (probe[1] == GzipMagic[1]);
            }

            return compressed;
        }

		public static HashSet<T> ToHashSet<T>(this IEnumerable<T> that)
		{
			return new HashSet<T>(that);
		}

		/// <summary>
		/// Cuts the array into lists of chunkSize items in order, the last holding what is left:
		/// five items with chunkSize 2 give [0,1], [2,3], [4]. An empty array gives an empty list,
		/// not one empty chunk.
		/// </summary>
		public static IList<IList<T>> Split<T>(this T[] input, int chunkSize)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (chunkSize < 1)
            {
                throw new ArgumentOutOfRangeException("chunkSize", "Chunk size must be greater than zero");
            }

			var list = new List<IList<T>>();
            if (input.Length < 1)
            {
                return list;
            }

		    var index = 0;
            var upper_index = chunkSize;
			while (index < input.Length)
			{
				var vals = new List<T>();
				// index carries over between chunks, and upper_index, raised by chunkSize after
				// each chunk, is the exclusive end of the current one.
				for(; index < input.Length && index < upper_index; index++)
				{
					vals.Add(input[index]);
				}
				upper_index += chunkSize;
				list.Add(vals);
			}
			return list;
		}

		/// <summary>
		/// Copies the list into an array first and reuses the array overload.
		/// </summary>
		public static IList<IList<T>> Split<T>(this IList<T> input, int chunkSize)
		{
			return input.ToArray().Split(chunkSize);
		}

		#region Exception extensions

		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		public static int GetHResult(this Exception ex)
		{
			return Marshal.GetHRForException(ex);
		}

		#endregion


		#region Stream related functions and whatnot	

		public static void WriteLine(this Stream stream, string format, params object[] args)
		{
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }
			// With no args the format is written as it stands, so braces in it are not read as
			// placeholders; either way CRLF is appended.
			stream.Write((args != null && args.Length > 0 ? 
                string.Format(CultureInfo.InvariantCulture, format, args) : format) +
                "\r\n");
		}

		public static void WriteLine(this Stream stream)
		{
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
			stream.Write("\r\n");
		}

		public static void Write(this Stream stream, string value)
		{
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
			// Util.Encoding is UTF-8 without a byte order mark; all bytes are written at the
			// stream's current position.
			var bytes = Util.Encoding.GetBytes(value);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Removes every leading and every trailing double quote but keeps inner ones, so two
		/// leading quotes, then a"b, then one trailing quote give a"b.
		/// </summary>
		public static string StripQuotes(this string input)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
			var vout = input;
			while (vout.StartsWith("\"", StringComparison.Ordinal))
			{
				vout = vout.Substring(1);
			}
			while (vout.EndsWith("\"", StringComparison.Ordinal))
			{
				vout = vout.Substring(0, vout.Length - 1);
			}
			return vout;
		}

		public static string ReadLine(this Stream input)
		{
			return input.ReadLine(true);
		}

		/// <summary>
		/// Returns null only when the stream ends before any byte; with doChomp one line ending is
		/// removed by Chomp, otherwise the terminator stays.
		/// </summary>
		public static string ReadLine(this Stream input, bool doChomp)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
			var array = input.ReadLineCharArray();
            if (array == null)
            {
                return null;
            }
			var str =  new string(array);
            if (!doChomp)
            {
                return str;
            }
            return Extensions.Chomp(str);
        }

		/// <summary>
		/// Reads one byte at a time, so the stream is left just after the '\n' and nothing past the
		/// line is consumed. Each byte becomes one char as it is, so multi-byte UTF-8 characters
		/// are not decoded. A last line without '\n' is returned as read.
		/// </summary>
		public static char[] ReadLineCharArray(this Stream input)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            // line_feed starts at zero and holds the last byte read; the loop ends once that byte
            // is '\n', which is kept in the result.
            var line_feed = new byte();
			var le = new List<char>();
			while (line_feed != '\n')
			{
				var readValue = input.ReadByte();
				if (readValue == -1)
				{
					if (le.Count > 0)
					{
						break;
					}
					return null;
				}
				line_feed = (byte)(readValue);
				le.Add((char)line_feed);
			}
			return le.ToArray();
		}

		/// <summary>
		/// Removes at most one line ending, trying "\r\n" and "\n\r" before a single '\n' or '\r':
		/// "a\r\n" and "a\n\r" give "a", while "a\n\n" gives "a\n".
		/// </summary>
		public static string Chomp(this String input)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
			if (input.EndsWith("\r\n", StringComparison.Ordinal))
			{
				return input.Substring(0, input.Length - 2);
			}
			if (input.EndsWith("\n\r", StringComparison.Ordinal))
			{
				return input.Substring(0, input.Length - 2);
			}
			if (input.EndsWith("\n", StringComparison.Ordinal))
			{
				return input.Substring(0, input.Length - 1);
			}
            if (input.EndsWith("\r", StringComparison.Ordinal))
            {
                return input.Substring(0, input.Length - 1);
            }
			return input;
		}

		/// <summary>
		/// An empty list is left unchanged.
		/// </summary>
		public static void RemoveLast<T>(this IList<T> ob)
		{
            if (ob == null) {
                throw new ArgumentNullException("ob");
            }
			if (ob.Count > 0)
			{
				ob.RemoveAt(ob.Count - 1);
			}
		}

		#endregion

		#region Hashing Algorithm methods

		/// <summary>
		/// Feeds the UTF-8 bytes of line into the hash without finishing it; no output buffer is
		/// passed, so only the hash state changes.
		/// </summary>
		public static void Write(this HashAlgorithm hash, string line)
		{
            if (hash == null)
            {
                throw new ArgumentNullException("hash");
            }
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

			var lineInBytes = Util.Encoding.GetBytes(line);
			hash.TransformBlock(lineInBytes, 0, lineInBytes.Length, null, 0);
		}

		/// <summary>
		/// Hashes every chunk until Read returns 0; the last pass hands TransformBlock a count of
		/// zero. The hash stays open for GetFinalHash.
		/// </summary>
		public static void WriteStream(this HashAlgorithm hash, Stream input)
		{
            if (hash == null)
            {
                throw new ArgumentNullException("hash");
            }
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
			var buffer = new byte[Transport.Options.BufferSize];
			var bytesRead = -1;
			while (bytesRead != 0)
			{
				bytesRead = input.Read(buffer, 0, buffer.Length);
				hash.TransformBlock(buffer, 0, bytesRead, null, 0);
			}
		}

		/// <summary>
		/// Each chunk is hashed and then written, so the hash covers exactly the bytes copied to
		/// output; the hash is left unfinished.
		/// </summary>
		public static void CopyTo(this Stream input, Stream output, HashAlgorithm hash)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            if (hash == null)
            {
                throw new ArgumentNullException("hash");
            }

			var buffer = new byte[Transport.Options.BufferSize];
			var bytesRead = -1;
			while (bytesRead != 0)
			{
				bytesRead = input.Read(buffer, 0, buffer.Length);
				hash.TransformBlock(buffer, 0, bytesRead, null, 0);
				output.Write(buffer, 0, bytesRead);
			}
		}

		public static byte[] GetFinalHash(this HashAlgorithm hash)
		{
            if (hash == null)
            {
                throw new ArgumentNullException("hash");
            }
			// The empty final block closes the hash, after which Hash holds the digest of
			// everything fed in before.
			hash.TransformFinalBlock(new byte[0], 0, 0);
			return hash.Hash;
		}

		/// <summary>
		/// Copies from the current positions until Read returns 0, without rewinding either stream
		/// or flushing output.
		/// </summary>
		public static void CopyTo(this Stream input, Stream output)
		{
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            var buffer = new byte[Transport.Options.BufferSize];
            while (true)
            {
                var bytesRead = input.Read(buffer, 0, buffer.Length);
                if( bytesRead == 0) {
                    break;
                }
                output.Write(buffer, 0, bytesRead);
            }
		}

		#endregion
	}
}
