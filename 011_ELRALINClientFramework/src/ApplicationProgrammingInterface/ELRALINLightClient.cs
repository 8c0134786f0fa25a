/*
 * Wraps an ImprovedLightClient transport for one named client and forwards ping, pull and send
 * calls to it. The constructor builds a shared info object from the policy and identity first,
 * then builds the transport from that object. Each send attaches a file or a stream to a
 * UserMessage, picks a mime type from the message's service value and passes the message to the
 * transport. A missing file is not treated as an exception: it is recorded on the info object and
 * on the identity's state description.
 */
namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;

    using ELRALIN.Framework.Data;
    using ELRALIN.Resources;
    using ELRALIN.Transport.Transport.LightClient;
    using ELRALIN.Transport.Utility;
    using ELRALIN.Transport.Transport.Messages;

    public class ELRALINLightClient
    {
        public ImprovedLightClient Client { get; set; }

        public ELRALINLightClientInfo Info { get; set; }

        public string Name { get; private set; }

        public bool AwardingOrganisationEndPointIssue { get; set; }

        public IdentityInformation ELRALINIdentityInformation { get; set; }

        public ELRALINLightClient(string name, X509Certificate2 cert, string endpoint, IPolicy policy, IdentityInformation elraLinIdentityInformation)
        {
            this.Name = name;
            // Info must exist before the transport is built because the ImprovedLightClient
            // constructor takes it. This Info carries the identity passed in, which is also stored
            // in ELRALINIdentityInformation here.
            this.ELRALINIdentityInformation = elraLinIdentityInformation;
            this.Info = new ELRALINLightClientInfo(policy, elraLinIdentityInformation);
            this.Client = new ImprovedLightClient(Info, cert, endpoint, policy);
        }

        public void Ping(UserMessage message)
        {
            this.Client.Ping(message);
        }

        public string DestinationDirectory { get; set; }

        public bool PullRequest()
        {
            // Sends whatever MessagePartitionChannel holds at the time of the call. Nothing in
            // this class assigns it, so it stays null until a caller sets it.
            return this.Client.SendPullRequest(this.MessagePartitionChannel);
        }

        public string MessagePartitionChannel { get; set; }

        public void SendFileEdi(string fileName, UserMessage ediInfo)
        {
            // When the file is missing, the method returns before sending, and
            // AwardingOrganisationEndPointIssue keeps its previous value.
            if (!File.Exists(fileName))
            {
                string failedMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    Resource.ELRALINMessageSentEDIRemovedInBetweenProcessFile,
                    Path.GetFileName(fileName),
                    Path.GetDirectoryName(fileName));

                this.Info.ErrorTransaction(failedMessage);
                // This path writes ELRALINIdentityInformation without a null check, so it must be set
                // before calling with a missing file.
                this.ELRALINIdentityInformation.StateDescription = failedMessage;
                return;
            }

            // A null ediInfo is replaced by a new message, which counts as the ELRALIN service and
            // gets the xml mime type.
            UserMessage userMessage = ediInfo ?? new UserMessage();

            string file = Path.GetFullPath(fileName);
            using (Stream fileData = File.OpenRead(file))
            {
                // The attachment and the file stream are both disposed once SendMessage returns,
                // so the transport must finish reading the data within that call.
                using (var attachment = new AttachInfo())
                {
                    userMessage.AddAttachment(attachment);
                    attachment.Data = fileData;
                    attachment.FileName = Path.GetFileName(fileName);
                    // For example, a non-null ediInfo whose ServiceValue differs from
                    // EdiActions.ELRALINService is sent as "application/EDI-consent".
                    attachment.MimeType = ediInfo == null || ediInfo.ServiceValue == EdiActions.ELRALINService
                                              ? "application/xml"
                                              : "application/EDI-consent";
                    this.Client.SendMessage(userMessage);
                }
            }

            // Copies the transport's flag only after a send has been attempted.
            this.AwardingOrganisationEndPointIssue = this.Client.AwardingOrganisationEndPointIssue;
        }

        public void SendProcessRequestInitialPC(Stream stream, UserMessage ediInfo)
        {
            // A null message is rejected here because its FileName, MessageId and ServiceValue are
            // read below.
            if (ediInfo == null)
            {
                throw new ArgumentNullException("ediInfo");
            }

            var userMessage = ediInfo ?? new UserMessage();

            using (var attachment = new AttachInfo())
            {
                userMessage.AddAttachment(attachment);
                attachment.Data = stream;
                // For example, if FileName is null or empty, the attachment is named after
                // MessageId.
                attachment.FileName = string.IsNullOrEmpty(ediInfo.FileName) ? ediInfo.MessageId : ediInfo.FileName;
                attachment.MimeType = ediInfo.ServiceValue == EdiActions.ELRALINService ? "application/xml" : "application/EDI-consent";

                // Unlike SendFileEdi, this method does not copy the transport's
                // AwardingOrganisationEndPointIssue flag afterwards.
                this.Client.SendMessage(userMessage);
            }
        }
    }
}
