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
    public partial class PartyRelationshipContact_DS {
        
        private PartyRelationshipContact_DSPartyRelationshipContact[] partyRelationshipContactField;
        
        [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipContact")]
        public PartyRelationshipContact_DSPartyRelationshipContact[] PartyRelationshipContact {
            get {
                return this.partyRelationshipContactField;
            }
            set {
                this.partyRelationshipContactField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContact {
        
        private PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRoleContact_ID partyRoleContact_IDField;
        
        private PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CN[] partyRelationshipContact_CNField;
        
        public PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRoleContact_ID PartyRoleContact_ID {
            get {
                return this.partyRoleContact_IDField;
            }
            set {
                this.partyRoleContact_IDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PartyRelationshipContact_CN")]
        public PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CN[] PartyRelationshipContact_CN {
            get {
                return this.partyRelationshipContact_CNField;
            }
            set {
                this.partyRelationshipContact_CNField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRoleContact_ID {
        
        private string party_Id_ContactField;
        
        private string party_Role_TypeField;
        
        private string locator_Id_ContactField;
        
        public string Party_Id_Contact {
            get {
                return this.party_Id_ContactField;
            }
            set {
                this.party_Id_ContactField = value;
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
        
        public string Locator_Id_Contact {
            get {
                return this.locator_Id_ContactField;
            }
            set {
                this.locator_Id_ContactField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CN {
        
        private PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CNPartyRelationshipContact_ID partyRelationshipContact_IDField;
        
        private string party_Contact_RelationshipField;
        
        private string party_Name_DescriptionField;

        private System.DateTime party_Name_Effective_DateField;

        private bool party_Name_Effective_DateFieldSpecified;

        public PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CNPartyRelationshipContact_ID PartyRelationshipContact_ID {
            get {
                return this.partyRelationshipContact_IDField;
            }
            set {
                this.partyRelationshipContact_IDField = value;
            }
        }
        
        public string Party_Contact_Relationship {
            get {
                return this.party_Contact_RelationshipField;
            }
            set {
                this.party_Contact_RelationshipField = value;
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Party_Name_Effective_DateSpecified {
            get {
                return this.party_Name_Effective_DateFieldSpecified;
            }
            set {
                this.party_Name_Effective_DateFieldSpecified = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PartyRelationshipContact_DSPartyRelationshipContactPartyRoleContactPartyRelationshipContact_CNPartyRelationshipContact_ID {
        
        private string party_Id_1stField;
        
        private string party_Id_2ndField;
        
        private string party_Contact_Use_TypeField;
        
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
        
        public string Party_Contact_Use_Type {
            get {
                return this.party_Contact_Use_TypeField;
            }
            set {
                this.party_Contact_Use_TypeField = value;
            }
        }
    }
}
