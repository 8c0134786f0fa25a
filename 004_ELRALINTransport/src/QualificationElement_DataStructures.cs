using ELRALIN.Transport;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElementAgeRange_DSQualificationElementAgeRangeQualificationElementAgeRange_CNQEAgeRange_IDQEAgeRange_CNAgeRange_ID {
    
    private string age_Range_TypeField;
    
    public string Age_Range_Type {
        get {
            return this.age_Range_TypeField;
        }
        set {
            this.age_Range_TypeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
public class QELearnerIdentifier_DS {
    
    private QELearnerIdentifier_DSQELearnerIdentifier[] qELearnerIdentifierField;
    
    [System.Xml.Serialization.XmlElementAttribute("QELearnerIdentifier")]
    public QELearnerIdentifier_DSQELearnerIdentifier[] QELearnerIdentifier {
        get {
            return this.qELearnerIdentifierField;
        }
        set {
            this.qELearnerIdentifierField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QELearnerIdentifier_DSQELearnerIdentifier {
    
    private QELearnerIdentifier_DSQELearnerIdentifierQualificationElement_ID qualificationElement_IDField;
    
    private QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CN[] qELearnerIdentifier_CNField;
    
    public QELearnerIdentifier_DSQELearnerIdentifierQualificationElement_ID QualificationElement_ID {
        get {
            return this.qualificationElement_IDField;
        }
        set {
            this.qualificationElement_IDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("QELearnerIdentifier_CN")]
    public QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CN[] QELearnerIdentifier_CN {
        get {
            return this.qELearnerIdentifier_CNField;
        }
        set {
            this.qELearnerIdentifier_CNField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QELearnerIdentifier_DSQELearnerIdentifierQualificationElement_ID {
    
    private string awarding_Organisation_Party_IdField;
    
    private string aO_Qualification_Element_IdField;
    
    private string qualification_Element_TypeField;
    
    public string Awarding_Organisation_Party_Id {
        get {
            return this.awarding_Organisation_Party_IdField;
        }
        set {
            this.awarding_Organisation_Party_IdField = value;
        }
    }
    
    public string AO_Qualification_Element_Id {
        get {
            return this.aO_Qualification_Element_IdField;
        }
        set {
            this.aO_Qualification_Element_IdField = value;
        }
    }
    
    public string Qualification_Element_Type {
        get {
            return this.qualification_Element_TypeField;
        }
        set {
            this.qualification_Element_TypeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CN {
    
    private QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CNQELearnerIdentifier_ID qELearnerIdentifier_IDField;
    
    private Flag_DataType learner_Id_Mandatory_FlagField;
    
    private bool learner_Id_Mandatory_FlagFieldSpecified;
    
    private Flag_DataType record_Delete_FlagField;
    
    private bool record_Delete_FlagFieldSpecified;
    
    public QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CNQELearnerIdentifier_ID QELearnerIdentifier_ID {
        get {
            return this.qELearnerIdentifier_IDField;
        }
        set {
            this.qELearnerIdentifier_IDField = value;
        }
    }
    
    public Flag_DataType Learner_Id_Mandatory_Flag {
        get {
            return this.learner_Id_Mandatory_FlagField;
        }
        set {
            this.learner_Id_Mandatory_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Learner_Id_Mandatory_FlagSpecified {
        get {
            return this.learner_Id_Mandatory_FlagFieldSpecified;
        }
        set {
            this.learner_Id_Mandatory_FlagFieldSpecified = value;
        }
    }
    
    public Flag_DataType Record_Delete_Flag {
        get {
            return this.record_Delete_FlagField;
        }
        set {
            this.record_Delete_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Record_Delete_FlagSpecified {
        get {
            return this.record_Delete_FlagFieldSpecified;
        }
        set {
            this.record_Delete_FlagFieldSpecified = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QELearnerIdentifier_DSQELearnerIdentifierQELearnerIdentifier_CNQELearnerIdentifier_ID {
    
    private string party_RR_Reference_TypeField;
    
    public string Party_RR_Reference_Type {
        get {
            return this.party_RR_Reference_TypeField;
        }
        set {
            this.party_RR_Reference_TypeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DS {
    
    private QualificationElement_DSQualificationElement[] qualificationElementField;
    
    private QualificationElement_DSQERelationship[] qERelationshipField;
    
    [System.Xml.Serialization.XmlElementAttribute("QualificationElement")]
    public QualificationElement_DSQualificationElement[] QualificationElement {
        get {
            return this.qualificationElementField;
        }
        set {
            this.qualificationElementField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("QERelationship")]
    public QualificationElement_DSQERelationship[] QERelationship {
        get {
            return this.qERelationshipField;
        }
        set {
            this.qERelationshipField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DSQualificationElement {
    
    private QualificationElement_DSQualificationElementAwardingOrganisation_ID awardingOrganisation_IDField;
    
    private QualificationElement_DSQualificationElementQualificationElement_CN[] qualificationElement_CNField;
    
    public QualificationElement_DSQualificationElementAwardingOrganisation_ID AwardingOrganisation_ID {
        get {
            return this.awardingOrganisation_IDField;
        }
        set {
            this.awardingOrganisation_IDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("QualificationElement_CN")]
    public QualificationElement_DSQualificationElementQualificationElement_CN[] QualificationElement_CN {
        get {
            return this.qualificationElement_CNField;
        }
        set {
            this.qualificationElement_CNField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DSQualificationElementAwardingOrganisation_ID {
    
    private string awarding_Organisation_Party_IdField;
    
    public string Awarding_Organisation_Party_Id {
        get {
            return this.awarding_Organisation_Party_IdField;
        }
        set {
            this.awarding_Organisation_Party_IdField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DSQualificationElementQualificationElement_CN {
    
    private QualificationElement_DSQualificationElementQualificationElement_CNQualificationElement_ID qualificationElement_IDField;
    
    private string qE_DescriptionField;
    
    private string qualification_Element_TitleField;
    
    private string qE_Short_TitleField;
    
    private System.DateTime qE_Effective_Version_DateField;
    
    private bool qE_Effective_Version_DateFieldSpecified;
    
    private System.DateTime qE_Effective_Version_End_DateField;
    
    private bool qE_Effective_Version_End_DateFieldSpecified;
    
    private string private_Learner_TypeField;
    
    private string qE_Moderation_TypeField;
    
    private Flag_DataType first_Language_Required_FlagField;
    
    private bool first_Language_Required_FlagFieldSpecified;
    
    private Flag_DataType record_Delete_FlagField;
    
    private bool record_Delete_FlagFieldSpecified;
    
    private string qualification_Reference_NumberField;
    
    private string learning_Aim_CodeField;
    
    private string qE_Admin_CodeField;
    
    private object itemField;
    
    public QualificationElement_DSQualificationElementQualificationElement_CNQualificationElement_ID QualificationElement_ID {
        get {
            return this.qualificationElement_IDField;
        }
        set {
            this.qualificationElement_IDField = value;
        }
    }
    
    public string QE_Description {
        get {
            return this.qE_DescriptionField;
        }
        set {
            this.qE_DescriptionField = value;
        }
    }
    
    public string Qualification_Element_Title {
        get {
            return this.qualification_Element_TitleField;
        }
        set {
            this.qualification_Element_TitleField = value;
        }
    }
    
    public string QE_Short_Title {
        get {
            return this.qE_Short_TitleField;
        }
        set {
            this.qE_Short_TitleField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime QE_Effective_Version_Date {
        get {
            return this.qE_Effective_Version_DateField;
        }
        set {
            this.qE_Effective_Version_DateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool QE_Effective_Version_DateSpecified {
        get {
            return this.qE_Effective_Version_DateFieldSpecified;
        }
        set {
            this.qE_Effective_Version_DateFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime QE_Effective_Version_End_Date {
        get {
            return this.qE_Effective_Version_End_DateField;
        }
        set {
            this.qE_Effective_Version_End_DateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool QE_Effective_Version_End_DateSpecified {
        get {
            return this.qE_Effective_Version_End_DateFieldSpecified;
        }
        set {
            this.qE_Effective_Version_End_DateFieldSpecified = value;
        }
    }
    
    public string Private_Learner_Type {
        get {
            return this.private_Learner_TypeField;
        }
        set {
            this.private_Learner_TypeField = value;
        }
    }
    
    public string QE_Moderation_Type {
        get {
            return this.qE_Moderation_TypeField;
        }
        set {
            this.qE_Moderation_TypeField = value;
        }
    }
    
    public Flag_DataType First_Language_Required_Flag {
        get {
            return this.first_Language_Required_FlagField;
        }
        set {
            this.first_Language_Required_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool First_Language_Required_FlagSpecified {
        get {
            return this.first_Language_Required_FlagFieldSpecified;
        }
        set {
            this.first_Language_Required_FlagFieldSpecified = value;
        }
    }
    
    public Flag_DataType Record_Delete_Flag {
        get {
            return this.record_Delete_FlagField;
        }
        set {
            this.record_Delete_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Record_Delete_FlagSpecified {
        get {
            return this.record_Delete_FlagFieldSpecified;
        }
        set {
            this.record_Delete_FlagFieldSpecified = value;
        }
    }
    
    public string Qualification_Reference_Number {
        get {
            return this.qualification_Reference_NumberField;
        }
        set {
            this.qualification_Reference_NumberField = value;
        }
    }
    
    public string Learning_Aim_Code {
        get {
            return this.learning_Aim_CodeField;
        }
        set {
            this.learning_Aim_CodeField = value;
        }
    }
    
    public string QE_Admin_Code {
        get {
            return this.qE_Admin_CodeField;
        }
        set {
            this.qE_Admin_CodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("LearningUnit", typeof(QualificationElement_DSQualificationElementQualificationElement_CNLearningUnit))]
    [System.Xml.Serialization.XmlElementAttribute("Assessable", typeof(QualificationElement_DSQualificationElementQualificationElement_CNAssessable))]
    [System.Xml.Serialization.XmlElementAttribute("Scheme", typeof(QualificationElement_DSQualificationElementQualificationElement_CNScheme))]
    [System.Xml.Serialization.XmlElementAttribute("Award", typeof(QualificationElement_DSQualificationElementQualificationElement_CNAward))]
    [System.Xml.Serialization.XmlElementAttribute("Pathway", typeof(QualificationElement_DSQualificationElementQualificationElement_CNPathway))]
    public object Item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DSQualificationElementQualificationElement_CNQualificationElement_ID {
    
    private string aO_Qualification_Element_IdField;
    
    private string qualification_Element_TypeField;
    
    public string AO_Qualification_Element_Id {
        get {
            return this.aO_Qualification_Element_IdField;
        }
        set {
            this.aO_Qualification_Element_IdField = value;
        }
    }
    
    public string Qualification_Element_Type {
        get {
            return this.qualification_Element_TypeField;
        }
        set {
            this.qualification_Element_TypeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
public class QualificationElement_DSQualificationElementQualificationElement_CNAssessable {
    
    private Flag_DataType extra_Time_Required_FlagField;
    
    private bool extra_Time_Required_FlagFieldSpecified;
    
    private string assessment_Method_TypeField;
    
    private Flag_DataType assmnt_Actual_DateTime_Reqd_FlagField;
    
    private bool assmnt_Actual_DateTime_Reqd_FlagFieldSpecified;
    
    private Flag_DataType attendance_Data_Required_FlagField;
    
    private bool attendance_Data_Required_FlagFieldSpecified;
    
    private string cambridge_Assmnt_TimeZone_NumField;
    
    private Flag_DataType carry_Forward_Permissible_FlagField;
    
    private bool carry_Forward_Permissible_FlagFieldSpecified;
    
    private string maximum_Extra_Time_MinutesField;
    
    private Flag_DataType on_Demand_FlagField;
    
    private bool on_Demand_FlagFieldSpecified;
    
    private Flag_DataType qE_Timetabled_FlagField;
    
    private bool qE_Timetabled_FlagFieldSpecified;
    
    private Flag_DataType test_Day_Photograph_Reqd_FlagField;
    
    private bool test_Day_Photograph_Reqd_FlagFieldSpecified;
    
    private string tier_Level_TypeField;
    
    private string tier_Level_Common_ReferenceField;
    
    private string time_Allowed_MinsField;
    
    private string party_Role_Type_AssessorField;
    
    private string party_Role_Type_ADT_DeciderField;
    
    private string assessment_Medium_TypeField;
    
    public Flag_DataType Extra_Time_Required_Flag {
        get {
            return this.extra_Time_Required_FlagField;
        }
        set {
            this.extra_Time_Required_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Extra_Time_Required_FlagSpecified {
        get {
            return this.extra_Time_Required_FlagFieldSpecified;
        }
        set {
            this.extra_Time_Required_FlagFieldSpecified = value;
        }
    }
    
    public string Assessment_Method_Type {
        get {
            return this.assessment_Method_TypeField;
        }
        set {
            this.assessment_Method_TypeField = value;
        }
    }
    
    public Flag_DataType Assmnt_Actual_DateTime_Reqd_Flag {
        get {
            return this.assmnt_Actual_DateTime_Reqd_FlagField;
        }
        set {
            this.assmnt_Actual_DateTime_Reqd_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Assmnt_Actual_DateTime_Reqd_FlagSpecified {
        get {
            return this.assmnt_Actual_DateTime_Reqd_FlagFieldSpecified;
        }
        set {
            this.assmnt_Actual_DateTime_Reqd_FlagFieldSpecified = value;
        }
    }
    
    public Flag_DataType Attendance_Data_Required_Flag {
        get {
            return this.attendance_Data_Required_FlagField;
        }
        set {
            this.attendance_Data_Required_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Attendance_Data_Required_FlagSpecified {
        get {
            return this.attendance_Data_Required_FlagFieldSpecified;
        }
        set {
            this.attendance_Data_Required_FlagFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string Cambridge_Assmnt_TimeZone_Num {
        get {
            return this.cambridge_Assmnt_TimeZone_NumField;
        }
        set {
            this.cambridge_Assmnt_TimeZone_NumField = value;
        }
    }
    
    public Flag_DataType Carry_Forward_Permissible_Flag {
        get {
            return this.carry_Forward_Permissible_FlagField;
        }
        set {
            this.carry_Forward_Permissible_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Carry_Forward_Permissible_FlagSpecified {
        get {
            return this.carry_Forward_Permissible_FlagFieldSpecified;
        }
        set {
            this.carry_Forward_Permissible_FlagFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string Maximum_Extra_Time_Minutes {
        get {
            return this.maximum_Extra_Time_MinutesField;
        }
        set {
            this.maximum_Extra_Time_MinutesField = value;
        }
    }
    
    public Flag_DataType On_Demand_Flag {
        get {
            return this.on_Demand_FlagField;
        }
        set {
            this.on_Demand_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool On_Demand_FlagSpecified {
        get {
            return this.on_Demand_FlagFieldSpecified;
        }
        set {
            this.on_Demand_FlagFieldSpecified = value;
        }
    }
    
    public Flag_DataType QE_Timetabled_Flag {
        get {
            return this.qE_Timetabled_FlagField;
        }
        set {
            this.qE_Timetabled_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool QE_Timetabled_FlagSpecified {
        get {
            return this.qE_Timetabled_FlagFieldSpecified;
        }
        set {
            this.qE_Timetabled_FlagFieldSpecified = value;
        }
    }
    
    public Flag_DataType Test_Day_Photograph_Reqd_Flag {
        get {
            return this.test_Day_Photograph_Reqd_FlagField;
        }
        set {
            this.test_Day_Photograph_Reqd_FlagField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Test_Day_Photograph_Reqd_FlagSpecified {
        get {
            return this.test_Day_Photograph_Reqd_FlagFieldSpecified;
        }
        set {
            this.test_Day_Photograph_Reqd_FlagFieldSpecified = value;
        }
    }
    
    public string Tier_Level_Type {
        get {
            return this.tier_Level_TypeField;
        }
        set {
            this.tier_Level_TypeField = value;
        }
    }
    
    public string Tier_Level_Common_Reference {
        get {
            return this.tier_Level_Common_ReferenceField;
        }
        set {
            this.tier_Level_Common_ReferenceField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string Time_Allowed_Mins {
        get {
            return this.time_Allowed_MinsField;
        }
        set {
            this.time_Allowed_MinsField = value;
        }
    }
    
    public string Party_Role_Type_Assessor {
        get {
            return this.party_Role_Type_AssessorField;
        }
        set {
            this.party_Role_Type_AssessorField = value;
        }
    }
    
    public string Party_Role_Type_ADT_Decider {
        get {
            return this.party_Role_Type_ADT_DeciderField;
        }
        set {
            this.party_Role_Type_ADT_DeciderField = value;
        }
    }
    
    public string Assessment_Medium_Type {
        get {
            return this.assessment_Medium_TypeField;
        }
        set {
            this.assessment_Medium_TypeField = value;
        }
    }
}
