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
    public partial class PartyRelationshipName_DS {
        
        private PartyRelationshipName_DSPartyRelationshipName[] partyRelationshipNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipName")]
        public PartyRelationshipName_DSPartyRelationshipName[] PartyRelationshipName {
            get {
                return this.partyRelationshipNameField;
            }
            set {
                this.partyRelationshipNameField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipName_DSPartyRelationshipNamePartyRoleNamePartyRoleName_ID {
        
        private string party_IdField;
        
        private string party_Role_TypeField;
        
        private string party_Name_DescriptionField;

        private System.DateTime party_Name_Effective_DateField;

        public string Party_Id {
            get {
                return this.party_IdField;
            }
            set {
                this.party_IdField = value;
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
        
        public string Party_Name_Description {
            get {
                return this.party_Name_DescriptionField;
            }
            set {
                this.party_Name_DescriptionField = value;
            }
        }
        
        public System.DateTime Party_Name_Effective_Date {
            get {
                return this.party_Name_Effective_DateField;
            }
            set {
                this.party_Name_Effective_DateField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipName_DSPartyRelationshipNamePartyRoleNamePartyRelationshipName_CN {
        
        private PartyRelationshipName_DSPartyRelationshipNamePartyRoleNamePartyRelationshipName_CNPartyRelationshipName_ID partyRelationshipName_IDField;
        
        public PartyRelationshipName_DSPartyRelationshipNamePartyRoleNamePartyRelationshipName_CNPartyRelationshipName_ID PartyRelationshipName_ID {
            get {
                return this.partyRelationshipName_IDField;
            }
            set {
                this.partyRelationshipName_IDField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipName_DSPartyRelationshipNamePartyRoleNamePartyRelationshipName_CNPartyRelationshipName_ID {
        
        private string party_Id_1stField;
        
        private string party_Id_2ndField;
        
        private string party_Name_Use_TypeField;
        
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
        
        public string Party_Name_Use_Type {
            get {
                return this.party_Name_Use_TypeField;
            }
            set {
                this.party_Name_Use_TypeField = value;
            }
        }
    }
}
