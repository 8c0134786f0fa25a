/*
 * Records each stage of a light-client message exchange as database rows, and validates and stores
 * the data files that arrive. All handlers share one mutable IdentityInformation object, so each
 * step can link its row to the id that an earlier step stored: the request id feeds the response,
 * the response id feeds the envelope, and the envelope id feeds the signal and the messages. For
 * each attachment, MessageReceived either runs the XML validation pipeline or, for EDI exchanges,
 * writes the raw file to a shared folder. The XML pipeline checks the schema, reads the header
 * values, runs the business checks, stores the message and, on failure, stores one feedback row
 * with a code. ResetTransaction clears the shared ids so the next exchange starts from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using ELRALIN.Transport.Transport;
using ELRALIN.Transport.Transport.LightClient;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using ELRALIN.Model;

using ELRALIN.Business;
using ELRALIN.Logging;
using ELRALIN.Global;
using ELRALIN.Resources;
using ELRALIN.Framework;
using ELRALIN.Configuration;

using System.Xml;
using System.Xml.XPath;

using ELRALIN.Framework.Data;

namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{

    /// <summary>
    /// This records each step of a light-client exchange in the database, using ids held on
    /// ELRALINIdentityInformation. It also validates and stores received data files.
    /// </summary>
    public class ELRALINLightClientInfo : ILightClientUser
    {
        #region ELRALIN Specific Objects
        /// <summary>
        /// Shared state for the whole exchange: handlers read ids from it that earlier handlers
        /// wrote, so it must be the same instance across all calls that belong to one exchange.
        /// </summary>
        public IdentityInformation ELRALINIdentityInformation
        {
            get;
            set;
        }
        /// <summary>
        /// Creates an instance that runs the full receive pipeline, storing messages as well as
        /// validating them.
        /// </summary>
        public ELRALINLightClientInfo(IPolicy policy, IdentityInformation elraLinIdentityInformation)
        {
            Policy = policy;
            ELRALINIdentityInformation = elraLinIdentityInformation;
            ExecuteValidationOnly = false;
        }
        /// <summary>
        /// When executeValidationOnly is true, MessageReceived stops after the checks and reports
        /// the result through Validation instead of storing anything.
        /// </summary>
        public ELRALINLightClientInfo(IPolicy policy, IdentityInformation elraLinIdentityInformation, bool executeValidationOnly)
        {
            Policy = policy;
            ELRALINIdentityInformation = elraLinIdentityInformation;
            ExecuteValidationOnly = executeValidationOnly;
        }

        /// <summary>
        /// Checked once per non-EDI attachment in MessageReceived, after all validation has run and
        /// before anything is stored.
        /// </summary>
        public bool ExecuteValidationOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Written only by MessageReceived, and only in validation-only mode; it holds the first
        /// failure found, or None.
        /// </summary>
        public ValidationFailureType Validation
        {
            get;
            set;
        }
        /// <summary>
        /// Builds one log line from whichever identity fields are present, skipping empty ones. For
        /// example, with only a centre number of 123 set, the line starts " Centre Number: 123
        /// Error: ".
        /// </summary>
        public void LogException(Exception exception)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(ELRALINIdentityInformation.AOName))
            {
                builder.Append("AO Name: ");
                builder.Append(ELRALINIdentityInformation.AOName);
            }

            if (!string.IsNullOrEmpty(ELRALINIdentityInformation.AONumber))
            {
                builder.Append(" AO Number: ");
                builder.Append(ELRALINIdentityInformation.AONumber);
            }

            if (!string.IsNullOrEmpty(ELRALINIdentityInformation.CentreNumber))
            {
                builder.Append(" Centre Number: ");
                builder.Append(ELRALINIdentityInformation.CentreNumber);
            }

            // The " Error: " label is always written, so a null exception produces a line that
            // ends with the label and nothing after it.
            builder.Append(" Error: ");
            if (exception != null)
            {
                // GetBaseException logs the innermost exception of a wrapped chain, not the outer
                // wrapper.
                builder.Append(exception.GetBaseException().ToString());
            }

            Logger.LogError(ELRALINIdentityInformation.ScreenType, builder.ToString(), ELRALINIdentityInformation.ELRALINSchoolId);
        }


        /// <summary>
        /// Only updates the shared identity object; nothing is written to the database here.
        /// </summary>
        public void SetStateDescription(string stateDescription)
        {
            ELRALINIdentityInformation.StateDescription = stateDescription;
        }
        public void SetLogErrorMessage(string errorMessage)
        {
            ELRALINIdentityInformation.ErrorMessage = errorMessage;
        }
        #endregion

        #region ELRALINImpl

        /// <summary>
        /// Stores a signal row under the current envelope id, so EnvelopReceived must already have
        /// run for this exchange. The new signal id is kept for ErrorReceived.
        /// </summary>
        public void EnvelopSignalReceived(int signalResponseMasterId)
        {
            ELRALINTransactionResponseEnvelopeSignal elralinTransactionResponseEnvelopeSignal = new ELRALINTransactionResponseEnvelopeSignal();

            elralinTransactionResponseEnvelopeSignal.ELRALINTransactionResponseEnvelopeId = ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeId;
            elralinTransactionResponseEnvelopeSignal.SignalResponseMasterId = signalResponseMasterId;
            elralinTransactionResponseEnvelopeSignal.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionResponseEnvelopeSignal.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            // ErrorReceived reads this id, so signal errors attach to the most recently stored
            // signal.
            ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeSignalId = ELRALINTransactionResponseEnvelopeSignals.InsertELRALINTransactionResponseEnvelope(elralinTransactionResponseEnvelopeSignal);
        }
        /// <summary>
        /// Stores the incoming envelope under the response id that MessageSent set. It also records
        /// the EDI and result-file flags that later decide how MessageReceived and ImportEdiFile
        /// handle each attachment.
        /// </summary>
        public void EnvelopReceived(XmlDocument envelop, bool isSignalMessage, bool isEdiMessage, bool isResultFile)
        {
            ELRALINTransactionResponseEnvelope elralinTransactionResponseEnvelope = new ELRALINTransactionResponseEnvelope();


            elralinTransactionResponseEnvelope.ELRALINTransactionResponseId = ELRALINIdentityInformation.ELRALINTransactionResponseId;
            // A null envelope still produces a row; only ResponseEnvelope is left unset.
            if (envelop != null)
            {
                // The stored bytes are the document's OuterXml encoded with Encoding.Default, not
                // the bytes as they arrived on the wire.
                elralinTransactionResponseEnvelope.ResponseEnvelope = System.Text.Encoding.Default.GetBytes(envelop.OuterXml);
            }

            elralinTransactionResponseEnvelope.IsEdiMessage = isEdiMessage;
            elralinTransactionResponseEnvelope.IsSignalMessage = isSignalMessage;
            // MessageReceived branches on this flag for every attachment: true sends attachments
            // to ImportEdiFile, false sends them through XML validation.
            ELRALINIdentityInformation.IsEdiMessage = isEdiMessage;

            elralinTransactionResponseEnvelope.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionResponseEnvelope.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            // The envelope id returned here becomes the parent for signals, XML messages and EDI
            // files stored afterwards.
            ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeId = ELRALINTransactionResponseEnvelopes.InsertELRALINTransactionResponseEnvelope(elralinTransactionResponseEnvelope);
            // ImportEdiFile reads this flag to choose between the results folder and the
            // other-files folder.
            ELRALINIdentityInformation.IsResultFile = isResultFile;
        }
        /// <summary>
        /// Stores the outgoing request and keeps its id, which MessageSent,
        /// PrepareResponseEnvelopeMessage and ImportEdiFile all use to link their rows back to the
        /// request.
        /// </summary>
        public void EnvelopGenerated(Stream envelop, string envelopGuid, string endPoint)
        {
            ELRALINTransactionRequest elralinTransactionRequest = new ELRALINTransactionRequest();

            elralinTransactionRequest.ELRALINTransactionId = ELRALINIdentityInformation.ELRALINTransactionId;
            elralinTransactionRequest.ELRALINTransactionGuid = envelopGuid;
            elralinTransactionRequest.EndPoint = endPoint;
            if (envelop != null)
            {
                // Rewinds first, so the whole envelope is stored no matter how far the stream has
                // already been read; the stream must therefore support seeking.
                envelop.Seek(0, SeekOrigin.Begin);
                elralinTransactionRequest.Envelope = ReadFully(envelop);
            }
            elralinTransactionRequest.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionRequest.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;
            elralinTransactionRequest.CentreNumber = ELRALINIdentityInformation.CentreNumber;
            // Every later row in the exchange links back to this request id until ResetTransaction
            // sets it to zero.
            ELRALINIdentityInformation.ELRALINTransactionRequestId = ELRALINTransactionRequests.InsertELRALINTransactionRequest(elralinTransactionRequest);
        }

        /// <summary>
        /// Copies from the stream's current position to its end; callers seek to 0 first when they
        /// need the full content.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Stores a signal error under the signal id that EnvelopSignalReceived set. With a null
        /// error object, the row carries only the linking ids.
        /// </summary>
        public void ErrorReceived(Error errorObject)
        {
            ELRALINTransactionResponseEnvelopeSignalError elralinTransactionResponseEnvelopeSignalError = new ELRALINTransactionResponseEnvelopeSignalError();

            elralinTransactionResponseEnvelopeSignalError.ELRALINTransactionResponseEnvelopeSignalId = ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeSignalId;
            if (errorObject != null)
            {
                elralinTransactionResponseEnvelopeSignalError.ErrorCode = errorObject.ErrorCode;
                elralinTransactionResponseEnvelopeSignalError.ErrorDetail = errorObject.ErrorDetail;
                elralinTransactionResponseEnvelopeSignalError.Origin = errorObject.Origin;
                elralinTransactionResponseEnvelopeSignalError.RefMessageId = errorObject.RefToMessageInError;
                elralinTransactionResponseEnvelopeSignalError.Severity = errorObject.Severity;
                elralinTransactionResponseEnvelopeSignalError.ShortDescription = errorObject.ShortDescription;
                elralinTransactionResponseEnvelopeSignalError.Category = errorObject.Category;
                elralinTransactionResponseEnvelopeSignalError.Description = errorObject.Description;
            }
            elralinTransactionResponseEnvelopeSignalError.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionResponseEnvelopeSignalError.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            // Unlike the other insert calls, the id returned here is not kept, because nothing
            // later in the exchange refers to it.
            ELRALINTransactionResponseEnvelopeSignalErrors.InsertELRALINTransactionResponseEnvelopeSignalError(elralinTransactionResponseEnvelopeSignalError);
        }
        /// <summary>
        /// Stores a free-text error against the transaction id taken from the identity object, not
        /// against the request or response ids.
        /// </summary>
        public void ErrorTransaction(string errorObject)
        {
            ELRALINTransactionError elralinTransactionError = new ELRALINTransactionError();

            elralinTransactionError.ELRALINTransactionId = ELRALINIdentityInformation.ELRALINTransactionId;
            elralinTransactionError.ErrorDescription = errorObject;
            elralinTransactionError.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionError.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            ELRALINTransactionErrors.InsertELRALINTransactionResponseError(elralinTransactionError);
        }
        /// <summary>
        /// Validates the stream against the entity-blocks schema found under the relative XSD
        /// folder; the result is None when the file passes.
        /// </summary>
        private static SchemaValidationErrorType PerformFileSchemaValidation(Stream inputStream)
        {
            XsdValidator validator = new XsdValidator();
            validator.AddSchema(Path.Combine("XSD", "ELRALINEntityBlocksSchema_Ver_7.02.xsd"));
            return validator.IsValid(inputStream);
        }

        /// <summary>
        /// Processes each attachment of a received user message. The sending awarding-body id and
        /// the receiving centre number come from the message parties and are later compared with
        /// the values inside the file header.
        /// </summary>
        public void MessageReceived(UserMessage userMessage)
        {
            if (userMessage == null)
            {
                throw new ArgumentNullException("userMessage");
            }
            string incomingMessageAwardingBodyId = EdiActions.AwardingBodyId(userMessage.FromParty);
            string incomingMessageCentre = EdiActions.CentreNumber(userMessage.ToParty);

            // Attachments are handled one by one; a failure stored for one attachment does not
            // stop the next from being processed, except in validation-only mode.
            foreach (AttachInfo attach in userMessage)
            {
                // The EDI flag comes from the last EnvelopReceived call, so every attachment in
                // this message takes the same branch.
                if (!ELRALINIdentityInformation.IsEdiMessage)
                {
                    long sequence = 0;
                    string messageId = string.Empty;
                    string refMessageId = string.Empty;
                    string transactionName = string.Empty;
                    // These defaults are what gets stored when schema validation fails, because
                    // SetFileHeaderValuesFromReader is then skipped.
                    DateTime messageTimeStamp = DateTime.Now;
                    bool isFeedback = false;
                    bool isMessageLevelFeedback = false;
                    bool isRedCodeFeedback = false;

                    ValidationFailureType failedValidationCheck = ValidationFailureType.None;
                    SchemaValidationErrorType fileValidationError = SchemaValidationErrorType.None;

                    // All the steps that follow read this same stream, and each seeks back to the
                    // start before it reads.
                    Stream validatedStream = attach.Data;

                    try
                    {
                        // When this setting is 1, the attachment data is replaced by a file from
                        // the configured test path. If opening that file fails, the error is
                        // logged and the original attachment stream is kept.
                        if (CommonSetting.Default.EnableFeedbackTestFromPhysicalFile == 1)
                        {
                            string feedbackTestInputFilePath = CommonSetting.Default.FeedbackTestInputFilePath;
                            validatedStream = File.OpenRead(feedbackTestInputFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ScreenType.AutomatedBackGroundService, ex, ELRALINIdentityInformation.ELRALINSchoolId, ELRALINIdentityInformation.AwardingOrganisationCentreId);
                    }

                    // The validator advances the stream, which is why each later reader rewinds it
                    // before reading.
                    fileValidationError = PerformFileSchemaValidation(validatedStream);

                    // A schema failure is recorded here and skips all header and business checks,
                    // so the stored import status becomes -3.
                    if (fileValidationError != SchemaValidationErrorType.None)
                    {
                        failedValidationCheck = ValidationFailureType.FileSchemaValidationFailure;
                    }

                    if (fileValidationError == SchemaValidationErrorType.None)
                    {
                        // Data-block names are gathered before the header pass because the
                        // data-block check inside the initial validation needs them.
                        var dataBlocks = GetAllMessageDataBlocks(validatedStream);

                        // A header node that is missing, or a Sequence or TimeStamp that cannot be
                        // converted, throws here and leaves MessageReceived without storing the
                        // message.
                        failedValidationCheck = SetFileHeaderValuesFromReader(ELRALINIdentityInformation, validatedStream, failedValidationCheck, dataBlocks, incomingMessageAwardingBodyId, incomingMessageCentre, userMessage.Action, out sequence, out messageId, out transactionName, out messageTimeStamp, out isFeedback, out refMessageId, out isMessageLevelFeedback, out isRedCodeFeedback);
                    }

                    // Returning here leaves the whole method, so in validation-only mode only the
                    // first non-EDI attachment is checked and nothing is stored.
                    if (ExecuteValidationOnly)
                    {
                        Validation = failedValidationCheck;
                        return;
                    }

                    // The message is stored whether or not it failed validation; the failure is
                    // reflected in its import status and in a separate feedback row.
                    ELRALINTransactionResponseEnvelopeMessage elralinTransactionResponseEnvelopeXA2CMessage = PrepareResponseEnvelopeMessage(ELRALINIdentityInformation, messageId, refMessageId, messageTimeStamp, transactionName, sequence, incomingMessageAwardingBodyId, incomingMessageCentre, validatedStream, failedValidationCheck, isRedCodeFeedback);

                    try
                    {
                        // When enabled, a copy is written under the shared EDI folder as
                        // "<awardingBodyId>_<centre>_<sequence>.xml", for example "A1_123_7.xml".
                        // Any failure is logged and processing continues.
                        if (CommonSetting.Default.EnableRPCCopyToExternalFolder == 1) // copy incoming messages to external folder
                        {
                            string sharedPathOtherEdiFilesReceived = System.IO.Path.Combine(CommonSetting.Default.SharedPathEDI, CommonSetting.Default.OtherEDIFilesReceivedFolder);
                            Directory.CreateDirectory(sharedPathOtherEdiFilesReceived);
                            File.WriteAllBytes(CombineWithinFolder(sharedPathOtherEdiFilesReceived, incomingMessageAwardingBodyId + "_" + incomingMessageCentre + "_" + elralinTransactionResponseEnvelopeXA2CMessage.IncomingSequence + ".xml"), elralinTransactionResponseEnvelopeXA2CMessage.Data);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ScreenType.AutomatedBackGroundService, ex, ELRALINIdentityInformation.ELRALINSchoolId, ELRALINIdentityInformation.AwardingOrganisationCentreId);
                    }

                    // The feedback flags are set after preparation because
                    // PrepareResponseEnvelopeMessage does not take them as parameters.
                    elralinTransactionResponseEnvelopeXA2CMessage.IsFeedbackMessage = isFeedback;
                    elralinTransactionResponseEnvelopeXA2CMessage.IsMessageLevelFeedbackMessage = isMessageLevelFeedback;
                    // The returned message id is needed to link the feedback row inserted next.
                    int elralinTransactionResponseEnvelopeMessageId = ELRALINTransactionResponseEnvelopeMessages.InsertELRALINTransactionResponseEnvelopeXA2CMessage(elralinTransactionResponseEnvelopeXA2CMessage);

                    // The message row must exist first, because the feedback row references its
                    // id.
                    InsertSchemaValidationFeedbackMessage(elralinTransactionResponseEnvelopeMessageId, ELRALINIdentityInformation, failedValidationCheck);

                    //Close the validated stream.
                    if (validatedStream != null)
                    {
                        // This also closes the test file opened by the feedback-test setting when
                        // that setting replaced the stream.
                        validatedStream.Close();
                        validatedStream = null;
                    }
                }
                else
                {
                    // EDI attachments skip every XML check and are stored and written to disk as
                    // they are.
                    ImportEdiFile(attach, ELRALINIdentityInformation, incomingMessageCentre, incomingMessageAwardingBodyId, userMessage);
                }
            }
        }

        /// <summary>
        /// Returns the InnerText of the first child of each DataBlock element found directly under
        /// the root. For example,
        /// &lt;Root&gt;&lt;DataBlock&gt;&lt;Name&gt;A&lt;/Name&gt;&lt;/DataBlock&gt;&lt;/Root&gt;
        /// gives ["A"]. DataBlock elements nested deeper are ignored.
        /// </summary>
        private static List<string> GetAllMessageDataBlocks(Stream inputStream)
        {
            // Rewinds because schema validation has already read the stream to its end.
            inputStream.Seek(0, SeekOrigin.Begin);
            List<string> xmlStringList = new List<string>();
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities while it
            // loads.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(inputStream);

            // Get all the elements.
            XmlElement elem = xmlDoc.DocumentElement;
            XmlNodeList nodeList = elem.ChildNodes;
            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    // The name match is case-sensitive and ignores namespace, so any prefix on
                    // DataBlock is accepted.
                    if (node.LocalName.Equals("DataBlock"))
                    {
                        // An empty DataBlock contributes nothing, so it also counts as no entry in
                        // the mandatory-block check.
                        if (node.FirstChild != null)
                        {
                            xmlStringList.Add(node.FirstChild.InnerText);
                        }
                    }
                }
            }
            return xmlStringList;
        }
        /// <summary>
        /// Reads the header values from the stream in a forward pass. When the file is feedback, it
        /// makes a second pass to look for red codes. It then runs the business checks and returns
        /// the first failure found, or the failure passed in.
        /// </summary>
        private static ValidationFailureType SetFileHeaderValuesFromReader(IdentityInformation elraLinIdentityInformation, Stream inputStream, ValidationFailureType failedValidationCheck, List<string> dataBlocks,string incomingMessageAwardingBodyId, string incomingMessageCentre, string incomingMessageAction, out long sequence, out string messageId, out string transactionName, out DateTime messageTimeStamp, out bool isFeedback, out string refMessageId, out bool isMessageLevelFeedback, out bool isRedCodeFeedback)
        {
            // The out values are reset first, so a file with no MsgHeader returns zero and empty
            // values. Those empty values then fail the transaction-name check.
            inputStream.Seek(0, SeekOrigin.Begin);
            sequence = 0;
            messageId = string.Empty;
            transactionName = string.Empty;
            refMessageId = string.Empty;
            messageTimeStamp = DateTime.Now;
            isFeedback = false;
            isMessageLevelFeedback = false;
            isRedCodeFeedback = false;

            string initiatorPartyId = string.Empty;
            string receiverPartyId = string.Empty; 

            // A streaming reader is used so the scan can stop early without loading the whole
            // file.
            XmlTextReader messageHeaderReader = new XmlTextReader(inputStream);
            messageHeaderReader.XmlResolver = null;
            messageHeaderReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            messageHeaderReader.Namespaces = true;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(messageHeaderReader.NameTable);
            nsmgr.AddNamespace("elralin", "http://syvifen.org.uk/elralin");

            messageHeaderReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            messageHeaderReader.Namespaces = true;
            while (messageHeaderReader.Read())
            {

                if (messageHeaderReader.NodeType == XmlNodeType.Element)
                {
                    // ReadOuterXml consumes the whole MsgHeader subtree, so the checks below it
                    // see whichever node follows the header.
                    if (messageHeaderReader.NodeType.Equals(XmlNodeType.Element) && messageHeaderReader.LocalName.Equals("MsgHeader", StringComparison.OrdinalIgnoreCase) && messageHeaderReader.IsStartElement())
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        // Loading the header on its own lets the XPath queries below use the
                        // declared prefix, whatever prefix the file itself uses.
                        xmlDoc.LoadXml(messageHeaderReader.ReadOuterXml());

                        XmlNamespaceManager manager = new XmlNamespaceManager(xmlDoc.NameTable);
                        manager.AddNamespace("elralin", "http://syvifen.org.uk/elralin");

                        // Sequence is parsed with the invariant culture; text that is not numeric
                        // throws FormatException.
                        sequence = Convert.ToInt64(xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:MsgInfo//elralin:Sequence", manager).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        messageId = xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:MsgInfo//elralin:MessageID", manager).InnerText;
                        transactionName = xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:TransactionInfo//elralin:TransactionName", manager).InnerText;
                        messageTimeStamp = Convert.ToDateTime(xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:MsgInfo//elralin:TimeStamp", manager).InnerText, System.Globalization.CultureInfo.InvariantCulture);

                        // The initiator and receiver ids are compared later with the parties on
                        // the message envelope to detect a wrong awarding organisation or a wrong
                        // centre.
                        initiatorPartyId = xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:MsgInfo//elralin:Initiator_Data/elralin:Initiator_Party_Id", manager).InnerText;
                        receiverPartyId = xmlDoc.SelectSingleNode(@"//elralin:MsgHeader//elralin:MsgInfo//elralin:Receiver_Data/elralin:Receiver_Party_Id", manager).InnerText;
                    }
                    if (messageHeaderReader.LocalName.Equals("FeedbackMessage", StringComparison.OrdinalIgnoreCase))
                    {
                        isFeedback = true;
                    }

                    // A Ref_Message_Id element also marks the file as feedback. The first Read
                    // moves onto its text node to take the value, and the second moves onto the
                    // end tag.
                    if (messageHeaderReader.LocalName.Equals("Ref_Message_Id", StringComparison.OrdinalIgnoreCase))
                    {
                        isFeedback = true;
                        messageHeaderReader.Read();
                        refMessageId = messageHeaderReader.Value;
                        messageHeaderReader.Read();
                    }

                    // Flags feedback reported at message level; this is stored on the message row
                    // as IsMessageLevelFeedbackMessage.
                    if (messageHeaderReader.LocalName.Equals("FB_MessageLevel", StringComparison.OrdinalIgnoreCase))
                    {
                        isMessageLevelFeedback = true;
                    }

                    // Only ELRALINMessage, FB_MessageLevel, FeedbackMessage and Ref_Message_Id are
                    // allowed before the scan stops. The first element with any other name ends
                    // the loop. MsgHeader has already been consumed by ReadOuterXml at that point,
                    // so the element that triggers the stop is whatever follows it.
                    if (!messageHeaderReader.LocalName.Equals("ELRALINMessage", StringComparison.OrdinalIgnoreCase) && !messageHeaderReader.LocalName.Equals("FB_MessageLevel", StringComparison.OrdinalIgnoreCase) && !messageHeaderReader.LocalName.Equals("FeedbackMessage", StringComparison.OrdinalIgnoreCase) && !messageHeaderReader.LocalName.Equals("Ref_Message_Id", StringComparison.OrdinalIgnoreCase))
                    {
                        // The stream is rewound before the loop exits; the red-code pass and
                        // PrepareResponseEnvelopeMessage also seek again on their own.
                        inputStream.Position = 0;
                        break;
                    }
                }
            }

            #region Check Feedback for RED Codes
            // Record whether the feedback carries a red error code.
            if (isFeedback)
            {
                // A fresh reader from position 0 is needed because the first pass may have stopped
                // before any FeedbackMessage element.
                inputStream.Seek(0, SeekOrigin.Begin);
                messageHeaderReader = new XmlTextReader(inputStream);
                messageHeaderReader.XmlResolver = null;
                while (messageHeaderReader.Read())
                {
                    if (messageHeaderReader.NodeType == XmlNodeType.Element && messageHeaderReader.LocalName.Equals("FeedbackMessage", StringComparison.OrdinalIgnoreCase))
                    {
                        // The inner XML is matched as plain text, so a code counts only when the
                        // tags appear exactly as listed, either without a prefix or with the a2cns
                        // prefix.
                        string fullFeedbackMessage = messageHeaderReader.ReadInnerXml();
                        if (!string.IsNullOrEmpty(fullFeedbackMessage))
                        {
                            // Each listed code is matched in both tag forms. For example,
                            // "<a2cns:FB_FeedbackCode>0003</a2cns:FB_FeedbackCode>" matches, but
                            // the same element with a different prefix or added whitespace does
                            // not.
                            if (fullFeedbackMessage.Contains("<FB_FeedbackCode>0002</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0002</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0003</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0003</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0004</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0004</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0005</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0005</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0006</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0006</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0007</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0007</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0008</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0008</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0009</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0009</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0010</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0010</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0016</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0016</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0017</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0017</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0019</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0019</a2cns:FB_FeedbackCode>")
                                || fullFeedbackMessage.Contains("<FB_FeedbackCode>0202</FB_FeedbackCode>") || fullFeedbackMessage.Contains("<a2cns:FB_FeedbackCode>0202</a2cns:FB_FeedbackCode>")
                                )
                            {
                                // One match is enough, so scanning stops at the first red code
                                // found.
                                isRedCodeFeedback = true;
                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            // Header values are passed to the checks only after both passes are done, so the
            // checks see the final feedback flag.
            failedValidationCheck = PerformInitialValidationChecks(failedValidationCheck, transactionName, dataBlocks, isFeedback, sequence, elraLinIdentityInformation, initiatorPartyId, receiverPartyId, incomingMessageAwardingBodyId, incomingMessageCentre, incomingMessageAction);

            return failedValidationCheck;
        }
        /// <summary>
        /// Runs the checks in a fixed order, and each check runs only while no failure has been
        /// recorded, so the first failure wins. For example, a message with both a wrong action and
        /// a wrong centre reports only InvalidTransactionNameOrAction (code 0007).
        /// </summary>
        private static ValidationFailureType PerformInitialValidationChecks(ValidationFailureType failedValidationCheck, string transactionName, List<string> dataBlocks, bool isFeedback, long sequence, IdentityInformation elraLinIdentityInformation, string initiatorPartyId, string receiverPartyId, string incomingMessageAwardingBodyId, string incomingMessageCentre, string incomingMessageAction)
        {
            if (failedValidationCheck == ValidationFailureType.None)
            {
                // The header transaction name must match the envelope action exactly
                // (case-sensitive) and must also be a member name of ValidIncomingTransactionType.
                if (!incomingMessageAction.Equals(transactionName) || !Enum.GetNames(typeof(ValidIncomingTransactionType)).Contains(transactionName))
                {
                    failedValidationCheck = ValidationFailureType.InvalidTransactionNameOrAction;
                }
            }
            if (failedValidationCheck == ValidationFailureType.None)
            {
                // The awarding-body id taken from the envelope's sender must equal
                // Initiator_Party_Id in the file header.
                if (!incomingMessageAwardingBodyId.Equals(initiatorPartyId))
                {
                    failedValidationCheck = ValidationFailureType.WrongAwardingOrganisationId;
                }
            }
            if (failedValidationCheck == ValidationFailureType.None)
            {
                // The centre number taken from the envelope's receiver must equal
                // Receiver_Party_Id in the file header.
                if (!incomingMessageCentre.Equals(receiverPartyId))
                {
                    failedValidationCheck = ValidationFailureType.WrongCentreNumber;
                }
            }
            if (failedValidationCheck == ValidationFailureType.None)
            {
                if (!CheckFileContainsValidDatablocks(dataBlocks, transactionName, isFeedback))
                {
                    failedValidationCheck = ValidationFailureType.DataBlocksMismatch;
                }
            }
            if (failedValidationCheck == ValidationFailureType.None)
            {
                // This check runs last, so the database is queried only for messages that passed
                // every other check. The query is scoped to this school and awarding-organisation
                // centre.
                if (ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(sequence, elraLinIdentityInformation.ELRALINSchoolId, elraLinIdentityInformation.AwardingOrganisationCentreId))
                {
                    failedValidationCheck = ValidationFailureType.IncomingSequenceDuplicated;
                }
            }
            return failedValidationCheck;
        }

        /// <summary>
        /// Decides whether the data-block names in a message fit its transaction type. The two
        /// on-demand status transactions accept any blocks, and feedback messages must have none.
        /// Every other transaction must contain all of its mandatory blocks and nothing outside its
        /// possible set.
        /// </summary>
        private static bool CheckFileContainsValidDatablocks(List<string> messageDataBlock, string transactionName, bool isFeedback)
        {
            // These two transaction types bypass the block lists entirely, even when they carry
            // feedback.
            if (transactionName.Equals(ValidIncomingTransactionType.OnDemandAwardingBodyStatusActuals.ToString())
                || transactionName.Equals(ValidIncomingTransactionType.OnDemandAwardingBodyStatusRequests.ToString()))
            {
                return true;
            }
            else if (isFeedback)
            {
                // Feedback must carry no data blocks; a feedback file with even one block fails
                // with DataBlocksMismatch.
                if (messageDataBlock.Count == 0)
                {
                    return true;
                }

                return false;
            }

            // A transaction missing from either lookup table fails the check instead of throwing
            // on the indexers below.
            if (!ELRALIN.Global.FeedbackCodes.MandatoryDataBlocks.ContainsKey(transactionName) || !ELRALIN.Global.FeedbackCodes.PossibleDataBlocks.ContainsKey(transactionName))
            {
                return false;
            }

            var possibleDataBlocks = ELRALIN.Global.FeedbackCodes.PossibleDataBlocks[transactionName];
            var mandatoryDataBlocks = ELRALIN.Global.FeedbackCodes.MandatoryDataBlocks[transactionName];

            // Example: with mandatory {A} and possible {A, B}, the list [B] fails here because A
            // is missing.
            foreach (string mandatoryDataBlock in mandatoryDataBlocks)
            {
                if (!messageDataBlock.Contains(mandatoryDataBlock))
                {
                    return false;
                }
            }

            // With the same sets, [A, C] fails here because C is outside the possible set, while
            // [A, B] passes. Duplicate names are allowed.
            foreach (string dataBlock in messageDataBlock)
            {
                if (!possibleDataBlocks.Contains(dataBlock))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the message row from the header values and the identity ids, and includes the
        /// complete file bytes. It does not insert the row; MessageReceived does that after setting
        /// the feedback flags.
        /// </summary>
        private static ELRALINTransactionResponseEnvelopeMessage PrepareResponseEnvelopeMessage(IdentityInformation ELRALINIdentityInformation, string messageId, string refMessageId, DateTime messageTimeStamp, string transactionName, long sequence, string awardingBodyId, string centre, Stream inputStream, ValidationFailureType failedValidationCheck, bool isRedCodeFeedback)
        {
            ELRALINTransactionResponseEnvelopeMessage envelop = new ELRALINTransactionResponseEnvelopeMessage();

            envelop.ELRALINSchoolId = ELRALINIdentityInformation.ELRALINSchoolId;
            // Both the awarding-organisation detail id and the centre id are always set to 0 here;
            // the numbers are carried in AwardingOrganisationNumber and CentreNumber instead.
            envelop.AwardingOrganisationDetailId = 0;
            envelop.CentreId = 0;
            envelop.ELRALINTransactionResponseEnvelopeId = ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeId;
            envelop.MessageId = messageId;
            envelop.RefMessageId = refMessageId;
            envelop.Timestamp = messageTimeStamp;
            envelop.TransactionName = transactionName;
            envelop.IncomingSequence = sequence;
            envelop.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            envelop.AwardingOrganisationNumber = awardingBodyId;
            envelop.CentreNumber = centre;
            envelop.IsRedCodeFeedback = isRedCodeFeedback;
            envelop.ELRALINTransactionRequestId=ELRALINIdentityInformation.ELRALINTransactionRequestId;

            // Rewinds so the whole file is stored, whatever the last reader left as the position.
            inputStream.Seek(0, SeekOrigin.Begin);

            envelop.Data = ReadFully(inputStream);

            // Three outcomes: no failure gives 0, a schema failure gives -3, and any other failure
            // gives -2.
            if (failedValidationCheck == ValidationFailureType.None)
            {
                envelop.DataImportStatus = 0; // Initial Status
            }
            else if (failedValidationCheck == ValidationFailureType.FileSchemaValidationFailure)
            {
                envelop.DataImportStatus = -3;
            }
            else
            {
                envelop.DataImportStatus = -2;
            }

            return envelop;
        }

        /// <summary>
        /// Stores one feedback row describing why validation failed; a message that passed gets no
        /// row.
        /// </summary>
        private static void InsertSchemaValidationFeedbackMessage(int ELRALINTransactionResponseEnvelopeMessageId, IdentityInformation ELRALINIdentityInformation, ValidationFailureType failedValidationCheck)
        {
            if (failedValidationCheck == ValidationFailureType.None)
            {
                return;
            }

            ELRALINFeedbackMessage elralinFeedbackMessage = new ELRALINFeedbackMessage();
            elralinFeedbackMessage.ELRALINFeedbackMessageId = 0;
            elralinFeedbackMessage.ELRALINTransactionResponseEnvelopeMessageId = ELRALINTransactionResponseEnvelopeMessageId;
            elralinFeedbackMessage.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;
            elralinFeedbackMessage.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            // Every feedback row created here is an error at transaction level, whatever the
            // failure was.
            elralinFeedbackMessage.Severity = SeverityType.Error;
            elralinFeedbackMessage.FeedbackLevel = FeedbackLevelType.Transaction;

            // Each failure maps to a fixed code from 0004 to 0009, with matching resource text. A
            // failure value not listed here would be stored with neither a code nor a message set.
            switch (failedValidationCheck)
            {
                case ValidationFailureType.FileSchemaValidationFailure:
                    {
                        elralinFeedbackMessage.Code = "0004";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0004;
                        break;
                    }
                case ValidationFailureType.WrongAwardingOrganisationId:
                    {
                        elralinFeedbackMessage.Code = "0005";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0005;
                        break;
                    }
                case ValidationFailureType.WrongCentreNumber:
                    {
                        elralinFeedbackMessage.Code = "0006";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0006;
                        break;
                    }
                case ValidationFailureType.InvalidTransactionNameOrAction:
                    {
                        elralinFeedbackMessage.Code = "0007";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0007;
                        break;
                    }
                case ValidationFailureType.DataBlocksMismatch:
                    {
                        elralinFeedbackMessage.Code = "0008";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0008;
                        break;
                    }
                case ValidationFailureType.IncomingSequenceDuplicated:
                    {
                        elralinFeedbackMessage.Code = "0009";
                        elralinFeedbackMessage.FeedbackMessage = Resource.FeedbackMessage0009;
                        break;
                    }
            }

            ELRALINFeedbackMessages.InsertFeedbackMessages(elralinFeedbackMessage);
        }

        /// <summary>
        /// Stores an EDI attachment as it is, then writes the same bytes into a folder whose name
        /// is returned by the database insert.
        /// </summary>
        private static void ImportEdiFile(AttachInfo a, IdentityInformation ELRALINIdentityInformation, string centre, string awardingBodyId, UserMessage userMessage)
        {
            #region Handle options if file name is empty
            // Attachments without a file name fall back to their content id. This changes the
            // attachment object itself, so the stored name and the written file name agree.
            if (string.IsNullOrEmpty(a.FileName))
            {
                a.FileName = a.ContentId;
            }
            #endregion

            ELRALINTransactionResponseEnvelopeEdi envelop = new ELRALINTransactionResponseEnvelopeEdi();

            envelop.ELRALINTransactionResponseEnvelopeId = ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeId;
            envelop.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            // Rewinds before copying, so the stored data and the file on disk both hold the full
            // attachment.
            a.Data.Seek(0, SeekOrigin.Begin);
            envelop.Data = ReadFully(a.Data);
            envelop.FileName = a.FileName;
            envelop.AwardingOrganisationNumber = awardingBodyId;
            envelop.CentreNumber = centre;
            envelop.ELRALINSchoolId = ELRALINIdentityInformation.ELRALINSchoolId;
            envelop.TransactionName = userMessage.Action;
            envelop.ELRALINTransactionRequestId = ELRALINIdentityInformation.ELRALINTransactionRequestId;
            // The insert returns the folder name used below, so the row must be stored before
            // anything can be written to disk.
            string folderName = ELRALINTransactionResponseEnvelopeEdis.InsertELRALINTransactionResponseEnvelopeEdi(envelop);

            string filePath = String.Empty;

            // IsResultFile comes from the last EnvelopReceived call and decides the folder for
            // every attachment in this message.
            if (ELRALINIdentityInformation.IsResultFile)
            {
                filePath = System.IO.Path.Combine(CommonSetting.Default.SharedPathEDI, CommonSetting.Default.EDIResultsReceivedFolder, folderName);
            }
            else
            {
                filePath = System.IO.Path.Combine(CommonSetting.Default.SharedPathEDI, CommonSetting.Default.OtherEDIFilesReceivedFolder, folderName);
            }

            // CreateDirectory creates any missing parent folders and does nothing if the folder
            // already exists.
            Directory.CreateDirectory(filePath);

            // A file name that resolves outside the target folder throws here; the database row
            // has already been inserted by then.
            File.WriteAllBytes(CombineWithinFolder(filePath, a.FileName), envelop.Data);
        }

        /// <summary>
        /// Resolves fileName inside folder and throws InvalidDataException if the result lands
        /// elsewhere. For example, folder "C:\data" with "..\x.xml" resolves to "C:\x.xml", which
        /// does not start with "C:\data\", so it throws. A rooted fileName is rejected the same
        /// way.
        /// </summary>
        private static string CombineWithinFolder(string folder, string fileName)
        {
            string baseFolder = Path.GetFullPath(folder);
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, fileName));
            // The trailing separator makes the prefix check exact, so "C:\database\x" is not taken
            // as being inside "C:\data".
            string prefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? baseFolder : baseFolder + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching path handling on case-insensitive file
            // systems.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("File name does not resolve to a location inside the target folder: " + fileName);
            }
            return fullPath;
        }

        /// <summary>
        /// Zeroes every exchange id and clears the flags and texts, so rows stored afterwards do
        /// not link to the previous exchange. It always returns true.
        /// </summary>
        public bool ResetTransaction()
        {
            ELRALINIdentityInformation.ELRALINTransactionRequestId = 0;
            ELRALINIdentityInformation.ELRALINTransactionResponseId = 0;
            ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeId = 0;
            ELRALINIdentityInformation.ELRALINTransactionResponseEnvelopeSignalId = 0;
            ELRALINIdentityInformation.IsEdiMessage = false;
            ELRALINIdentityInformation.StateDescription = string.Empty;
            ELRALINIdentityInformation.ErrorMessage = string.Empty;
            ELRALINIdentityInformation.IsResultFile = false;
            return true;
        }
        #endregion
        #region Transport

        /// <summary>
        /// Set only by the constructors, because the setter is private.
        /// </summary>
        public IPolicy Policy
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Records a normal response, which is stored with IsErrorAssociated false.
        /// </summary>
        public void MessageSent(string response)
        {
            MessageSent(response, false);
        }

        /// <summary>
        /// Stores the response under the current request id and keeps the new response id, which
        /// EnvelopReceived and MessageSentError then use.
        /// </summary>
        private void MessageSent(string response, bool isException = false)
        {
            ELRALINTransactionResponse elralinTransactionResponse = new ELRALINTransactionResponse();
            elralinTransactionResponse.ELRALINTransactionRequestId = ELRALINIdentityInformation.ELRALINTransactionRequestId;
            elralinTransactionResponse.TransactionResponseStatus = response;
            elralinTransactionResponse.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionResponse.IsErrorAssociated = isException;
            elralinTransactionResponse.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            ELRALINIdentityInformation.ELRALINTransactionResponseId = ELRALINTransactionResponses.InsertELRALINTransactionResponse(elralinTransactionResponse);
        }

        /// <summary>
        /// Stores the error code as the response status, marked as an error, then stores the error
        /// text against that new response.
        /// </summary>
        public void MessageSentError(string errorObject, string errorCode)
        {
            // This call must come first, because the error row below needs the response id that it
            // sets.
            MessageSent(errorCode, true);
            ELRALINTransactionResponseError elralinTransactionResponseError = new ELRALINTransactionResponseError();

            elralinTransactionResponseError.ErrorDescription = errorObject;
            elralinTransactionResponseError.AwardingOrganisationCentreId = ELRALINIdentityInformation.AwardingOrganisationCentreId;
            elralinTransactionResponseError.ELRALINTransactionResponseId = ELRALINIdentityInformation.ELRALINTransactionResponseId;
            elralinTransactionResponseError.SchoolId = ELRALINIdentityInformation.ELRALINSchoolId;

            ELRALINTransactionResponseErrors.InsertELRALINTransactionResponseError(elralinTransactionResponseError);
        }
    }
}
