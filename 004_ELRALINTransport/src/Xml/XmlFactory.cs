using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ELRALIN.Transport.Xml
{
    /// <summary>
    /// Reads and writes the SOAP envelope, and digests its signed fragments: SHA1 over the
    /// exclusive canonical form of the element.
    /// </summary>
    public static class XmlFactory
    {
        private static readonly XmlSerializer envelopeSerializer = new XmlSerializer(typeof(Envelope));

        private static readonly XmlSerializerNamespaces prefixes = Prefixes();

        private static XmlSerializerNamespaces Prefixes()
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("S12", Ns.Soap12);
            ns.Add("eb", Ns.Ebms);
            ns.Add("wsse", Ns.Wsse);
            ns.Add("wsu", Ns.Wsu);
            ns.Add("ds", Ns.Ds);
            ns.Add("ebbp", Ns.Ebbp);
            return ns;
        }

        public static Envelope DeserializeEnvelope(Stream input)
        {
            return (Envelope)envelopeSerializer.Deserialize(input);
        }

        /// <summary>
        /// Writes the envelope as UTF-8 without a byte order mark; the stream is left open.
        /// </summary>
        public static void Serialize(Envelope envelope, Stream output)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                envelopeSerializer.Serialize(writer, envelope, prefixes);
            }
        }

        public static XmlDocument ToXmlDocument(Stream input)
        {
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.Load(input);
            return document;
        }

        /// <summary>
        /// Digest of the element whose id (id, Id, wsu:Id or xml:id) is the given one; null when
        /// no element has it.
        /// </summary>
        public static byte[] HashXml(XmlDocument document, string id)
        {
            if (id == null)
                return null;
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if ((attribute.LocalName == "id" || attribute.LocalName == "Id") && attribute.Value == id)
                        return Hash(element);
                }
            }
            return null;
        }

        /// <summary>
        /// Digest of a fragment of the envelope as it will be written.
        /// </summary>
        public static byte[] HashXml(Envelope envelope, string id)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(envelope, stream);
                stream.Position = 0;
                return HashXml(ToXmlDocument(stream), id);
            }
        }

        public static byte[] HashXmlTagName(XmlDocument document, string localName, string namespaceUri)
        {
            XmlNodeList list = document.GetElementsByTagName(localName, namespaceUri);
            return list.Count == 0 ? null : Hash((XmlElement)list[0]);
        }

        private static byte[] Hash(XmlElement element)
        {
            // The element is taken out of its document with the namespace declarations in scope,
            // so that its canonical form does not depend on where it stood.
            XmlDocument fragment = new XmlDocument { PreserveWhitespace = true };
            XmlElement copy = (XmlElement)fragment.ImportNode(element, true);
            for (XmlNode parent = element.ParentNode; parent is XmlElement; parent = parent.ParentNode)
            {
                foreach (XmlAttribute attribute in parent.Attributes)
                {
                    if ((attribute.Prefix == "xmlns" || attribute.Name == "xmlns") && !copy.HasAttribute(attribute.Name))
                        copy.SetAttributeNode((XmlAttribute)fragment.ImportNode(attribute, true));
                }
            }
            fragment.AppendChild(copy);

            XmlDsigExcC14NTransform transform = new XmlDsigExcC14NTransform();
            transform.LoadInput(fragment);
            using (SHA1 sha1 = SHA1.Create())
            {
                return transform.GetDigestedOutput(sha1);
            }
        }
    }

    /// <summary>
    /// The WS-Security token profile values the certificate extractor accepts.
    /// </summary>
    public static class WssConstants
    {
        public const string Base64Binary = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";
        public const string X509v3 = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";
        public const string X509SubjectKeyIdentifier = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509SubjectKeyIdentifier";

        public static bool IsBase64EncType(string encodingType)
        {
            return encodingType == Base64Binary;
        }

        public static bool IsX509ValueType(string valueType)
        {
            return valueType == X509v3;
        }

        public static bool IsX509SkiValueType(string valueType)
        {
            return valueType == X509SubjectKeyIdentifier;
        }
    }
}
