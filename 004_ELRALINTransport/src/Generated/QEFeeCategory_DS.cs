namespace ELRALIN.Transport.Generated {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEFeeCategory_DS {
        private QEFeeCategory_DSQEFeeCategory[] qEFeeCategoryField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QEFeeCategory")]
        public QEFeeCategory_DSQEFeeCategory[] QEFeeCategory {
            get {
                return this.qEFeeCategoryField;
            }
            set {
                this.qEFeeCategoryField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEFeeCategory_DSQEFeeCategory {
        private QEFeeCategory_DSQEFeeCategoryQEFeeCategory_ID qEFeeCategory_IDField;
        
        private string fee_Additional_InformationField;
        
        private string currency_TypeField;
        
        private Flag_DataType record_Delete_FlagField;
        
        private bool record_Delete_FlagFieldSpecified;

        /// <remarks/>
        public QEFeeCategory_DSQEFeeCategoryQEFeeCategory_ID QEFeeCategory_ID {
            get {
                return this.qEFeeCategory_IDField;
            }
            set {
                this.qEFeeCategory_IDField = value;
            }
        }
        
        /// <remarks/>
        public string Fee_Additional_Information {
            get {
                return this.fee_Additional_InformationField;
            }
            set {
                this.fee_Additional_InformationField = value;
            }
        }
        
        /// <remarks/>
        public string Currency_Type {
            get {
                return this.currency_TypeField;
            }
            set {
                this.currency_TypeField = value;
            }
        }
        
        /// <remarks/>
        public Flag_DataType Record_Delete_Flag {
            get {
                return this.record_Delete_FlagField;
            }
            set {
                this.record_Delete_FlagField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEFeeCategory_DSQEFeeCategoryQEFeeCategory_ID {
        private string qE_Fee_Category_TypeField;

        /// <remarks/>
        public string QE_Fee_Category_Type {
            get {
                return this.qE_Fee_Category_TypeField;
            }
            set {
                this.qE_Fee_Category_TypeField = value;
            }
        }
    }
}
