using ELRALIN.Transport;
using ELRALIN.Transport.Generated;
using SyvifenXsdSchema;

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyContact_DSPartyContactPartyContact_CN
{
    private PartyContact_DSPartyContactPartyContact_CNPartyContact_ID partyContact_IDField;

    private string party_Contact_Details_TypeField;

    private System.DateTime party_Contact_Effective_DateField;

    private bool party_Contact_Effective_DateFieldSpecified;

    private System.DateTime party_Contact_Eff_End_DateField;

    private bool party_Contact_Eff_End_DateFieldSpecified;

    public PartyContact_DSPartyContactPartyContact_CNPartyContact_ID PartyContact_ID
    {
        get
        {
            return partyContact_IDField;
        }
        set
        {
            partyContact_IDField = value;
        }
    }

    public string Party_Contact_Details_Type
    {
        get
        {
            return party_Contact_Details_TypeField;
        }
        set
        {
            party_Contact_Details_TypeField = value;
        }
    }

    public System.DateTime Party_Contact_Effective_Date
    {
        get
        {
            return party_Contact_Effective_DateField;
        }
        set
        {
            party_Contact_Effective_DateField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Party_Contact_Effective_DateSpecified
    {
        get
        {
            return party_Contact_Effective_DateFieldSpecified;
        }
        set
        {
            party_Contact_Effective_DateFieldSpecified = value;
        }
    }

    public System.DateTime Party_Contact_Eff_End_Date
    {
        get
        {
            return party_Contact_Eff_End_DateField;
        }
        set
        {
            party_Contact_Eff_End_DateField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Party_Contact_Eff_End_DateSpecified
    {
        get
        {
            return party_Contact_Eff_End_DateFieldSpecified;
        }
        set
        {
            party_Contact_Eff_End_DateFieldSpecified = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class PartyContact_DSPartyContactPartyContact_CNPartyContact_ID
{
    private string locator_Id_ContactField;

    public string Locator_Id_Contact
    {
        get
        {
            return locator_Id_ContactField;
        }
        set
        {
            locator_Id_ContactField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DS
{
    private Party_DSParty[] partyField;

    [System.Xml.Serialization.XmlElementAttribute("Party")]
    public Party_DSParty[] Party
    {
        get
        {
            return partyField;
        }
        set
        {
            partyField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSParty
{
    private Party_DSPartyParty_ID party_IDField;

    private string party_TypeField;

    private object itemField;

    public Party_DSPartyParty_ID Party_ID
    {
        get
        {
            return party_IDField;
        }
        set
        {
            party_IDField = value;
        }
    }

    public string Party_Type
    {
        get
        {
            return party_TypeField;
        }
        set
        {
            party_TypeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Organisation", typeof(Party_DSPartyOrganisation))]
    [System.Xml.Serialization.XmlElementAttribute("Person", typeof(Party_DSPartyPerson))]
    public object Item
    {
        get
        {
            return itemField;
        }
        set
        {
            itemField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSPartyParty_ID
{
    private string party_IdField;

    public string Party_Id
    {
        get
        {
            return party_IdField;
        }
        set
        {
            party_IdField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSPartyOrganisation
{
    private string organisation_TypeField;

    private string uKBA_Max_Yearly_SponsorshipsField;

    private string maximum_Number_Of_EmployeesField;

    private string organisation_Sector_TypeField;

    public string Organisation_Type
    {
        get
        {
            return organisation_TypeField;
        }
        set
        {
            organisation_TypeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string UKBA_Max_Yearly_Sponsorships
    {
        get
        {
            return uKBA_Max_Yearly_SponsorshipsField;
        }
        set
        {
            uKBA_Max_Yearly_SponsorshipsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string Maximum_Number_Of_Employees
    {
        get
        {
            return maximum_Number_Of_EmployeesField;
        }
        set
        {
            maximum_Number_Of_EmployeesField = value;
        }
    }

    public string Organisation_Sector_Type
    {
        get
        {
            return organisation_Sector_TypeField;
        }
        set
        {
            organisation_Sector_TypeField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSPartyPerson
{
    private System.DateTime date_Of_BirthField;

    private bool date_Of_BirthFieldSpecified;

    private System.DateTime date_Of_DeathField;

    private bool date_Of_DeathFieldSpecified;

    private string national_Identity_Country_TypeField;

    private string domicile_Country_TypeField;

    private string legal_Sex_TypeField;

    private Party_DSPartyPersonPersonLanguage[] personLanguageField;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
    public System.DateTime Date_Of_Birth
    {
        get
        {
            return date_Of_BirthField;
        }
        set
        {
            date_Of_BirthField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Date_Of_BirthSpecified
    {
        get
        {
            return date_Of_BirthFieldSpecified;
        }
        set
        {
            date_Of_BirthFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
    public System.DateTime Date_Of_Death
    {
        get
        {
            return date_Of_DeathField;
        }
        set
        {
            date_Of_DeathField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Date_Of_DeathSpecified
    {
        get
        {
            return date_Of_DeathFieldSpecified;
        }
        set
        {
            date_Of_DeathFieldSpecified = value;
        }
    }

    public string National_Identity_Country_Type
    {
        get
        {
            return national_Identity_Country_TypeField;
        }
        set
        {
            national_Identity_Country_TypeField = value;
        }
    }

    public string Domicile_Country_Type
    {
        get
        {
            return domicile_Country_TypeField;
        }
        set
        {
            domicile_Country_TypeField = value;
        }
    }

    public string Legal_Sex_Type
    {
        get
        {
            return legal_Sex_TypeField;
        }
        set
        {
            legal_Sex_TypeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PersonLanguage")]
    public Party_DSPartyPersonPersonLanguage[] PersonLanguage
    {
        get
        {
            return personLanguageField;
        }
        set
        {
            personLanguageField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSPartyPersonPersonLanguage
{
    private Party_DSPartyPersonPersonLanguagePersonLanguage_ID personLanguage_IDField;

    public Party_DSPartyPersonPersonLanguagePersonLanguage_ID PersonLanguage_ID
    {
        get
        {
            return personLanguage_IDField;
        }
        set
        {
            personLanguage_IDField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Party_DSPartyPersonPersonLanguagePersonLanguage_ID
{
    private string language_TypeField;

    public string Language_Type
    {
        get
        {
            return language_TypeField;
        }
        set
        {
            language_TypeField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DS
{
    private Locator_DSLocator[] locatorField;

    [System.Xml.Serialization.XmlElementAttribute("Locator")]
    public Locator_DSLocator[] Locator
    {
        get
        {
            return locatorField;
        }
        set
        {
            locatorField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocator
{
    private Locator_DSLocatorLocator_ID locator_IDField;

    private string locator_TypeField;

    private string locator_Identifier_TypeField;

    private object itemField;

    public Locator_DSLocatorLocator_ID Locator_ID
    {
        get
        {
            return locator_IDField;
        }
        set
        {
            locator_IDField = value;
        }
    }

    public string Locator_Type
    {
        get
        {
            return locator_TypeField;
        }
        set
        {
            locator_TypeField = value;
        }
    }

    public string Locator_Identifier_Type
    {
        get
        {
            return locator_Identifier_TypeField;
        }
        set
        {
            locator_Identifier_TypeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("GeographicalLocation", typeof(Locator_DSLocatorGeographicalLocation))]
    [System.Xml.Serialization.XmlElementAttribute("PostalAddress", typeof(Locator_DSLocatorPostalAddress))]
    [System.Xml.Serialization.XmlElementAttribute("EmailAddress", typeof(Locator_DSLocatorEmailAddress))]
    [System.Xml.Serialization.XmlElementAttribute("TelephoneNumber", typeof(Locator_DSLocatorTelephoneNumber))]
    [System.Xml.Serialization.XmlElementAttribute("URL", typeof(Locator_DSLocatorURL))]
    public object Item
    {
        get
        {
            return itemField;
        }
        set
        {
            itemField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorLocator_ID
{
    private string locator_IdField;

    public string Locator_Id
    {
        get
        {
            return locator_IdField;
        }
        set
        {
            locator_IdField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorEmailAddress
{
    private string email_AddressField;

    public string Email_Address
    {
        get
        {
            return email_AddressField;
        }
        set
        {
            email_AddressField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorGeographicalLocation
{
    private decimal eastingField;

    private bool eastingFieldSpecified;

    private decimal northingField;

    private bool northingFieldSpecified;

    public decimal Easting
    {
        get
        {
            return eastingField;
        }
        set
        {
            eastingField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EastingSpecified
    {
        get
        {
            return eastingFieldSpecified;
        }
        set
        {
            eastingFieldSpecified = value;
        }
    }

    public decimal Northing
    {
        get
        {
            return northingField;
        }
        set
        {
            northingField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NorthingSpecified
    {
        get
        {
            return northingFieldSpecified;
        }
        set
        {
            northingFieldSpecified = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorPostalAddress
{
    private string postal_Address_TypeField;

    private string descriptionField;

    private Locator_DSLocatorPostalAddressAddressLine[] addressLineField;

    public string Postal_Address_Type
    {
        get
        {
            return postal_Address_TypeField;
        }
        set
        {
            postal_Address_TypeField = value;
        }
    }

    public string Description
    {
        get
        {
            return descriptionField;
        }
        set
        {
            descriptionField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("AddressLine")]
    public Locator_DSLocatorPostalAddressAddressLine[] AddressLine
    {
        get
        {
            return addressLineField;
        }
        set
        {
            addressLineField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorPostalAddressAddressLine
{
    private Locator_DSLocatorPostalAddressAddressLineAddressLine_ID addressLine_IDField;

    private string address_Line_ContentsField;

    private string address_Line_TypeField;

    public Locator_DSLocatorPostalAddressAddressLineAddressLine_ID AddressLine_ID
    {
        get
        {
            return addressLine_IDField;
        }
        set
        {
            addressLine_IDField = value;
        }
    }

    public string Address_Line_Contents
    {
        get
        {
            return address_Line_ContentsField;
        }
        set
        {
            address_Line_ContentsField = value;
        }
    }

    public string Address_Line_Type
    {
        get
        {
            return address_Line_TypeField;
        }
        set
        {
            address_Line_TypeField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorPostalAddressAddressLineAddressLine_ID
{
    private string address_Line_OrderField;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string Address_Line_Order
    {
        get
        {
            return address_Line_OrderField;
        }
        set
        {
            address_Line_OrderField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorTelephoneNumber
{
    private string telephone_NumberField;

    private string international_Dialling_CodeField;

    public string Telephone_Number
    {
        get
        {
            return telephone_NumberField;
        }
        set
        {
            telephone_NumberField = value;
        }
    }

    public string International_Dialling_Code
    {
        get
        {
            return international_Dialling_CodeField;
        }
        set
        {
            international_Dialling_CodeField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class Locator_DSLocatorURL
{
    private string uRLField;

    public string URL
    {
        get
        {
            return uRLField;
        }
        set
        {
            uRLField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(Namespace = "http://syvifen.org.uk/elralin")]
public class DataBlock
{
    private string dataBlockNameField;

    private object itemField;

    public string DataBlockName
    {
        get
        {
            return dataBlockNameField;
        }
        set
        {
            dataBlockNameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("QELearnerIdentifier_DS", typeof(QELearnerIdentifier_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyName_DS", typeof(PartyName_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipName_DS", typeof(PartyRelationshipName_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipRole_DS", typeof(PartyRelationshipRole_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyRelationship_DS", typeof(PartyRelationship_DS1))]
    [System.Xml.Serialization.XmlElementAttribute("Party_DS", typeof(Party_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEAssessmentAttendance_DS", typeof(QEAssessmentAttendance_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEAssessmentEvent_DS", typeof(QEAssessmentEvent_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEAvailabilityAssessmentMaterial_DS", typeof(QEAvailabilityAssessmentMaterial_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEAvailabilityGradeBoundary_DS", typeof(QEAvailabilityGradeBoundary_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEAvailability_DS", typeof(QEAvailability_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEBooking_DS", typeof(QEBooking_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEFeeCategory_DS", typeof(QEFeeCategory_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QELearnerBooking_DS", typeof(QELearnerBooking_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEObjectiveStatement_DS", typeof(QEObjectiveStatement_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyContact_DS", typeof(PartyContact_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEOutcome_DS", typeof(QEOutcome_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEPreference_DS", typeof(QEPreference_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QESectorSubjectArea_DS", typeof(QESectorSubjectArea_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QualificationElementAgeRange_DS", typeof(QualificationElementAgeRange_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QualificationElementFramework_DS", typeof(QualificationElementFramework_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QualificationElementGrade_DS", typeof(QualificationElementGrade_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QualificationElement_DS", typeof(QualificationElement_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QualificationFramework_DS", typeof(QualificationFramework_DS))]
    [System.Xml.Serialization.XmlElementAttribute("SectorSubjectArea_DS", typeof(SectorSubjectArea_DS))]
    [System.Xml.Serialization.XmlElementAttribute("QEOutcomeCarryForward_DS", typeof(QEOutcomeCarryForward_DS))]
    [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipContact_DS", typeof(PartyRelationshipContact_DS))]
    [System.Xml.Serialization.XmlElementAttribute("ELRALINEnrolment_DB", typeof(ELRALINEnrolment_DB))]
    [System.Xml.Serialization.XmlElementAttribute("AOQEPreference_DS", typeof(AOQEPreference_DS))]
    [System.Xml.Serialization.XmlElementAttribute("ContributingQEOutcome_DS", typeof(ContributingQEOutcome_DS))]
    [System.Xml.Serialization.XmlElementAttribute("Locator_DS", typeof(Locator_DS))]
    public object Item
    {
        get
        {
            return itemField;
        }
        set
        {
            itemField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeaderMsgInfoReceiver_Data
{
    private string receiver_Party_IdField;

    public string Receiver_Party_Id
    {
        get
        {
            return receiver_Party_IdField;
        }
        set
        {
            receiver_Party_IdField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeaderTransactionInfo
{
    private string transactionNameField;

    private string totalNumberOfRecordsField;

    public string TransactionName
    {
        get
        {
            return transactionNameField;
        }
        set
        {
            transactionNameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string TotalNumberOfRecords
    {
        get
        {
            return totalNumberOfRecordsField;
        }
        set
        {
            totalNumberOfRecordsField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageMsgHeaderPackageInfo
{
    private string supplierField;

    private string systemField;

    private string versionField;

    public string Supplier
    {
        get
        {
            return supplierField;
        }
        set
        {
            supplierField = value;
        }
    }

    public string System
    {
        get
        {
            return systemField;
        }
        set
        {
            systemField = value;
        }
    }

    public string Version
    {
        get
        {
            return versionField;
        }
        set
        {
            versionField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageFeedbackMessage
{
    private string ref_Message_IdField;

    private FB_Feedback[] fB_MessageLevelField;

    private ELRALINMessageFeedbackMessageFB_TransactionOrRecord[] fB_TransactionOrRecordLevelField;

    public string Ref_Message_Id
    {
        get
        {
            return ref_Message_IdField;
        }
        set
        {
            ref_Message_IdField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
    public FB_Feedback[] FB_MessageLevel
    {
        get
        {
            return fB_MessageLevelField;
        }
        set
        {
            fB_MessageLevelField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("FB_TransactionOrRecord", IsNullable = false)]
    public ELRALINMessageFeedbackMessageFB_TransactionOrRecord[] FB_TransactionOrRecordLevel
    {
        get
        {
            return fB_TransactionOrRecordLevelField;
        }
        set
        {
            fB_TransactionOrRecordLevelField = value;
        }
    }
}

[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://syvifen.org.uk/elralin")]
public class ELRALINMessageFeedbackMessageFB_TransactionOrRecord
{
    private FB_Record fB_PrimaryRecordField;

    private FB_Record[] fB_RelatedRecordsField;

    public FB_Record FB_PrimaryRecord
    {
        get
        {
            return fB_PrimaryRecordField;
        }
        set
        {
            fB_PrimaryRecordField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("FB_RelatedRecord", IsNullable = false)]
    public FB_Record[] FB_RelatedRecords
    {
        get
        {
            return fB_RelatedRecordsField;
        }
        set
        {
            fB_RelatedRecordsField = value;
        }
    }
}
