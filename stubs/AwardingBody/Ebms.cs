// Stand-in for an awarding body's ebMS 3 / AS4 server: SOAP 1.2 envelopes with WS-Security XML-DSig
// (RSA-SHA1, exclusive c14n, SHA1 digests), as the ELRALIN client (004 Transport) writes and reads them.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace AwardingBodyStandIn;

static class Ns
{
    public const string S12 = "http://www.w3.org/2003/05/soap-envelope";
    public const string Eb = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/";
    public const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
    public const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
    public const string Ds = "http://www.w3.org/2000/09/xmldsig#";
    public const string Ebbp = "http://docs.oasis-open.org/ebxml-bp/ebbp-signals-2.0";
    public const string ExcC14n = "http://www.w3.org/2001/10/xml-exc-c14n#";
    public const string RsaSha1 = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
    public const string Sha1 = "http://www.w3.org/2000/09/xmldsig#sha1";
    public const string Base64Binary = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";
    public const string X509v3 = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";
    public const string SwaContent = "http://docs.oasis-open.org/wss/oasis-wss-SwAProfile-1.1#Attachment-Content-Signature-Transform";
}

static class Xml
{
    public static XmlElement Child(XmlNode parent, string localName) =>
        parent?.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == localName);

    public static IEnumerable<XmlElement> Children(XmlNode parent, string localName) =>
        parent == null ? [] : parent.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == localName);

    public static XmlElement Descendant(XmlNode root, string localName) =>
        root?.SelectSingleNode($"descendant::*[local-name()='{localName}']") as XmlElement;

    public static string Text(XmlNode parent, params string[] path)
    {
        XmlNode n = parent;
        foreach (var p in path) n = Child(n, p);
        return n?.InnerText.Trim();
    }

    /// <summary>The element whose Id / id / wsu:Id / xml:id attribute has this value.</summary>
    public static XmlElement ById(XmlDocument doc, string id)
    {
        foreach (XmlElement e in doc.SelectNodes("//*"))
            foreach (XmlAttribute a in e.Attributes)
                if ((a.LocalName == "Id" || a.LocalName == "id" || a.LocalName == "ID") && a.Value == id)
                    return e;
        return null;
    }

    /// <summary>Exclusive c14n (no comments) of an element, as SignedXml computes it for a same-document reference.</summary>
    public static byte[] C14n(XmlElement e)
    {
        var d = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
        d.LoadXml(e.OuterXml);
        var t = new XmlDsigExcC14NTransform();
        t.LoadInput(d);
        using var s = (Stream)t.GetOutput(typeof(Stream));
        using var ms = new MemoryStream();
        s.CopyTo(ms);
        return ms.ToArray();
    }

    public static byte[] Sha1(byte[] data) => SHA1.HashData(data);

    public static XmlDocument Load(byte[] xml)
    {
        var d = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
        using var ms = new MemoryStream(xml);
        d.Load(ms);
        return d;
    }

    public static byte[] Bytes(XmlDocument d)
    {
        using var ms = new MemoryStream();
        using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = false }))
            d.Save(w);
        return ms.ToArray();
    }
}

/// <summary>Builds the awarding body's signed replies.</summary>
sealed class EnvelopeBuilder
{
    readonly XmlDocument doc = new() { PreserveWhitespace = true };
    readonly XmlElement header, messaging, security;
    readonly List<(string Uri, string Transform, byte[] Digest)> extraRefs = new();

    public EnvelopeBuilder()
    {
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
        var env = doc.CreateElement("S12", "Envelope", Ns.S12);
        doc.AppendChild(env);
        foreach (var (p, u) in new[] { ("eb", Ns.Eb), ("wsse", Ns.Wsse), ("wsu", Ns.Wsu), ("ds", Ns.Ds) })
            env.SetAttribute("xmlns:" + p, u);
        header = El(env, "S12", "Header", Ns.S12);
        messaging = El(header, "eb", "Messaging", Ns.Eb);
        Attr(messaging, "S12", "mustUnderstand", Ns.S12, "true");
        Attr(messaging, "wsu", "Id", Ns.Wsu, "_" + Guid.NewGuid().ToString("N"));
        El(env, "S12", "Body", Ns.S12);
        security = doc.CreateElement("wsse", "Security", Ns.Wsse);
        Attr(security, "S12", "mustUnderstand", Ns.S12, "true");
    }

    public XmlDocument Document => doc;

    public XmlElement El(XmlNode parent, string prefix, string name, string ns, string text = null)
    {
        var e = doc.CreateElement(prefix, name, ns);
        if (text != null) e.InnerText = text;
        parent.AppendChild(e);
        return e;
    }

    void Attr(XmlElement e, string prefix, string name, string ns, string value)
    {
        var a = doc.CreateAttribute(prefix, name, ns);
        a.Value = value;
        e.Attributes.Append(a);
    }

    XmlElement Eb(XmlNode parent, string name, string text = null) => El(parent, "eb", name, Ns.Eb, text);

    static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");

    public static string NewMessageId() => Guid.NewGuid().ToString("N") + "@awardingbody.elralin";

    XmlElement MessageInfo(XmlElement parent, string messageId, string refTo)
    {
        var mi = Eb(parent, "MessageInfo");
        Eb(mi, "Timestamp", Now());
        Eb(mi, "MessageId", messageId);
        if (!string.IsNullOrEmpty(refTo)) Eb(mi, "RefToMessageId", refTo);
        return mi;
    }

    /// <summary>Receipt for a user message: ebbp NonRepudiationInformation echoing the request's ds:References.</summary>
    public string Receipt(string refTo, IEnumerable<XmlElement> requestReferences)
    {
        var id = NewMessageId();
        var sm = Eb(messaging, "SignalMessage");
        MessageInfo(sm, id, refTo);
        var nri = El(Eb(sm, "Receipt"), "ebbp", "NonRepudiationInformation", Ns.Ebbp);
        foreach (var r in requestReferences)
        {
            var part = El(nri, "ebbp", "MessagePartNRInformation", Ns.Ebbp);
            part.AppendChild(doc.ImportNode(r, true));
        }
        return id;
    }

    /// <summary>An ebMS Error signal.</summary>
    public string Error(string refTo, string code, string shortDescription, string severity, string category, string description, string detail)
    {
        var id = NewMessageId();
        var sm = Eb(messaging, "SignalMessage");
        MessageInfo(sm, id, refTo);
        var err = Eb(sm, "Error");
        err.SetAttribute("category", category);
        err.SetAttribute("errorCode", code);
        err.SetAttribute("origin", "ebMS");
        if (!string.IsNullOrEmpty(refTo)) err.SetAttribute("refToMessageInError", refTo);
        err.SetAttribute("severity", severity);
        err.SetAttribute("shortDescription", shortDescription);
        var d = Eb(err, "Description", description);
        Attr(d, "xml", "lang", "http://www.w3.org/XML/1998/namespace", "en");
        if (detail != null) Eb(err, "ErrorDetail", detail);
        return id;
    }

    /// <summary>A user message carrying one gzip payload (signed with the SwA content transform).</summary>
    public string UserMessage(string from, string to, string service, string action, string mimeType, string contentId, byte[] gzipped)
    {
        var id = NewMessageId();
        var um = Eb(messaging, "UserMessage");
        MessageInfo(um, id, null);
        var pi = Eb(um, "PartyInfo");
        var f = Eb(pi, "From"); Eb(f, "PartyId", from); Eb(f, "Role", "awardingBody");
        var t = Eb(pi, "To"); Eb(t, "PartyId", to); Eb(t, "Role", "centre");
        var ci = Eb(um, "CollaborationInfo");
        Eb(ci, "Service", service);
        Eb(ci, "Action", action);
        Eb(ci, "ConversationId", Guid.NewGuid().ToString("N"));
        var part = Eb(Eb(um, "PayloadInfo"), "PartInfo");
        part.SetAttribute("href", "cid:" + contentId);
        var props = Eb(part, "PartProperties");
        foreach (var (n, v) in new[] { ("MimeType", mimeType), ("Compressed", "true"), ("CompressionType", "application/gzip") })
            Eb(props, "Property", v).SetAttribute("name", n);
        extraRefs.Add(("cid:" + contentId, Ns.SwaContent, Xml.Sha1(gzipped)));
        return id;
    }

    /// <summary>
    /// Signs: references to eb:Messaging and the BinarySecurityToken (exclusive c14n) and to each attachment,
    /// KeyInfo a SecurityTokenReference to the BinarySecurityToken (the only form the client's reader accepts).
    /// </summary>
    public byte[] Sign(X509Certificate2 cert)
    {
        header.AppendChild(security);
        var bstId = "X509-" + Guid.NewGuid().ToString("N");
        var bst = El(security, "wsse", "BinarySecurityToken", Ns.Wsse, Convert.ToBase64String(cert.RawData));
        bst.SetAttribute("EncodingType", Ns.Base64Binary);
        bst.SetAttribute("ValueType", Ns.X509v3);
        Attr(bst, "wsu", "Id", Ns.Wsu, bstId);
        var sig = El(security, "ds", "Signature", Ns.Ds);
        var si = El(sig, "ds", "SignedInfo", Ns.Ds);
        si.SetAttribute("Id", "signedinfo");
        El(si, "ds", "CanonicalizationMethod", Ns.Ds).SetAttribute("Algorithm", Ns.ExcC14n);
        El(si, "ds", "SignatureMethod", Ns.Ds).SetAttribute("Algorithm", Ns.RsaSha1);
        var msgId = messaging.GetAttribute("Id", Ns.Wsu);
        Reference(si, "#" + msgId, Ns.ExcC14n, Xml.Sha1(Xml.C14n(messaging)));
        Reference(si, "#" + bstId, Ns.ExcC14n, Xml.Sha1(Xml.C14n(bst)));
        foreach (var r in extraRefs) Reference(si, r.Uri, r.Transform, r.Digest);
        var value = cert.GetRSAPrivateKey().SignData(Xml.C14n(si), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
        El(sig, "ds", "SignatureValue", Ns.Ds, Convert.ToBase64String(value));
        var str = El(El(sig, "ds", "KeyInfo", Ns.Ds), "wsse", "SecurityTokenReference", Ns.Wsse);
        var r2 = El(str, "wsse", "Reference", Ns.Wsse);
        r2.SetAttribute("URI", "#" + bstId);
        r2.SetAttribute("ValueType", Ns.X509v3);
        return Xml.Bytes(doc);
    }

    void Reference(XmlElement si, string uri, string transform, byte[] digest)
    {
        var r = El(si, "ds", "Reference", Ns.Ds);
        r.SetAttribute("URI", uri);
        El(El(r, "ds", "Transforms", Ns.Ds), "ds", "Transform", Ns.Ds).SetAttribute("Algorithm", transform);
        El(r, "ds", "DigestMethod", Ns.Ds).SetAttribute("Algorithm", Ns.Sha1);
        El(r, "ds", "DigestValue", Ns.Ds, Convert.ToBase64String(digest));
    }
}

/// <summary>Checks the signature of a request from a centre.</summary>
static class SignatureCheck
{
    /// <summary>
    /// Returns "valid", "invalid: ...", "missing" or "unverified: ..." (signer's certificate not known here),
    /// and the signer's certificate when it is known (BinarySecurityToken, or X509IssuerSerial matched
    /// against the centre certificates in the certificate folder).
    /// </summary>
    public static string Check(XmlDocument doc, List<MimePart> parts, IReadOnlyList<X509Certificate2> known, out X509Certificate2 signer)
    {
        signer = null;
        var security = Xml.Descendant(doc, "Security");
        var sig = Xml.Child(security, "Signature");
        var si = Xml.Child(sig, "SignedInfo");
        var value = Xml.Text(sig, "SignatureValue");
        if (si == null || string.IsNullOrEmpty(value)) return "missing";

        var bst = Xml.Child(security, "BinarySecurityToken");
        var issuerSerial = Xml.Descendant(Xml.Child(sig, "KeyInfo"), "X509IssuerSerial");
        if (bst != null)
            signer = X509CertificateLoader.LoadCertificate(Convert.FromBase64String(bst.InnerText.Trim()));
        else if (issuerSerial != null)
        {
            var serial = Norm(Xml.Text(issuerSerial, "X509SerialNumber"));
            signer = known.FirstOrDefault(c => Norm(c.SerialNumber) == serial || DecimalSerial(c) == serial);
            if (signer == null) return "unverified: no certificate with serial " + serial + " in the certificate folder";
        }
        else return "unverified: KeyInfo names no certificate";

        foreach (var r in Xml.Children(si, "Reference"))
        {
            var uri = r.GetAttribute("URI");
            var expected = Xml.Text(r, "DigestValue");
            byte[] actual;
            if (uri.StartsWith("#"))
            {
                var target = Xml.ById(doc, uri.Substring(1));
                if (target == null) return "invalid: reference " + uri + " not found";
                actual = Xml.Sha1(Xml.C14n(target));
            }
            else if (uri.StartsWith("cid:"))
            {
                var transform = (Xml.Descendant(r, "Transform"))?.GetAttribute("Algorithm");
                if (transform != Ns.SwaContent) continue;
                var part = parts.Skip(1).FirstOrDefault(p => p.ContentId == uri.Substring(4));
                if (part == null) return "invalid: attachment " + uri + " missing";
                actual = Xml.Sha1(part.Data);
            }
            else continue;
            if (Convert.ToBase64String(actual) != expected)
                return "invalid: digest of " + uri + " does not match";
        }
        var rsa = signer.GetRSAPublicKey();
        if (!rsa.VerifyData(Xml.C14n(si), Convert.FromBase64String(value), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
            return "invalid: signature value does not verify";
        return "valid";
    }

    static string Norm(string serial) => (serial ?? "").Trim().TrimStart('0').ToUpperInvariant();

    static string DecimalSerial(X509Certificate2 c) =>
        new System.Numerics.BigInteger(c.SerialNumberBytes.Span, isUnsigned: true, isBigEndian: true).ToString().TrimStart('0');
}
