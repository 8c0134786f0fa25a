/*
 * Drives the client side of the exchange with awarding bodies: an on-demand ping and poll for one
 * centre, timed loops that send queued requests and outgoing EDI files and keep the
 * per-organisation pull threads current, and a pass-through for resending messages. Ping and
 * PollNow both go through AwardingBodyApplicationHelper.AddTransaction, which records a
 * transaction row and builds the identity information and the AwardingBody. They then read the
 * outcome from the StateDescription and ErrorMessage of that identity information rather than from
 * exceptions. The interval loops take their periods from ConfigurationHelper, which converts
 * configured minutes to seconds, and the EDI loop uses the three folder paths held as static
 * fields on the helper.
 */
namespace ELRALIN.ClientFramework.Application
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using ELRALIN.ClientFramework.ApplicationProgrammingInterface;
    using ELRALIN.Business;
    using ELRALIN.ClientFramework.AwardingBodyConfig;
    using ELRALIN.Configuration;
    using ELRALIN.Framework.ApplicationProgramInterface;
    using ELRALIN.Logging;
    using ELRALIN.Model;
    using ELRALIN.Global;
    using ELRALIN.Transport.Utility;
    using System.Security.Cryptography;

    /// <summary>
    /// This class hold interaction of ELRALIN client interface
    /// </summary>
    public static class AwardingBodyApplication
    {
        /// <summary>
        /// This function request to ping the awarding body centre
        /// </summary>
        /// <returns>Information or error</returns>
        public static string Ping(int elraLinSchoolId, int centreId, int awardingOrganisationDetailId)
        {
            string result = string.Empty;
            TransactionInformation transactionInformation = null;
            try
            {
                var awardingOrganisation = AwardingOrganisations.SelectAwardingOrganisationList(awardingOrganisationDetailId)
                                                             .FirstOrDefault();
                // AddTransaction throws only for a null organisation, for example an unknown
                // detail id, and that lands in the catch below. Any other setup failure comes back
                // inside elraLinIdentityInformation, and an empty StateDescription there is the
                // sign that awardingBody was built.
                transactionInformation = AwardingBodyApplicationHelper.AddTransaction(
                                                                                    elraLinSchoolId,
                                                                                    centreId,
                                                                                    awardingOrganisation,
                                                                                    ELRALIN.Framework.TransactionInformation.ELRALINTransactionName.Ping.ToString(),
                                                                                    ScreenType.ClientFrameWork,
                                                                                    string.Empty);
                if (string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.StateDescription))
                {
                    transactionInformation.awardingBody.Ping();
                    result = transactionInformation.awardingBody.IdentityInformation.StateDescription;
                    // A successful ping leaves the Receipt signal name in StateDescription; anything
                    // else is treated as failure and logged, with ErrorMessage preferred over the
                    // state text.
                    if (result != Transport.Transport.Messages.SignalMessageType.Receipt.ToString())
                    {
                        string message = string.Empty;
                        if (!string.IsNullOrEmpty(transactionInformation.awardingBody.IdentityInformation.ErrorMessage))
                        {
                            message = transactionInformation.awardingBody.IdentityInformation.ErrorMessage;
                        }
                        else
                        {
                            message = transactionInformation.awardingBody.IdentityInformation.StateDescription;
                        }

                        Logger.LogError(ScreenType.ClientFrameWork, message, elraLinSchoolId, transactionInformation.awardingBody.IdentityInformation.AwardingOrganisationCentreId);  
                    }
                    else
                    {
                        // The raw Receipt text is replaced with the user-facing success message.
                        result = ELRALIN.Resources.Resource.ELRALINMessagePingSuccessful;
                    }
                }
                else
                {
                    // Setup failed before any request was sent. The detailed ErrorMessage goes to
                    // the log when present, while the caller gets the StateDescription.
                    string message = string.Empty;
                    if (!string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.ErrorMessage))
                    {
                        message = transactionInformation.elraLinIdentityInformation.ErrorMessage;
                    }
                    else
                    {
                        message = transactionInformation.elraLinIdentityInformation.StateDescription;
                    }

                    Logger.LogError(ScreenType.ClientFrameWork, message, elraLinSchoolId, transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId);
                    result = transactionInformation.elraLinIdentityInformation.StateDescription;
                }                
            }
            catch (Exception ex)
            {
                // The centre id is logged only if setup got far enough to resolve a positive id;
                // otherwise the error is logged against the school alone. The caller sees the
                // generic message, never the exception text.
                int? awardingOrganisationCentreId = null;
                if (transactionInformation != null && transactionInformation.elraLinIdentityInformation != null 
                    && transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId > 0)
                {
                    awardingOrganisationCentreId = transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId;
                }

                Logger.LogError(ScreenType.ClientFrameWork, ex, elraLinSchoolId, awardingOrganisationCentreId);
                result = ELRALIN.Resources.Resource.ELRALINMessageGenericException;
            }

            return result;
        }

        /// <summary>
        /// Polls the awarding body for messages of the given centre, unless a poll for the same school and awarding body is already running.
        /// </summary>
        /// <returns>Outcome of the poll</returns>
        public static string PollNow(int schoolId, int centreId, int awardingOrganisationDetailId)
        {
            string result = string.Empty;
            TransactionInformation transactionInformation = null;
            // Unlike Ping, a missing organisation is handled here before the sync check, so this
            // early return has nothing to release.
            var awardingOrganisation = AwardingOrganisations.SelectAwardingOrganisationList(awardingOrganisationDetailId)
                                                             .FirstOrDefault();
            if (awardingOrganisation == null)
            {
                Logger.LogError(ScreenType.PingAwardingBody, new ArgumentNullException("awardingOrganisation"), schoolId, null);
                return ELRALIN.Resources.Resource.ELRALINMessageGenericException;
            }

            // When this returns false, the method returns the ConcurrentPoll message without
            // contacting the awarding body.
            if (PullMessages.CheckPullMessageSync(schoolId, awardingOrganisation.AwardingOrganisationId))
            {
                try
                {
                    Centre centre = null;
                    // Centres are fetched for the school and the detail id, then narrowed to the
                    // requested centre id.
                    IList<Centre> centreList = PullMessages.GetCentresByAwardingOrganizationId(schoolId, awardingOrganisationDetailId);
                    if (centreList.Any())
                    {
                        centre = centreList.Where(c => c.CentreId.Equals(centreId)).FirstOrDefault();
                    }

                    // The centre's own school id is passed rather than schoolId. Its
                    // AOAssignCentreNumber is passed as the override that AddTransaction copies
                    // onto the centre entity when it is non-empty.
                    transactionInformation = AwardingBodyApplicationHelper.AddTransaction(centre.ELRALINSchoolId, centre.CentreId,
                                                                            awardingOrganisation,
                                                                            ELRALIN.Framework.TransactionInformation.ELRALINTransactionName.PullRequest.ToString(), 
                                                                            ScreenType.PollAwardingBody, centre.CentreNumber,null, centre.AOAssignCentreNumber);
                    if (string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.StateDescription))
                    {
                        transactionInformation.awardingBody.PullRequest();

                        //It is possible that exception is not thrown from PullRequest method, instead error message is set in errorMessage property of identityinfo. Hence it is highly important to validate
                        //errorMessage of identityInformation along with StateDescription
                        string errorMessage = transactionInformation.awardingBody.IdentityInformation.ErrorMessage;
                        string stateDescription = transactionInformation.awardingBody.IdentityInformation.StateDescription;

                        // A non-empty value in either field counts as an outcome to report. Trace:
                        // ErrorMessage "timeout" with an empty StateDescription is logged and
                        // returned. StateDescription "No messages" with no ErrorMessage is
                        // returned without logging. When both are set, the error is logged but the
                        // state text is returned.
                        if (!string.IsNullOrWhiteSpace(errorMessage) || !string.IsNullOrWhiteSpace(stateDescription))
                        {
                            string message = string.Empty;
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                message = errorMessage;
                                Logger.LogError(ScreenType.PingAwardingBody, message, schoolId, transactionInformation.awardingBody.IdentityInformation.AwardingOrganisationCentreId);  
                            }
                            else
                            {
                                message = stateDescription;
                            }

                            if (!string.IsNullOrWhiteSpace(stateDescription))
                            {
                                result = stateDescription;
                            }
                            else
                            {
                                result = message;
                            }
                        }
                        else
                        {
                            // The poll is reported as successful only when both fields are blank
                            // or whitespace.
                            result = ELRALIN.Resources.Resource.AOPolledSuccessfully;
                        }
                    }
                    else
                    {
                        string message = string.Empty;
                        if (!string.IsNullOrEmpty(transactionInformation.elraLinIdentityInformation.ErrorMessage))
                        {
                            message = transactionInformation.elraLinIdentityInformation.ErrorMessage;
                        }
                        else
                        {
                            message = transactionInformation.elraLinIdentityInformation.StateDescription;
                        }

                        Logger.LogError(ScreenType.PingAwardingBody, message, schoolId, transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId);  
                        result = transactionInformation.elraLinIdentityInformation.StateDescription;
                    }

                }
                catch (Exception ex)
                {
                    int? awardingOrganisationCentreId = null;
                    if (transactionInformation != null && transactionInformation.elraLinIdentityInformation != null
                        &&   transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId > 0)
                    {
                        awardingOrganisationCentreId = transactionInformation.elraLinIdentityInformation.AwardingOrganisationCentreId;
                    }

                    Logger.LogError(ScreenType.PingAwardingBody, ex, schoolId, awardingOrganisationCentreId);
                    result = ELRALIN.Resources.Resource.ELRALINMessageGenericException;
                }

                // The catch above does not rethrow, so this release follows both the success path
                // and the logged-failure path. It is not reached on the early return or when the
                // sync check fails.
                PullMessages.ReleasePullMessageSyncLock(schoolId, awardingOrganisation.AwardingOrganisationId);
            }
            else
            {
                result = ELRALIN.Resources.Resource.ConcurrentPoll;
            }

            return result;
        }

        /// <summary>
        /// Send request
        /// </summary> 
        public static async Task SendRpcSpecificInterval()
        {         
            // The first wait comes before the first send. The period is re-read after every pass,
            // so a changed setting applies from the next wait, and a configured 0 gives
            // back-to-back passes. ParallelForEachRpc catches its own exceptions, so a failing
            // pass does not end this loop.
            TimeSpan TimeInterval = TimeSpan.FromSeconds(ConfigurationHelper.GetSendELRALINRequestInSecond());
            await Task.Delay(TimeInterval).ConfigureAwait(false);
            while (true)
            {
                ParallelForEachRpc();
                TimeInterval = TimeSpan.FromSeconds(ConfigurationHelper.GetSendELRALINRequestInSecond());
                await Task.Delay(TimeInterval).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Send requests to awarding bodies in parallel for each school.
        /// </summary>
        /// <returns>True when queued requests were sent until none were left</returns>
        public static bool ParallelForEachRpc()
        {
            // Returns false when the queue is empty on the first query or when anything throws. It
            // returns true only after a later query finds the queue empty.
            bool result = false;
            Logger.LogInformationVisibleToAll(ScreenType.ClientFrameWork, ELRALIN.Resources.Resource.ELRALINMessageSentRPCRequest);
            try
            {
                // Old sent-queue entries are purged before the queue is read.
                ELRALINRequests.DeleteSentQueueInformationLongTime();
                var awardingOrganisationsELRALINRequest = ELRALINRequests.GetRequestListToSend().ToList();
                if (awardingOrganisationsELRALINRequest.Count() > 0)
                {
                    // The organisation list is loaded once and reused for every pass of the loop
                    // below.
                    var awardingOrganisationList = AwardingOrganisations.SelectAwardingOrganisationList();
                    bool process = true;
                    while (process)
                    {
                        // One ProcessELRALINRequest per awarding organisation centre id, run in
                        // parallel with the shared options; every worker gets its own copy of the
                        // organisation list.
                        Parallel.ForEach(awardingOrganisationsELRALINRequest, CommonUtility.GetParallelOptions, awardingOrganisationRequest =>
                            AwardingBodyApplicationSendRequestHelper.ProcessELRALINRequest(awardingOrganisationRequest, awardingOrganisationList.ToList()));
                        // Requests still queued after a pass are sent again in the next pass. The
                        // loop ends only when this query returns none.
                        awardingOrganisationsELRALINRequest = ELRALINRequests.GetRequestListToSend().ToList();
                        if (awardingOrganisationsELRALINRequest.Count() == 0)
                        {
                            process = false;
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ScreenType.ClientFrameWork, ex, null);
            }

            return result;
        }
      
        /// <summary>
        /// Send EDI file to awarding bodies
        /// </summary> 
        public static async Task PollEdiSpecificInterval()
        {
            // Same pattern as the request loop: wait first, then process, with the period re-read
            // each cycle. ParallelForEachEdi catches its own exceptions.
            TimeSpan TimeInterval = TimeSpan.FromSeconds(ConfigurationHelper.GetEDISentPollingInSecond());
            await Task.Delay(TimeInterval).ConfigureAwait(false);
            while (true)
            {
                ParallelForEachEdi();
                TimeInterval = TimeSpan.FromSeconds(ConfigurationHelper.GetEDISentPollingInSecond());
                await Task.Delay(TimeInterval).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Send EDI file to awarding bodies in parallel for each file.
        /// </summary>              
        public static void ParallelForEachEdi() 
        {         
            Logger.LogInformationVisibleToAll(ScreenType.ClientFrameWork, 
                string.Format(System.Globalization.CultureInfo.InvariantCulture, ELRALIN.Resources.Resource.ELRALINMessageSentEDIStart, 
                    AwardingBodyApplicationHelper.combineSourcePath));
            
            try
            {
                // CreateDirectory does nothing for a folder that already exists. If any of the
                // three folders cannot be created, the error is logged and no files are processed
                // in this pass.
                Directory.CreateDirectory(AwardingBodyApplicationHelper.combineSourcePath);
                Directory.CreateDirectory(AwardingBodyApplicationHelper.combineDestinationPath);
                Directory.CreateDirectory(AwardingBodyApplicationHelper.combineExceptionPath);
            }
            catch (Exception ex)
            {
                Logger.LogError(ScreenType.ClientFrameWork, ex, null);
                return;
            }

            try
            {
                // Old EDI file records are purged before the folder is scanned.
                ELRALIN.Business.EdiFileInformations.DeleteEdiFileInformationLongTime();
                // The pattern together with AllDirectories picks up every file under the source
                // folder, subfolders included.
                string[] files = Directory.GetFiles(AwardingBodyApplicationHelper.combineSourcePath, "*.*", SearchOption.AllDirectories);
                if (files.Count() > 0)
                {
                    // The organisation list is loaded only when at least one file exists, and the
                    // same list instance is handed to every parallel call.
                    var awardingOrganisationList = ELRALIN.Business.AwardingOrganisations.SelectAwardingOrganisationList();

                    Parallel.ForEach(files, CommonUtility.GetParallelOptions, file =>
                        AwardingBodyApplicationEdiSendHelper.ProcessEDIFile(file, awardingOrganisationList));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ScreenType.ClientFrameWork, ex, null);
            }
        }

        /// <summary>
        /// Pull Request
        /// </summary>
        public static async Task StartPullRequest()
        {
            // Unlike the send loops, the interval is read once before the loop and there is no
            // initial wait. The first refresh runs immediately, and a later configuration change
            // does not alter this loop's period.
            TimeSpan timeInterval = TimeSpan.FromSeconds(ConfigurationHelper.GetPollingInSecond());
            bool isEnabled = true;

            while (isEnabled)
            {
                try
                {
                    // The refresh comes first, so the thread steps that follow work from the
                    // current organisation data. The returned list is passed only to the cancel
                    // step.
                    var awardingOrganizations = AwardingBodyApplicationPullMessageHelper.RefreshAwardingOrganization();
                    AwardingBodyApplicationPullMessageHelper.CreateThreadPerAo();
                    //Thread to remove AwardingOrgnisation Thread that are deleted from database 
                    AwardingBodyApplicationPullMessageHelper.RemoveAwardingOrganizationThread();

                    //Thread to cancel AwardingOrgnisation Thread that are disabled from database 
                    AwardingBodyApplicationPullMessageHelper.CancelAwardingOrganizationThread(awardingOrganizations);

                }
                catch (Exception ex)
                {
                    // A failed cycle is logged, and the loop continues after the usual delay.
                    Logger.LogError(ScreenType.PollAwardingBody, ex, null);
                }

                await Task.Delay(timeInterval).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Resend Messages.
        /// </summary>
        /// <param name="listToResend">List of transaction to resend.</param>
        /// <param name="schoolId">current school Id</param>
        /// <param name="userName">user name</param>
        /// <param name="userId">user Id</param>
        /// <returns>List of transaction with status, Resent transaction will have status Success others will have appropriate status.</returns>
        public static IList<ResendStatus> ResendMessages(IList<ELRALINTransactionToResend> listToResend, int schoolId, string userName, Guid userId, ELRALINRole role)
        {            
            // All the work, including the status of each transaction, is done by the resend
            // helper.
            return AwardingBodyApplicationResendRequestHelper.ResendMessages(listToResend, schoolId, userName, userId, role);
        }        
    }

    /// <summary>
    /// Pairs the identity information, which AddTransaction always fills, with the AwardingBody,
    /// which stays null unless every setup step succeeded.
    /// </summary>
    internal class TransactionInformation
    {
        internal ELRALIN.ClientFramework.ApplicationProgrammingInterface.AwardingBody awardingBody { get; set; }

        internal ELRALIN.ClientFramework.ApplicationProgrammingInterface.IdentityInformation elraLinIdentityInformation
        {
            get;
            set;
        }
    }

    internal static class AwardingBodyApplicationHelper
    {
        /// <summary>
        /// The hex literal is above int.MaxValue, so unchecked reinterprets its bits as a negative
        /// int. That is the form in which GetHResult is compared with it below.
        /// </summary>
        private const int InvalidPasswordHResult = unchecked((int)0x80070056);

        /// <summary>
        /// These three paths are built once, when the class is first used, from the shared EDI root
        /// and the component folder names. ParallelForEachEdi creates and scans them.
        /// </summary>
        internal static string combineSourcePath = Path.Combine(ELRALIN.Configuration.CommonSetting.Default.SharedPathEDI, ComponentSetting.Default.EDIToBeSentFolder);
        internal static string combineDestinationPath = Path.Combine(ELRALIN.Configuration.CommonSetting.Default.SharedPathEDI, ComponentSetting.Default.EDISentFolder);
        internal static string combineExceptionPath = Path.Combine(ELRALIN.Configuration.CommonSetting.Default.SharedPathEDI, ComponentSetting.Default.EDIExceptionsFolder);
        
        /// <summary>
        /// Builds the identity information and, when the centre is linked and every step succeeds,
        /// a ready AwardingBody. Failures do not throw except for a null awardingOrganisation: they
        /// return with StateDescription and ErrorMessage set and awardingBody left null. Callers
        /// must check elraLinIdentityInformation.StateDescription before touching awardingBody.
        /// </summary>
        internal static TransactionInformation AddTransaction(int elraLinSchoolId, int centreId, AwardingOrganisation awardingOrganisation,
            string transaction, ScreenType screenType, string centreNumber, string ediFileName = null, string centreNumberTransaction = null)
        {
            var transactionInformation = new TransactionInformation();
            // This is the only failure raised as an exception; Ping passes the
            // FirstOrDefault result straight in, so an unknown detail id lands in its catch
            // block and gives the generic message.
            if (awardingOrganisation == null)
            {
                throw new ArgumentNullException("awardingOrganisation");
            }

            // The identity is filled from the arguments before any database call. This way every
            // failure return still carries the school, transaction name, organisation and
            // caller-supplied centre number.
            var identityInformation = new ELRALIN.ClientFramework.ApplicationProgrammingInterface.IdentityInformation();
            identityInformation.ELRALINSchoolId = elraLinSchoolId;
            identityInformation.ELRALINTransactionName = transaction;
            identityInformation.ScreenType = screenType;
            identityInformation.AONumber = awardingOrganisation.AONumber;
            identityInformation.AOName = awardingOrganisation.Name;
            identityInformation.CentreNumber = centreNumber;
            transactionInformation.elraLinIdentityInformation = identityInformation;

            AwardingOrganisationCentresByUniqueKeyWithAOCentre awardingOrganisationCentreEntity = null;
            try
            {
                // A lookup exception becomes a database-exception StateDescription, with the full
                // base exception text in ErrorMessage. No transaction row has been written at that
                // point.
                awardingOrganisationCentreEntity = ELRALIN.Business.AwardingOrganisationCentres.SelectByUniqueWithAOCentre(elraLinSchoolId, centreId, awardingOrganisation.AwardingOrganisationDetailId);
            }
            catch (Exception ex)
            {
                identityInformation.StateDescription = ELRALIN.Resources.Resource.ELRALINMessageDatabaseException;
                identityInformation.ErrorMessage = ex.GetBaseException().ToString();
                return transactionInformation;
            }

            if (awardingOrganisationCentreEntity != null)
            {
                // From here on, the linked centre's number replaces the centreNumber passed by the
                // caller.
                identityInformation.CentreNumber = awardingOrganisationCentreEntity.CentreNumber;
                // A non-empty override from the caller, such as the one PollNow passes, replaces
                // the AO-assigned number on this entity object. It therefore drives
                // IsAOAssignedCentre and every centre number choice below.
                if (!string.IsNullOrEmpty(centreNumberTransaction))
                {
                    awardingOrganisationCentreEntity.AOAssignCentreNumber = centreNumberTransaction;
                }

                identityInformation.IsAOAssignedCentre = (string.IsNullOrEmpty(awardingOrganisationCentreEntity.AOAssignCentreNumber) ? false : true);
                identityInformation.AwardingOrganisationCentreId = awardingOrganisationCentreEntity.AwardingOrganisationCentreId;

                try
                {
                    var transactionEntity = new ELRALINTransaction();
                    transactionEntity.TransactionName = transaction;
                    transactionEntity.AwardingOrganisationCentreId = awardingOrganisationCentreEntity.AwardingOrganisationCentreId;
                    transactionEntity.SchoolId = identityInformation.ELRALINSchoolId;
                    // The AO-assigned number wins when present. With AOAssignCentreNumber "AB12"
                    // the row stores "AB12"; when it is empty, the row stores the linked centre's
                    // own number.
                    transactionEntity.CentreNumber = string.IsNullOrEmpty(awardingOrganisationCentreEntity.AOAssignCentreNumber) ? identityInformation.CentreNumber
                        : awardingOrganisationCentreEntity.AOAssignCentreNumber;
                    identityInformation.ELRALINTransactionId = ELRALIN.Business.ELRALINTransactions.InsertELRALINTransaction(transactionEntity);
                    // The EDI link row needs the new transaction id, so it is inserted only after
                    // InsertELRALINTransaction returns.
                    if (!string.IsNullOrEmpty(ediFileName))
                    {
                        ELRALIN.Business.ELRALINTransactionEdis.InsertELRALINTransactionEdi(new ELRALINTransactionEdi()
                        {
                            ELRALINTransactionId = identityInformation.ELRALINTransactionId,
                            FileName = ediFileName,
                            AwardingOrganisationCentreId = awardingOrganisationCentreEntity.AwardingOrganisationCentreId,
                            SchoolId = identityInformation.ELRALINSchoolId
                        });
                    }
                }
                catch (Exception ex)
                {
                    identityInformation.StateDescription = ELRALIN.Resources.Resource.ELRALINMessageDatabaseException;
                    identityInformation.ErrorMessage = ex.GetBaseException().ToString();
                    return transactionInformation;
                }

                // Built with the same centre number choice as the transaction row.
                var preconfiguredAwardingBody = new PreconfiguredAwardingBody(awardingOrganisation.AONumber,
                            awardingOrganisation.Name, awardingOrganisation.EndPoint,
                            string.IsNullOrEmpty(awardingOrganisationCentreEntity.AOAssignCentreNumber) ? identityInformation.CentreNumber
                            : awardingOrganisationCentreEntity.AOAssignCentreNumber);

                //For Ascentis awardingbody centre Code should be AscentisCentreCode, so replace centralCode with AwardingBodyCentreCode.
                identityInformation.CentreNumber = preconfiguredAwardingBody.CentreId;

                // The transaction row already exists here. A certificate or construction failure
                // is therefore reported through ErrorTransaction against the ELRALINTransactionId
                // held in identityInformation.
                ABCertificateInfo aBCertificateInfo = null;
                AwardingBody awardingBody = null;
                try
                {
                    aBCertificateInfo = new ABCertificateInfo(awardingOrganisationCentreEntity.AOCentreCertificate,
                                awardingOrganisationCentreEntity.CertificatePassword);

                    awardingBody = new AwardingBody(aBCertificateInfo, preconfiguredAwardingBody, null,
                        elraLinIdentityInformation: identityInformation);
                }
                catch (CryptographicException cryEx)
                {
                    int hResult = cryEx.GetHResult();
                    // A matching code gets the incorrect-password resource text; any other
                    // cryptographic error keeps its own message.
                    if (hResult == InvalidPasswordHResult)
                    {
                        identityInformation.StateDescription = ELRALIN.Resources.Resource.ELRALINMessageCertificateIncorrectPassward;
                    }
                    else
                    {
                        identityInformation.StateDescription = cryEx.Message;
                    }

                    // StateDescription is set before ErrorTransaction, so the recorded text is the
                    // same text returned to the caller.
                    var lightClient = new ELRALINLightClientInfo(null,
                            elraLinIdentityInformation: identityInformation);
                    lightClient.ErrorTransaction(identityInformation.StateDescription);

                    identityInformation.ErrorMessage = cryEx.GetBaseException().ToString();
                    return transactionInformation;
                }
                catch (Exception ex)
                {
                    // Any other construction failure records the exception message as the
                    // transaction error and returns it as StateDescription.
                    var lightClient = new ELRALINLightClientInfo(null,
                            elraLinIdentityInformation: identityInformation);
                    lightClient.ErrorTransaction(ex.Message);
                    identityInformation.StateDescription = ex.Message;
                    identityInformation.ErrorMessage = ex.GetBaseException().ToString();
                    return transactionInformation;

                }

                // Only this path leaves awardingBody set. Every earlier return leaves it null with
                // StateDescription assigned.
                transactionInformation.awardingBody = awardingBody;
            }
            else
            {
                // The school, centre and organisation are not linked, so both fields get the
                // formatted not-linked text and no transaction row is written. The text shows the
                // caller's centreNumber because nothing replaced it; a call from Ping shows an
                // empty number.
                identityInformation.StateDescription = string.Format(System.Globalization.CultureInfo.InvariantCulture, ELRALIN.Resources.Resource.ELRALINMessageCentreNotLinkedException, identityInformation.CentreNumber, identityInformation.AONumber);
                identityInformation.ErrorMessage = identityInformation.StateDescription;
            }
            transactionInformation.elraLinIdentityInformation = identityInformation;
            return transactionInformation;
        }
    }

    /// <summary>
    /// Converts the minute settings of the system configuration into seconds for the timed loops.
    /// It falls back to a fixed default only when no configuration is returned.
    /// </summary>
    internal static class ConfigurationHelper
    {
        internal static int GetEDISentPollingInSecond()
        {
            int result = 300; // Default to 300 seconds
            SystemConfigurations systemConfiguration = GetSystemConfiguration();
            if (systemConfiguration != null)
            {
                // For example, 5 minutes gives 300 seconds; a stored 0 gives 0, which the EDI loop
                // uses as no wait.
                result = systemConfiguration.PickupFileFromEdiFolderInMinutes * 60;
            }

            return result;
        }

        internal static int GetSendELRALINRequestInSecond()
        {
            int result = 300; // Default to 300 seconds
            SystemConfigurations systemConfiguration = GetSystemConfiguration();
            if (systemConfiguration != null)
            {
                // Same conversion: 2 minutes gives 120 seconds.
                result = systemConfiguration.SendELRALINRequestInMinutes * 60;
            }

            return result;
        }

        internal static int GetPollingInSecond()
        {
            // 1800 seconds is 30 minutes; with PollingInMinutes set to 10, the result is 600.
            int result = 1800; // Default to 1800 seconds
            SystemConfigurations systemConfiguration = GetSystemConfiguration();
            if (systemConfiguration != null)
            {
                result = systemConfiguration.PollingInMinutes * 60;
            }

            return result;
        }

        /// <summary>
        /// Each getter calls this on every use rather than holding on to a result.
        /// </summary>
        internal static SystemConfigurations GetSystemConfiguration()
        {
            return  ELRALIN.Business.ApplicationConfiguration.GetSystemConfigurations();
        }
    }
 
}
