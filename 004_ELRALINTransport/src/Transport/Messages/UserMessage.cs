/*
 * Holds the header fields of one ebMS user message together with its ordered list of AttachInfo
 * payloads. It converts to and from the XML object model. The public constructor gives a new
 * message id, fixed ebMS default parties, roles, service and action, a UTC timestamp, and package
 * name and version properties taken from Options. The internal constructor instead checks that a
 * parsed XML header has every required element and copies its values. toUserMessage builds the XML
 * object back from the same fields. Enumerating the message yields its attachments, and
 * MessageWriter uses that to lay out the MIME parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELRALIN.Transport.Xml;
using ELRALIN.Transport.Transport.Exceptions;

namespace ELRALIN.Transport.Transport.Messages
{
    /// <summary>
    /// User message.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class UserMessage : IEnumerable<AttachInfo>, IHasMessageInfo
    {
        /// <summary>
        /// messageId
        /// </summary>
        public string MessageId { get; set; }
        /// <summary>
        /// RefMessageId
        /// </summary>
        public string RefMessageId { get; set; }

        /// <summary>
        /// Replaces any existing id, so calling this on a message that was already sent gives it a
        /// new identity.
        /// </summary>
        public void NewMessageId()
        {
            MessageId = Factory.newMessageId();
        }

        /// <summary>
        /// The time the message was created, in UTC.
        /// </summary>
        public DateTime Timestamp { get; set; }
       
        /// <summary>
        /// gets or sets the filename to be used for MIME-attachment
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Fills the parties, roles, service value and action with fixed ebMS default namespace
        /// values, clears ServiceType and sets ConversationId to "1". Callers overwrite these
        /// before sending real traffic.
        /// </summary>
        private void setDefaults()
        {
            FromParty = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/defaultFrom";
            ToParty = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/defaultTo";
            FromRole = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/defaultRole";
            ToRole = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/defaultRole";
            ServiceType = null;
            ServiceValue = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/service";

            ConversationId = "1";
            Action = "http://docs.oasis-open.org/ebxml-msg/ebms/v3.0/ns/core/200704/test";
        }

        /// <summary>
        /// gets or sets From party
        /// </summary>
        public string FromParty { get; set; }

        /// <summary>
        /// gets or sets To party
        /// </summary>
        public string ToParty { get; set; }

        /// <summary>
        /// gets or sets From role
        /// </summary>
        public string FromRole { get; set; }

        /// <summary>
        /// gets or sets To role
        /// </summary>
        public string ToRole { get; set; }

        /// <summary>
        /// gets or sets service type
        /// </summary>
        public string ServiceType { get; set; }

        /// <summary>
        /// gets or sets the service value
        /// </summary>
        public string ServiceValue { get; set; }

        /// <summary>
        /// gets or sets the conversation id
        /// </summary>
        public string ConversationId { get; set; }

        /// <summary>
        /// gets or sets the action
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// When this is null, toUserMessage leaves out the AgreementRef element entirely, and
        /// AgreementRefType and AgreementRefPmode are dropped even if they are set.
        /// </summary>
        public string AgreementRef { get; set; }

        public string AgreementRefType { get; set; }

        public string AgreementRefPmode { get; set; }

        /// <summary>
        /// attachments
        /// </summary>
        IList<AttachInfo> attachments = new List<AttachInfo>();

        /// <summary>
        /// default constructor
        /// </summary>
        public UserMessage()
        {
            // Order matters only in that setDefaults runs after NewMessageId. Neither touches the
            // other's fields, so each new message has both an id and defaults.
            NewMessageId();
            setDefaults();
            Timestamp = DateTime.UtcNow;
            Properties = new Dictionary<string, string>();
            Properties["PackageName"] = Options.PackageName;
            Properties["PackageVersion"] = Options.PackageVersion;
        }

        /// <summary>
        /// A missing key yields null through TryGetValue, so a message parsed without these
        /// properties returns nulls instead of throwing.
        /// </summary>
        public void GetPackageVersion(out string name, out string version)
        {
            if (Properties != null)
            {
                Properties.TryGetValue("PackageName", out name);
                Properties.TryGetValue("PackageVersion", out version);
            }
            else
            {
                name = version = null;
            }
        }


        /// <summary>
        /// init from xml
        /// </summary>
        /// <param name="um"></param>
        internal UserMessage(Xml.UserMessage um)
        {
            // The checks go from parent to child, so each one can dereference the parent already
            // checked. The first missing element ends construction with an InvalidHeaderException
            // naming its path.
            if (um == null) throw new ArgumentNullException("um");
            if (um.MessageInfo == null) throw new InvalidHeaderException("MessageInfo is required as part of a user message");
            if (um.MessageInfo.MessageId == null) throw new InvalidHeaderException("MessageId is required on all messages");
            if (um.CollaborationInfo == null) throw new InvalidHeaderException("CollaborationInfo is required in UserMessage");
            if (um.CollaborationInfo.Service == null) throw new InvalidHeaderException("CollaborationInfo/Service is required");
            if (um.CollaborationInfo.Action == null) throw new InvalidHeaderException("CollaborationInfo/Action is required");
            if (um.PartyInfo == null) throw new InvalidHeaderException("PartyInfo is required in a UserMessage");
            if (um.PartyInfo.To == null) throw new InvalidHeaderException("PartyInfo/To is required in a UserMessage");
            if (um.PartyInfo.From == null) throw new InvalidHeaderException("PartyInfo/From is required in a UserMessage");

            // This constructor does not call setDefaults or NewMessageId. Any field not set below
            // or by Factory.fromMsginfo stays null.
            Factory.fromMsginfo(this, um.MessageInfo);

            if (um.CollaborationInfo.AgreementRef != null)
            {
                AgreementRef = um.CollaborationInfo.AgreementRef.Value;
                AgreementRefType = um.CollaborationInfo.AgreementRef.type;
                AgreementRefPmode = um.CollaborationInfo.AgreementRef.pmode;
            }

            ConversationId = um.CollaborationInfo.ConversationId;
            ServiceType = um.CollaborationInfo.Service.type;
            ServiceValue = um.CollaborationInfo.Service.Value;
            Action = um.CollaborationInfo.Action;

            // Only the first PartyId of each side is kept. The null checks that follow catch a
            // PartyId element whose Value is missing.
            FromParty = um.PartyInfo.From.PartyId[0].Value;
            ToParty = um.PartyInfo.To.PartyId[0].Value;
            if (ToParty == null) throw new InvalidHeaderException("PartyInfo/To/PartyId is required in a UserMessage");
            if (FromParty == null) throw new InvalidHeaderException("PartyInfo/From/PartyId is required in a UserMessage");

            // Roles are optional here, so an incoming message without them leaves FromRole and
            // ToRole null.
            FromRole = um.PartyInfo.From.Role;
            ToRole = um.PartyInfo.To.Role;

            // Replaces the dictionary entirely. The package name and version keys exist only if
            // the sender included them as message properties.
            Properties = Utility.Util.ToDictionary(um.MessageProperties);
            Mpc = um.mpc;

            // Without PayloadInfo the attachments field keeps its empty list. That gives
            // AttachmentCount 0, so MessageWriter writes a reply to this message as plain XML.
            if (um.PayloadInfo != null)
            {
                attachments = um.PayloadInfo.Select(x => new AttachInfo(x)).ToList();
            }
        }

        /// <summary>
        /// gets the message properties as a dictionary
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; }

        /// <summary>
        /// Converts this to an XML object
        /// </summary>
        /// <returns></returns>
        internal Xml.UserMessage toUserMessage()
        {
            // Party and message info come from Factory helpers. Collaboration info, properties and
            // Mpc are mapped here.
            Xml.UserMessage m = new ELRALIN.Transport.Xml.UserMessage();
            m.PartyInfo = Factory.partyinfo(this);
            m.MessageInfo = Factory.msginfo(this);
            m.CollaborationInfo = new ELRALIN.Transport.Xml.CollaborationInfo()
            {
                Action = Action,
                ConversationId = ConversationId,
                Service = new Service() { Value = ServiceValue, type = ServiceType },
                AgreementRef = AgreementRef == null? null:new ELRALIN.Transport.Xml.AgreementRef()
                {
                    Value = AgreementRef,
                    pmode = AgreementRefPmode,
                    type = AgreementRefType
                }
            };
            m.MessageProperties = Utility.Util.ToProperties(Properties);
            m.mpc = Mpc;

            // With no attachments, PayloadInfo stays unset instead of becoming an empty array, so
            // the element is left out.
            if (attachments.Count > 0)
            {
                m.PayloadInfo = attachments.Select(a => a.toPartInfo()).ToArray();
            }
            return m;
        }

        #region IEnumerable<AttachInfo> Members

        /// <summary>
        /// Returns the live list's enumerator, so calling AddAttachment during a foreach makes the
        /// List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<AttachInfo> GetEnumerator()
        {
            return attachments.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return attachments.GetEnumerator();
        }

        /// <summary>
        /// attachment count
        /// </summary>
        public int AttachmentCount
        {
            get
            {
                // MessageWriter.DoWrite checks this for 0 to decide whether to skip MIME wrapping.
                return attachments.Count;
            }
        }

        #endregion

        /// <summary>
        /// Adds an attachment
        /// </summary>
        /// <param name="attachment"></param>
        public void AddAttachment(AttachInfo attachment)
        {
            // No null or duplicate check is made. The order of addition becomes the order of the
            // MIME parts after the envelope.
            attachments.Add(attachment);
        }

        /// <summary>
        /// Gets or sets the Message Partition Channel override for this message.
        /// </summary>
        public string Mpc { get; set; }
    }
}
