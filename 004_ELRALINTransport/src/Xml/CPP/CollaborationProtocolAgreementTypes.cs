/*
 * Declare member-less XmlSerializer types in the ebXML CPA 2.0 namespace. Each one writes as an
 * empty element and reads back as a bare object whose child elements and attributes are skipped.
 */
namespace ELRALIN.Transport.Xml.CPP
{
    // Parts of an ebXML CPA (cpp-cpa-2_0.xsd) named by CollaborationProtocolAgreement; nothing
    // reads their content.

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class Status { }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class ConversationConstraints { }

    /// <summary>
    /// Shares its class name with the ebMS PartyInfo in ELRALIN.Transport.Xml. The two are told
    /// apart by XML namespace on the wire and by C# namespace in code.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class PartyInfo { }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class SimplePart { }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class Packaging { }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class Signature { }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
    public class Comment { }
}
