namespace ELRALIN.Transport.Xml.CPP
{
[System.Serializable]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd", IsNullable=false)]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.oasis-open.org/committees/ebxml-cppa/schema/cpp-cpa-2_0.xsd")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class CollaborationProtocolAgreement
{
    private Status statusField;

    private System.DateTime startField;

    private System.DateTime endField;

    private ConversationConstraints conversationConstraintsField;

    private PartyInfo[] partyInfoField;

    private SimplePart[] simplePartField;

    private Packaging[] packagingField;

    private Signature signatureField;

    private Comment[] commentField;

    private string cpaidField;

    private string versionField;

    public Status Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }

    public System.DateTime Start {
        get {
            return this.startField;
        }
        set {
            this.startField = value;
        }
    }

    public System.DateTime End {
        get {
            return this.endField;
        }
        set {
            this.endField = value;
        }
    }

    public ConversationConstraints ConversationConstraints {
        get {
            return this.conversationConstraintsField;
        }
        set {
            this.conversationConstraintsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PartyInfo")]
    public PartyInfo[] PartyInfo {
        get {
            return this.partyInfoField;
        }
        set {
            this.partyInfoField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("SimplePart")]
    public SimplePart[] SimplePart {
        get {
            return this.simplePartField;
        }
        set {
            this.simplePartField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Packaging")]
    public Packaging[] Packaging {
        get {
            return this.packagingField;
        }
        set {
            this.packagingField = value;
        }
    }

    public Signature Signature {
        get {
            return this.signatureField;
        }
        set {
            this.signatureField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Comment")]
    public Comment[] Comment {
        get {
            return this.commentField;
        }
        set {
            this.commentField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
    public string cpaid {
        get {
            return this.cpaidField;
        }
        set {
            this.cpaidField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
    public string version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}
}
