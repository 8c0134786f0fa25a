/*
 * Process-wide single instance that picks a MIME type for a file name. It checks exam data names
 * first, then a small extension table, and falls back to application/octet-stream.
 */
using System.Collections.Generic;
using System.IO;

namespace ELRALIN.Framework.Data
{
    public class MimeTypes
    {
        const string DEFAULT_MIME_TYPE = "application/octet-stream";
        private IDictionary<string, string> dict = mkdict();

        private static IDictionary<string, string> mkdict()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["exe"] = DEFAULT_MIME_TYPE;
            dic["pdf"] = "application/pdf";
            dic["xml"] = "text/xml";
            dic["txt"] = "text/plain";
            dic["a2cc"] = "application/a2caccess";
            return dic;
        }

        private MimeTypes()
        {
        }

        public static MimeTypes Get { get { return mt; } }

        private static MimeTypes mt = new MimeTypes();

        public string this[string fileName]
        {
            get
            {
                // Checked first, so an exam data file name gets the EDI type whatever its
                // extension.
                if (ExamFile.IsValidExamDataFileName(fileName))
                {
                    return "application/EDI-consent";
                }
                string ext = Path.GetExtension(fileName);
                if (ext.Length == 0)
                {
                    return DEFAULT_MIME_TYPE;
                }
                // Drops the leading dot; the lookup is case-sensitive, so "PDF" falls through to
                // application/octet-stream.
                ext = ext.Substring(1);
                if (dict.ContainsKey(ext))
                {
                    return dict[ext];
                }
                return DEFAULT_MIME_TYPE;
            }
        }
    }
}
