// Stand-in for an awarding body's ebMS 3 / AS4 server: SwA (multipart/related) reading and writing.
using System.Text;

namespace AwardingBodyStandIn;

/// <summary>One MIME part of a SwA message.</summary>
sealed class MimePart
{
    public Dictionary<string, string> Headers = new(StringComparer.OrdinalIgnoreCase);
    public byte[] Data;

    public string ContentId
    {
        get
        {
            Headers.TryGetValue("Content-ID", out var v);
            return v?.Trim().Trim('<', '>');
        }
    }

    public string FileName
    {
        get
        {
            if (!Headers.TryGetValue("Content-Disposition", out var v)) return null;
            foreach (var p in v.Split(';'))
            {
                var kv = p.Trim();
                if (kv.StartsWith("filename=", StringComparison.OrdinalIgnoreCase))
                    return kv.Substring(9).Trim().Trim('"');
            }
            return null;
        }
    }
}

static class Mime
{
    static readonly Encoding Latin1 = Encoding.Latin1;

    /// <summary>The value of a Content-Type parameter (quotes removed), or null.</summary>
    public static string Parameter(string contentType, string name)
    {
        if (contentType == null) return null;
        foreach (var p in contentType.Split(';').Skip(1))
        {
            var i = p.IndexOf('=');
            if (i > 0 && p.Substring(0, i).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                return p.Substring(i + 1).Trim().Trim('"');
        }
        return null;
    }

    /// <summary>
    /// Splits a body into its parts. A body that is not multipart/related is one part (the envelope).
    /// Line ends may be CRLF or LF (the client's Mono StreamWriter writes LF in the first part's headers).
    /// </summary>
    public static List<MimePart> Parse(byte[] body, string contentType)
    {
        var parts = new List<MimePart>();
        var type = (contentType ?? "").Split(';')[0].Trim();
        if (!type.Equals("multipart/related", StringComparison.OrdinalIgnoreCase))
        {
            parts.Add(new MimePart { Data = body });
            return parts;
        }
        var boundary = Parameter(contentType, "boundary") ?? throw new InvalidDataException("multipart/related without boundary");
        var marker = Latin1.GetBytes("--" + boundary);
        var starts = new List<int>();
        for (int i = IndexOf(body, marker, 0); i >= 0; i = IndexOf(body, marker, i + marker.Length))
            if (i == 0 || body[i - 1] == '\n') starts.Add(i);
        for (int k = 0; k < starts.Count - 1; k++)
        {
            int p = starts[k] + marker.Length;
            if (p + 1 < body.Length && body[p] == '-' && body[p + 1] == '-') break;
            p = SkipLine(body, p);
            int end = starts[k + 1];
            if (end > 0 && body[end - 1] == '\n') end--;
            if (end > 0 && body[end - 1] == '\r') end--;
            var part = new MimePart();
            string last = null;
            while (p < end)
            {
                int next = SkipLine(body, p);
                var line = Latin1.GetString(body, p, next - p).TrimEnd('\r', '\n');
                p = next;
                if (line.Length == 0) break;
                if (char.IsWhiteSpace(line[0]) && last != null) { part.Headers[last] += " " + line.Trim(); continue; }
                int c = line.IndexOf(':');
                if (c <= 0) continue;
                last = line.Substring(0, c).Trim();
                part.Headers[last] = line.Substring(c + 1).Trim();
            }
            part.Data = body.AsSpan(p, Math.Max(0, end - p)).ToArray();
            parts.Add(part);
        }
        if (parts.Count == 0) throw new InvalidDataException("multipart/related body without parts");
        return parts;
    }

    /// <summary>Writes the envelope and the (already gzipped) attachments as multipart/related.</summary>
    public static byte[] Write(byte[] envelope, IEnumerable<(string ContentId, string FileName, byte[] Data)> attachments, out string contentType)
    {
        var boundary = "----=_Part_" + Guid.NewGuid().ToString("N") + "-awardingbody";
        contentType = $"multipart/related; boundary=\"{boundary}\"; type=\"application/soap+xml\"; start=\"<header>\"";
        var ms = new MemoryStream();
        void W(string s) { var b = Latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
        W($"--{boundary}\r\nContent-Type: application/soap+xml; charset=UTF-8\r\nContent-ID: <header>\r\n\r\n");
        ms.Write(envelope);
        foreach (var a in attachments)
        {
            W($"\r\n--{boundary}\r\n");
            if (a.FileName != null) W($"Content-Disposition: attachment;filename=\"{a.FileName}\"\r\n");
            W($"Content-ID: <{a.ContentId}>\r\nContent-Type: application/gzip\r\nContent-Transfer-Encoding: binary\r\n\r\n");
            ms.Write(a.Data);
        }
        W($"\r\n--{boundary}--\r\n");
        return ms.ToArray();
    }

    static int SkipLine(byte[] b, int p)
    {
        while (p < b.Length && b[p] != '\n') p++;
        return Math.Min(b.Length, p + 1);
    }

    static int IndexOf(byte[] hay, byte[] needle, int from)
    {
        var i = hay.AsSpan(from).IndexOf(needle);
        return i < 0 ? -1 : i + from;
    }
}
