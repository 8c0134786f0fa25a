namespace ELRALIN.Transport
{
    using System.Xml.Serialization;
    using SyvifenXsdSchema;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CN
    {
        private QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CNQEObjectiveStatement_ID qEObjectiveStatement_IDField;
        private string qE_Objective_Statement_TextField;
        private string qE_Objctv_Stmnt_Level_Seq_NumField;
        private string qE_Objective_Statement_LevelField;
        private Flag_DataType record_Delete_FlagField;
        private bool record_Delete_FlagFieldSpecified;
        private string qE_Objective_Statement_DescrField;
        
        public QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CNQEObjectiveStatement_ID QEObjectiveStatement_ID
        {
            get
            {
                return this.qEObjectiveStatement_IDField;
            }
            set
            {
                this.qEObjectiveStatement_IDField = value;
            }
        }
        
        public string QE_Objective_Statement_Text
        {
            get
            {
                return this.qE_Objective_Statement_TextField;
            }
            set
            {
                this.qE_Objective_Statement_TextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string QE_Objctv_Stmnt_Level_Seq_Num
        {
            get
            {
                return this.qE_Objctv_Stmnt_Level_Seq_NumField;
            }
            set
            {
                this.qE_Objctv_Stmnt_Level_Seq_NumField = value;
            }
        }
        
        public string QE_Objective_Statement_Level
        {
            get
            {
                return this.qE_Objective_Statement_LevelField;
            }
            set
            {
                this.qE_Objective_Statement_LevelField = value;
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
        
        public string QE_Objective_Statement_Descr
        {
            get
            {
                return this.qE_Objective_Statement_DescrField;
            }
            set
            {
                this.qE_Objective_Statement_DescrField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CNQEObjectiveStatement_ID
    {
        private string qE_Objective_Statement_NameField;
        
        public string QE_Objective_Statement_Name
        {
            get
            {
                return this.qE_Objective_Statement_NameField;
            }
            set
            {
                this.qE_Objective_Statement_NameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QEObjectiveStatement_DSQEObjectiveStatementQualificationElement_ID
    {
        private string awarding_Organisation_Party_IdField;
        private string aO_Qualification_Element_IdField;
        private string qualification_Element_TypeField;
        
        public string Awarding_Organisation_Party_Id
        {
            get
            {
                return this.awarding_Organisation_Party_IdField;
            }
            set
            {
                this.awarding_Organisation_Party_IdField = value;
            }
        }
        
        public string AO_Qualification_Element_Id
        {
            get
            {
                return this.aO_Qualification_Element_IdField;
            }
            set
            {
                this.aO_Qualification_Element_IdField = value;
            }
        }
        
        public string Qualification_Element_Type
        {
            get
            {
                return this.qualification_Element_TypeField;
            }
            set
            {
                this.qualification_Element_TypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public class QEObjectiveStatement_DSQEObjectiveStatement
    {
        private QEObjectiveStatement_DSQEObjectiveStatementQualificationElement_ID qualificationElement_IDField;
        private QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CN[] qEObjectiveStatement_CNField;

        public QEObjectiveStatement_DSQEObjectiveStatementQualificationElement_ID QualificationElement_ID
        {
            get
            {
                return this.qualificationElement_IDField;
            }
            set
            {
                this.qualificationElement_IDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("QEObjectiveStatement_CN")]
        public QEObjectiveStatement_DSQEObjectiveStatementQEObjectiveStatement_CN[] QEObjectiveStatement_CN
        {
            get
            {
                return this.qEObjectiveStatement_CNField;
            }
            set
            {
                this.qEObjectiveStatement_CNField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    public class QEObjectiveStatement_DS
    {
        private QEObjectiveStatement_DSQEObjectiveStatement[] qEObjectiveStatementField;
        private QEObjectiveStatement_DSQEObjectiveStatementHierarchy[] qEObjectiveStatementHierarchyField;
        
        [System.Xml.Serialization.XmlElementAttribute("QEObjectiveStatement")]
        public QEObjectiveStatement_DSQEObjectiveStatement[] QEObjectiveStatement
        {
            get
            {
                return this.qEObjectiveStatementField;
            }
            set
            {
                this.qEObjectiveStatementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("QEObjectiveStatementHierarchy")]
        public QEObjectiveStatement_DSQEObjectiveStatementHierarchy[] QEObjectiveStatementHierarchy
        {
            get
            {
                return this.qEObjectiveStatementHierarchyField;
            }
            set
            {
                this.qEObjectiveStatementHierarchyField = value;
            }
        }
    }
}
