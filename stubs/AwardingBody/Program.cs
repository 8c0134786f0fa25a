// Stand-in for an awarding body's ebMS 3 / AS4 server, which can't be had here. It answers the ELRALIN
// client (004 Transport, driven by 011) over plain HTTP on 127.0.0.1:
//  - a UserMessage (ping, EDI file, XML request) gets a signed Receipt whose ebbp:NonRepudiationInformation
//    echoes the ds:References of the request's signature; each payload is kept, gunzipped, in the inbox;
//  - a PullRequest gets the next file of the outbox as a signed UserMessage (one gzip SwA attachment), or
//    the Error EBMS:0006 (EmptyMessagePartitionChannel) when nothing waits; a Receipt from the centre is recorded;
//  - every exchange is recorded in received/exchanges.jsonl (plus the envelopes) for tests to check.
// Any URL path is accepted; a first path segment of two digits (http://127.0.0.1:18080/01/) is the awarding
// body id the server answers as. Settings (argument, else environment variable, else default):
//   --port ELRALIN_AB_PORT (18080)   --dir ELRALIN_AB_DIR ($ELRALIN_DATA/awardingbody, ELRALIN_DATA=/tmp/elralin-data)
//   --inbox/--outbox/--received/--sent ELRALIN_AB_INBOX/_OUTBOX/_RECEIVED/_SENT (<dir>/inbox, outbox, received, sent)
//   --certs ELRALIN_AB_CERTS (<dir>/certs: centre certificates *.crt, to know and verify the signer)
//   --cert/--key ELRALIN_AB_CERT/_KEY (<certs>/awardingbody.crt, .key: made by make-certs.sh)
//   --ao-id ELRALIN_AB_ID (01: the id used when neither the path nor the file gives one)
//   --verify ELRALIN_AB_VERIFY (1: refuse a request whose signature is invalid; 0: only record it)
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;

namespace AwardingBodyStandIn;

sealed class Settings
{
    public int Port;
    public string Inbox, Outbox, Received, Sent, Certs, Cert, Key, AoId;
    public bool Verify;

    public static Settings Load(string[] args)
    {
        var a = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2) a[args[i].TrimStart('-').ToLowerInvariant()] = args[i + 1];
        string Get(string arg, string env, string def) =>
            a.TryGetValue(arg, out var v) ? v : Environment.GetEnvironmentVariable(env) is { Length: > 0 } e ? e : def;
        var data = Environment.GetEnvironmentVariable("ELRALIN_DATA") is { Length: > 0 } d ? d : "/tmp/elralin-data";
        var dir = Get("dir", "ELRALIN_AB_DIR", Path.Combine(data, "awardingbody"));
        var s = new Settings
        {
            Port = int.Parse(Get("port", "ELRALIN_AB_PORT", "18080")),
            Inbox = Get("inbox", "ELRALIN_AB_INBOX", Path.Combine(dir, "inbox")),
            Outbox = Get("outbox", "ELRALIN_AB_OUTBOX", Path.Combine(dir, "outbox")),
            Received = Get("received", "ELRALIN_AB_RECEIVED", Path.Combine(dir, "received")),
            Sent = Get("sent", "ELRALIN_AB_SENT", Path.Combine(dir, "sent")),
            Certs = Get("certs", "ELRALIN_AB_CERTS", Path.Combine(dir, "certs")),
            AoId = Get("ao-id", "ELRALIN_AB_ID", "01"),
            Verify = Get("verify", "ELRALIN_AB_VERIFY", "1") != "0",
        };
        s.Cert = Get("cert", "ELRALIN_AB_CERT", Path.Combine(s.Certs, "awardingbody.crt"));
        s.Key = Get("key", "ELRALIN_AB_KEY", Path.Combine(s.Certs, "awardingbody.key"));
        return s;
    }
}

sealed class Reply
{
    public int Status = 200;
    public string ContentType = "application/soap+xml; charset=UTF-8";
    public byte[] Body = [];
    public byte[] Envelope;
}

static class Program
{
    static readonly Regex EdiName = new(@"^(?<DataType>[ACDEFLMORSUXZacdeflmorsuxz]{1})(?<CentreNumber>[0-9A-Za-z]{5})(?<AwardingBodyID>[0-9]{2})\.[Xx](?<SequenceNumber>[0-9]{2})$");
    const string EdiService = "uri:syvifen.org.uk/formats/edi/13";
    const string XmlService = "http://syvifen.org.uk/elralin";

    static readonly JsonSerializerOptions Json = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static Settings S;
    static X509Certificate2 Cert;
    static int Seq;

    static int Main(string[] args)
    {
        S = Settings.Load(args);
        foreach (var d in new[] { S.Inbox, S.Outbox, S.Received, S.Sent, S.Certs }) Directory.CreateDirectory(d);
        if (!File.Exists(S.Cert) || !File.Exists(S.Key))
        {
            Console.Error.WriteLine($"No certificate {S.Cert} / key {S.Key}: run stubs/AwardingBody/make-certs.sh first.");
            return 2;
        }
        Cert = X509Certificate2.CreateFromPemFile(S.Cert, S.Key);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{S.Port}/");
        listener.Prefixes.Add($"http://localhost:{S.Port}/");
        listener.Start();
        Console.WriteLine($"Awarding body stand-in on http://127.0.0.1:{S.Port}/ (inbox {S.Inbox}, outbox {S.Outbox}, received {S.Received})");
        while (true)
        {
            var ctx = listener.GetContext();
            try { Handle(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e); try { ctx.Response.Abort(); } catch { } }
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        if (req.HttpMethod != "POST")
        {
            Send(ctx, new Reply { ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("awarding body stand-in: POST ebMS messages here\n") });
            return;
        }
        using var ms = new MemoryStream();
        req.InputStream.CopyTo(ms);
        var body = ms.ToArray();
        var n = ++Seq;
        var stem = Path.Combine(S.Received, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{n:D4}");
        var rec = new Dictionary<string, object> { ["time"] = DateTime.UtcNow, ["path"] = req.Url.AbsolutePath, ["soapAction"] = req.Headers["SOAPAction"] };
        var seg = req.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        var pathAo = seg != null && Regex.IsMatch(seg, "^[0-9]{2}$") ? seg : null;
        Reply reply;
        try
        {
            var parts = Mime.Parse(body, req.ContentType);
            File.WriteAllBytes(stem + "-request.xml", parts[0].Data);
            var doc = Xml.Load(parts[0].Data);
            reply = Process(doc, parts, pathAo, rec);
        }
        catch (Exception e)
        {
            rec["type"] = "Invalid";
            rec["exception"] = e.Message;
            reply = ErrorReply(null, "EBMS:0009", "InvalidHeader", "The request could not be read: " + e.Message, rec);
        }
        if (reply.Envelope != null) File.WriteAllBytes(stem + "-reply.xml", reply.Envelope);
        rec["status"] = reply.Status;
        File.AppendAllText(Path.Combine(S.Received, "exchanges.jsonl"), JsonSerializer.Serialize(rec, Json) + "\n");
        Console.WriteLine($"{req.Url.AbsolutePath} {rec.GetValueOrDefault("type")} {rec.GetValueOrDefault("messageId")} -> {reply.Status} {rec.GetValueOrDefault("reply")}");
        Send(ctx, reply);
    }

    static void Send(HttpListenerContext ctx, Reply r)
    {
        ctx.Response.StatusCode = r.Status;
        ctx.Response.ContentType = r.ContentType;
        ctx.Response.ContentLength64 = r.Body.Length;
        ctx.Response.OutputStream.Write(r.Body);
        ctx.Response.Close();
    }

    static IReadOnlyList<X509Certificate2> KnownCertificates() =>
        Directory.EnumerateFiles(S.Certs, "*.crt").Where(f => Path.GetFullPath(f) != Path.GetFullPath(S.Cert))
            .Select(f => { try { return X509CertificateLoader.LoadCertificateFromFile(f); } catch { return null; } })
            .Where(c => c != null).ToList();

    static Reply Process(XmlDocument doc, List<MimePart> parts, string pathAo, Dictionary<string, object> rec)
    {
        var messaging = Xml.Descendant(doc, "Messaging") ?? throw new InvalidDataException("no eb:Messaging header");
        var signature = SignatureCheck.Check(doc, parts, KnownCertificates(), out var signer);
        rec["signature"] = signature;
        var centre = signer == null ? null : CentreNumber(signer);
        if (centre != null) rec["signerCentre"] = centre;

        var user = Xml.Child(messaging, "UserMessage");
        if (user != null) return HandleUserMessage(doc, user, parts, pathAo, signature, rec);

        XmlElement pull = null;
        var signals = new List<string>();
        foreach (var sm in Xml.Children(messaging, "SignalMessage"))
        {
            var id = Xml.Text(sm, "MessageInfo", "MessageId");
            var refTo = Xml.Text(sm, "MessageInfo", "RefToMessageId");
            // The PullRequest's mpc attribute is never read, so the file handed back is chosen by
            // the signer's centre number and the path's awarding body id. Under ebMS 3, a pull
            // request draws only from the message partition channel it names.
            if (Xml.Child(sm, "PullRequest") != null) { pull = sm; signals.Add("PullRequest"); rec["messageId"] = id; }
            else if (Xml.Child(sm, "Receipt") != null) { signals.Add("Receipt"); rec["receiptFor"] = refTo; }
            else if (Xml.Child(sm, "Error") is { } err)
            {
                signals.Add("Error");
                rec["errorFor"] = refTo;
                rec["errorCode"] = err.GetAttribute("errorCode");
                rec["errorDetail"] = Xml.Text(err, "ErrorDetail") ?? Xml.Text(err, "Description");
            }
        }
        rec["type"] = string.Join("+", signals);
        if (pull == null) return new Reply { Status = 202 };
        var pullId = Xml.Text(pull, "MessageInfo", "MessageId");
        if (Refused(signature)) return ErrorReply(pullId, "EBMS:0101", "FailedAuthentication", "The signature of the pull request is not valid: " + signature, rec);
        return HandlePull(pullId, centre, pathAo, rec);
    }

    static bool Refused(string signature) =>
        signature == "missing" || (S.Verify && signature.StartsWith("invalid"));

    static Reply HandleUserMessage(XmlDocument doc, XmlElement user, List<MimePart> parts, string pathAo, string signature, Dictionary<string, object> rec)
    {
        var id = Xml.Text(user, "MessageInfo", "MessageId");
        var from = Xml.Text(user, "PartyInfo", "From", "PartyId");
        var to = Xml.Text(user, "PartyInfo", "To", "PartyId");
        var service = Xml.Text(user, "CollaborationInfo", "Service");
        var action = Xml.Text(user, "CollaborationInfo", "Action");
        rec["type"] = "UserMessage";
        rec["messageId"] = id;
        rec["from"] = from;
        rec["to"] = to;
        rec["service"] = service;
        rec["action"] = action;
        rec["conversationId"] = Xml.Text(user, "CollaborationInfo", "ConversationId");

        if (string.IsNullOrEmpty(id)) return ErrorReply(null, "EBMS:0009", "InvalidHeader", "MessageInfo/MessageId is missing", rec);
        if (signature == "missing") return ErrorReply(id, "EBMS:0103", "PolicyNoncompliance", "The message is not signed", rec);
        if (Refused(signature)) return ErrorReply(id, "EBMS:0101", "FailedAuthentication", "The signature of the message is not valid: " + signature, rec);
        var ao = to != null && to.StartsWith("syvifen:ab:", StringComparison.OrdinalIgnoreCase) ? to.Substring(11) : null;
        if (ao == null || !Regex.IsMatch(ao, "^[0-9]{2}$") || (pathAo != null && ao != pathAo))
            return ErrorReply(id, "EBMS:0003", "ValueInconsistent", $"This is awarding body {pathAo ?? "syvifen:ab:NN"}; the message is addressed to '{to}'", rec);
        if (from == null || !from.StartsWith("syvifen:ncn:", StringComparison.OrdinalIgnoreCase))
            return ErrorReply(id, "EBMS:0003", "ValueInconsistent", $"The sender '{from}' is not a centre (syvifen:ncn:<centre number>)", rec);

        var saved = new List<object>();
        foreach (var pi in Xml.Children(Xml.Child(user, "PayloadInfo"), "PartInfo"))
        {
            var href = pi.GetAttribute("href");
            var cid = href.StartsWith("cid:") ? href.Substring(4) : href;
            var part = parts.Skip(1).FirstOrDefault(p => p.ContentId == cid);
            if (part == null) return ErrorReply(id, "EBMS:0011", "ExternalPayloadError", $"The payload {href} is not attached", rec);
            var name = SafeName(part.FileName) ?? SafeName(cid);
            if (service == EdiService && (!EdiName.IsMatch(name) || !name.StartsWith(action, StringComparison.OrdinalIgnoreCase)))
                return ErrorReply(id, "EBMS:0003", "ValueInconsistent", $"The EDI file name '{name}' does not fit action '{action}'", rec);
            // Every payload is gunzipped here, whatever its CompressionType part property says,
            // and one that is not gzip is refused with EBMS:0303. Under AS4, compression is
            // optional and is shown per part by that property.
            byte[] data;
            try
            {
                using var gz = new GZipStream(new MemoryStream(part.Data), CompressionMode.Decompress);
                using var outMs = new MemoryStream();
                gz.CopyTo(outMs);
                data = outMs.ToArray();
            }
            catch (Exception e)
            {
                return ErrorReply(id, "EBMS:0303", "DecompressionFailure", $"The payload {href} is not gzip: {e.Message}", rec);
            }
            var path = Path.Combine(S.Inbox, name);
            File.WriteAllBytes(path, data);
            saved.Add(new { contentId = cid, fileName = part.FileName, savedAs = path, size = data.Length });
        }
        rec["payloads"] = saved;

        var b = new EnvelopeBuilder();
        var refs = Xml.Children(Xml.Descendant(doc, "SignedInfo"), "Reference").ToList();
        var receiptId = b.Receipt(id, refs);
        rec["reply"] = new { type = "Receipt", messageId = receiptId, refToMessageId = id, references = refs.Count };
        var env = b.Sign(Cert);
        return new Reply { Body = env, Envelope = env };
    }

    static Reply HandlePull(string pullId, string centre, string pathAo, Dictionary<string, object> rec)
    {
        foreach (var file in OutboxFiles(centre))
        {
            var name = Path.GetFileName(file);
            var sub = Path.GetDirectoryName(file) == Path.GetFullPath(S.Outbox) ? null : Path.GetFileName(Path.GetDirectoryName(file));
            string service, action, fileAo = null, fileCentre = sub, mime;
            var m = EdiName.Match(name);
            if (m.Success)
            {
                service = EdiService;
                action = m.Groups["DataType"].Value;
                fileAo = m.Groups["AwardingBodyID"].Value;
                fileCentre ??= m.Groups["CentreNumber"].Value;
                mime = "application/EDI-consent";
            }
            else
            {
                service = XmlService;
                mime = "application/xml";
                action = Path.GetFileNameWithoutExtension(name);
                try
                {
                    var x = new XmlDocument { XmlResolver = null };
                    x.Load(file);
                    action = Xml.Descendant(x, "TransactionName")?.InnerText.Trim() ?? action;
                    fileAo = Xml.Descendant(x, "Initiator_Party_Id")?.InnerText.Trim();
                    fileCentre ??= Xml.Descendant(x, "Receiver_Party_Id")?.InnerText.Trim();
                }
                catch (XmlException) { }
            }
            var toCentre = centre ?? fileCentre;
            if (string.IsNullOrEmpty(toCentre)) { Console.Error.WriteLine($"{file}: no centre to send it to, left in the outbox"); continue; }
            var ao = pathAo ?? (fileAo != null && Regex.IsMatch(fileAo, "^[0-9]{2}$") ? fileAo : S.AoId);

            byte[] gz;
            using (var outMs = new MemoryStream())
            {
                using (var z = new GZipStream(outMs, CompressionLevel.Optimal, true))
                using (var f = File.OpenRead(file)) f.CopyTo(z);
                gz = outMs.ToArray();
            }
            var cid = Guid.NewGuid().ToString("N") + "@awardingbody.elralin";
            var b = new EnvelopeBuilder();
            var id = b.UserMessage("syvifen:ab:" + ao, "syvifen:ncn:" + toCentre, service, action, mime, cid, gz);
            var env = b.Sign(Cert);
            var body = Mime.Write(env, [(cid, name, gz)], out var ct);
            var sentAs = Path.Combine(S.Sent, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{name}");
            File.Move(file, sentAs);
            rec["reply"] = new { type = "UserMessage", messageId = id, from = "syvifen:ab:" + ao, to = "syvifen:ncn:" + toCentre, service, action, fileName = name, sentAs };
            return new Reply { Body = body, ContentType = ct, Envelope = env };
        }
        return ErrorReply(pullId, "EBMS:0006", "EmptyMessagePartitionChannel", "There is no message available for pulling from this MPC at this moment.", rec, "warning", "Communication");
    }

    /// <summary>Waiting files: outbox/&lt;centre&gt;/* of the pulling centre, then outbox/*; for an unknown centre any.</summary>
    static IEnumerable<string> OutboxFiles(string centre)
    {
        IEnumerable<string> Files(string dir) => Directory.Exists(dir)
            ? Directory.GetFiles(dir).Where(f => !Path.GetFileName(f).StartsWith('.')).OrderBy(f => f, StringComparer.Ordinal)
            : [];
        var root = Path.GetFullPath(S.Outbox);
        if (centre != null) return Files(Path.Combine(root, centre)).Concat(Files(root));
        return Files(root).Concat(Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal).SelectMany(Files));
    }

    static Reply ErrorReply(string refTo, string code, string shortDescription, string detail, Dictionary<string, object> rec,
        string severity = "failure", string category = "Content")
    {
        var b = new EnvelopeBuilder();
        var id = b.Error(refTo, code, shortDescription, severity, category, shortDescription, detail);
        rec["reply"] = new { type = "Error", messageId = id, errorCode = code, refToMessageId = refTo, detail };
        var env = b.Sign(Cert);
        return new Reply { Body = env, Envelope = env };
    }

    /// <summary>The centre number of a centre certificate: the CN after OU=NCN in its subject.</summary>
    static string CentreNumber(X509Certificate2 c)
    {
        var rdns = c.SubjectName.EnumerateRelativeDistinguishedNames().Select(r => (r.GetSingleElementType().FriendlyName, r.GetSingleElementValue())).ToList();
        bool ncn = rdns.Any(r => r.FriendlyName == "OU" && r.Item2 == "NCN");
        return ncn ? rdns.Where(r => r.FriendlyName == "CN").Select(r => r.Item2).FirstOrDefault() : null;
    }

    static string SafeName(string name)
    {
        if (string.IsNullOrWhiteSpace(name)) return null;
        name = Path.GetFileName(name.Replace('\\', '/'));
        foreach (var ch in Path.GetInvalidFileNameChars()) name = name.Replace(ch, '_');
        return name.Length == 0 || name == "." || name == ".." ? null : name;
    }
}
