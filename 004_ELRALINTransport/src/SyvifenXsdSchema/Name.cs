namespace SyvifenXsdSchema
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipRole_DS {
        
        private PartyRelationshipRole_DSPartyRelationshipRole[] partyRelationshipRoleField;
        
        [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipRole")]
        public PartyRelationshipRole_DSPartyRelationshipRole[] PartyRelationshipRole {
            get {
                return this.partyRelationshipRoleField;
            }
            set {
                this.partyRelationshipRoleField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipRole_DSPartyRelationshipRole {
        
        private PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID partyRelationshipRole_IDField;
        
        private System.DateTime party_Role_Effective_DateField;

        private bool party_Role_Effective_DateFieldSpecified;

        private System.DateTime party_Role_Eff_End_DateField;

        private bool party_Role_Eff_End_DateFieldSpecified;

        private string relationship_ReferenceField;

        private string party_RR_Reference_TypeField;

        private string party_RR_Reference_Status_TypeField;

        private object itemField;
        
        public PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID PartyRelationshipRole_ID {
            get {
                return this.partyRelationshipRole_IDField;
            }
            set {
                this.partyRelationshipRole_IDField = value;
            }
        }
        
        public System.DateTime Party_Role_Effective_Date {
            get {
                return this.party_Role_Effective_DateField;
            }
            set {
                this.party_Role_Effective_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Party_Role_Effective_DateSpecified {
            get {
                return this.party_Role_Effective_DateFieldSpecified;
            }
            set {
                this.party_Role_Effective_DateFieldSpecified = value;
            }
        }
        
        public System.DateTime Party_Role_Eff_End_Date {
            get {
                return this.party_Role_Eff_End_DateField;
            }
            set {
                this.party_Role_Eff_End_DateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Party_Role_Eff_End_DateSpecified {
            get {
                return this.party_Role_Eff_End_DateFieldSpecified;
            }
            set {
                this.party_Role_Eff_End_DateFieldSpecified = value;
            }
        }
        
        public string Relationship_Reference {
            get {
                return this.relationship_ReferenceField;
            }
            set {
                this.relationship_ReferenceField = value;
            }
        }
        
        public string Party_RR_Reference_Type {
            get {
                return this.party_RR_Reference_TypeField;
            }
            set {
                this.party_RR_Reference_TypeField = value;
            }
        }
        
        public string Party_RR_Reference_Status_Type {
            get {
                return this.party_RR_Reference_Status_TypeField;
            }
            set {
                this.party_RR_Reference_Status_TypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LearningOpportunityProvider", typeof(PartyRelationshipRole_DSPartyRelationshipRoleLearningOpportunityProvider))]
        [System.Xml.Serialization.XmlElementAttribute("Learner", typeof(PartyRelationshipRole_DSPartyRelationshipRoleLearner))]
        [System.Xml.Serialization.XmlElementAttribute("LearningCohort", typeof(PartyRelationshipRole_DSPartyRelationshipRoleLearningCohort))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID {
        
        private string party_Id_1stField;
        
        private string party_Id_2ndField;
        
        private string party_Role_TypeField;
        
        public string Party_Id_1st {
            get {
                return this.party_Id_1stField;
            }
            set {
                this.party_Id_1stField = value;
            }
        }
        
        public string Party_Id_2nd {
            get {
                return this.party_Id_2ndField;
            }
            set {
                this.party_Id_2ndField = value;
            }
        }
        
        public string Party_Role_Type {
            get {
                return this.party_Role_TypeField;
            }
            set {
                this.party_Role_TypeField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipRole_DSPartyRelationshipRoleLearner {
        
        private string learning_Enrolment_TypeField;
        
        private Flag_DataType lE_Connexions_Agreement_FlagField;

        private bool lE_Connexions_Agreement_FlagFieldSpecified;

        private string requested_Attendance_PatternField;

        private string accommodation_RequirementField;

        private Flag_DataType learner_On_Medication_FlagField;

        private bool learner_On_Medication_FlagFieldSpecified;

        private string learning_Enrolment_Status_TypeField;

        private System.DateTime learning_Enrolment_Status_DateField;

        private bool learning_Enrolment_Status_DateFieldSpecified;

        private string learner_Exit_Destination_TypeField;

        private Flag_DataType learner_From_Outside_UK_FlagField;

        private bool learner_From_Outside_UK_FlagFieldSpecified;

        private Flag_DataType lE_Lived_In_Care_FlagField;

        private bool lE_Lived_In_Care_FlagFieldSpecified;

        private string party_Id_RequestorField;
        
        private string party_Id_SponsorField;
        
        private string party_Id_Appeal_BoardField;
        
        private Flag_DataType private_Learner_FlagField;
        
        private bool private_Learner_FlagFieldSpecified;
        
        private PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohort[] learningEnrolmentCohortField;
        
        private PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentStatement[] learningEnrolmentStatementField;
        
        private PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentReference[] learningEnrolmentReferenceField;
        
        private PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolWorkExperience[] learningEnrolWorkExperienceField;
        
        public string Learning_Enrolment_Type {
            get {
                return this.learning_Enrolment_TypeField;
            }
            set {
                this.learning_Enrolment_TypeField = value;
            }
        }
        
        public Flag_DataType LE_Connexions_Agreement_Flag {
            get {
                return this.lE_Connexions_Agreement_FlagField;
            }
            set {
                this.lE_Connexions_Agreement_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LE_Connexions_Agreement_FlagSpecified {
            get {
                return this.lE_Connexions_Agreement_FlagFieldSpecified;
            }
            set {
                this.lE_Connexions_Agreement_FlagFieldSpecified = value;
            }
        }

        public string Requested_Attendance_Pattern {
            get {
                return this.requested_Attendance_PatternField;
            }
            set {
                this.requested_Attendance_PatternField = value;
            }
        }

        public string Accommodation_Requirement {
            get {
                return this.accommodation_RequirementField;
            }
            set {
                this.accommodation_RequirementField = value;
            }
        }

        public Flag_DataType Learner_On_Medication_Flag {
            get {
                return this.learner_On_Medication_FlagField;
            }
            set {
                this.learner_On_Medication_FlagField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Learner_On_Medication_FlagSpecified {
            get {
                return this.learner_On_Medication_FlagFieldSpecified;
            }
            set {
                this.learner_On_Medication_FlagFieldSpecified = value;
            }
        }

        public string Learning_Enrolment_Status_Type {
            get {
                return this.learning_Enrolment_Status_TypeField;
            }
            set {
                this.learning_Enrolment_Status_TypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Learning_Enrolment_Status_Date {
            get {
                return this.learning_Enrolment_Status_DateField;
            }
            set {
                this.learning_Enrolment_Status_DateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Learning_Enrolment_Status_DateSpecified {
            get {
                return this.learning_Enrolment_Status_DateFieldSpecified;
            }
            set {
                this.learning_Enrolment_Status_DateFieldSpecified = value;
            }
        }

        public string Learner_Exit_Destination_Type {
            get {
                return this.learner_Exit_Destination_TypeField;
            }
            set {
                this.learner_Exit_Destination_TypeField = value;
            }
        }

        public Flag_DataType Learner_From_Outside_UK_Flag {
            get {
                return this.learner_From_Outside_UK_FlagField;
            }
            set {
                this.learner_From_Outside_UK_FlagField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Learner_From_Outside_UK_FlagSpecified {
            get {
                return this.learner_From_Outside_UK_FlagFieldSpecified;
            }
            set {
                this.learner_From_Outside_UK_FlagFieldSpecified = value;
            }
        }

        public Flag_DataType LE_Lived_In_Care_Flag {
            get {
                return this.lE_Lived_In_Care_FlagField;
            }
            set {
                this.lE_Lived_In_Care_FlagField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LE_Lived_In_Care_FlagSpecified {
            get {
                return this.lE_Lived_In_Care_FlagFieldSpecified;
            }
            set {
                this.lE_Lived_In_Care_FlagFieldSpecified = value;
            }
        }

        public string Party_Id_Requestor {
            get {
                return this.party_Id_RequestorField;
            }
            set {
                this.party_Id_RequestorField = value;
            }
        }
        
        public string Party_Id_Sponsor {
            get {
                return this.party_Id_SponsorField;
            }
            set {
                this.party_Id_SponsorField = value;
            }
        }
        
        public string Party_Id_Appeal_Board {
            get {
                return this.party_Id_Appeal_BoardField;
            }
            set {
                this.party_Id_Appeal_BoardField = value;
            }
        }
        
        public Flag_DataType Private_Learner_Flag {
            get {
                return this.private_Learner_FlagField;
            }
            set {
                this.private_Learner_FlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Private_Learner_FlagSpecified {
            get {
                return this.private_Learner_FlagFieldSpecified;
            }
            set {
                this.private_Learner_FlagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LearningEnrolmentCohort")]
        public PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohort[] LearningEnrolmentCohort {
            get {
                return this.learningEnrolmentCohortField;
            }
            set {
                this.learningEnrolmentCohortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LearningEnrolmentStatement")]
        public PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentStatement[] LearningEnrolmentStatement {
            get {
                return this.learningEnrolmentStatementField;
            }
            set {
                this.learningEnrolmentStatementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LearningEnrolmentReference")]
        public PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentReference[] LearningEnrolmentReference {
            get {
                return this.learningEnrolmentReferenceField;
            }
            set {
                this.learningEnrolmentReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LearningEnrolWorkExperience")]
        public PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolWorkExperience[] LearningEnrolWorkExperience {
            get {
                return this.learningEnrolWorkExperienceField;
            }
            set {
                this.learningEnrolWorkExperienceField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohort {
        
        private PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohortLearningEnrolmentCohort_ID learningEnrolmentCohort_IDField;
        
        public PartyRelationshipRole_DSPartyRelationshipRoleLearnerLearningEnrolmentCohortLearningEnrolmentCohort_ID LearningEnrolmentCohort_ID {
            get {
                return this.learningEnrolmentCohort_IDField;
            }
            set {
                this.learningEnrolmentCohort_IDField = value;
            }
        }
    }
}
