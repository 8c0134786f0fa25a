/*
 * Internal helpers: byte-array equality, hashing a stream's contents, the text encoding shared
 * with the Extensions write methods, and conversions between PartInfo or Property arrays and
 * string dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Transport.Xml;

namespace ELRALIN.Transport.Utility
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    static class Util
    {
        /// <summary>
        /// Compares lengths first, then byte by byte, returning at the first difference; two empty
        /// arrays count as equal.
        /// </summary>
        internal static bool eq(this byte[] a, byte[] b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (var i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end but does not finish the hash, so
        /// GetFinalHash or TransformFinalBlock must follow before the digest is read.
        /// </summary>
        public static void hash(Stream stream, HashAlgorithm hash_algorithm)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (hash_algorithm == null)
            {
                throw new ArgumentNullException("hash_algorithm");
            }
            var buffer = new byte[Transport.Options.BufferSize];
            while (true)
            {
                var i = stream.Read(buffer, 0, buffer.Length);
                if (i == 0)
                {
                    return;
                }
                hash_algorithm.TransformBlock(buffer, 0, i, null, 0);
            }
        }

        internal static Encoding Encoding
        {
            // Each access builds a new UTF8Encoding; the false argument stops it emitting a byte
            // order mark.
            get { return new UTF8Encoding(false); }
        }

        internal static IDictionary<string, string> ToDictionary(this PartInfo i)
        {
            if (i == null)
            {
                throw new ArgumentNullException("i");
            }
            if (i.PartProperties == null)
            {
                return new Dictionary<string, string> { { "href", i.href } };
            }
            // Duplicate property names make ToDictionary throw, and a property named "href" makes
            // the Add below throw. When PartProperties is null, the result holds only the href entry.
            var vout = i.PartProperties.ToDictionary(x => x.name, x => x.Value);
            vout.Add("href", i.href);
            return vout;
        }

        internal static Dictionary<string, string> ToDictionary(this Property[] properties)
        {
            // A null array gives an empty dictionary; duplicate names make ToDictionary throw
            // ArgumentException.
            return properties == null ? new Dictionary<string, string>() : properties.ToDictionary(k => k.name, v => v.Value);
        }

        internal static Property[] ToProperties(this IDictionary<string, string> properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            // One Property per entry, in the dictionary's enumeration order.
            return properties.Select(p => new Property { name = p.Key, Value = p.Value }).ToArray();
        }
    }
}
