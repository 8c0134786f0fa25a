/*
 * Builds one outgoing ELRALIN XML message for a queued send, sends it, and records the outcome.
 * ProcessELRALINRequest is the entry point. It claims a queue entry and picks a transaction name
 * from whichever request, out-of-sequence or feedback id the entry carries. It then finds the
 * awarding organisation, registers a transaction, and stores the message guid and outgoing
 * sequence locally before building and sending the message. GenerateMessageStream picks one of
 * three builders. Each builder starts from GenerateELRALINMessageHeader, adds its own payload, and
 * ends in GenerateStreamSaveGeneratedXmlInExternalFolder, which serialises the message to a stream
 * and can also copy it to a folder. The final status then goes to UpdateSendRequestAndDeleteQueue
 * for the queue entry.
 */
namespace ELRALIN.ClientFramework.Application
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
	using System.Data.SqlClient;
    using ELRALIN.Business;
    using ELRALIN.Configuration;
    using ELRALIN.Framework;
    using ELRALIN.Logging;
    using ELRALIN.Model;
    using ELRALIN.Model.SubmitRequest;
    using ELRALIN.Transport.Transport.Messages;
    using ELRALIN.Global;
    using ELRALIN.Resources;
    using SyvifenXsdSchema;
    using ELRALINTransactionName = ELRALIN.Framework.TransactionInformation.ELRALINTransactionName;

    /// <summary>
    /// Builds the outgoing ELRALIN XML messages (catalogue request, out-of-sequence notice, feedback),
    /// records each send and clears its queue entry.
    /// </summary>
    public static class AwardingBodyApplicationSendRequestHelper
    {
        #region RPC

        /// <summary>
        /// Method used to generate RPC messages
        /// </summary>
        private static Stream GenerateRPCMessage(
            string awardingBodyId,
            string identifierType,
            string identifierValue,
            long sequenceNumber,
            string guid,
            int schoolId,
            string transactionName)
        {
            // One timestamp is taken here and reused for every effective date in the data blocks,
            // so they all match. The header takes its own UtcNow separately, so its TimeStamp can
            // differ slightly.
            DateTime currentDatetime = DateTime.UtcNow;

            // The header carries the guid, sequence and parties; this method only adds the three
            // data blocks to its Items.
            ELRALINMessage elraLinMessage = GenerateELRALINMessageHeader(awardingBodyId, identifierValue, sequenceNumber, guid, transactionName);

            List<DataBlock> databBlockItems = new List<DataBlock>();

            DataBlock databBlock = new DataBlock();
            databBlock.DataBlockName = "Party_DS";
            Party_DS party_DS = new Party_DS();
            // Exactly three parties are written, in a fixed order: the awarding body, the centre
            // identifier, then "SYVIFEN".
            Party_DSParty[] party_DSPartyItems = new Party_DSParty[3];
            Party_DSParty party_DSParty = new Party_DSParty();

            #region AO

            party_DSParty = new Party_DSParty();
            party_DSParty.Party_ID = new Party_DSPartyParty_ID()
            {
                Party_Id = awardingBodyId
            };
            party_DSParty.Party_Type = "Organisation";
            party_DSPartyItems[0] = party_DSParty;
            #endregion AO

            #region Centre

            party_DSParty = new Party_DSParty();
            party_DSParty.Party_ID = new Party_DSPartyParty_ID() { Party_Id = identifierValue };
            party_DSParty.Party_Type = "Organisation";
            party_DSPartyItems[1] = party_DSParty;
            #endregion Centre

            #region SYVIFEN

            party_DSParty = new Party_DSParty();
            party_DSParty.Party_ID = new Party_DSPartyParty_ID() { Party_Id = "SYVIFEN" };
            party_DSParty.Party_Type = "Organisation";
            party_DSPartyItems[2] = party_DSParty;

            party_DS.Party = party_DSPartyItems;
            databBlock.Item = party_DS;

            databBlockItems.Add(databBlock);

            #endregion SYVIFEN

            #region PartyRelationship

            // The second data block describes how the three parties relate, using the same party
            // ids as the Party_DS block above.
            databBlock = new DataBlock();
            databBlock.DataBlockName = "PartyRelationship_DS";
            PartyRelationship_DS1 partyRelationship_DS1 = new PartyRelationship_DS1();
            // Two relationships: "SYVIFEN" to the awarding body, then the centre link, whose first
            // party depends on the identifier type.
            PartyRelationship_DSPartyRelationship[] partyRelationships = new PartyRelationship_DSPartyRelationship[2];
            PartyRelationship_DSPartyRelationship partyRelationship = new PartyRelationship_DSPartyRelationship();

            // The first relationship always links "SYVIFEN" (first) to the awarding body (second),
            // whatever the identifier type.
            partyRelationship.PartyRelationship_ID = new PartyRelationship_DSPartyRelationshipPartyRelationship_ID()
            {
                Party_Id_1st = "SYVIFEN",
                Party_Id_2nd = awardingBodyId
            };
            partyRelationship.Party_Relationship_Eff_Date = currentDatetime;
            partyRelationship.Party_Relationship_Eff_DateSpecified = true;
            partyRelationships[0] = partyRelationship;

            partyRelationship = new PartyRelationship_DSPartyRelationship();
            // A centre number issued under "NCN (HCN)" is related to "SYVIFEN"; an AO assigned ID is
            // related to the awarding body that issued it.
            if (identifierType == "NCN (HCN)")
            {
                partyRelationship.PartyRelationship_ID = new PartyRelationship_DSPartyRelationshipPartyRelationship_ID()
                {
                    Party_Id_1st = "SYVIFEN",
                    Party_Id_2nd = identifierValue
                };
            }
            else
            {
                partyRelationship.PartyRelationship_ID = new PartyRelationship_DSPartyRelationshipPartyRelationship_ID()
                {
                    Party_Id_1st = awardingBodyId,
                    Party_Id_2nd = identifierValue
                };
            }
            partyRelationship.Party_Relationship_Eff_Date = currentDatetime;
            partyRelationship.Party_Relationship_Eff_DateSpecified = true;
            partyRelationships[1] = partyRelationship;
            partyRelationship_DS1.PartyRelationship = partyRelationships;
            databBlock.Item = partyRelationship_DS1;
            databBlockItems.Add(databBlock);

            #endregion PartyRelationship

            #region PartyRelationshipRole

            // The third block gives each relationship a role and a reference; its two entries
            // mirror the two relationships above, in the same order.
            databBlock = new DataBlock();
            databBlock.DataBlockName = "PartyRelationshipRole_DS";
            {
                PartyRelationshipRole_DS partyRelationshipRole_DS = new PartyRelationshipRole_DS();
                PartyRelationshipRole_DSPartyRelationshipRole[] partyRelationshipRoles = new PartyRelationshipRole_DSPartyRelationshipRole[2];
                PartyRelationshipRole_DSPartyRelationshipRole partyRelationshipRole = new PartyRelationshipRole_DSPartyRelationshipRole();

                // The awarding body's role entry always uses the awarding body id as its
                // reference, with the fixed reference type "SYVIFEN Awarding Organisation ID".
                partyRelationshipRole.PartyRelationshipRole_ID = new PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID()
                {
                    Party_Id_1st = "SYVIFEN",
                    Party_Id_2nd = awardingBodyId,
                    Party_Role_Type = "Awarding Organisation"
                };
                partyRelationshipRole.Party_Role_Effective_Date = currentDatetime;
                partyRelationshipRole.Party_Role_Effective_DateSpecified = true;
                partyRelationshipRole.Relationship_Reference = awardingBodyId;
                partyRelationshipRole.Party_RR_Reference_Type = "SYVIFEN Awarding Organisation ID";
                partyRelationshipRoles[0] = partyRelationshipRole;

                partyRelationshipRole = new PartyRelationshipRole_DSPartyRelationshipRole();

                // This uses the same identifier-type test as the relationship above, so the role's
                // first party matches its relationship. For "NCN (HCN)" the reference type is the
                // identifier type itself; for any other type it is the fixed text "AO Assigned
                // Centre ID".
                if (identifierType == "NCN (HCN)")
                {
                    partyRelationshipRole.PartyRelationshipRole_ID = new PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID()
                    {
                        Party_Id_1st = "SYVIFEN",
                        Party_Id_2nd = identifierValue,
                        Party_Role_Type = "Centre"
                    };
                    partyRelationshipRole.Party_RR_Reference_Type = identifierType;
                }
                else
                {
                    partyRelationshipRole.PartyRelationshipRole_ID = new PartyRelationshipRole_DSPartyRelationshipRolePartyRelationshipRole_ID()
                    {
                        Party_Id_1st = awardingBodyId,
                        Party_Id_2nd = identifierValue,
                        Party_Role_Type = "Centre"
                    };
                    partyRelationshipRole.Party_RR_Reference_Type = "AO Assigned Centre ID";
                }

                partyRelationshipRole.Party_Role_Effective_Date = currentDatetime;
                partyRelationshipRole.Party_Role_Effective_DateSpecified = true;
                // In both branches the centre role's reference is the identifier value, e.g. the
                // centre number when the type is "NCN (HCN)".
                partyRelationshipRole.Relationship_Reference = identifierValue;
                partyRelationshipRoles[1] = partyRelationshipRole;

                partyRelationshipRole_DS.PartyRelationshipRole = partyRelationshipRoles;
                databBlock.Item = partyRelationshipRole_DS;
                databBlockItems.Add(databBlock);

                // Items end up in this order: Party_DS, PartyRelationship_DS,
                // PartyRelationshipRole_DS.
                elraLinMessage.Items = databBlockItems.ToArray();

                // The caller gets a readable stream positioned at the start; any file copy happens
                // as a side effect.
                return GenerateStreamSaveGeneratedXmlInExternalFolder(awardingBodyId, identifierType, identifierValue,
                    sequenceNumber, schoolId, elraLinMessage);
            }

            #endregion
        }

        #endregion RPC

        #region AwardingBodyApplicationSendRequestHelper for OutSequence Message

        /// <summary>
        /// Method used to generate out sequence messages
        /// </summary>
        private static Stream GenerateOutSequence(
            string awardingBodyId,
            string identifierType,
            string identifierValue,
            long sequenceNumber,
            string guid,
            int schoolId,
            string transactionName,
            ELRALINOutSequenceRequest elraLinOutSequenceRequest)
        {
            // This uses the same header as the other message kinds; the payload is a single
            // feedback message instead of data blocks.
            ELRALINMessage elraLinMessage = GenerateELRALINMessageHeader(awardingBodyId, identifierValue, sequenceNumber, guid, transactionName);

            ELRALINMessageFeedbackMessage feedbackMessage = new ELRALINMessageFeedbackMessage();
            FB_Feedback fb_Feedback = new FB_Feedback();
            // The out-of-sequence notice always uses code "0003" with severity "Error". Sequence
            // details go into the additional-information pairs below.
            fb_Feedback.FB_FeedbackCode = "0003";
            fb_Feedback.FB_FeedbackSeverity = "Error";
            fb_Feedback.FB_FeedbackText = "Messages out of sequence";

            List<FB_FeedbackFB_InfoPair> infoPairs = new List<FB_FeedbackFB_InfoPair>();

            // The last processed sequence is reported only when it is positive, so zero or a
            // negative value adds no pair.
            if (elraLinOutSequenceRequest.LastSequence > 0)
            {
                infoPairs.Add(new FB_FeedbackFB_InfoPair()
                {
                    FB_InfoName = "LastProcessedSequenceNumber",
                    FB_InfoValue = elraLinOutSequenceRequest.LastSequence.ToString(CultureInfo.InvariantCulture)
                });
            }

            if (!string.IsNullOrEmpty(elraLinOutSequenceRequest.PendingSequence))
            {
                // The pending list is a comma-separated string. Outer commas are trimmed first, so
                // ",12,13," gives two "PendingSequenceNumber" pairs, "12" and "13". Values are not
                // trimmed of spaces, and an inner ",," still yields an empty value.
                string strTrim = elraLinOutSequenceRequest.PendingSequence.Trim(',');
                string[] pendingSequenceValues = strTrim.Split(',');

                if (pendingSequenceValues.Length > 0)
                {
                    foreach (string pendingSequenceValue in pendingSequenceValues)
                    {
                        infoPairs.Add(new FB_FeedbackFB_InfoPair()
                        {
                            FB_InfoName = "PendingSequenceNumber",
                            FB_InfoValue = pendingSequenceValue
                        });
                    }
                }
            }

            if (!string.IsNullOrEmpty(elraLinOutSequenceRequest.MissingSequence))
            {
                // The missing list is parsed the same way as the pending list, giving one
                // "MissingSequenceNumber" pair per value.
                string strTrim = elraLinOutSequenceRequest.MissingSequence.Trim(',');
                string[] missingSequenceValues = strTrim.Split(',');

                if (missingSequenceValues.Length > 0)
                {
                    foreach (string missingSequenceValue in missingSequenceValues)
                    {
                        infoPairs.Add(new FB_FeedbackFB_InfoPair()
                        {
                            FB_InfoName = "MissingSequenceNumber",
                            FB_InfoValue = missingSequenceValue
                        });
                    }
                }
            }

            // The pairs are ordered last processed, then pending, then missing. If none were
            // added, an empty array is written.
            fb_Feedback.FB_AdditionalInformation = infoPairs.ToArray();
            feedbackMessage.FB_MessageLevel = new[] { fb_Feedback };

            List<ELRALINMessageFeedbackMessage> elraLinMessageFeedbackMessages = new List<ELRALINMessageFeedbackMessage>();
            elraLinMessageFeedbackMessages.Add(feedbackMessage);
            elraLinMessage.Items = elraLinMessageFeedbackMessages.ToArray();

            return GenerateStreamSaveGeneratedXmlInExternalFolder(awardingBodyId, identifierType, identifierValue,
                sequenceNumber, schoolId, elraLinMessage);
        }

        #endregion AwardingBodyApplicationSendRequestHelper for OutSequence Message

        #region Common Methods

        /// <summary>
        /// Method used to save generated XML files from client framework in external folder specified in config
        /// </summary>
        private static Stream GenerateStreamSaveGeneratedXmlInExternalFolder(string awardingBodyId, string identifierType, string identifierValue, long sequenceNumber, int schoolId, ELRALINMessage elralinMessage)
        {
            // A single serializer produces both the optional file copy and the returned stream.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ELRALINMessage));

            #region copy the generated message into the externally specified folder

            try
            {
                // The copy is made only when the setting equals exactly 1. Any failure while
                // copying is logged and swallowed, so the stream below is still produced and the
                // send goes ahead.
                if (CommonSetting.Default.EnableRPCCopyToExternalFolder == 1)
                {
                    // These writer settings apply only to the file copy, which gets no XML
                    // declaration and "\n" line endings. The returned stream uses the serializer's
                    // default output.
                    XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
                    {
                        NewLineChars = "\n",
                        OmitXmlDeclaration = true,
                        NewLineHandling = NewLineHandling.Replace
                    };

                    string externalFolderLocationToDropGeneratedEDIXML = Path.Combine(CommonSetting.Default.SharedPathEDI, CommonSetting.Default.OtherEDIFilesReceivedFolder);
                    // CreateDirectory does nothing if the folder already exists, so the copy never
                    // fails just because the folder is absent.
                    Directory.CreateDirectory(externalFolderLocationToDropGeneratedEDIXML);

                    // The file name joins four values with underscores, e.g. "AB1_NCN
                    // (HCN)_12345_7.xml". Creating a file at an existing path overwrites it, so a
                    // repeated send with the same values replaces the earlier copy.
                    using (XmlWriter xmlWriter = XmlWriter.Create(Path.Combine(externalFolderLocationToDropGeneratedEDIXML, awardingBodyId + "_" + identifierType + "_" + identifierValue + "_" + sequenceNumber + ".xml"), xmlWriterSettings))
                    {
                        xmlSerializer.Serialize(xmlWriter, elralinMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                //Add Logging Information
                Logger.LogError(ScreenType.ELRALINAwardingOrganisations, ex, schoolId);
            }
            #endregion

            MemoryStream retStream = new MemoryStream();
            xmlSerializer.Serialize(retStream, elralinMessage);
            // The position is reset to 0 because serialising leaves it at the end. The caller owns
            // the stream; ProcessELRALINRequest disposes it after sending.
            retStream.Position = 0;
            return retStream;
        }

        /// <summary>
        /// Method used to generate header for all messages. Just add the substantive portion - payload to this header and return to the caller.
        /// </summary>
        private static ELRALINMessage GenerateELRALINMessageHeader(string awardingBodyId, string identifierValue, long sequenceNumber, string guid, string transactionName)
        {
            ELRALINMessage elralinMessage = new ELRALINMessage();
            ELRALINMessageMsgHeader msgHeader = new ELRALINMessageMsgHeader();
            ELRALINMessageMsgHeaderMsgInfo msgHeaderMsgInfo = new ELRALINMessageMsgHeaderMsgInfo();
            msgHeaderMsgInfo.MessageID = guid;
            msgHeaderMsgInfo.TimeStamp = DateTime.UtcNow;
            // The cast keeps only the low 32 bits in C#'s default unchecked context. Only sequence
            // numbers from 0 to uint.MaxValue arrive unchanged.
            msgHeaderMsgInfo.Sequence = (uint)sequenceNumber;

            msgHeaderMsgInfo.Initiator_Data = new ELRALINMessageMsgHeaderMsgInfoInitiator_Data();
            // The centre identifier is the initiator and the awarding body is the receiver.
            msgHeaderMsgInfo.Initiator_Data.Initiator_Party_Id = identifierValue;

            msgHeaderMsgInfo.Receiver_Data = new ELRALINMessageMsgHeaderMsgInfoReceiver_Data();
            msgHeaderMsgInfo.Receiver_Data.Receiver_Party_Id = awardingBodyId;

            // Schema, exchange and package values come from component settings, so every message
            // kind carries the same values.
            msgHeaderMsgInfo.SchemaVersion = ComponentSetting.Default.A2CXMLSchemaVersion;
            msgHeaderMsgInfo.Exchange_Name = ComponentSetting.Default.A2CXMLSchemaExchangeName;
            msgHeaderMsgInfo.ExchangeSpec_Version = ComponentSetting.Default.A2CXMLSchemaExchangeSpaceVersion;
            msgHeader.MsgInfo = msgHeaderMsgInfo;

            msgHeader.TransactionInfo = new ELRALINMessageMsgHeaderTransactionInfo()
            {
                TransactionName = transactionName
            };

            ELRALINMessageMsgHeaderPackageInfo msgHeaderPackageInfo = new ELRALINMessageMsgHeaderPackageInfo();
            msgHeaderPackageInfo.Supplier = ComponentSetting.Default.A2CXMLPackageSupplier;
            msgHeaderPackageInfo.System = ComponentSetting.Default.A2CXMLPackageSystem;
            msgHeaderPackageInfo.Version = ComponentSetting.Default.A2CXMLPackageVersion;

            msgHeader.PackageInfo = msgHeaderPackageInfo;
            elralinMessage.MsgHeader = msgHeader;
            return elralinMessage;
        }

        #endregion Common Methods

        /// <summary>
        /// Process Request
        /// </summary>
        internal static void ProcessELRALINRequest(AwardingOrganisationRequest awardingOrganisationRequest, List<AwardingOrganisation> awardingOrganisationList)
        {
            // Status stays empty unless a send or an error sets it.
            // UpdateSendRequestAndDeleteQueue treats only a Receipt as success, so an empty status
            // counts as not sent.
            string status = string.Empty;
            Stream stream = null;
            long outgoingSequenceNumber = 0;

            ELRALINRequestSend elraLinRequestSend = null;

            try
            {
                // A null result means no queue entry was returned; nothing is built or sent, and
                // the final update skips its work because the entry is null.
                elraLinRequestSend = ELRALINRequests.InsertCheckELRALINSentQueue(awardingOrganisationRequest.AwardingOrganisationCentreId);
                if (elraLinRequestSend != null)
                {
                    ELRALINOutSequenceRequest elraLinOutSequenceRequest = null;
                    ELRALINFeedbackMessage elraLinFeedbackMessage = null;
                    string transactionName = string.Empty;

                    // The ids are checked in a fixed priority: request, then out-of-sequence, then
                    // feedback. Only the first one that has a value decides the transaction name
                    // and the extra record that is loaded.
                    if (elraLinRequestSend.ELRALINRequestId.HasValue)
                    {
                        transactionName = ELRALINTransactionName.ProcessRequestProductCatalogue.ToString();
                    }
                    else if (elraLinRequestSend.ELRALINOutSequenceRequestId.HasValue)
                    {
                        transactionName = ELRALINTransactionName.ProcessOutOfSequenceMessageNotification.ToString();
                        elraLinOutSequenceRequest = ELRALINOutSequenceRequests.GetOutSequenceRequest(elraLinRequestSend.AwardingOrganisationCentreId, elraLinRequestSend.ELRALINOutSequenceRequestId.Value);
                    }
                    else if (elraLinRequestSend.ELRALINFeedbackMessageId.HasValue)
                    {
                        // For feedback, the transaction name depends on the stored record. If the
                        // record is null, the name stays empty.
                        elraLinFeedbackMessage = ELRALINFeedbackMessages.GetFeedbackMessage(elraLinRequestSend.AwardingOrganisationCentreId, elraLinRequestSend.ELRALINFeedbackMessageId.Value);

                        if (elraLinFeedbackMessage != null)
                        {
						  // Code "0001" maps the original transaction name to one of the
						  // catalogue transactions. Any name not listed leaves transactionName
						  // empty.
						  if (elraLinFeedbackMessage.Code.Equals("0001"))
                            {
                                switch (elraLinFeedbackMessage.TransactionName)
                                {
                                    case "ProcessProductCatalogue":
                                        transactionName = ELRALINTransactionName.ManageProductCatalogue.ToString();
                                        break;

                                    case "ProcessProductCatalogueStatic":
                                        transactionName = ELRALINTransactionName.ManageProductCatalogueStatic.ToString();
                                        break;

                                    case "ProcessProductCatalogueInstance":
                                        transactionName = ELRALINTransactionName.ManageProductCatalogueInstance.ToString();
                                        break;
                                }
                            }
                            else
                            {
                                // Any code other than "0001" is sent as a non-conforming message
                                // notification.
                                transactionName = ELRALINTransactionName.ProcessNonConformingMessageNotification.ToString();
                            }
                        }
                    }

                    #region Get Awarding Body Information

                    // The organisation is matched by detail id. If none matches, nothing is sent
                    // and the queue update still runs with an empty status.
                    AwardingOrganisation awardingOrganisation = awardingOrganisationList.Where(c => c.AwardingOrganisationDetailId == elraLinRequestSend.AwardingOrganisationDetailId).FirstOrDefault();

                    if (awardingOrganisation != null)
                    {
                        // The outgoing sequence comes from the queue entry. It is used in the
                        // header, the local record and the final queue update.
                        outgoingSequenceNumber = elraLinRequestSend.OutgoingSequence;

                        //need to add transaction information
                        TransactionInformation transactionInformation = AwardingBodyApplicationHelper.AddTransaction(
                                                            elraLinRequestSend.ELRALINSchoolId,
                                                            elraLinRequestSend.CentreId,
                                                            awardingOrganisation,
                                                            transactionName,
                                                            ScreenType.ELRALINAwardingOrganisations,
                                                            elraLinRequestSend.CentreNumber,
                                                            ediFileName: null,
                                                            centreNumberTransaction: elraLinRequestSend.AOAssignCentreNumber
                                                           );

                        // An empty StateDescription after AddTransaction is taken to mean the
                        // transaction was registered. Any other value is logged and becomes the
                        // status instead of sending.
                        if (string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.StateDescription))
                        {
                            Guid guid = Guid.NewGuid();

                            #region Add transaction message to local db

                            // The guid and sequence are stored before the message is built and
                            // sent. The local row therefore exists even if generation or sending
                            // fails afterwards.
                            InsertELRALINTransactionMessage(outgoingSequenceNumber, transactionInformation, guid);

                            #endregion Add transaction message to local db

                            // The same guid is written into the header as MessageID, so the local
                            // row and the sent message share it.
                            stream = GenerateMessageStream(elraLinRequestSend, outgoingSequenceNumber, elraLinOutSequenceRequest, elraLinFeedbackMessage, transactionName, awardingOrganisation, guid);

                            #region Send Request to EDI transport

                            transactionInformation.awardingBody.SendProcessRequestInitialPC(
                                stream,
                                transactionName);

                            // Status is read from the awarding body after the send. Only a Receipt
                            // counts as a successful send further down.
                            status = transactionInformation.awardingBody.IdentityInformation.StateDescription;

                            // On anything but a Receipt, the logged text is the ErrorMessage when
                            // present, else the StateDescription, both from
                            // elraLinIdentityInformation. The status itself keeps the awarding
                            // body's state.
                            if (status != SignalMessageType.Receipt.ToString())
                            {
                                string strErrorMessage = string.Empty;

                                if (!string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.ErrorMessage))
                                {
                                    strErrorMessage = transactionInformation.elraLinIdentityInformation.ErrorMessage;
                                }
                                else
                                {
                                    strErrorMessage = transactionInformation.elraLinIdentityInformation.StateDescription;
                                }

                                Logger.LogError(ScreenType.ELRALINAwardingOrganisations, strErrorMessage, awardingOrganisationRequest.ELRALINSchoolId, awardingOrganisationRequest.AwardingOrganisationCentreId);
                            }

                            #endregion Send Request to EDI transport
                        }
                        else
                        {
                            //Add Logging Information
                            status = LogProcessRequestError(awardingOrganisationRequest, status, transactionInformation);
                        }
                    }

                    #endregion Get Awarding Body Information
                }
            }
            catch (SqlException sqlEx)
            {
                // Sql Exception 2601 is Insert duplicate key error code, that we need not log at our end.
                if (sqlEx.Number != 2601)
                {
                    // Only SQL errors other than 2601 overwrite the status. With 2601 the status
                    // keeps its earlier value, and the queue update after the finally block still
                    // runs.
                    status = Resource.ELRALINMessageDatabaseException;

                    //Add Logging Information
                    Logger.LogError(ScreenType.ELRALINAwardingOrganisations, sqlEx.GetBaseException().ToString(), awardingOrganisationRequest.ELRALINSchoolId, awardingOrganisationRequest.AwardingOrganisationCentreId);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one during generation or sending, replaces the
                // status with the generic text, so the queue entry is not treated as a success.
                status = Resource.ELRALINMessageGenericException;

                //Add Logging Information
                Logger.LogError(ScreenType.ELRALINAwardingOrganisations, ex.GetBaseException().ToString(), awardingOrganisationRequest.ELRALINSchoolId, awardingOrganisationRequest.AwardingOrganisationCentreId);
            }
            finally
            {
                // The stream is disposed here whether or not the send succeeded; the queue update
                // then runs after this block.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
            //Update sent Request table
            UpdateSendRequestAndDeleteQueue(awardingOrganisationRequest, elraLinRequestSend, status, outgoingSequenceNumber);
        }//End of ProcessELRALINRequest method

        /// <summary>
        /// Generated messages to be formed before sending to EDI layer for RPC, OutSequence and Feedback messages
        /// </summary>
        private static Stream GenerateMessageStream(ELRALINRequestSend elraLinRequestSend, long outgoingSequenceNumber, ELRALINOutSequenceRequest elraLinOutSequenceRequest, ELRALINFeedbackMessage elraLinFeedbackMessage, string transactionName, AwardingOrganisation awardingOrganisation, Guid guid)
        {
            // A nullable comparison with 0 is false when there is no value, so only a positive id
            // selects a builder. The order matches ProcessELRALINRequest. If AOAssignCentreNumber
            // is empty, the type is "NCN (HCN)" and the value is CentreNumber. Otherwise the type
            // is "AO Assigned Centre ID" and the value is the AO-assigned number.
            if (elraLinRequestSend.ELRALINRequestId > 0 && elraLinRequestSend.ELRALINRequestId.HasValue)
            {
                return GenerateRPCMessage(
                    awardingOrganisation.AONumber,
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? "NCN (HCN)" : "AO Assigned Centre ID",
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? elraLinRequestSend.CentreNumber : elraLinRequestSend.AOAssignCentreNumber,
                    outgoingSequenceNumber,
                    guid.ToString(),
                    elraLinRequestSend.ELRALINSchoolId,
                    transactionName);
            }
            else if (elraLinRequestSend.ELRALINOutSequenceRequestId > 0 && elraLinRequestSend.ELRALINOutSequenceRequestId.HasValue)
            {
                // The out-of-sequence record loaded earlier supplies the last, pending and missing
                // sequence lists.
                return GenerateOutSequence(
                    awardingOrganisation.AONumber,
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? "NCN (HCN)" : "AO Assigned Centre ID",
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? elraLinRequestSend.CentreNumber : elraLinRequestSend.AOAssignCentreNumber,
                    outgoingSequenceNumber,
                    guid.ToString(),
                    elraLinRequestSend.ELRALINSchoolId,
                    transactionName,
                    elraLinOutSequenceRequest);
            }
            else if (elraLinRequestSend.ELRALINFeedbackMessageId > 0 && elraLinRequestSend.ELRALINFeedbackMessageId.HasValue) //generate feedback message stream
            {
                // The feedback record loaded earlier supplies the code, severity, text and
                // referenced message id.
                return GenerateFeedbackMessage(
                    awardingOrganisation.AONumber,
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? "NCN (HCN)" : "AO Assigned Centre ID",
                    string.IsNullOrEmpty(elraLinRequestSend.AOAssignCentreNumber) ? elraLinRequestSend.CentreNumber : elraLinRequestSend.AOAssignCentreNumber,
                    outgoingSequenceNumber,
                    guid.ToString(),
                    elraLinRequestSend.ELRALINSchoolId,
                    transactionName,
                    elraLinFeedbackMessage);
            }

            // This is reached only when none of the three ids is positive.
            return null;
        }

        /// <summary>
        /// Logs any errors when sending message to EDI layer
        /// </summary>
        private static string LogProcessRequestError(AwardingOrganisationRequest awardingOrganisationRequest, string status, TransactionInformation transactionInformation)
        {
            string strErrorMessage = string.Empty;

            // The ErrorMessage is preferred for the log; the StateDescription is used only when
            // there is no error text.
            if (!string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.ErrorMessage))
            {
                strErrorMessage = transactionInformation.elraLinIdentityInformation.ErrorMessage;
            }
            else
            {
                strErrorMessage = transactionInformation.elraLinIdentityInformation.StateDescription;
            }

            Logger.LogError(ScreenType.ELRALINAwardingOrganisations, strErrorMessage, awardingOrganisationRequest.ELRALINSchoolId, awardingOrganisationRequest.AwardingOrganisationCentreId);
            // The incoming status is ignored and replaced by the StateDescription, which the
            // caller then passes to the queue update.
            status = transactionInformation.elraLinIdentityInformation.StateDescription;

            return status;
        }

        /// <summary>
        /// Updates the a2ctransaction message to store locally the outgoing sequence number and the uniquely generated guid
        /// </summary>
        private static void InsertELRALINTransactionMessage(long outgoingSequenceNumber, TransactionInformation transactionInformation, Guid guid)
        {
            // The row links the transaction id with the message guid, outgoing sequence, awarding
            // organisation centre and school, all taken from the transaction's identity
            // information.
            ELRALINTransactionMessages.InsertELRALINTransactionMessage(new ELRALINTransactionMessage()
            {
                ELRALINTransactionId = transactionInformation.elraLinIdentityInformation.ELRALINTransactionId,
                ELRALINMessageGuid = guid.ToString(),
                OutgoingSequence = outgoingSequenceNumber,
                AwardingOrganisationCentreId = transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId,
                SchoolId = transactionInformation.elraLinIdentityInformation.ELRALINSchoolId
            });
        }

        /// <summary>
        /// Updates Send Request and Delete Queue
        /// </summary>
        private static void UpdateSendRequestAndDeleteQueue(AwardingOrganisationRequest awardingOrganisationRequest, ELRALINRequestSend elraLinRequestSend, string status, long outgoingSequenceNumber)
        {
            try
            {
                //Update sent Request table
                if (elraLinRequestSend != null)
                {
                    bool migrateToLog = false;
                    // Only a Receipt sets migrateToLog. For a catalogue request, the status text
                    // is replaced with the RPC success resource; other message kinds keep
                    // "Receipt". Any other status, including empty, is passed on with migrateToLog
                    // false.
                    if (status == SignalMessageType.Receipt.ToString())
                    {
                        if (elraLinRequestSend.ELRALINRequestId.HasValue)
                        {
                            status = Resource.ELRALINMessageRPCSuccessful;
                        }

                        migrateToLog = true;
                    }
                    // The entry is identified by centre id and send request id. Any exception here
                    // is logged and not rethrown, so ProcessELRALINRequest never fails because of
                    // this update.
                    ELRALINRequests.DeleteELRALINSentQueue(elraLinRequestSend.AwardingOrganisationCentreId, elraLinRequestSend.ELRALINSendRequestId, status, migrateToLog, outgoingSequenceNumber);
                }
            }
            catch (Exception ex)
            {
                //Add Logging Information
                Logger.LogError(ScreenType.ELRALINAwardingOrganisations, ex.GetBaseException().ToString(), awardingOrganisationRequest.ELRALINSchoolId, awardingOrganisationRequest.AwardingOrganisationCentreId);
            }
        }//End of UpdateSendRequestAndDeleteQueue

        #region Feedback Messages

        /// <summary>
        /// Generate Feedback Messages
        /// </summary>
        private static Stream GenerateFeedbackMessage(string awardingBodyId, string identifierType, string identifierValue,
            long sequenceNumber, string guid, int schoolId, string transactionName, ELRALINFeedbackMessage elraLinFeedbackMessage)
        {
            // This uses the same header as the other message kinds; the body is one feedback
            // message built from the stored record.
            ELRALINMessage elraLinMessage = GenerateELRALINMessageHeader(awardingBodyId, identifierValue, sequenceNumber, guid, transactionName);

            ELRALINMessageFeedbackMessage feedbackMessage = new ELRALINMessageFeedbackMessage();
            FB_Feedback fb_Feedback = new FB_Feedback();
            fb_Feedback.FB_FeedbackCode = elraLinFeedbackMessage.Code;
            // Severity is the name of the SeverityType value for the stored number. A number with
            // no matching enum member prints as its digits.
            fb_Feedback.FB_FeedbackSeverity = ((SeverityType)elraLinFeedbackMessage.SeverityValue).ToString();
            fb_Feedback.FB_FeedbackText = elraLinFeedbackMessage.FeedbackMessage;

            // For codes that require it, a rejection entry is placed before the original feedback,
            // giving two entries; otherwise there is only one.
            if (FeedbackCodes.FeedbackCodesWhichRequireRejectionCode.Contains(elraLinFeedbackMessage.Code))
            {
                FB_Feedback fb_FeedbackRejected = new FB_Feedback();
                fb_FeedbackRejected.FB_FeedbackCode = FeedbackCodes.RejectionFeedbackCode;
                fb_FeedbackRejected.FB_FeedbackSeverity = SeverityType.Error.ToString();
                fb_FeedbackRejected.FB_FeedbackText = Resource.FeedbackMessage0002;
                feedbackMessage.FB_MessageLevel = new[] { fb_FeedbackRejected, fb_Feedback };
            }
            else
            {
                feedbackMessage.FB_MessageLevel = new[] { fb_Feedback };
            }
            // The reference to the earlier message is set only when the stored MessageId is
            // non-empty; otherwise it is left unset.
            if (!string.IsNullOrEmpty(elraLinFeedbackMessage.MessageId))
            {
                feedbackMessage.Ref_Message_Id = elraLinFeedbackMessage.MessageId;
            }

            List<ELRALINMessageFeedbackMessage> elraLinMessageFeedbackMessages = new List<ELRALINMessageFeedbackMessage>();
            elraLinMessageFeedbackMessages.Add(feedbackMessage);
            elraLinMessage.Items = elraLinMessageFeedbackMessages.ToArray();

            return GenerateStreamSaveGeneratedXmlInExternalFolder(awardingBodyId, identifierType, identifierValue,
                sequenceNumber, schoolId, elraLinMessage);
        }

        #endregion Feedback Messages
    }
}
