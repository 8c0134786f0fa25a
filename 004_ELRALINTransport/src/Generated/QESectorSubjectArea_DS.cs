namespace ELRALIN.Transport.Generated {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    public partial class QESectorSubjectArea_DS {
        private QESectorSubjectArea_DSQESectorSubjectArea[] qESectorSubjectAreaField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QESectorSubjectArea")]
        public QESectorSubjectArea_DSQESectorSubjectArea[] QESectorSubjectArea {
            get {
                return this.qESectorSubjectAreaField;
            }
            set {
                this.qESectorSubjectAreaField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QESectorSubjectArea_DSQESectorSubjectArea {
        private QESectorSubjectArea_DSQESectorSubjectAreaAwardingOrganisation_ID awardingOrganisation_IDField;
        
        private QESectorSubjectArea_DSQESectorSubjectAreaQualificationElement[] qualificationElementField;

        /// <remarks/>
        public QESectorSubjectArea_DSQESectorSubjectAreaAwardingOrganisation_ID AwardingOrganisation_ID {
            get {
                return this.awardingOrganisation_IDField;
            }
            set {
                this.awardingOrganisation_IDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QualificationElement")]
        public QESectorSubjectArea_DSQESectorSubjectAreaQualificationElement[] QualificationElement {
            get {
                return this.qualificationElementField;
            }
            set {
                this.qualificationElementField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QESectorSubjectArea_DSQESectorSubjectAreaAwardingOrganisation_ID {
        private string awarding_Organisation_Party_IdField;

        /// <remarks/>
        public string Awarding_Organisation_Party_Id {
            get {
                return this.awarding_Organisation_Party_IdField;
            }
            set {
                this.awarding_Organisation_Party_IdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QESectorSubjectArea_DSQESectorSubjectAreaQualificationElement {
        private QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQualificationElement_ID qualificationElement_IDField;
        
        private QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQESectorSubjectArea_CN[] qESectorSubjectArea_CNField;

        /// <remarks/>
        public QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQualificationElement_ID QualificationElement_ID {
            get {
                return this.qualificationElement_IDField;
            }
            set {
                this.qualificationElement_IDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QESectorSubjectArea_CN")]
        public QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQESectorSubjectArea_CN[] QESectorSubjectArea_CN {
            get {
                return this.qESectorSubjectArea_CNField;
            }
            set {
                this.qESectorSubjectArea_CNField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QESectorSubjectArea_DSQESectorSubjectAreaQualificationElementQualificationElement_ID {
        private string aO_Qualification_Element_IdField;
        
        private string qualification_Element_TypeField;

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
    }
}
