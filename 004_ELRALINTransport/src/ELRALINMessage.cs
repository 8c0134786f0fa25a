// Message data structures of the ELRALIN message schema (namespace http://syvifen.org.uk/elralin)
// that the generated classes in this folder refer to; only the members the code uses.
using System.Xml.Serialization;

/// <summary>
/// This is the only type here marked XmlRoot, so it is the one a serializer takes as the document
/// root. AnonymousType means the schema declares it inline rather than as a named type.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
[System.Xml.Serialization.XmlRoot(Namespace = "http://syvifen.org.uk/elralin", IsNullable = false)]
public class ELRALINMessage
{
    /// <summary>
    /// Left null, the header element is omitted on writing; the same holds for every
    /// reference-typed member in these classes.
    /// </summary>
    public ELRALINMessageMsgHeader MsgHeader { get; set; }

    /// <summary>
    /// Items is a choice list. On writing, XmlSerializer names each element by the runtime type of
    /// the item: a DataBlock becomes DataBlock and an ELRALINMessageFeedbackMessage becomes
    /// FeedbackMessage, while an item of any other type fails. On reading, both kinds are collected
    /// into this one array in document order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("DataBlock", typeof(DataBlock))]
    [System.Xml.Serialization.XmlElementAttribute("FeedbackMessage", typeof(ELRALINMessageFeedbackMessage))]
    public object[] Items { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeader
{
    public ELRALINMessageMsgHeaderMsgInfo MsgInfo { get; set; }

    public ELRALINMessageMsgHeaderTransactionInfo TransactionInfo { get; set; }

    public ELRALINMessageMsgHeaderPackageInfo PackageInfo { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeaderMsgInfo
{
    public string MessageID { get; set; }

    /// <summary>
    /// TimeStamp and Sequence are value types with no Specified partner, so both are always
    /// written: an unset TimeStamp goes out as DateTime.MinValue and an unset Sequence as 0.
    /// </summary>
    public System.DateTime TimeStamp { get; set; }

    /// <summary>
    /// Sequence is unsigned, so reading a negative or non-numeric value fails the whole
    /// deserialization rather than yielding a number.
    /// </summary>
    public uint Sequence { get; set; }

    public ELRALINMessageMsgHeaderMsgInfoInitiator_Data Initiator_Data { get; set; }

    public ELRALINMessageMsgHeaderMsgInfoReceiver_Data Receiver_Data { get; set; }

    /// <summary>
    /// SchemaVersion, Exchange_Name and ExchangeSpec_Version are kept as plain text; nothing in
    /// these classes checks their values.
    /// </summary>
    public string SchemaVersion { get; set; }

    public string Exchange_Name { get; set; }

    public string ExchangeSpec_Version { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeaderMsgInfoInitiator_Data
{
    public string Initiator_Party_Id { get; set; }
}

/// <summary>
/// A named schema type, since AnonymousType is not set, so other types can refer to it by that
/// name. Its code, severity and text are free strings with no enumeration behind them.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class FB_Feedback
{
    public string FB_FeedbackCode { get; set; }

    public string FB_FeedbackSeverity { get; set; }

    public string FB_FeedbackText { get; set; }

    /// <summary>
    /// Written as a wrapper element of this name holding one FB_InfoPair element per entry; a null
    /// array omits the wrapper, and an empty array writes it with no children.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("FB_InfoPair", IsNullable = false)]
    public FB_FeedbackFB_InfoPair[] FB_AdditionalInformation { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class FB_FeedbackFB_InfoPair
{
    public string FB_InfoName { get; set; }

    public string FB_InfoValue { get; set; }
}

/// <summary>
/// With no members, this serializes as an empty element, and any content inside a received one is
/// skipped; the empty types further down behave the same way.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class FB_Record
{
}

/// <summary>
/// The class name differs from the schema type name PartyRelationship_DS given in XmlType. The XML
/// uses the latter, so renaming the class does not change the wire format.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType("PartyRelationship_DS", Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationship_DS1
{
    /// <summary>
    /// XmlElement on the array drops the wrapper: each relationship is a PartyRelationship element
    /// directly inside the data set, repeated once per entry.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("PartyRelationship")]
    public PartyRelationship_DSPartyRelationship[] PartyRelationship { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationship_DSPartyRelationship
{
    public PartyRelationship_DSPartyRelationshipPartyRelationship_ID PartyRelationship_ID { get; set; }

    /// <summary>
    /// The date data type writes only the year, month and day and drops any time of day, so a value
    /// with a time part does not round-trip unchanged.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
    public System.DateTime Party_Relationship_Eff_Date { get; set; }

    /// <summary>
    /// XmlSerializer writes the date only when this is true, and sets it to true when the element
    /// is read; assigning the date alone leaves it out of the output.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute]
    public bool Party_Relationship_Eff_DateSpecified { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationship_DSPartyRelationshipPartyRelationship_ID
{
    public string Party_Id_1st { get; set; }

    public string Party_Id_2nd { get; set; }
}

/// <summary>
/// Its element type lives in the ELRALIN.Transport.Generated namespace rather than here; entries
/// repeat as unwrapped QEAssessmentEvent elements.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEAssessmentEvent_DS
{
    [System.Xml.Serialization.XmlElementAttribute("QEAssessmentEvent")]
    public ELRALIN.Transport.Generated.QEAssessmentEvent_DSQEAssessmentEvent[] QEAssessmentEvent { get; set; }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class PartyName_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEAssessmentAttendance_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEAvailabilityAssessmentMaterial_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEAvailabilityGradeBoundary_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEAvailability_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class PartyContact_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEOutcome_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEPreference_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QualificationElementAgeRange_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QualificationElementFramework_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QualificationElementGrade_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QualificationFramework_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class SectorSubjectArea_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class QEOutcomeCarryForward_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINEnrolment_DB
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class AOQEPreference_DS
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class ContributingQEOutcome_DS
{
}

/// <summary>
/// Anonymous types such as this one match elements declared inline in the schema and have no schema
/// type name of their own.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQESectorSubjectArea_CN
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearningOpportunityProvider
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearningCohort
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentStatement
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentReference
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolWorkExperience
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohortLearningEnrolmentCohort_ID
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipName_DSPartyRelationshipName
{
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyRelationshipContact_DSPartyRelationshipContact
{
}

/// <summary>
/// Serialized by member name, so the XML holds Y or N, and any other text fails deserialization. An
/// unset field of this type defaults to Y, the member with value 0.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public enum Flag_DataType
{
    Y,
    N
}
