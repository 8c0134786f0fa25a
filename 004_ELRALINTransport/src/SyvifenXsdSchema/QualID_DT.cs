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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class QEObjectiveStatement_DSQEObjectiveStatementHierarchy {
        
        private QEObjectiveStatement_DSQEObjectiveStatementHierarchyQEObjectiveStatementHierarchy_ID qEObjectiveStatementHierarchy_IDField;
        
        private Flag_DataType record_Delete_FlagField;
        
        private bool record_Delete_FlagFieldSpecified;
        
        public QEObjectiveStatement_DSQEObjectiveStatementHierarchyQEObjectiveStatementHierarchy_ID QEObjectiveStatementHierarchy_ID {
            get {
                return this.qEObjectiveStatementHierarchy_IDField;
            }
            set {
                this.qEObjectiveStatementHierarchy_IDField = value;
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class QEObjectiveStatement_DSQEObjectiveStatementHierarchyQEObjectiveStatementHierarchy_ID {
        
        private string aO_Party_Id_FirstField;
        
        private string aO_QE_Id_FirstField;
        
        private string qE_Type_FirstField;
        
        private string qE_Objctv_Stmnt_Name_FirstField;

        private string aO_Party_Id_SecondField;

        private string aO_QE_Id_SecondField;

        private string qE_Type_SecondField;

        private string qE_Objctv_Stmnt_Name_SecondField;

        public string AO_Party_Id_First {
            get {
                return this.aO_Party_Id_FirstField;
            }
            set {
                this.aO_Party_Id_FirstField = value;
            }
        }

        public string AO_QE_Id_First {
            get {
                return this.aO_QE_Id_FirstField;
            }
            set {
                this.aO_QE_Id_FirstField = value;
            }
        }

        public string QE_Type_First {
            get {
                return this.qE_Type_FirstField;
            }
            set {
                this.qE_Type_FirstField = value;
            }
        }
        
        public string QE_Objctv_Stmnt_Name_First {
            get {
                return this.qE_Objctv_Stmnt_Name_FirstField;
            }
            set {
                this.qE_Objctv_Stmnt_Name_FirstField = value;
            }
        }

        public string AO_Party_Id_Second {
            get {
                return this.aO_Party_Id_SecondField;
            }
            set {
                this.aO_Party_Id_SecondField = value;
            }
        }
        
        public string AO_QE_Id_Second {
            get {
                return this.aO_QE_Id_SecondField;
            }
            set {
                this.aO_QE_Id_SecondField = value;
            }
        }
        
        public string QE_Type_Second {
            get {
                return this.qE_Type_SecondField;
            }
            set {
                this.qE_Type_SecondField = value;
            }
        }
        
        public string QE_Objctv_Stmnt_Name_Second {
            get {
                return this.qE_Objctv_Stmnt_Name_SecondField;
            }
            set {
                this.qE_Objctv_Stmnt_Name_SecondField = value;
            }
        }
    }
}
