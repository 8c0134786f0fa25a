namespace ELRALIN.Transport.Generated {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEAssessmentEvent_DSQEAssessmentEvent {
        private QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEventLOP_ID qEAssessmentEventLOP_IDField;
        private QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CN[] qEAssessmentEvent_CNField;

        /// <remarks/>
        public QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEventLOP_ID QEAssessmentEventLOP_ID {
            get {
                return this.qEAssessmentEventLOP_IDField;
            }
            set {
                this.qEAssessmentEventLOP_IDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QEAssessmentEvent_CN")]
        public QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CN[] QEAssessmentEvent_CN {
            get {
                return this.qEAssessmentEvent_CNField;
            }
            set {
                this.qEAssessmentEvent_CNField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEventLOP_ID {
        private string centre_Party_IdField;

        /// <remarks/>
        public string Centre_Party_Id {
            get {
                return this.centre_Party_IdField;
            }
            set {
                this.centre_Party_IdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CN {
        private QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CNQEAssessmentEventQE_ID qEAssessmentEventQE_IDField;
        
        private System.DateTime qE_Assessment_Start_Date_TimeField;
        
        private bool qE_Assessment_Start_Date_TimeFieldSpecified;
        
        private System.DateTime qE_Assessment_End_Date_TimeField;
        
        private bool qE_Assessment_End_Date_TimeFieldSpecified;

        /// <remarks/>
        public QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CNQEAssessmentEventQE_ID QEAssessmentEventQE_ID {
            get {
                return this.qEAssessmentEventQE_IDField;
            }
            set {
                this.qEAssessmentEventQE_IDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime QE_Assessment_Start_Date_Time {
            get {
                return this.qE_Assessment_Start_Date_TimeField;
            }
            set {
                this.qE_Assessment_Start_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QE_Assessment_Start_Date_TimeSpecified {
            get {
                return this.qE_Assessment_Start_Date_TimeFieldSpecified;
            }
            set {
                this.qE_Assessment_Start_Date_TimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime QE_Assessment_End_Date_Time {
            get {
                return this.qE_Assessment_End_Date_TimeField;
            }
            set {
                this.qE_Assessment_End_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QE_Assessment_End_Date_TimeSpecified {
            get {
                return this.qE_Assessment_End_Date_TimeFieldSpecified;
            }
            set {
                this.qE_Assessment_End_Date_TimeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEAssessmentEvent_DSQEAssessmentEventQEAssessmentEvent_CNQEAssessmentEventQE_ID {
        private string awarding_Organisation_Party_IdField;
        private string aO_Qualification_Element_IdField;
        private string qualification_Element_TypeField;
        
        private System.DateTime qEA_Effective_Start_Date_TimeField;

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
    }
}
