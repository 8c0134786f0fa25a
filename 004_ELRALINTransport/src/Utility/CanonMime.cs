using System;
using System.Collections.Generic;
using System.Text;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ELRALIN.Transport.Utility
{
    /// <summary>
    /// Holds one part's MIME headers, normalised on the way in. Names are stored in canonical
    /// casing in a sorted map, so ToString emits headers in name order rather than arrival order.
    /// </summary>
    public class CanonMime
    {
        /// <summary>
        ///   This is the maximum allowed number of parameters in a MIME header.
        /// </summary>
        ///
        private const int MAX_PARAMETERS = 50;

        /// <summary>
        ///   This is the maximum allowed number of MIME headers.
        /// </summary>
        ///
        private const int MAX_HEADERS = 50;

        /// <summary>
        /// Capped at MAX_HEADERS entries; the callback throws MimeException instead of growing past
        /// the limit.
        /// </summary>
        private readonly IDictionary<string, string> header =
            new LimitedDictionary<string, string>(new SortedDictionary<string, string>(), MAX_HEADERS,
                () => { throw new Transport.Exceptions.MimeException("Too many MIME headers"); });

        /// <summary>
        /// Names whose canonical casing AttemptCasing cannot produce; "content-id" would otherwise
        /// become "Content-Id".
        /// </summary>
        private readonly static IDictionary<string, string> mimeHeaderNames = new Dictionary<string, string>{
            { "content-id", "Content-ID" }
        };

        /// <summary>
        /// Lookup is by the canonical name as stored, e.g. "Content-Type"; returns null when the
        /// header is absent.
        /// </summary>
        public string this[string headerName]
        {
            get
            {
                string vout;
                header.TryGetValue(headerName, out vout);
                return vout;
            }
        }

        public string FileName
        {
            get
            {
                // The stored value keeps its quotes, e.g. filename="ya.png", which are stripped
                // here.
                var disp = GetParameter("Content-Disposition", "filename");
                return disp == null ? null : disp.StripQuotes();
            }
            set
            {
                // Take the existing Content-Disposition, defaulting to "attachment":
                var content_disposition = this["Content-Disposition"] ?? "attachment";

                // Add the filename parameter to it, and update the value:
                //   e.g.  "attachment" -> ("attachment", "ya.png") -> "attachment;filename=\"ya.png\""
                //         "inline" -> ("inline", "ya.png") -> "inline;filename=\"ya.png\""

                AppendFormat("Content-Disposition:{0};filename=\"{1}\"", content_disposition, value);
            }
        }

        public string Cid
        {
            get
            {
                var cid = this["Content-ID"];
                if (cid == null)
                {
                    return null;
                }
                // Returns the text between the first "<" and the first ">", e.g. "<abc@x>" gives
                // "abc@x". A value with no ">" gives a negative length and Substring throws.
                var start_bracket = cid.IndexOf("<", StringComparison.Ordinal) + 1;
                var length = cid.IndexOf(">", StringComparison.Ordinal) - start_bracket;
                return cid.Substring(start_bracket, length);
            }
            set
            {
                // Bypasses normContentID, so the brackets are added here and the value is not
                // trimmed.
                header["Content-ID"] = string.Format(CultureInfo.InvariantCulture, "<{0}>", value);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private static string normGeneric(string v, Func<string, bool> correct, bool lowercase)
        {
            string major;
            var minor = "";
            var semi = v.IndexOf(';');
            if (semi == -1)
            {
                major = v.Trim();
            }
            else
            {
                major = v.Substring(0, semi).Trim();
                // The substring keeps the leading ';', which splitMimeHeader treats as a separator
                // and ExtractParameters then skips.
                minor = normParams(v.Substring(semi));
            }
            if (lowercase)
            {
                major = major.ToLowerInvariant();
            }
            if (!correct(major))
            {
                throw new Transport.Exceptions.MimeException("Parameter not valid");
            }
            return major + minor;
        }

        public void AppendFormat(string format, params object[] args)
        {
            AddString(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        private static string normContentType(string contentType)
        {
            // The check accepts any major part containing '/', so "text/html" passes and
            // "texthtml" throws.
            return normGeneric(contentType, x =>
            {
                if (x.IndexOf("/", StringComparison.Ordinal) == -1)
                {
                    throw new Transport.Exceptions.MimeException("Invalid content type - no '/' found: \"{0}\"", x);
                }
                return true;
            }, true);
        }

        /// <summary>
        ///   Splits a MIME header line "text/html; parameter=value; xxx". The semicolon delimited
        ///   parameters are broken down into a string array. Each parameter is not guaranteed to
        ///   be normalised. A quoted parameter that has embedded semicolons will not be split in
        ///   half.
        /// </summary>
        ///
        internal static IList<string> splitMimeHeader(string s)
        {
            IList<string> _vout = new List<string>();
            if (s == null)
            {
                return _vout;
            }
            var current_token = new StringBuilder();
            var in_quotes = false;
            foreach (var ch in s)
            {
                // Whitespace also splits, so "a = b" outside quotes gives the tokens "a", "=" and
                // "b" rather than one parameter.
                if (!in_quotes && (char.IsWhiteSpace(ch) || ch == ';'))
                {
                    _vout.Add(current_token.ToString());
                    current_token = new StringBuilder();
                    continue;
                }
                if (ch == '"')
                {
                    in_quotes = !in_quotes;
                }
                current_token.Append(ch);
            }
            _vout.Add(current_token.ToString());
            return _vout;
        }

        #region Header checking functions
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        internal static SortedDictionary<string, string> ExtractParameters(string v)
        {
            var vout = new SortedDictionary<string, string>();
            var headers = new LimitedDictionary<string, string>(vout, MAX_PARAMETERS,
                () => { throw new Transport.Exceptions.MimeException("Too many MIME parameters"); });
            var splitParameters = splitMimeHeader(v);
            foreach (var parameter in splitParameters)
            {
                var pp = parameter.Trim();
                if (string.IsNullOrEmpty(pp) || pp == ";")
                {
                    // Skip empty parameters.
                    continue;
                }
                var index = pp.IndexOf("=", StringComparison.Ordinal);
                if (index != -1)
                {
                    // individual parameter has defined param=value (simpleargs)
                    var key = pp.Substring(0, index).ToLowerInvariant();
                    var val = pp.Substring(index + 1);
                    if (!val.StartsWith("\"", StringComparison.Ordinal))
                    {
                        // Quotes are added only to the ends that lack them, e.g. ya.png becomes
                        // "ya.png" and an already quoted value is left as it is.
                        val = "\"" + val;
                    }
                    if (!val.EndsWith("\"", StringComparison.Ordinal))
                    {
                        val += "\"";
                    }
                    headers[key] = val;
                }
                else
                {
                    // Safety catch for parameters without a value.
                    // It could be something like this: text/plain; noargswithnoquotes
                    headers[pp.ToLowerInvariant()] = null;
                }
            }
            return vout;
        }

        /// <summary>
        /// Rebuilds parameters in sorted key order as ";key=value", so the result joins directly
        /// onto the major part. A key with a null value is appended without a leading ';'.
        /// </summary>
        private static string normParams(string v)
        {
            var parameters = ExtractParameters(v);
            var _vout = new StringBuilder();
            foreach (var kvp in parameters)
            {
                if (kvp.Value == null)
                {
                    // param has no value, so just output the key.
                    _vout.Append(kvp.Key);
                }
                else
                {
                    _vout.AppendFormat(";{0}={1}", kvp.Key, kvp.Value);
                }
            }
            return _vout.ToString();
        }

        private static string normContentID(string val)
        {
            var trimmedValue = val.Trim();
            // Checks the trimmed value; a value already wrapped in angle brackets is passed
            // through unchanged.
            if (!(trimmedValue.StartsWith("<", StringComparison.Ordinal) && trimmedValue.EndsWith(">", StringComparison.Ordinal)))
            {
                if (Transport.Options.RequireAngleBracketsInContentId)
                {
                    throw new Transport.Exceptions.MimeException("Content-ID must be surrounded by angle brackets: '{0}'", trimmedValue);
                }
                trimmedValue = "<" + trimmedValue + ">";
            }
            return trimmedValue;
        }
        #endregion

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public static string AttemptCasing(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            var word_array = input.ToLowerInvariant();
            var sb = new StringBuilder();
            var upper = true;

            foreach (var ch in word_array)
            {
                var new_char = ch;
                if (new_char == '-')
                {
                    upper = true;
                }
                else if (upper)
                {
                    new_char = char.ToUpperInvariant(new_char);
                    upper = false;
                }
                sb.Append(new_char);
            }

            return sb.ToString();
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public void AddString(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return;
            }

            // If the first character of the MIME header line is a white space character, then
            // this header is a continuation of the last seen header.
            if (char.IsWhiteSpace(input[0]))
            {
                // A folded line is joined onto the previous raw line and the whole header is
                // parsed again, replacing the earlier value. This recursion ends because
                // _previous_line does not start with whitespace; with no previous line the
                // leading whitespace is trimmed instead.
                AddString(_previous_line == null ? input.TrimStart() : _previous_line + input);
                return;
            }
            _previous_line = input;

            // Find the header name by splitting the header on the first 
            // colon and converting whatever is found right of the
            // colon to a normalised form.
            var split_index = input.IndexOf(':');
            if (split_index == -1)
            {
                // drop malformed header
                return;
            }
            var keyname = input.Substring(0, split_index).ToLowerInvariant();
            var value_with_spaces = input.Substring(split_index + 1).Trim();
            // Some headers get special handling; everything else follows
            // the standard path for default behaviour.
            switch (keyname)
            {
                // Some headers just have to be kept the same, such as Authorization.
                case "authorization":
                    break;
                case "content-disposition":
                    // The disposition type is kept ahead of its parameters, e.g. "attachment;
                    // filename=a" gives "attachment;filename=\"a\"".
                    value_with_spaces = normGeneric(value_with_spaces, x => true, true);
                    break;
                case "content-type":
                    value_with_spaces = normContentType(value_with_spaces);
                    break;
                case "content-id":
                    value_with_spaces = normContentID(value_with_spaces);
                    break;
                default:
                    // By default, the value ahead of any ';' is kept as it is and the
                    // parameters after it are normalised.
                    value_with_spaces = normGeneric(value_with_spaces, x => true, false);
                    break;
            }

            // Normalise the header name using canonical MIME casing
            keyname = getHeaderName(keyname);
            // Perform a whole reset of the header contents, ignoring what
            // was defined before.
            if (header.ContainsKey(keyname))
            {
                // This replaces the value only; the map is sorted by key, so order is unaffected.
                header.Remove(keyname);
            }

            header[keyname] = value_with_spaces;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private static string getHeaderName(string s)
        {
            var word_array = s.ToLowerInvariant();
            string norm;
            mimeHeaderNames.TryGetValue(word_array, out norm);

            return norm ?? AttemptCasing(word_array);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var kvp in header)
            {
                sb.AppendFormat("{0}:{1}\r\n", kvp.Key, kvp.Value);
            }
            // A blank line after the last header ends the header block.
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Parameter names are stored lowercase, so the parameterName lookup only matches lowercase
        /// names. The value is returned with its quotes.
        /// </summary>
        public string GetParameter(string headerName, string parameterName)
        {
            if (headerName == null)
            {
                throw new ArgumentNullException("headerName");
            }
            if (parameterName == null)
            {
                throw new ArgumentNullException("parameterName");
            }
            var headerValue = this[headerName];
            if (headerValue == null)
            {
                return null;
            }
            var parameters = ExtractParameters(headerValue);
            string vout;
            parameters.TryGetValue(parameterName, out vout);
            return vout;
        }

        private string _previous_line;
    }
}
