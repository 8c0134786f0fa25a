namespace ELRALIN.Transport
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQualificationElementQualificationElement_CNAward
    {
        private System.DateTime accreditation_End_Review_DateField;
        private bool accreditation_End_Review_DateFieldSpecified;
        private System.DateTime accreditation_Start_DateField;
        private bool accreditation_Start_DateFieldSpecified;
        private string aO_Accred_Version_NumberField;
        private string assessment_Language_TypeField;
        private string award_Level_TypeField;
        private string award_TypeField;
        private Flag_DataType cert_of_Unit_Credit_Issued_FlagField;
        private bool cert_of_Unit_Credit_Issued_FlagFieldSpecified;
        private System.DateTime certification_End_DateField;
        private bool certification_End_DateFieldSpecified;
        private System.DateTime certification_Start_DateField;
        private bool certification_Start_DateFieldSpecified;
        private Flag_DataType contributing_Units_Listed_FlagField;
        private bool contributing_Units_Listed_FlagFieldSpecified;
        private string course_Length_TypeField;
        private Flag_DataType endorsed_Title_Reqd_FlagField;
        private bool endorsed_Title_Reqd_FlagFieldSpecified;
        private string guided_Learning_Hours_MaxField;
        private string guided_Learning_Hours_MinField;
        private System.DateTime operational_End_DateField;
        private bool operational_End_DateFieldSpecified;
        private System.DateTime operational_Start_DateField;
        private bool operational_Start_DateFieldSpecified;
        private string qE_Delivery_Model_TypeField;
        private Flag_DataType qE_Evid_Reqmnt_Provided_FlagField;
        private bool qE_Evid_Reqmnt_Provided_FlagFieldSpecified;
        private string qE_Evidence_Requirement_TypeField;
        private string registration_Expiry_MonthsField;
        private string resit_Rule_TextField;
        private Flag_DataType statement_Of_Credit_Issued_FlagField;
        private bool statement_Of_Credit_Issued_FlagFieldSpecified;
        private string study_Guide_Available_TypeField;
        private string study_Guide_DetailsField;
        private string study_Guide_ReferenceField;
        private string study_Guide_Reference_TypeField;
        private string qE_ClassificationField;
        private string party_Id_AccreditorField;
        private string party_Id_Sector_LeadField;
        private string party_Role_Type_AssessorField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Accreditation_End_Review_Date
        {
            get
            {
                return this.accreditation_End_Review_DateField;
            }
            set
            {
                this.accreditation_End_Review_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Accreditation_End_Review_DateSpecified
        {
            get
            {
                return this.accreditation_End_Review_DateFieldSpecified;
            }
            set
            {
                this.accreditation_End_Review_DateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Accreditation_Start_Date
        {
            get
            {
                return this.accreditation_Start_DateField;
            }
            set
            {
                this.accreditation_Start_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Accreditation_Start_DateSpecified
        {
            get
            {
                return this.accreditation_Start_DateFieldSpecified;
            }
            set
            {
                this.accreditation_Start_DateFieldSpecified = value;
            }
        }
        
        public string AO_Accred_Version_Number
        {
            get
            {
                return this.aO_Accred_Version_NumberField;
            }
            set
            {
                this.aO_Accred_Version_NumberField = value;
            }
        }
        
        public string Assessment_Language_Type
        {
            get
            {
                return this.assessment_Language_TypeField;
            }
            set
            {
                this.assessment_Language_TypeField = value;
            }
        }
        
        public string Award_Level_Type
        {
            get
            {
                return this.award_Level_TypeField;
            }
            set
            {
                this.award_Level_TypeField = value;
            }
        }
        
        public string Award_Type
        {
            get
            {
                return this.award_TypeField;
            }
            set
            {
                this.award_TypeField = value;
            }
        }
        
        public Flag_DataType Cert_of_Unit_Credit_Issued_Flag
        {
            get
            {
                return this.cert_of_Unit_Credit_Issued_FlagField;
            }
            set
            {
                this.cert_of_Unit_Credit_Issued_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Cert_of_Unit_Credit_Issued_FlagSpecified
        {
            get
            {
                return this.cert_of_Unit_Credit_Issued_FlagFieldSpecified;
            }
            set
            {
                this.cert_of_Unit_Credit_Issued_FlagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Certification_End_Date
        {
            get
            {
                return this.certification_End_DateField;
            }
            set
            {
                this.certification_End_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Certification_End_DateSpecified
        {
            get
            {
                return this.certification_End_DateFieldSpecified;
            }
            set
            {
                this.certification_End_DateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Certification_Start_Date
        {
            get
            {
                return this.certification_Start_DateField;
            }
            set
            {
                this.certification_Start_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Certification_Start_DateSpecified
        {
            get
            {
                return this.certification_Start_DateFieldSpecified;
            }
            set
            {
                this.certification_Start_DateFieldSpecified = value;
            }
        }
        
        public Flag_DataType Contributing_Units_Listed_Flag
        {
            get
            {
                return this.contributing_Units_Listed_FlagField;
            }
            set
            {
                this.contributing_Units_Listed_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Contributing_Units_Listed_FlagSpecified
        {
            get
            {
                return this.contributing_Units_Listed_FlagFieldSpecified;
            }
            set
            {
                this.contributing_Units_Listed_FlagFieldSpecified = value;
            }
        }
        
        public string Course_Length_Type
        {
            get
            {
                return this.course_Length_TypeField;
            }
            set
            {
                this.course_Length_TypeField = value;
            }
        }
        
        public Flag_DataType Endorsed_Title_Reqd_Flag
        {
            get
            {
                return this.endorsed_Title_Reqd_FlagField;
            }
            set
            {
                this.endorsed_Title_Reqd_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Endorsed_Title_Reqd_FlagSpecified
        {
            get
            {
                return this.endorsed_Title_Reqd_FlagFieldSpecified;
            }
            set
            {
                this.endorsed_Title_Reqd_FlagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Guided_Learning_Hours_Max
        {
            get
            {
                return this.guided_Learning_Hours_MaxField;
            }
            set
            {
                this.guided_Learning_Hours_MaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Guided_Learning_Hours_Min
        {
            get
            {
                return this.guided_Learning_Hours_MinField;
            }
            set
            {
                this.guided_Learning_Hours_MinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Operational_End_Date
        {
            get
            {
                return this.operational_End_DateField;
            }
            set
            {
                this.operational_End_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Operational_End_DateSpecified
        {
            get
            {
                return this.operational_End_DateFieldSpecified;
            }
            set
            {
                this.operational_End_DateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Operational_Start_Date
        {
            get
            {
                return this.operational_Start_DateField;
            }
            set
            {
                this.operational_Start_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Operational_Start_DateSpecified
        {
            get
            {
                return this.operational_Start_DateFieldSpecified;
            }
            set
            {
                this.operational_Start_DateFieldSpecified = value;
            }
        }

        public string QE_Delivery_Model_Type
        {
            get
            {
                return this.qE_Delivery_Model_TypeField;
            }
            set
            {
                this.qE_Delivery_Model_TypeField = value;
            }
        }
        
        public Flag_DataType QE_Evid_Reqmnt_Provided_Flag
        {
            get
            {
                return this.qE_Evid_Reqmnt_Provided_FlagField;
            }
            set
            {
                this.qE_Evid_Reqmnt_Provided_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QE_Evid_Reqmnt_Provided_FlagSpecified
        {
            get
            {
                return this.qE_Evid_Reqmnt_Provided_FlagFieldSpecified;
            }
            set
            {
                this.qE_Evid_Reqmnt_Provided_FlagFieldSpecified = value;
            }
        }
        
        public string QE_Evidence_Requirement_Type
        {
            get
            {
                return this.qE_Evidence_Requirement_TypeField;
            }
            set
            {
                this.qE_Evidence_Requirement_TypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Registration_Expiry_Months
        {
            get
            {
                return this.registration_Expiry_MonthsField;
            }
            set
            {
                this.registration_Expiry_MonthsField = value;
            }
        }
        
        public string Resit_Rule_Text
        {
            get
            {
                return this.resit_Rule_TextField;
            }
            set
            {
                this.resit_Rule_TextField = value;
            }
        }
        
        public Flag_DataType Statement_Of_Credit_Issued_Flag
        {
            get
            {
                return this.statement_Of_Credit_Issued_FlagField;
            }
            set
            {
                this.statement_Of_Credit_Issued_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Statement_Of_Credit_Issued_FlagSpecified
        {
            get
            {
                return this.statement_Of_Credit_Issued_FlagFieldSpecified;
            }
            set
            {
                this.statement_Of_Credit_Issued_FlagFieldSpecified = value;
            }
        }
        
        public string Study_Guide_Available_Type
        {
            get
            {
                return this.study_Guide_Available_TypeField;
            }
            set
            {
                this.study_Guide_Available_TypeField = value;
            }
        }
        
        public string Study_Guide_Details
        {
            get
            {
                return this.study_Guide_DetailsField;
            }
            set
            {
                this.study_Guide_DetailsField = value;
            }
        }
        
        public string Study_Guide_Reference
        {
            get
            {
                return this.study_Guide_ReferenceField;
            }
            set
            {
                this.study_Guide_ReferenceField = value;
            }
        }
        
        public string Study_Guide_Reference_Type
        {
            get
            {
                return this.study_Guide_Reference_TypeField;
            }
            set
            {
                this.study_Guide_Reference_TypeField = value;
            }
        }
        
        public string QE_Classification
        {
            get
            {
                return this.qE_ClassificationField;
            }
            set
            {
                this.qE_ClassificationField = value;
            }
        }
        
        public string Party_Id_Accreditor
        {
            get
            {
                return this.party_Id_AccreditorField;
            }
            set
            {
                this.party_Id_AccreditorField = value;
            }
        }
        
        public string Party_Id_Sector_Lead
        {
            get
            {
                return this.party_Id_Sector_LeadField;
            }
            set
            {
                this.party_Id_Sector_LeadField = value;
            }
        }
        
        public string Party_Role_Type_Assessor
        {
            get
            {
                return this.party_Role_Type_AssessorField;
            }
            set
            {
                this.party_Role_Type_AssessorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQualificationElementQualificationElement_CNLearningUnit
    {
        private string learning_Unit_Level_TypeField;
        private string maximum_Resits_AllowedField;

        public string Learning_Unit_Level_Type
        {
            get
            {
                return this.learning_Unit_Level_TypeField;
            }
            set
            {
                this.learning_Unit_Level_TypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Maximum_Resits_Allowed
        {
            get
            {
                return this.maximum_Resits_AllowedField;
            }
            set
            {
                this.maximum_Resits_AllowedField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQualificationElementQualificationElement_CNPathway
    {
        private Flag_DataType equals_Indicator_FlagField;
        private bool equals_Indicator_FlagFieldSpecified;
        private Flag_DataType mandatory_In_Group_FlagField;
        private bool mandatory_In_Group_FlagFieldSpecified;
        private string minimum_Unit_SelectionField;
        private string maximum_Unit_SelectionField;
        private string minimum_Pathway_SelectionField;
        private string maximum_Pathway_SelectionField;
        private string minimum_Credit_ValueField;
        
        public Flag_DataType Equals_Indicator_Flag
        {
            get
            {
                return this.equals_Indicator_FlagField;
            }
            set
            {
                this.equals_Indicator_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Equals_Indicator_FlagSpecified
        {
            get
            {
                return this.equals_Indicator_FlagFieldSpecified;
            }
            set
            {
                this.equals_Indicator_FlagFieldSpecified = value;
            }
        }
        
        public Flag_DataType Mandatory_In_Group_Flag
        {
            get
            {
                return this.mandatory_In_Group_FlagField;
            }
            set
            {
                this.mandatory_In_Group_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Mandatory_In_Group_FlagSpecified
        {
            get
            {
                return this.mandatory_In_Group_FlagFieldSpecified;
            }
            set
            {
                this.mandatory_In_Group_FlagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Minimum_Unit_Selection
        {
            get
            {
                return this.minimum_Unit_SelectionField;
            }
            set
            {
                this.minimum_Unit_SelectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Maximum_Unit_Selection
        {
            get
            {
                return this.maximum_Unit_SelectionField;
            }
            set
            {
                this.maximum_Unit_SelectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Minimum_Pathway_Selection
        {
            get
            {
                return this.minimum_Pathway_SelectionField;
            }
            set
            {
                this.minimum_Pathway_SelectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Maximum_Pathway_Selection
        {
            get
            {
                return this.maximum_Pathway_SelectionField;
            }
            set
            {
                this.maximum_Pathway_SelectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Minimum_Credit_Value
        {
            get
            {
                return this.minimum_Credit_ValueField;
            }
            set
            {
                this.minimum_Credit_ValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQualificationElementQualificationElement_CNScheme
    {
        private string assessment_Max_Learner_AgeField;
        private string assessment_Min_Learner_AgeField;
        private System.DateTime first_Teaching_DateField;
        private bool first_Teaching_DateFieldSpecified;
        private System.DateTime last_Teaching_DateField;
        private bool last_Teaching_DateFieldSpecified;
        private string qE_Centre_Auth_Agreement_TextField;
        private string qualification_TypeField;
        private Flag_DataType series_Based_FlagField;
        private bool series_Based_FlagFieldSpecified;
        private string qE_Website_URL_Locator_IdField;
        private Flag_DataType date_Of_Birth_Reqd_FlagField;
        private bool date_Of_Birth_Reqd_FlagFieldSpecified;
        private Flag_DataType legal_Sex_Required_FlagField;
        private bool legal_Sex_Required_FlagFieldSpecified;
        private string qE_Availability_TextField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Assessment_Max_Learner_Age
        {
            get
            {
                return this.assessment_Max_Learner_AgeField;
            }
            set
            {
                this.assessment_Max_Learner_AgeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Assessment_Min_Learner_Age
        {
            get
            {
                return this.assessment_Min_Learner_AgeField;
            }
            set
            {
                this.assessment_Min_Learner_AgeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime First_Teaching_Date
        {
            get
            {
                return this.first_Teaching_DateField;
            }
            set
            {
                this.first_Teaching_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool First_Teaching_DateSpecified
        {
            get
            {
                return this.first_Teaching_DateFieldSpecified;
            }
            set
            {
                this.first_Teaching_DateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Last_Teaching_Date
        {
            get
            {
                return this.last_Teaching_DateField;
            }
            set
            {
                this.last_Teaching_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Last_Teaching_DateSpecified
        {
            get
            {
                return this.last_Teaching_DateFieldSpecified;
            }
            set
            {
                this.last_Teaching_DateFieldSpecified = value;
            }
        }
        
        public string QE_Centre_Auth_Agreement_Text
        {
            get
            {
                return this.qE_Centre_Auth_Agreement_TextField;
            }
            set
            {
                this.qE_Centre_Auth_Agreement_TextField = value;
            }
        }
        
        public string Qualification_Type
        {
            get
            {
                return this.qualification_TypeField;
            }
            set
            {
                this.qualification_TypeField = value;
            }
        }
        
        public Flag_DataType Series_Based_Flag
        {
            get
            {
                return this.series_Based_FlagField;
            }
            set
            {
                this.series_Based_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Series_Based_FlagSpecified
        {
            get
            {
                return this.series_Based_FlagFieldSpecified;
            }
            set
            {
                this.series_Based_FlagFieldSpecified = value;
            }
        }
        
        public string QE_Website_URL_Locator_Id
        {
            get
            {
                return this.qE_Website_URL_Locator_IdField;
            }
            set
            {
                this.qE_Website_URL_Locator_IdField = value;
            }
        }

        public Flag_DataType Date_Of_Birth_Reqd_Flag
        {
            get
            {
                return this.date_Of_Birth_Reqd_FlagField;
            }
            set
            {
                this.date_Of_Birth_Reqd_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Date_Of_Birth_Reqd_FlagSpecified
        {
            get
            {
                return this.date_Of_Birth_Reqd_FlagFieldSpecified;
            }
            set
            {
                this.date_Of_Birth_Reqd_FlagFieldSpecified = value;
            }
        }
        
        public Flag_DataType Legal_Sex_Required_Flag
        {
            get
            {
                return this.legal_Sex_Required_FlagField;
            }
            set
            {
                this.legal_Sex_Required_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Legal_Sex_Required_FlagSpecified
        {
            get
            {
                return this.legal_Sex_Required_FlagFieldSpecified;
            }
            set
            {
                this.legal_Sex_Required_FlagFieldSpecified = value;
            }
        }
        
        public string QE_Availability_Text
        {
            get
            {
                return this.qE_Availability_TextField;
            }
            set
            {
                this.qE_Availability_TextField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQERelationship
    {
        private QualificationElement_DSQERelationshipQERelationship_ID qERelationship_IDField;
        private string qE_Relationship_TypeField;
        private string qE_Relationship_Rule_TypeField;
        private Flag_DataType record_Delete_FlagField;
        private bool record_Delete_FlagFieldSpecified;
        
        public QualificationElement_DSQERelationshipQERelationship_ID QERelationship_ID
        {
            get
            {
                return this.qERelationship_IDField;
            }
            set
            {
                this.qERelationship_IDField = value;
            }
        }
        
        public string QE_Relationship_Type
        {
            get
            {
                return this.qE_Relationship_TypeField;
            }
            set
            {
                this.qE_Relationship_TypeField = value;
            }
        }
        
        public string QE_Relationship_Rule_Type
        {
            get
            {
                return this.qE_Relationship_Rule_TypeField;
            }
            set
            {
                this.qE_Relationship_Rule_TypeField = value;
            }
        }
        
        public Flag_DataType Record_Delete_Flag
        {
            get
            {
                return this.record_Delete_FlagField;
            }
            set
            {
                this.record_Delete_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Record_Delete_FlagSpecified
        {
            get
            {
                return this.record_Delete_FlagFieldSpecified;
            }
            set
            {
                this.record_Delete_FlagFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QualificationElement_DSQERelationshipQERelationship_ID
    {
        private string aO_Party_Id_ParentField;
        private string aO_QE_Id_ParentField;
        private string qE_Type_ParentField;
        private string aO_Party_Id_ChildField;
        private string aO_QE_Id_ChildField;
        private string qE_Type_ChildField;
        
        public string AO_Party_Id_Parent
        {
            get
            {
                return this.aO_Party_Id_ParentField;
            }
            set
            {
                this.aO_Party_Id_ParentField = value;
            }
        }
        
        public string AO_QE_Id_Parent
        {
            get
            {
                return this.aO_QE_Id_ParentField;
            }
            set
            {
                this.aO_QE_Id_ParentField = value;
            }
        }
        
        public string QE_Type_Parent
        {
            get
            {
                return this.qE_Type_ParentField;
            }
            set
            {
                this.qE_Type_ParentField = value;
            }
        }
        
        public string AO_Party_Id_Child
        {
            get
            {
                return this.aO_Party_Id_ChildField;
            }
            set
            {
                this.aO_Party_Id_ChildField = value;
            }
        }
        
        public string AO_QE_Id_Child
        {
            get
            {
                return this.aO_QE_Id_ChildField;
            }
            set
            {
                this.aO_QE_Id_ChildField = value;
            }
        }
        
        public string QE_Type_Child
        {
            get
            {
                return this.qE_Type_ChildField;
            }
            set
            {
                this.qE_Type_ChildField = value;
            }
        }
    }
}
