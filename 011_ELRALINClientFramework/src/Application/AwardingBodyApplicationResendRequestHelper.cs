/*
 * Resends earlier transactions, either XML messages (those with a message GUID) or EDI files, and
 * reports a success or failure status for each one. Records are grouped by awarding organisation
 * centre, and the details for all of those centres are fetched in one query. For each centre the
 * helper loads a certificate. Then, for each record, it inserts a new transaction row and a linked
 * message or EDI row, pulls the message out of the stored envelope and sends it through an
 * AwardingBody. Success is read back from the shared IdentityInformation, whose StateDescription
 * must equal the Receipt signal name; the transaction id written into that object ties together
 * the inserts, the send and any error marking.
 */
using ELRALIN.ClientFramework.ApplicationProgrammingInterface;
using ELRALIN.ClientFramework.AwardingBodyConfig;
using ELRALIN.Framework.ApplicationProgramInterface;
using ELRALIN.Framework.Data;
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ELRALIN.ClientFramework.Application
{
    /// <summary>
    /// Resend request helper
    /// </summary>
    public static class AwardingBodyApplicationResendRequestHelper
    {    
        /// <summary>
        /// Resend messages
        /// </summary>
        /// <param name="listToResend">elralin transactions to resend</param>
        /// <param name="schoolId">elralin school id</param>
        /// <param name="userName">user name</param>
        /// <param name="userId">user id</param>
        /// <param name="role">user role</param>
        /// <returns>List of the resent message</returns>
        /// <remarks>None</remarks>
        public static IList<ResendStatus> ResendMessages(IList<ELRALINTransactionToResend> listToResend, int schoolId, string userName, Guid userId, ELRALINRole role)
        {
			// Statuses are appended centre by centre as each group is handled, so their order
			// follows the order in which centre ids first appear, not the order of the input list.
			List<ResendStatus> resendStatusList = new List<ResendStatus>();
            // Distinct centre ids drive both the bulk lookup and the outer loop, so each centre is
            // looked up and loaded once however many records share it.
            List<int> listAwardingOrganisationCentreId = listToResend.Select(c => c.AwardingOrganisationCentreId).Distinct().ToList();
            // A single query fetches details for all the centres at once, scoped to the school; a
            // centre missing from the result is treated as unusable below.
            IList<AwardingOrganisationCentresWithCentreAODetail> AwardingOrganisationCentresWithCentreAODetailList = ELRALIN.Business.AwardingOrganisationCentres.SelectByAwardingOrganisationCentreIdList(listAwardingOrganisationCentreId, schoolId);

            foreach (int awardingOrganisationCentre in listAwardingOrganisationCentreId)
            {
                // Records for this centre only; the inner loop and the certificate helper both
                // work on this subset.
                var listToResendAwardingOrganisationCentre = listToResend.Where(c => c.AwardingOrganisationCentreId == awardingOrganisationCentre).ToList();
                // If the lookup returned no row for this centre, every one of its records gets a
                // failure status and nothing is logged or inserted for them.
                var awardingOrganisationCentresWithCentreAODetail = AwardingOrganisationCentresWithCentreAODetailList.Where(c => c.AwardingOrganisationCentreId == awardingOrganisationCentre).FirstOrDefault();
                if (awardingOrganisationCentresWithCentreAODetail == null)
                {
                    foreach (var record in listToResendAwardingOrganisationCentre)
                    {
                        resendStatusList.Add(GenerateResendStatus(record, false));
                    }
                    continue;
                }

                // When the certificate cannot be loaded, the helper has already added a failure
                // status for every record in this group, so a null result just skips the group.
                // Any exception other than CryptographicException is not caught here and leaves
                // ResendMessages altogether.
                var certificate = GetAwardingOrganisationCentreCertificate(schoolId, resendStatusList, awardingOrganisationCentre, listToResendAwardingOrganisationCentre,  awardingOrganisationCentresWithCentreAODetail);

                if (certificate != null)
                {
                    // An awarding-organisation-assigned number takes precedence over the centre's
                    // own number. For example, if AOAssignCentreNumber is empty and CentreNumber
                    // is "12345", then "12345" is used for matching, for the identity and for the
                    // new transaction row.
                    string centreNumber = String.IsNullOrEmpty(awardingOrganisationCentresWithCentreAODetail.AOAssignCentreNumber) ? awardingOrganisationCentresWithCentreAODetail.CentreNumber : awardingOrganisationCentresWithCentreAODetail.AOAssignCentreNumber;

                    //Check if Message CentreNumber is matched Awarding Centre Number
                    foreach (ELRALINTransactionToResend record in listToResendAwardingOrganisationCentre)
                    {
                        // Only XML messages are checked against the centre number; EDI records
                        // (empty GUID) skip this test. A mismatch fails the record before any row
                        // is inserted.
                        if (!String.IsNullOrEmpty(record.ELRALINMessageGuid) && (record.CentreNumber != centreNumber))
                        {
                            resendStatusList.Add(GenerateResendStatus(record, false));
                            Logger.LogError(ScreenType.ViewAndResendTransaction, String.Format(CultureInfo.InvariantCulture, Resource.ResendCentreNumberNotMatch, record.ELRALINMessageGuid), schoolId, record.AwardingOrganisationCentreId);
                            continue;
                        }

                        // Declared outside the try so that the catch block can tell whether a
                        // transaction row was already created for this record.
                        IdentityInformation elraLinIdentityInformation = null;
                        bool isXml = false;

                        // A non-empty message GUID is the single test used throughout for XML
                        // versus EDI; the same rule appears in GenerateResendStatus and
                        // AddTransactionEdiOrMessage.
                        if (!String.IsNullOrEmpty(record.ELRALINMessageGuid))
                        {
                            isXml = true;
                        }

                        try
                        {
                            elraLinIdentityInformation = new IdentityInformation();
                            elraLinIdentityInformation.ELRALINSchoolId = schoolId;
                            elraLinIdentityInformation.ScreenType = ScreenType.ViewAndResendTransaction;
                            elraLinIdentityInformation.AONumber = awardingOrganisationCentresWithCentreAODetail.AONumber;
                            elraLinIdentityInformation.AOName = awardingOrganisationCentresWithCentreAODetail.AOName;
                            elraLinIdentityInformation.CentreNumber = centreNumber;
                            // True exactly when centreNumber above came from AOAssignCentreNumber.
                            elraLinIdentityInformation.IsAOAssignedCentre = !String.IsNullOrEmpty(awardingOrganisationCentresWithCentreAODetail.AOAssignCentreNumber);
                            elraLinIdentityInformation.AwardingOrganisationCentreId = awardingOrganisationCentresWithCentreAODetail.AwardingOrganisationCentreId;

                            // Must run before AddTransactionEdiOrMessage, because it writes the
                            // new ELRALINTransactionId into elraLinIdentityInformation and the message or
                            // EDI row is linked by that id.
                            AddNewTransaction(record, elraLinIdentityInformation);

                            // Chooses the message or EDI table by the same GUID rule and reads the
                            // transaction id that AddNewTransaction has just stored.
                            AddTransactionEdiOrMessage(record, elraLinIdentityInformation);

                            // The payload sent is the message taken out of the stored envelope of
                            // the original record, not rebuilt from other fields.
                            Stream dataStream = ELRALIN.Business.ELRALINTransactionRequests.GetMessageFromEnvelope(record.Envelope);

                            PreconfiguredAwardingBody preconfiguredAwardingBody = null;
                            AwardingBody awardingBody = null;

                            // The endpoint comes from the centre details, while the AO number, AO
                            // name and centre number come from the identity filled in above, so
                            // both agree with the new transaction row.
                            preconfiguredAwardingBody = new PreconfiguredAwardingBody(elraLinIdentityInformation.AONumber, elraLinIdentityInformation.AOName, awardingOrganisationCentresWithCentreAODetail.EndPoint, elraLinIdentityInformation.CentreNumber);
                            awardingBody = new AwardingBody(certificate, preconfiguredAwardingBody, null, elraLinIdentityInformation);                          

                            // XML messages go to the ELRALIN service with no file name; EDI files go
                            // to the EDI service with their original file name.
                            awardingBody.SendProcessRequestInitial(dataStream, record.TransactionName, isXml == true ? EdiActions.ELRALINService : EdiActions.EdiService, isXml == true ? String.Empty : record.FileName);

                            // Error with sending message
                            if (awardingBody.IdentityInformation.StateDescription != Transport.Transport.Messages.SignalMessageType.Receipt.ToString())
                            {
                                // The error text prefers ErrorMessage and falls back to
                                // StateDescription when ErrorMessage is empty; either way the
                                // record is reported as failed.
                                string errorMessage = String.Empty;
                                if (!String.IsNullOrEmpty(awardingBody.IdentityInformation.ErrorMessage))
                                {
                                    errorMessage = awardingBody.IdentityInformation.ErrorMessage;
                                }
                                else
                                {
                                    errorMessage = awardingBody.IdentityInformation.StateDescription;
                                }

                                string errorLoggingMessage = String.Empty;

                                if (isXml)
                                {
                                    errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorXML, record.ELRALINMessageGuid, errorMessage);
                                }
                                else
                                {
                                    errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorFile, record.FileName, errorMessage);
                                }
                                Logger.LogError(ScreenType.ViewAndResendTransaction, errorLoggingMessage, elraLinIdentityInformation.ELRALINSchoolId, elraLinIdentityInformation.AwardingOrganisationCentreId);
                                // A non-Receipt state counts as a failed resend even though no
                                // exception was thrown.
                                resendStatusList.Add(GenerateResendStatus(record, false));
                            }
                            else
                            {
                                // Only a Receipt state marks success. The audit log entry records
                                // the acting user's name, id and role, while the error logs record
                                // the school and centre instead.
                                resendStatusList.Add(GenerateResendStatus(record, true));
                                if (isXml)
                                {
                                    Logger.LogInformation(ScreenType.ViewAndResendTransaction, String.Format(CultureInfo.InvariantCulture, Resource.ResendMessageLog, userName, record.ELRALINMessageGuid), schoolId, userId, role);
                                }
                                else
                                {
                                    Logger.LogInformation(ScreenType.ViewAndResendTransaction, String.Format(CultureInfo.InvariantCulture, Resource.ResendEdiLog, userName, record.FileName), schoolId, userId, role);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // Reached by a failure anywhere from building the identity through the
                            // inserts, envelope extraction and sending. The record is failed and
                            // the loop carries on with the next record.
                            string errorLoggingMessage = String.Empty;
                            if (isXml)
                            {
                                errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorXML, record.ELRALINMessageGuid, exc.GetBaseException().ToString());
                            }
                            else
                            {
                                errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorFile, record.FileName, exc.GetBaseException().ToString());
                            }
                            // Logged against the loop's centre id, which is the same value as the
                            // identity's AwardingOrganisationCentreId once that has been set.
                            Logger.LogError(ScreenType.ViewAndResendTransaction, errorLoggingMessage, schoolId, awardingOrganisationCentre);
                            resendStatusList.Add(GenerateResendStatus(record, false));

                            // A failure before AddNewTransaction returns leaves ELRALINTransactionId
                            // at zero, so no transaction row exists to mark as errored; once it is
                            // set, the new transaction is marked as failed with the current state
                            // description.
                            if(elraLinIdentityInformation != null && elraLinIdentityInformation.ELRALINTransactionId > 0)
                            { 
                                var elraLinLightClientInfo = new ELRALINLightClientInfo(null, elraLinIdentityInformation);
                                elraLinLightClientInfo.ErrorTransaction(elraLinIdentityInformation.StateDescription);
                            }
                        }
                    }
                }
            }
            // Holds one status per record for every path handled above; an exception escaping the
            // certificate helper ends the call before anything is returned.
            return resendStatusList;
        }


        /// <summary>
        /// Get Certificate Information for Resend for Transaction
        /// </summary>
        /// <param name="schoolId">schoolid valus</param>
        /// <param name="resendStatusList">list of resend messages</param>
        /// <param name="awardingOrganisationCentre">awarding orgaisation centre</param>
        /// <param name="listToResendAwardingOrganisationCentre">Transaction to resend for  awarding orgaisation centre</param>
        /// <param name="awardingOrganisationCentresWithCentreAODetail">Awarding Organisation Centre details</param>
        /// <returns>abCertificateInfo</returns>
        private static ABCertificateInfo GetAwardingOrganisationCentreCertificate(int schoolId, List<ResendStatus> resendStatusList, int awardingOrganisationCentre, List<ELRALINTransactionToResend> listToResendAwardingOrganisationCentre, AwardingOrganisationCentresWithCentreAODetail awardingOrganisationCentresWithCentreAODetail)
        {
            // Stays null only when building the certificate throws CryptographicException. Other
            // exception types are not caught here and pass to the caller.
            ABCertificateInfo certificate = null;
            try
            {
                // Built from the certificate and password stored for the centre, so a wrong
                // password or corrupt data surfaces as CryptographicException.
                certificate = new ABCertificateInfo(awardingOrganisationCentresWithCentreAODetail.AOCentreCertificate, awardingOrganisationCentresWithCentreAODetail.CertificatePassword);
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // The base exception text is computed once and reused in each record's log entry.
                string exceptionLogMessage = e.GetBaseException().ToString();

                // No record of this centre can be sent without a certificate, so each is logged
                // and given a failure status here. The caller relies on this and adds nothing
                // further for the group.
                foreach (var record in listToResendAwardingOrganisationCentre)
                {
                    string errorLoggingMessage = String.Empty;

                    if (!String.IsNullOrEmpty(record.ELRALINMessageGuid))
                    {
                        errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorXML, record.ELRALINMessageGuid, exceptionLogMessage);
                    }
                    else
                    {
                        errorLoggingMessage = String.Format(CultureInfo.InvariantCulture, Resource.ViewMessageErrorFile, record.FileName, exceptionLogMessage);
                    }

                    Logger.LogError(ScreenType.ViewAndResendTransaction, errorLoggingMessage, schoolId, awardingOrganisationCentre);
                    resendStatusList.Add(GenerateResendStatus(record, false));
                }
            }
            return certificate;
        }
        /// <summary>
        /// Generate resend status object
        /// </summary>
        /// <param name="elraLinTransactionToResend">Single row of the transaction to resend</param>
        /// <param name="isSuccess">success status_</param>
        /// <returns>Resend status object</returns>
        private static ResendStatus GenerateResendStatus(ELRALINTransactionToResend elraLinTransactionToResend, bool isSuccess)
        {
            // Message carries the GUID for XML records and the file name for EDI records, and
            // IsXml tells the caller which one it holds.
            if (!String.IsNullOrEmpty(elraLinTransactionToResend.ELRALINMessageGuid))
            {
                return new ResendStatus() { ELRALINTransactionRequestId =  elraLinTransactionToResend.ELRALINTransactionRequestId, Message = elraLinTransactionToResend.ELRALINMessageGuid, IsXml = true, SuccessStatus = isSuccess };
            }
            else
            {
                return new ResendStatus() { ELRALINTransactionRequestId = elraLinTransactionToResend.ELRALINTransactionRequestId, Message = elraLinTransactionToResend.FileName, IsXml = false, SuccessStatus = isSuccess };
            }
        }

        /// <summary>
        /// Based on Message ID or Filename Add record to ELRALINTransactionEdi or ELRALINTransactionMessage
        /// </summary>
        /// <param name="elraLinTransactionToResend">Single row of the transaction to resend</param>
        /// <param name="elraLinIdentityInformation">Identity information record</param>
        private static void AddTransactionEdiOrMessage(ELRALINTransactionToResend elraLinTransactionToResend, IdentityInformation elraLinIdentityInformation)
        {
            // Must run after AddNewTransaction, since both branches copy
            // elraLinIdentityInformation.ELRALINTransactionId into the new row.
            if (!String.IsNullOrEmpty(elraLinTransactionToResend.ELRALINMessageGuid))
            {
                AddTransactionMessage(elraLinTransactionToResend, elraLinIdentityInformation);
            }
            else
            {
                AddTransactionEdi(elraLinTransactionToResend, elraLinIdentityInformation);
            }
        }

        /// <summary>
        /// Add Transaction Edi
        /// </summary>
        /// <param name="elraLinTransactionToResend">Single row of the transaction to resend</param>
        /// <param name="elraLinIdentityInformation">Identity information record</param>
        private static void AddTransactionEdi(ELRALINTransactionToResend elraLinTransactionToResend, IdentityInformation elraLinIdentityInformation)
        {
            // Links the new transaction id to the original file name, so the resent file is
            // recorded under the new transaction.
            ELRALIN.Business.ELRALINTransactionEdis.InsertELRALINTransactionEdi(new ELRALINTransactionEdi { ELRALINTransactionId = elraLinIdentityInformation.ELRALINTransactionId, FileName = elraLinTransactionToResend.FileName, AwardingOrganisationCentreId = elraLinIdentityInformation.AwardingOrganisationCentreId, SchoolId = elraLinIdentityInformation.ELRALINSchoolId });
        }

        /// <summary>
        /// Add Transaction Message
        /// </summary>
        /// <param name="elraLinTransactionToResend">Single row of the transaction to resend</param>
        /// <param name="elraLinIdentityInformation">Identity information record</param>
        private static void AddTransactionMessage(ELRALINTransactionToResend elraLinTransactionToResend, IdentityInformation elraLinIdentityInformation)
        {
            // OutgoingSequence.Value throws InvalidOperationException when the sequence is null.
            // Because this runs inside the caller's try after the transaction row exists, such a
            // record ends up failed and its new transaction is marked as errored.
            ELRALIN.Business.ELRALINTransactionMessages.InsertELRALINTransactionMessage(new ELRALINTransactionMessage { ELRALINTransactionId = elraLinIdentityInformation.ELRALINTransactionId, ELRALINMessageGuid = elraLinTransactionToResend.ELRALINMessageGuid, OutgoingSequence = elraLinTransactionToResend.OutgoingSequence.Value, AwardingOrganisationCentreId = elraLinIdentityInformation.AwardingOrganisationCentreId, SchoolId = elraLinIdentityInformation.ELRALINSchoolId });
        }

        /// <summary>
        /// Add New Transaction
        /// </summary>
        /// <param name="elraLinTransactionToResend">Single row of the transaction to resend</param>
        /// <param name="elraLinIdentityInformation">Identity information record</param>
        private static void AddNewTransaction(ELRALINTransactionToResend elraLinTransactionToResend, IdentityInformation elraLinIdentityInformation)
        {
            // The transaction name is taken from the original record, while the centre, school and
            // centre number come from the identity built by the caller.
            ELRALINTransaction elralinTransaction = new ELRALINTransaction();
            elralinTransaction.TransactionName = elraLinTransactionToResend.TransactionName;
            elralinTransaction.AwardingOrganisationCentreId = elraLinIdentityInformation.AwardingOrganisationCentreId;
            elralinTransaction.SchoolId = elraLinIdentityInformation.ELRALINSchoolId;
            elralinTransaction.CentreNumber = elraLinIdentityInformation.CentreNumber;
            // The id returned by the insert is written back into the shared identity object. The
            // message or EDI insert, the send and the catch block's ErrorTransaction call all read
            // it from there.
            elraLinIdentityInformation.ELRALINTransactionId = ELRALIN.Business.ELRALINTransactions.InsertELRALINTransaction(elralinTransaction);
        }
    }
}
