namespace ELRALIN.Transport.Generated {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEBooking_DS {
        private QEBooking_DSQEBooking[] qEBookingField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("QEBooking")]
        public QEBooking_DSQEBooking[] QEBooking {
            get {
                return this.qEBookingField;
            }
            set {
                this.qEBookingField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEBooking_DSQEBooking {
        private QEBooking_DSQEBookingQEBooking_ID qEBooking_IDField;
        
        private string qE_Booking_TypeField;
        
        private string qE_Booking_QuantityField;
        
        private string booking_Order_ReferenceField;
        
        private Flag_DataType study_Guide_Required_FlagField;
        
        private bool study_Guide_Required_FlagFieldSpecified;
        
        private System.DateTime unnamed_Assmnt_Start_Date_TimeField;
        
        private bool unnamed_Assmnt_Start_Date_TimeFieldSpecified;
        
        private string unnamed_Order_IdField;

        /// <remarks/>
        public QEBooking_DSQEBookingQEBooking_ID QEBooking_ID {
            get {
                return this.qEBooking_IDField;
            }
            set {
                this.qEBooking_IDField = value;
            }
        }
        
        /// <remarks/>
        public string QE_Booking_Type {
            get {
                return this.qE_Booking_TypeField;
            }
            set {
                this.qE_Booking_TypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string QE_Booking_Quantity {
            get {
                return this.qE_Booking_QuantityField;
            }
            set {
                this.qE_Booking_QuantityField = value;
            }
        }
        
        /// <remarks/>
        public string Booking_Order_Reference {
            get {
                return this.booking_Order_ReferenceField;
            }
            set {
                this.booking_Order_ReferenceField = value;
            }
        }
        
        /// <remarks/>
        public Flag_DataType Study_Guide_Required_Flag {
            get {
                return this.study_Guide_Required_FlagField;
            }
            set {
                this.study_Guide_Required_FlagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Study_Guide_Required_FlagSpecified {
            get {
                return this.study_Guide_Required_FlagFieldSpecified;
            }
            set {
                this.study_Guide_Required_FlagFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Unnamed_Assmnt_Start_Date_Time {
            get {
                return this.unnamed_Assmnt_Start_Date_TimeField;
            }
            set {
                this.unnamed_Assmnt_Start_Date_TimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Unnamed_Assmnt_Start_Date_TimeSpecified {
            get {
                return this.unnamed_Assmnt_Start_Date_TimeFieldSpecified;
            }
            set {
                this.unnamed_Assmnt_Start_Date_TimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Unnamed_Order_Id {
            get {
                return this.unnamed_Order_IdField;
            }
            set {
                this.unnamed_Order_IdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://syvifen.org.uk/elralin")]
    public partial class QEBooking_DSQEBookingQEBooking_ID {
        private string awarding_Organisation_Party_IdField;
        
        private string centre_Party_IdField;
        
        private string aO_Qualification_Element_IdField;
        
        private string qualification_Element_TypeField;
        
        private System.DateTime qEA_Effective_Start_Date_TimeField;
        
        private System.DateTime qE_Booking_Date_TimeField;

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
    }
}
