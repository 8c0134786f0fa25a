using ELRALIN.ClientFramework.AwardingBodyConfig;
using ELRALIN.Framework.ApplicationProgramInterface;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using System;
using ELRALIN.Framework.Data;
using System.IO;
using ELRALIN.Resources;

namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{
    public class AwardingBody : IAwardingBody
    {
        /// <summary>
        /// Returns true if the awarding body is ready to do business
        /// </summary>
        public bool IsReadyForSending()
        {
            return true;
        }

        /// <summary>
        /// Function to get Awarding Body name
        /// </summary>
        public string Name  
        {
           get{
               return this.Client.Name;
           }
        }

        /// <summary>
        /// Id/Organisation Number of the Awarding Body
        /// </summary>
        public string AwardingBodyId { get; private set; }

        /// <summary>
        /// Centre Number of the Awarding Body
        /// </summary>
        public string CentreNumber { get; private set; }

        /// <summary>
        /// Flag to find whether an issue occured with awarding organisation EndPoint
        /// </summary>
        public bool AwardingOrganisationEndPointIssue { get; set; }

        /// <summary>
        /// Certificate Information of the Awarding Organisation
        /// </summary>
        public ICertificateInfo CertificateDetails { get; private set; }


        /// <summary>
        /// Creates an instance of an AwardingBody to send files to
        /// </summary>
        /// <param name="info">Awarding Body certificate and details</param>
        /// <param name="pre">PreConfigured Config, pulled from XML file in Config</param>
        /// <param name="policy">Policy</param>
        public AwardingBody(ICertificateInfo info, PreconfiguredAwardingBody pre, IPolicy policy)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            if (pre == null)
                throw new ArgumentNullException("pre");

            CertificateDetails = info;
            // The client is built before the Id and centre checks, so it exists even when the
            // constructor then throws FileFormatException; this overload passes no identity
            // information.
            Client = new ELRALINLightClient(pre.Name, info.Certificate, pre.EndPoint, policy, null);

            if (string.IsNullOrEmpty(pre.Id))
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyAONotPresent);

            // The centre numbers on the certificate are only checked for being present;
            // CentreNumber is taken from the preconfigured settings, not from this list.
            if (info.CentreNumbers == null || info.CentreNumbers.Count == 0)
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyCentreNotPresent);

            AwardingBodyId = pre.Id;

            // CentreId is not checked here, so CentreNumber may be null or empty and is passed as
            // it stands to EdiActions.CentrePartyId in every message.
            CentreNumber = pre.CentreId;
        }

        /// <summary>
        /// Creates an instance of an AwardingBody to send files to
        /// </summary>
        /// <param name="certificateInformation">Awarding Body certificate and details</param>
        /// <param name="preconfiguredAwardingBody">PreConfigured Config, pulled from XML file in Config</param>
        /// <param name="policy">Policy</param>
        /// <param name="elraLinIdentityInformation">Identity information of the sender</param>
        public AwardingBody(ICertificateInfo certificateInformation, PreconfiguredAwardingBody preconfiguredAwardingBody, IPolicy policy, IdentityInformation elraLinIdentityInformation)
        {
            if (certificateInformation == null)
                throw new ArgumentNullException("certificateInformation");
            if (preconfiguredAwardingBody == null)
                throw new ArgumentNullException("preconfiguredAwardingBody");


            CertificateDetails = certificateInformation;
            // Same order as the other constructors: the client is created first, then the Id and
            // centre numbers are checked.
            this.Client = new ELRALINLightClient(preconfiguredAwardingBody.Name, certificateInformation.Certificate, preconfiguredAwardingBody.EndPoint, policy, elraLinIdentityInformation);

            if (string.IsNullOrEmpty(preconfiguredAwardingBody.Id))
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyAONotPresent);

            if (certificateInformation.CentreNumbers == null || certificateInformation.CentreNumbers.Count == 0)
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyCentreNotPresent);

            AwardingBodyId = preconfiguredAwardingBody.Id;

            CentreNumber = preconfiguredAwardingBody.CentreId;

            // Only this overload sets IdentityInformation; the other constructors leave it null
            // unless a caller sets it later.
            IdentityInformation = elraLinIdentityInformation;
        }


        /// <summary>
        /// Creates an instance of an AwardingBody to send files to
        /// </summary>
        /// <param name="fileName">Certificate File Name</param> 
        /// <param name="password">Password to Certificate File</param>
        /// <param name="preconfiguredAwardingBody">PreConfigured Config, pulled from XML file in Config</param>
        /// <param name="policy">Policy</param>
        public AwardingBody(string fileName, string password, PreconfiguredAwardingBody preconfiguredAwardingBody, IPolicy policy)
        {
            // The certificate is loaded from the file before the settings are checked, so a bad
            // file or password fails here even when preconfiguredAwardingBody is null.
            ICertificateInfo info = new ABCertificateInfo(fileName, password);

            // A constructor call never yields null, so this check does not catch a missing
            // fileName.
            if (info == null)
                throw new ArgumentNullException("fileName");
            if (preconfiguredAwardingBody == null)
                throw new ArgumentNullException("preconfiguredAwardingBody");

            CertificateDetails = info;
            Client = new ELRALINLightClient(preconfiguredAwardingBody.Name, info.Certificate, preconfiguredAwardingBody.EndPoint, policy, null);

            if (string.IsNullOrEmpty(preconfiguredAwardingBody.Id))
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyAONotPresent);

            if (info.CentreNumbers == null || info.CentreNumbers.Count == 0)
                throw new FileFormatException(Resource.ELRALINMessageAwardingBodyCentreNotPresent);

            AwardingBodyId = preconfiguredAwardingBody.Id;

            CentreNumber = preconfiguredAwardingBody.CentreId;
        }


        /// <summary>
        /// Sends a ping to the Awarding Body
        /// </summary>
        public void Ping()
        {
            // Ping carries only the routing fields: the board's role and party as receiver, and
            // this centre's role and party as sender; no service or action is set.
            Client.Ping(new UserMessage
                {
                    ToRole = EdiActions.AwardingBodyRole,
                    ToParty = EdiActions.AwardingBodyPartyId(AwardingBodyId),
                    FromParty = EdiActions.CentrePartyId(CentreNumber),
                    FromRole = EdiActions.CentreRole
                });
        }

        /// <summary>
        /// The underlying ELRALINLightClient
        /// </summary>
        public ELRALINLightClient Client { get; private set; }


        /// <summary>
        /// Transmits a pull request ping.
        /// </summary>
        /// <returns></returns>
        public bool PullRequest()
        {
            // This asks the board for waiting messages; the result is whatever the client returns.
            return Client.PullRequest();
        }

        /// <summary>
        /// Sends a file containing an EDI message the Awarding Body, such as MarkOut/StandardisationRegister
        /// </summary>
        /// <param name="fileName">filename to send.</param>
        /// <param name="examFile">directory containing file to send containing and EDI message</param> 
        public void SendFileEdi(string fileName, ExamFile examFile)
        {
            if (examFile == null)
            {
                throw new ArgumentNullException("examFile");
            }

            // The data type of the exam file becomes the message Action, and its EDI service
            // becomes the ServiceValue.
            Client.SendFileEdi(fileName,
                new UserMessage
                {
                    ToRole = EdiActions.AwardingBodyRole, 
                    ToParty = EdiActions.AwardingBodyPartyId(AwardingBodyId),
                    FromParty = EdiActions.CentrePartyId(CentreNumber),
                    FromRole = EdiActions.CentreRole,
                    ServiceValue = examFile.EdiService,
                    Action = examFile.DataType
                });

            // The flag is copied only after a send that returns normally; if SendFileEdi throws,
            // it keeps its old value.
            AwardingOrganisationEndPointIssue = Client.AwardingOrganisationEndPointIssue;
        }

        /// <summary>
        /// Sends a request for initial processing to the Awarding Body, such as a request to download exam questions
        /// </summary>
        /// <param name="stream">File stream with the required service type</param> 
        /// <param name="actionName">Action Name of the file stream</param> 
        public void SendProcessRequestInitialPC(Stream stream, string actionName)
        {
            // Uses the fixed ELRALIN service and the default empty file name.
            SendProcessRequestInitial(stream, actionName, EdiActions.ELRALINService);
        }

        /// <summary>
        /// Sends a request for initial processing to the Awarding Body, such as a request to download exam questions
        /// </summary>
        /// <param name="stream">File stream with the required service type</param> 
        /// <param name="actionName">Action Name of the file stream</param> 
        /// <param name="serviceType">Service Type of the file stream</param> 
        /// <param name="fileName">File Name</param> 
        public void SendProcessRequestInitial(Stream stream, string actionName, string serviceType, string fileName = "")
        {
            // The default file name is the empty string, not null, so FileName is always set when
            // this overload is called without one.
            UserMessage userMessage = new UserMessage
                {
                    ToRole = EdiActions.AwardingBodyRole,
                    ToParty = EdiActions.AwardingBodyPartyId(AwardingBodyId),
                    FromParty = EdiActions.CentrePartyId(CentreNumber),
                    FromRole = EdiActions.CentreRole,
                    ServiceValue = serviceType,
                    Action = actionName,
                    FileName = fileName
                };
            
            Client.SendProcessRequestInitialPC(stream, userMessage);
        }

        /// <summary>
        /// Gets User Message to send files
        /// </summary> 
        public UserMessage GetUserMessage
        {
            get
            {
                // A new message is built on each read, so callers can change the returned object
                // without affecting later sends.
                return new UserMessage
                {
                    ToRole = EdiActions.AwardingBodyRole,
                    ToParty = EdiActions.AwardingBodyPartyId(AwardingBodyId),
                    FromParty = EdiActions.CentrePartyId(CentreNumber),
                    FromRole = EdiActions.CentreRole
                };
            }

        }

        /// <summary>
        /// Identity Information Object
        /// </summary>
        public IdentityInformation IdentityInformation { get; set; }
    }
}
