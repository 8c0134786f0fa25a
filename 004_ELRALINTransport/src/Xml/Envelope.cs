/*
 * Map a SOAP 1.2 envelope onto classes that XmlSerializer reads and writes; its header carries an
 * ebMS 3 Messaging block and a WS-Security block. The Security block holds an optional binary
 * token and an XML-DSig Signature, whose SignedInfo lists digested References and whose KeyInfo
 * points at the signing certificate by reference, issuer and serial, or key identifier. Messaging
 * carries at most one UserMessage with party, collaboration, property and payload details, plus
 * any number of SignalMessages holding a pull request, a receipt or errors. Receipts hold ebBP
 * non-repudiation entries that reuse the XML-DSig Reference type. Body maps only its wsu:Id, so
 * the payload elements inside it are skipped on reading.
 */
using System;
using System.Xml.Serialization;

namespace ELRALIN.Transport.Xml
{
    /// <summary>
    /// XML namespaces of SOAP 1.2, ebMS 3, WS-Security, XML-DSig and the ebBP signals.
    /// </summary>
    internal static class Ns
    {
        public const string Soap12 = "http://www.w3.org/2003/05/soap-envelope";
        public const string Ebms = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/";
        public const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        public const string Ds = "http://www.w3.org/2000/09/xmldsig#";
        public const string Ebbp = "http://docs.oasis-open.org/ebxml-bp/ebbp-signals-2.0";
        /// <summary>
        /// The reserved XML namespace, which XmlSerializer writes with the fixed prefix xml, giving
        /// the xml:id and xml:lang attributes below.
        /// </summary>
        public const string Xml = "http://www.w3.org/XML/1998/namespace";
    }

    #region SOAP 1.2

    /// <summary>
    /// A serializer built for Envelope accepts only a root Envelope element in the SOAP 1.2
    /// namespace; a SOAP 1.1 envelope or any other root makes Deserialize throw.
    /// </summary>
    [XmlType(Namespace = Ns.Soap12)]
    [XmlRoot("Envelope", Namespace = Ns.Soap12, IsNullable = false)]
    public class Envelope
    {
        public Header Header { get; set; }

        public Body Body { get; set; }
    }

    [XmlType(Namespace = Ns.Soap12)]
    public class Header
    {
        /// <summary>
        /// Each header block's element takes its own namespace through XmlElement, overriding the
        /// SOAP namespace of Header; any other header block is skipped on reading.
        /// </summary>
        [XmlElement("Security", Namespace = Ns.Wsse)]
        public SecurityHeaderType security { get; set; }

        [XmlElement("Messaging", Namespace = Ns.Ebms)]
        public Messaging messaging { get; set; }
    }

    [XmlType(Namespace = Ns.Soap12)]
    public class Body
    {
        /// <summary>
        /// Only the body's wsu:Id is mapped, the value a ds:Reference URI such as #body names when
        /// the body is signed; the body's child elements are skipped on reading and never written.
        /// </summary>
        [XmlAttribute("Id", Namespace = Ns.Wsu)]
        public string id { get; set; }
    }

    #endregion

    #region ebMS 3 core

    /// <summary>
    /// Also marked XmlRoot, so a serializer for Messaging alone can read or write the Messaging
    /// element as a document of its own.
    /// </summary>
    [XmlType(Namespace = Ns.Ebms)]
    [XmlRoot(Namespace = Ns.Ebms, IsNullable = false)]
    public class Messaging
    {
        public UserMessage UserMessage { get; set; }

        /// <summary>
        /// Signal messages repeat as unwrapped SignalMessage elements, while UserMessage is a
        /// single element; either may be absent.
        /// </summary>
        [XmlElement("SignalMessage")]
        public SignalMessage[] SignalMessage { get; set; }

        /// <summary>
        /// Being a bool, mustUnderstand is written only when mustUnderstandSpecified is true:
        /// setting mustUnderstand to true alone writes nothing, and reading the attribute sets
        /// both.
        /// </summary>
        [XmlAttribute(Namespace = Ns.Soap12)]
        public bool mustUnderstand { get; set; }

        [XmlIgnore]
        public bool mustUnderstandSpecified { get; set; }

        /// <summary>
        /// Three separate identifiers are mapped: the unqualified id, wsu:Id and xml:id. Each is
        /// filled only from its own attribute, so a value sent as one does not appear in the
        /// others.
        /// </summary>
        [XmlAttribute("id")]
        public string id { get; set; }

        [XmlAttribute("Id", Namespace = Ns.Wsu)]
        public string Id { get; set; }

        [XmlAttribute("id", Namespace = Ns.Xml)]
        public string xmlid { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class UserMessage
    {
        public MessageInfo MessageInfo { get; set; }

        public PartyInfo PartyInfo { get; set; }

        public CollaborationInfo CollaborationInfo { get; set; }

        /// <summary>
        /// MessageProperties and PayloadInfo are wrapper elements holding Property and PartInfo
        /// children; a null array leaves the wrapper out.
        /// </summary>
        [XmlArrayItem("Property", IsNullable = false)]
        public Property[] MessageProperties { get; set; }

        [XmlArrayItem("PartInfo", IsNullable = false)]
        public PartInfo[] PayloadInfo { get; set; }

        [XmlAttribute(DataType = "anyURI")]
        public string mpc { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class SignalMessage
    {
        public MessageInfo MessageInfo { get; set; }

        public PullRequest PullRequest { get; set; }

        public Receipt Receipt { get; set; }

        [XmlElement("Error")]
        public Error[] Error { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class MessageInfo
    {
        /// <summary>
        /// Written as xs:dateTime with the offset taken from the DateTime kind: a UTC value ends in
        /// Z, a local one carries its offset and an unspecified one has none.
        /// </summary>
        public DateTime Timestamp { get; set; }

        public string MessageId { get; set; }

        public string RefToMessageId { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class PartyInfo
    {
        public From From { get; set; }

        public To To { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class From
    {
        [XmlElement("PartyId")]
        public PartyId[] PartyId { get; set; }

        public string Role { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class To
    {
        [XmlElement("PartyId")]
        public PartyId[] PartyId { get; set; }

        public string Role { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class PartyId
    {
        /// <summary>
        /// Only the text of a PartyId is mapped; any attribute on it is dropped on reading and
        /// never written.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class CollaborationInfo
    {
        public AgreementRef AgreementRef { get; set; }

        public Service Service { get; set; }

        public string Action { get; set; }

        public string ConversationId { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class Service
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class AgreementRef
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string pmode { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class Property
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class PartInfo
    {
        [XmlArrayItem("Property", IsNullable = false)]
        public Property[] PartProperties { get; set; }

        [XmlAttribute]
        public string href { get; set; }
    }

    /// <summary>
    /// Every attribute is a plain string, so severity, category and error codes are not checked
    /// against any fixed set of values when read.
    /// </summary>
    [XmlType(Namespace = Ns.Ebms)]
    public class Error
    {
        public Description Description { get; set; }

        public string ErrorDetail { get; set; }

        [XmlAttribute]
        public string category { get; set; }

        [XmlAttribute]
        public string refToMessageInError { get; set; }

        [XmlAttribute]
        public string errorCode { get; set; }

        [XmlAttribute]
        public string origin { get; set; }

        [XmlAttribute]
        public string severity { get; set; }

        [XmlAttribute]
        public string shortDescription { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class Description
    {
        /// <summary>
        /// Maps to xml:lang, the language of the description text.
        /// </summary>
        [XmlAttribute("lang", Namespace = Ns.Xml)]
        public string lang { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class Receipt
    {
        /// <summary>
        /// The receipt content sits in the ebBP signals namespace rather than the ebMS one.
        /// </summary>
        [XmlElement(Namespace = Ns.Ebbp)]
        public NonRepudiationInformation NonRepudiationInformation { get; set; }
    }

    [XmlType(Namespace = Ns.Ebms)]
    public class PullRequest
    {
        [XmlAttribute(DataType = "anyURI")]
        public string mpc { get; set; }
    }

    #endregion

    #region ebBP signals

    [XmlType(Namespace = Ns.Ebbp)]
    [XmlRoot(Namespace = Ns.Ebbp, IsNullable = false)]
    public class NonRepudiationInformation
    {
        [XmlElement("MessagePartNRInformation")]
        public MessagePartNRInformation[] MessagePartNRInformation { get; set; }
    }

    [XmlType(Namespace = Ns.Ebbp)]
    public class MessagePartNRInformation
    {
        public string MessagePartIdentifier { get; set; }

        /// <summary>
        /// Same ds:Reference type as in SignedInfo, so each entry carries a URI, transforms and a
        /// digest.
        /// </summary>
        [XmlElement(Namespace = Ns.Ds)]
        public ReferenceType Reference { get; set; }
    }

    #endregion

    #region WS-Security

    [XmlType(Namespace = Ns.Wsse)]
    public class SecurityHeaderType
    {
        /// <summary>
        /// BinarySecurityToken keeps the wsse namespace of this type, while the signature element
        /// is moved to the XML-DSig namespace.
        /// </summary>
        public BinarySecurityTokenType BinarySecurityToken { get; set; }

        [XmlElement("Signature", Namespace = Ns.Ds)]
        public SignatureType signature { get; set; }
    }

    [XmlType(Namespace = Ns.Wsse)]
    public class BinarySecurityTokenType
    {
        /// <summary>
        /// Id maps to wsu:Id and id to an unqualified id attribute; KeyInfoType maps its two
        /// properties the other way round.
        /// </summary>
        [XmlAttribute("Id", Namespace = Ns.Wsu)]
        public string Id { get; set; }

        [XmlAttribute("id")]
        public string id { get; set; }

        [XmlAttribute]
        public string EncodingType { get; set; }

        [XmlAttribute]
        public string ValueType { get; set; }

        /// <summary>
        /// The token is kept as its base64 text, not decoded to bytes as DigestValue and
        /// SignatureValue are.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Ns.Wsse)]
    public class SecurityTokenReference
    {
        /// <summary>
        /// This is wsse:Reference, not the XML-DSig ReferenceType: it only names a token by URI.
        /// </summary>
        public Reference Reference { get; set; }

        [XmlElement(Namespace = Ns.Ds)]
        public X509DataType X509Data { get; set; }

        public KeyIdentifierType KeyIdentifier { get; set; }
    }

    [XmlType(Namespace = Ns.Wsse)]
    public class Reference
    {
        [XmlAttribute]
        public string URI { get; set; }
    }

    [XmlType(Namespace = Ns.Wsse)]
    public class KeyIdentifierType
    {
        [XmlAttribute]
        public string EncodingType { get; set; }

        [XmlAttribute]
        public string ValueType { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    #endregion

    #region XML-DSig

    [XmlType(Namespace = Ns.Ds)]
    public class SignatureType
    {
        public SignedInfoType SignedInfo { get; set; }

        public SignatureValueType SignatureValue { get; set; }

        public KeyInfoType KeyInfo { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class SignedInfoType
    {
        public CanonicalizationMethodType CanonicalizationMethod { get; set; }

        public SignatureMethodType SignatureMethod { get; set; }

        /// <summary>
        /// References repeat directly under SignedInfo, one element per entry, with no wrapper.
        /// </summary>
        [XmlElement("Reference")]
        public ReferenceType[] Reference { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string Id { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class CanonicalizationMethodType
    {
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class SignatureMethodType
    {
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class DigestMethodType
    {
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class TransformType
    {
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class ReferenceType
    {
        [XmlArrayItem("Transform", IsNullable = false)]
        public TransformType[] Transforms { get; set; }

        public DigestMethodType DigestMethod { get; set; }

        /// <summary>
        /// The base64Binary data type makes XmlSerializer decode the digest to bytes on reading and
        /// encode it again on writing.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] DigestValue { get; set; }

        [XmlAttribute(DataType = "anyURI")]
        public string URI { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class SignatureValueType
    {
        [XmlText(DataType = "base64Binary")]
        public byte[] Value { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class KeyInfoType
    {
        [XmlElement(Namespace = Ns.Wsse)]
        public SecurityTokenReference SecurityTokenReference { get; set; }

        /// <summary>
        /// Id is the unqualified attribute and id is wsu:Id, the reverse of the casing in
        /// BinarySecurityTokenType.
        /// </summary>
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("Id", Namespace = Ns.Wsu)]
        public string id { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class X509DataType
    {
        /// <summary>
        /// Only the issuer and serial pair is mapped inside X509Data; other X509Data content is
        /// skipped on reading.
        /// </summary>
        public X509IssuerSerialType X509IssuerSerial { get; set; }
    }

    [XmlType(Namespace = Ns.Ds)]
    public class X509IssuerSerialType
    {
        public string X509IssuerName { get; set; }

        /// <summary>
        /// Kept as text, so serial numbers larger than any built-in integer type are held without
        /// loss.
        /// </summary>
        public string X509SerialNumber { get; set; }
    }

    #endregion
}
