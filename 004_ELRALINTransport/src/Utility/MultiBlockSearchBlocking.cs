/*
 * Splits a stream into the pieces between occurrences of a separator, writing each piece to a
 * caller's stream. Two blocks of MbsBlockSize bytes form one window of twice that size; rot slides
 * the window forward a block and refills its second half, and next scans from index, copies bytes
 * out and skips the separator. end marks, in window positions, where the input ran out, and each
 * rot moves it down a block.
 */
using System;
using System.Globalization;
using System.IO;
using ELRALIN.Transport.Transport.Exceptions;


namespace ELRALIN.Transport.Utility
{
    internal sealed class MultiBlockSearchBlocking : IMultiBlock
    {
        /// <summary>
        /// buf1 is the window's first half and the only one copied to output; buf2 is the
        /// read-ahead half.
        /// </summary>
        private byte[] buf1;
        private byte[] buf2;
        private readonly Stream input;
        private readonly byte[] seperator;
        private int buf_len = -1;
        private int index;

        /// <summary>
        /// if not -1 this will limit the amount of bytes read from the input stream
        /// </summary>
        private readonly long content_length = -1;

        /// <summary>
        /// Total bytes taken from input, checked against content_length.
        /// </summary>
        private int bytes_read;

        /// <summary>
        /// Maps a window position to buf1 below buf_len and to buf2 from buf_len up.
        /// </summary>
        private byte this[int i]
        {
            get
            {
                if (i < 0 || i >= buf_len * 2)
                    throw new ArgumentOutOfRangeException("i", i, "Outside bounds of array");
                if (i < buf_len)
                    return buf1[i];
                else
                    return buf2[i - buf_len];
            }
        }

        /// <summary>
        /// Swaps the halves so the read-ahead block becomes buf1 and moves index back a block so it
        /// still points at the same byte. Once input has ended, buf2 is zeroed and end shifted down
        /// instead of reading. A short read keeps reading until buf2 is full, input returns 0 or
        /// content_length is reached; end then becomes buf_len plus the bytes placed in buf2.
        /// </summary>
        private void rot() // called from ctor
        {
            var count = 0;
            var temp = buf1;
            buf1 = buf2;
            index -= buf_len;

            buf2 = temp;

            if (end != -1)
            {
                Array.Clear(buf2, 0, buf_len);

                end -= buf_len;
                return;
            }

            var want = readLimit(buf_len);
            // readLimit gives 0 once content_length is used up; Read is skipped and this counts as
            // end of input.
            var read = want > 0 ? input.Read(buf2, 0, want) : 0;
            bytes_read += read;
            if (read == 0)
            {
                end = buf_len;
                return;
            }

            if (read >= buf_len)
            {
                count = 0;
                return;
            }

            count = buf_len + read;
            var read2 = -1;
            while (read < buf_len)
            {
                if (read2 == 0 || (content_length != -1 && bytes_read >= content_length))
                {
                    end = count;
                    return;
                }

                read2 = input.Read(buf2, read, readLimit(buf_len - read));
                bytes_read += read2;

                if (read2 < buf_len - read)
                {
                    count += read2;
                    read += read2;
                    continue;
                }

                count = 0;
                break;
            }
        }

        /// <summary>
        /// Caps a read of count bytes at what content_length still allows.
        /// </summary>
        private int readLimit(int count)
        {
            // With content_length 100 and 96 bytes already read, a request for 4096 becomes 4.
            return content_length == -1 ? count : (int)Math.Min(count, content_length - bytes_read);
        }

        private int end = -1;
        public MultiBlockSearchBlocking(string sep, Stream input, long content_length)
        {
            if (sep == null)
            {
                throw new ArgumentNullException("sep");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            this.content_length = content_length;

            if (content_length < 0 && content_length != -1)
                throw new ArgumentOutOfRangeException("content_length", content_length,
                                                      "Content length must be a positive integer");


            buf_len = Transport.Options.MbsBlockSize;

            buf1 = new byte[buf_len];
            buf2 = new byte[buf_len];
            seperator = Util.Encoding.GetBytes(sep);
            // The separator must be shorter than a block: next calls hit only with index below
            // buf_len, so the comparison never runs past the window.
            if (seperator.Length >= buf_len)
                throw new ArgumentOutOfRangeException("sep", input,
                    String.Format(CultureInfo.InvariantCulture,
                    "Seperator length must be less than the buffer size which is {0}", buf_len));
            this.input = input;

            end = -1;
            // The two rotations load the first two blocks into buf1 and buf2; index is reset
            // because each rot moved it back. On empty input end ends up 0, so the first next
            // returns false.
            rot();
            rot();
            index = 0;
        }

        private bool hit()
        {
            var temp = index;
            var i = 0;
            while (i < seperator.Length)
            {
                if (endHit)
                    return false;
                if (this[temp] != seperator[i])
                    return false;
                i++;
                temp++;
            }
            return true;
        }

        private bool endHit
        {
            get
            {
                return (end != -1 && index >= end);
            }
        }

        /// <summary>
        /// Writes the bytes from index up to the next separator, or to the end of data, and moves
        /// past the separator; returns false only when nothing is left. With a block of 8 and input
        /// "ab--cd" split on "--", calls write "ab", then "cd", then return false.
        /// </summary>
        public bool next(Stream output)
        {
            if (endHit) return false;

            var prev = index;
            while (index < buf_len * 2)
            {
                if (hit())
                {
                    output.Write(buf1, prev, index - prev);
                    index += seperator.Length;

                    // Still within buf1 or at its very end, so no rotation; otherwise the
                    // separator reached into buf2 and rot brings index back below buf_len.
                    if (index <= buf_len)
                        break;
                    rot();
                    break;
                }
                index++;
                // Data ended with no separator: the rest of buf1 from prev is the last piece, and
                // IllegalStateException is thrown if its count is not positive or would run past
                // buf1.
                if (endHit)
                {
                    var count = index - prev;
                    if (count < 1)
                    {
                        throw new IllegalStateException("count of bytes to write is less than 1: index={0} prev={1},buf_len={2},buf_len-prev={3},bytes_read={4},count={5}",
                            index, prev, buf_len, buf_len - prev, bytes_read, count);
                    }
                    if (prev + count > buf_len)
                    {
                        throw new IllegalStateException("final write will overread buffer: index={0} prev={1},buf_len={2},buf_len-prev={3},bytes_read={4},count={5}",
                            index, prev, buf_len, buf_len - prev, bytes_read, count);
                    }
                    output.Write(buf1, prev, count);

                    break;
                }
                // Reached the end of buf1 without a separator: flush its remaining bytes, rotate,
                // and continue from the start of the new buf1.
                if (index >= buf_len)
                {
                    output.Write(buf1, prev, buf_len - prev);
                    rot();
                    prev = 0;
                }
            }
            return true;
        }
    }
}
