namespace ELRALIN.Transport.Generated {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    public partial class QELearnerBooking_DS {
        private QELearnerBooking_DSQELearnerBooking[] qELearnerBookingField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QELearnerBooking")]
        public QELearnerBooking_DSQELearnerBooking[] QELearnerBooking {
            get {
                return this.qELearnerBookingField;
            }
            set {
                this.qELearnerBookingField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QELearnerBooking_DSQELearnerBooking {
        private QELearnerBooking_DSQELearnerBookingQELearnerBooking_ID qELearnerBooking_IDField;
        
        private string aO_Candidate_NumberField;
        
        private string aO_QE_Assigned_Learner_IdField;
        
        private System.DateTime course_Start_DateField;
        
        private bool course_Start_DateFieldSpecified;
        
        private System.DateTime expected_Completion_DateField;
        
        private bool expected_Completion_DateFieldSpecified;
        
        private string extra_Time_Required_MinsField;
        
        private System.DateTime learner_Assmnt_Start_Date_TimeField;
        
        private bool learner_Assmnt_Start_Date_TimeFieldSpecified;
        
        private Flag_DataType learner_Resit_Entry_FlagField;
        
        private bool learner_Resit_Entry_FlagFieldSpecified;
        
        private Flag_DataType outcome_Carried_Forward_FlagField;
        
        private bool outcome_Carried_Forward_FlagFieldSpecified;
        
        private string learning_Cohort_Party_IdField;
        
        private Flag_DataType qE_Amendment_FlagField;
        
        private bool qE_Amendment_FlagFieldSpecified;
        
        private string centre_Party_Id_ProxyField;
        
        private string party_Id_AdministratorField;
        
        private string qualification_Framework_TypeField;
        
        private string qual_Frmwrk_Level_TypeField;
        
        private string learner_Decl_SEN_Status_TypeField;
        
        private string elraLin_Centre_Test_System_IdField;
        
        private string endorsed_TitleField;

        /// <remarks/>
        public QELearnerBooking_DSQELearnerBookingQELearnerBooking_ID QELearnerBooking_ID {
            get {
                return this.qELearnerBooking_IDField;
            }
            set {
                this.qELearnerBooking_IDField = value;
            }
        }
        
        /// <remarks/>
        public string AO_Candidate_Number {
            get {
                return this.aO_Candidate_NumberField;
            }
            set {
                this.aO_Candidate_NumberField = value;
            }
        }
        
        /// <remarks/>
        public string AO_QE_Assigned_Learner_Id {
            get {
                return this.aO_QE_Assigned_Learner_IdField;
            }
            set {
                this.aO_QE_Assigned_Learner_IdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Course_Start_Date {
            get {
                return this.course_Start_DateField;
            }
            set {
                this.course_Start_DateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Course_Start_DateSpecified {
            get {
                return this.course_Start_DateFieldSpecified;
            }
            set {
                this.course_Start_DateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Expected_Completion_Date {
            get {
                return this.expected_Completion_DateField;
            }
            set {
                this.expected_Completion_DateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expected_Completion_DateSpecified {
            get {
                return this.expected_Completion_DateFieldSpecified;
            }
            set {
                this.expected_Completion_DateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Extra_Time_Required_Mins {
            get {
                return this.extra_Time_Required_MinsField;
            }
            set {
                this.extra_Time_Required_MinsField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Learner_Assmnt_Start_Date_Time {
            get {
                return this.learner_Assmnt_Start_Date_TimeField;
            }
            set {
                this.learner_Assmnt_Start_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Learner_Assmnt_Start_Date_TimeSpecified {
            get {
                return this.learner_Assmnt_Start_Date_TimeFieldSpecified;
            }
            set {
                this.learner_Assmnt_Start_Date_TimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public Flag_DataType Learner_Resit_Entry_Flag {
            get {
                return this.learner_Resit_Entry_FlagField;
            }
            set {
                this.learner_Resit_Entry_FlagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Learner_Resit_Entry_FlagSpecified {
            get {
                return this.learner_Resit_Entry_FlagFieldSpecified;
            }
            set {
                this.learner_Resit_Entry_FlagFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public Flag_DataType Outcome_Carried_Forward_Flag {
            get {
                return this.outcome_Carried_Forward_FlagField;
            }
            set {
                this.outcome_Carried_Forward_FlagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Outcome_Carried_Forward_FlagSpecified {
            get {
                return this.outcome_Carried_Forward_FlagFieldSpecified;
            }
            set {
                this.outcome_Carried_Forward_FlagFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Learning_Cohort_Party_Id {
            get {
                return this.learning_Cohort_Party_IdField;
            }
            set {
                this.learning_Cohort_Party_IdField = value;
            }
        }
        
        /// <remarks/>
        public Flag_DataType QE_Amendment_Flag {
            get {
                return this.qE_Amendment_FlagField;
            }
            set {
                this.qE_Amendment_FlagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QE_Amendment_FlagSpecified {
            get {
                return this.qE_Amendment_FlagFieldSpecified;
            }
            set {
                this.qE_Amendment_FlagFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Centre_Party_Id_Proxy {
            get {
                return this.centre_Party_Id_ProxyField;
            }
            set {
                this.centre_Party_Id_ProxyField = value;
            }
        }
        
        /// <remarks/>
        public string Party_Id_Administrator {
            get {
                return this.party_Id_AdministratorField;
            }
            set {
                this.party_Id_AdministratorField = value;
            }
        }
        
        /// <remarks/>
        public string Qualification_Framework_Type {
            get {
                return this.qualification_Framework_TypeField;
            }
            set {
                this.qualification_Framework_TypeField = value;
            }
        }
        
        /// <remarks/>
        public string Qual_Frmwrk_Level_Type {
            get {
                return this.qual_Frmwrk_Level_TypeField;
            }
            set {
                this.qual_Frmwrk_Level_TypeField = value;
            }
        }
        
        /// <remarks/>
        public string Learner_Decl_SEN_Status_Type {
            get {
                return this.learner_Decl_SEN_Status_TypeField;
            }
            set {
                this.learner_Decl_SEN_Status_TypeField = value;
            }
        }
        
        /// <remarks/>
        public string ELRALIN_Centre_Test_System_Id {
            get {
                return this.elraLin_Centre_Test_System_IdField;
            }
            set {
                this.elraLin_Centre_Test_System_IdField = value;
            }
        }
        
        /// <remarks/>
        public string Endorsed_Title {
            get {
                return this.endorsed_TitleField;
            }
            set {
                this.endorsed_TitleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QELearnerBooking_DSQELearnerBookingQELearnerBooking_ID {
        private string awarding_Organisation_Party_IdField;
        
        private string centre_Party_IdField;
        
        private string aO_Qualification_Element_IdField;
        
        private string qualification_Element_TypeField;
        
        private System.DateTime qEA_Effective_Start_Date_TimeField;
        
        private System.DateTime qE_Booking_Date_TimeField;
        
        private string learner_Party_IdField;

        /// <remarks/>
        public string Awarding_Organisation_Party_Id {
            get {
                return this.awarding_Organisation_Party_IdField;
            }
            set {
                this.awarding_Organisation_Party_IdField = value;
            }
        }
        
        /// <remarks/>
        public string Centre_Party_Id {
            get {
                return this.centre_Party_IdField;
            }
            set {
                this.centre_Party_IdField = value;
            }
        }
        
        /// <remarks/>
        public string AO_Qualification_Element_Id {
            get {
                return this.aO_Qualification_Element_IdField;
            }
            set {
                this.aO_Qualification_Element_IdField = value;
            }
        }
        
        /// <remarks/>
        public string Qualification_Element_Type {
            get {
                return this.qualification_Element_TypeField;
            }
            set {
                this.qualification_Element_TypeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime QEA_Effective_Start_Date_Time {
            get {
                return this.qEA_Effective_Start_Date_TimeField;
            }
            set {
                this.qEA_Effective_Start_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime QE_Booking_Date_Time {
            get {
                return this.qE_Booking_Date_TimeField;
            }
            set {
                this.qE_Booking_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        public string Learner_Party_Id {
            get {
                return this.learner_Party_IdField;
            }
            set {
                this.learner_Party_IdField = value;
            }
        }
    }
}
