namespace ELRALIN.DataLayer.Common
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using ELRALIN.Model;

    /// <summary>
    /// Base Data Access Layer
    /// </summary>
    public static class BaseDataAccess
    {
        #region Stored Procedure Name
        /// <summary>
        /// CreateAwardingOrganisations
        /// </summary>
        public const string UspInsertAwardingOrganisations = "usp_Insert_AwardingOrganisationDetails";

        /// <summary>
        /// CreateAwardingOrganisationCentres
        /// </summary>
        public const string UspInsertCentres = "usp_Insert_Centres";

        /// <summary>
        /// InsertAwardingOrganisationCentreCertificate
        /// </summary>
        public const string UspInsertAwardingOrganisationCentreCertificate = "usp_InsertUpdate_AwardingOrganisationCentres";

        /// <summary>
        /// The usp select awarding organisation centres by unique key
        /// </summary>
        public const string UspSelectAwardingOrganisationCentresByUniqueKey = "usp_SELECT_AwardingOrganisationCentresByUniqueKey";

        /// <summary>
        /// The usp select awarding organisation centres
        /// </summary>
        public const string UspSelectAwardingOrganisationCentres = "usp_Select_AwardingOrganisationCentres";

        /// <summary>
        /// CreateAwardingOrganisationCentreCertificate
        /// </summary>
        public const string UspInsertELRALINMessages = "usp_Insert_ELRALINMessages";

        /// <summary>
        /// The Usp select ELRALIN xml messages
        /// </summary>
        public const string UspSelectELRALINXmlMessages = "USP_SELECT_A2CXMLMessages";

        /// <summary>
        /// The usp select awarding organisation centres by unique key with AO centre
        /// </summary>
        public const string UspSelectAwardingOrganisationCentresByUniqueKeyWithAOCentre = "usp_SELECT_AwardingOrganisationCentresByUniqueKeyWithAOCentre";

        /// <summary>
        /// The usp select awarding organisation centres by awarding organisation centre id
        /// </summary>
        public const string UspSelectAwardingOrganisationCentresByAwardingOrganisationCentreId = "usp_SelectAwardingOrganisationCentresByAwardingOrganisationCentreId";

        /// <summary>
        /// The usp select awarding organisation centres by id list
        /// </summary>
        public const string UspSelectAwardingOrganisationCentresByIdList = "usp_Select_AwardingOrganisationCentresByIdList";

        /// <summary>
        /// The usp select elralin transaction masters id by name
        /// </summary>
        public const string UspSelectELRALINTransactionMastersIdByName = "usp_SELECT_ELRALINTransactionMasters_IdByName";

        /// <summary>
        /// The usp insert elralin transactions
        /// </summary>
        public const string UspInsertELRALINTransactions = "usp_Insert_ELRALINTransactions";

        /// <summary>
        /// The usp insert elralin transaction edi
        /// </summary>
        public const string UspInsertELRALINTransactionEdi = "usp_Insert_ELRALINTransactionEdis";

        /// <summary>
        /// The usp insert elralin transaction messages
        /// </summary>
        public const string UspInsertELRALINTransactionMessages = "usp_Insert_ELRALINTransactionMessages";

        /// <summary>
        /// The usp insert elralin transaction requests
        /// </summary>
        public const string UspInsertELRALINTransactionRequests = "usp_Insert_ELRALINTransactionRequests";

        /// <summary>
        /// The usp insert elralin transaction responses
        /// </summary>
        public const string UspInsertELRALINTransactionResponses = "usp_Insert_ELRALINTransactionResponses";

        /// <summary>
        /// The usp insert elralin transaction response envelopes
        /// </summary>
        public const string UspInsertELRALINTransactionResponseEnvelopes = "usp_Insert_ELRALINTransactionResponseEnvelopes";

        /// <summary>
        /// The usp insert elralin transaction response envelope signals
        /// </summary>
        public const string UspInsertELRALINTransactionResponseEnvelopeSignals = "usp_Insert_ELRALINTransactionResponseEnvelopeSignals";

        /// <summary>
        /// The usp insert elralin transaction response envelope signal errors
        /// </summary>
        public const string UspInsertELRALINTransactionResponseEnvelopeSignalErrors = "usp_Insert_ELRALINTransactionResponseEnvelopeSignalErrors";

        /// <summary>
        /// The usp insert elralin transaction response envelope messages
        /// </summary>
        public const string UspInsertELRALINTransactionResponseEnvelopeMessages = "usp_Insert_ELRALINTransactionResponseEnvelopeMessages";

        /// <summary>
        /// The usp insert elralin transaction response errors
        /// </summary>
        public const string UspInsertELRALINTransactionResponseErrors = "usp_Insert_ELRALINTransactionResponseErrors";

        /// <summary>
        /// The usp select centres by school id linked awarding organisation
        /// </summary>
        public const string UspSelectCentresBySchoolIdLinkedAwardingOrganisation = "usp_Select_CentresBySchoolIdLinkedAwardingOrganisation"; 

        /// <summary>
        /// The usp select awarding organisations by centre id
        /// </summary>
        public const string UspSelectAwardingOrganisationsByCentreId = "usp_Select_AwardingOrganisationsByCentreId";

        /// <summary>
        /// The usp insert elralin transaction response envelope edi
        /// </summary>
        public const string UspInsertELRALINTransactionResponseEnvelopeEdi = "usp_Insert_ELRALINTransactionResponseEnvelopeEDIs";

        /// <summary>
        /// The usp get user details by user name
        /// </summary>
        public const string UspGetUserDetailsByUserName = "usp_GetUserDetailsByUserName";

        /// <summary>
        /// The usp insert edi file information
        /// </summary>
        public const string UspInsertEdiFileInformation = "usp_Insert_EDIFileInformation";

        /// <summary>
        /// The usp select centre by name
        /// </summary>
        public const string UspSelectCentreByName = "usp_Select_CentreByName";

        /// <summary>
        /// The usp select awarding organisation by unique key
        /// </summary>
        public const string UspSelectAwardingOrganisationByUniqueKey = "usp_Select_AwardingOrganisationByUniqueKey";

        /// <summary>
        /// The usp delete edi file information
        /// </summary>
        public const string UspDeleteEdiFileInformation = "usp_Delete_EDIFileInformation";

        /// <summary>
        /// The usp delete edi file information long time
        /// </summary>
        public const string UspDeleteEdiFileInformationLongTime = "usp_Delete_EDIFileInformationLongTime";

        /// <summary>
        /// The usp get user roles by user id
        /// </summary>
        public const string UspGetUserRolesByUserId = "usp_GetUserRolesByUserId";

        /// <summary>
        /// The usp get SMTP provider details
        /// </summary>
        public const string UspGetSmtpProviderDetails = "usp_GetSMTPProviderDetails";

        /// <summary>
        /// The usp reset password by user id
        /// </summary>
        public const string UspResetPasswordByUserId = "usp_ResetPasswordByUserId";

        /// <summary>
        /// The usp insert check edi file not connected information
        /// </summary>
        public const string UspInsertCheckEdiFileNotConnectedInformation = "usp_InsertCheck_EDIFileNotConnectedInformations";

        /// <summary>
        /// The usp insert ELRALIN transaction error
        /// </summary>
        public const string UspInsertELRALINTransactionError = "usp_Insert_ELRALINTransactionErrors";

        /// <summary>
        /// The usp get school user list
        /// </summary>
        public const string UspGetSchoolUserList = "usp_GetSchoolUserList";

        /// <summary>
        /// The Usp select ELRALIN transaction log
        /// </summary>
        public const string UspSelectELRALINTransactionLog = "usp_SelectELRALINTransactionLog";

        /// <summary>
        /// The Usp select ELRALIN transaction to resend
        /// </summary>
        public const string UspSelectELRALINTransactionToResend = "usp_SelectELRALINTransactionToResend";

        /// <summary>
        /// The Usp select success transaction log
        /// </summary>
        public const string UspSelectSuccessTransactionLog = "usp_SelectSuccessTransactionLog";

        /// <summary>
        /// The usp delete users
        /// </summary>
        public const string UspDeleteUsers = "usp_DeleteUsers";

        /// <summary>
        /// The usp unlock selected users
        /// </summary>
        public const string UspUnlockSelectedUsers = "usp_UnlockSelectedUsers";

        /// <summary>
        /// The usp get user details by user ids
        /// </summary>
        public const string UspGetUserDetailsByUserIds = "usp_GetUserDetailsByUserIds";

        /// <summary>
        /// The usp insert school user
        /// </summary>
        public const string UspInsertSchoolUser = "usp_InsertSchoolUser";

        /// <summary>
        /// The usp get centres by school id
        /// </summary>
        public const string UspGetCentresBySchoolId = "usp_GetCentresBySchoolID";

        /// <summary>
        /// The usp insert ELRALIN request
        /// </summary>
        public const string UspInsertELRALINRequest = "usp_InsertELRALINRequest";

        /// <summary>
        /// The usp select ELRALIN request list
        /// </summary>
        public const string UspSelectELRALINRequestList = "usp_SelectELRALINRequestList";

        /// <summary>
        /// The usp get awarding organisations hearing product catalogue by centre id
        /// </summary>
        public const string UspGetAwardingOrganisationsHeavingProductCatalogueByCentreId = "usp_GetAwardingOrganisationsHeavingProductCatalogueByCenterId";

        /// <summary>
        /// The usp select school list
        /// </summary>
        public const string UspSelectSchoolList = "usp_SelectSchoolList";

        /// <summary>
        /// The USP check qualification element exist or not
        /// </summary>
        public const string UspCheckQualificationElementExistOrNot = "usp_CheckQualificationElementExistOrNotByAOCentreId";

        /// <summary>
        /// The usp get product catalogue schemes
        /// </summary>
        public const string UspGetProductCatalogueSchemes = "usp_GetProductCatalogueSchemes";

        /// <summary>
        /// The USP get qualification types by awarding organisation centre id
        /// </summary>
        public const string UspGetQualificationTypesByAwardingOrganisationCentreId = "usp_GetQualificationTypesByAwardingOrganisationCentreID";

        /// <summary>
        /// The USP get series by awarding organisation centre id
        /// </summary>
        public const string UspGetSeriesByAwardingOrganisationCentreId = "usp_GetSeriesByAwardingOrganisationCentreID";

        /// <summary>
        /// The USP select award types
        /// </summary>
        public const string UspSelectAwardTypes = "usp_Select_AwardTypes";

        /// <summary>
        /// The USP select ELRALIN request list to send
        /// </summary>
        public const string UspSelectELRALINRequestListToSend = "usp_SelectELRALINRequestListToSend";

        /// <summary>
        /// The USP insert check ELRALIN sent queues
        /// </summary>
        public const string UspInsertCheckELRALINSentQueues = "usp_InsertCheckELRALINSentQueues";

        /// <summary>
        /// The usp select ELRALIN out sequence requests.
        /// </summary>
        public const string UspSelectELRALINOutSequenceRequests = "usp_Select_ELRALINOutSequenceRequests";

        /// <summary>
        /// The USP delete elralin sent queues
        /// </summary>
        public const string UspDeleteELRALINSentQueues = "usp_DeleteELRALINSentQueues";

        /// <summary>
        /// Product catalogue award
        /// </summary>
        public const string UspGetProductCatalogueAward = "usp_GetProductCatalogueAward";

        /// <summary>
        /// The USP delete ELRALIN sent queues long time
        /// </summary>
        public const string UspDeleteELRALINSentQueuesLongTime = "usp_DeleteELRALINSentQueuesLongTime";

        /// <summary>
        /// The usp get active awarding organisation
        /// </summary>
        public const string UspGetActiveAwardingOrganisation = "usp_GetActiveAwardingOrganisation";

        /// <summary>
        /// The USP check pull message sync
        /// </summary>
        public const string UspCheckPullMessageSync = "usp_CheckPullMessageSync";

        /// <summary>
        /// The USP release pull message sync lock
        /// </summary>
        public const string UspReleasePullMessageSyncLock = "usp_ReleasePullMessageSyncLock";

        /// <summary>
        /// The usp get centres by awarding organization
        /// </summary>
        public const string UspGetCentresByAwardingOrganization = "usp_GetCentresByAwardingOrganization";

        /// <summary>
        /// The USP get qualification element relationships
        /// </summary>
        public const string UspGetQualificationElementRelationships = "usp_GetQualificationElementRelationships";

        /// <summary>
        /// The USP get qualification element preferences
        /// </summary>
        public const string UspGetQualificationElementPreferences = "usp_GetQualificationElementPreferences";

        /// <summary>
        /// The USP get qualification element learner identifiers
        /// </summary>
        public const string UspGetQualificationElementLearnerIdentifiers = "usp_GetQualificationElementLearnerIdentifiers";

        /// <summary>
        /// The USP select QE additional data list
        /// </summary>
        public const string UspSelectQEAdditionalDataList = "usp_SelectQEAdditionalDataList";        
        
        /// <summary>
        /// The USP select QE maximum marks list
        /// </summary>
        public const string UspSelectQEMaximumMarksList = "usp_SelectQEMaximumMarksList";   
     
        /// <summary>
        /// The USP select QE grade boundary list
        /// </summary>
        public const string UspSelectQEGradeBoundaryList = "usp_SelectQEGradeBoundaryList";

        /// <summary>
        /// The usp get product catalogue learning units
        /// </summary>
        public const string UspGetProductCatalogueLearningUnits = "usp_GetProductCatalogueLearningUnits";

        /// <summary>
        /// The usp get qualification element assessment material
        /// </summary>
        public const string UspGetQualificationElementAssessmentMaterial = "usp_GetQualificationElementAssessmentMaterial";

        /// <summary>
        /// The usp get product catalogue assessables
        /// </summary>
        public const string UspGetProductCatalogueAssessables = "usp_GetProductCatalogueAssessables";

        /// <summary>
        /// The usp select QE additional data key event list
        /// </summary>
        public const string UspSelectQEAdditionalDataKeyEventList = "usp_SelectQEAdditionalDataKeyEventList";

        /// <summary>
        /// The usp select QE additional data key event fee list
        /// </summary>
        public const string UspSelectQEAdditionalDataKeyEventFeeList = "usp_SelectQEAdditionalDataKeyEventFeeList";

        /// <summary>
        /// The usp get product catalogue pathways
        /// </summary>
        public const string UspGetProductCataloguePathways = "usp_GetProductCataloguePathways";

        /// <summary>
        /// The usp get product catalogue pathway child nodes
        /// </summary>
        public const string UspGetProductCataloguePathwayChildNodes = "usp_GetProductCataloguePathwayChildNodes";

        /// <summary>
        /// The usp get product catalogue pathway root node
        /// </summary>
        public const string UspGetProductCataloguePathwayRootNode = "usp_GetProductCataloguePathwayRootNode";

        /// <summary>
        /// The usp deactivate selected users
        /// </summary>
        public const string UspDeactivateSelectedUsers = "usp_DeactivateSelectedUsers";

        /// <summary>
        /// The usp_get_super_user_list
        /// </summary>
        public const string UspGetSuperUserList = "usp_GetSuperUserList";

        /// <summary>
        /// The usp activate selected users
        /// </summary>
        public const string UspActivateSelectedUsers = "usp_ActivateSelectedUsers";

        /// <summary>
        /// The usp activate selected users email disabled
        /// </summary>
        public const string UspActivateSelectedUsersEmailDisabled = "usp_ActivateSelectedUsersEmailDisabled";

        /// <summary>
        /// The usp get schools by awarding organization
        /// </summary>
        public const string UspGetSchoolsByAwardingOrganization = "usp_GetSchoolsByAwardingOrganization";

        /// <summary>
        /// The usp unlock selected users email disabled
        /// </summary>
        public const string UspUnlockSelectedUsersEmailDisabled = "usp_UnlockSelectedUsersEmailDisabled";
		
			/// <summary>
        /// The usp reset first logon for user
        /// </summary>
		public const string UspResetFirstLogOnForUser = "usp_ResetFirstLogonForUser";

        /// <summary>
        /// The usp grt superprivilages
        /// </summary>
        public const string UspGetSuperUserApplicationConfiguration = "usp_GetSuperUserApplicationConfiguration";

        /// <summary>
        /// The usp save superuserapplication configuration
        /// </summary>
        public const string UspSaveSuperUserApplicationConfiguration = "usp_SaveSuperUserApplicationConfiguration";

        /// <summary>
        /// The usp save schooluserapplication configuration
        /// </summary>
        public const string UspSaveSchoolUserApplicationConfiguration = "usp_SaveSchoolUserApplicationConfiguration";

        /// <summary>
        /// The usp get schooluserapplication configuration
        /// </summary>
        public const string UspGetSchoolUserApplicationConfiguration = "usp_GetSchoolUserApplicationConfiguration";

        /// <summary>
        /// The usp get system configurations
        /// </summary>
        public const string UspGetSystemConfigurations = "Usp_GetSystemConfigurations"; 

        /// <summary>
        /// The usp update system configuration
        /// </summary>
        public const string UspUpdateSystemConfiguration = "USP_UpdateSystemConfiguration";

        /// <summary>
        /// The usp get error logs
        /// </summary>
        public const string UspGetErrorLogs = "usp_GetErrorLogs";
        
        /// <summary>
        /// The usp get school configurations
        /// </summary>
        public const string UspGetSchoolConfigurations = "usp_GetSchoolConfigurations"; 


        /// <summary>
        /// The usp get error log details
        /// </summary>
        public const string UspGetErrorLogDetails = "usp_GetErrorLogDetails"; 
        /// <summary>
        /// The usp update school configuration
        /// </summary>
        public const string UspUpdateSchoolConfiguration = "USP_UpdateSchoolConfiguration";

        /// <summary>
        /// The usp check is SMTP configured
        /// </summary>
        public const string UspCheckIsSmtpConfigured = "usp_CheckSMTPConfigured";

        /// <summary>
        /// The usp get audit logs
        /// </summary>
        public const string UspGetAuditLogs = "usp_GetAuditLogs";

        /// <summary>
        /// The usp get xml feedback for response envelope message
        /// </summary>
        public const string UspGetXmlFeedbackForResponseEnvelopeMessage = "Usp_GetXMLFeedbackForResponseEnvelopeMessage"; 
        
        /// <summary>
        /// The usp insert elralin feedback messages
        /// </summary>
        public const string UspInsertELRALINFeedbackMessages = "usp_Insert_ELRALINFeedbackMessages";  
        
        /// <summary>
        /// The usp get elralin feedback messages
        /// </summary>
        public const string UspGetELRALINFeedbackMessages = "usp_GetELRALINFeedbackMessages";

        /// <summary>
        /// Checks whether a awarding organisation centre already contain a record when particular school is selected or not.
        /// If record exist then it creates the awarding organisation centre.
        /// </summary>
        public const string UspSelectAwardingOrganisationCentreLastSequenceNumber = "usp_SelectAwardingOrganisationCentreLastSequenceNumber";

        /// <summary>
        /// Retrieves awarding organisation centre last sequence number based on Awarding organisation centre id.
        /// </summary>
        public const string UspSelectExpectedAndPendingIncomingSequenceNumbers = "usp_SelectExpectedAndPendingIncomingSequenceNumbers";

        /// <summary>
        /// Update awarding organisation centre when really a new record gets created.
        /// </summary>
        public const string UspUpdateSelectAwardingOrganisationCentreLastSequenceNumber = "usp_UpdateSelectAwardingOrganisationCentreLastSequenceNumber";

        /// <summary>
        /// The usp process edit incoming sequence number
        /// </summary>
        public const string UspProcessEditIncomingSequenceNumber = "usp_ProcessEditIncomingSequenceNumber";

        /// <summary>
        /// The usp check incoming sequence already used.
        /// </summary>
        public const string UspCheckIncomingSequenceAlreadyUsed = "usp_CheckIncomingSequenceAlreadyUsed";

        /// <summary>
        /// The USP select envelope by transaction request id.
        /// </summary>
        public const string UspSelectEnvelopeByTransactionRequestId = "usp_SelectEnvelopeByTransactionRequestId";

        /// <summary>
        /// The usp get qualification element grades
        /// </summary>
        public const string UspGetQualificationElementGrades = "usp_GetQualificationElementGrades";
        
        /// <summary>
        /// The usp ticket status update notification.
        /// </summary>
        public const string UspEdiNotification = "usp_EDINotification";

        /// <summary>
        /// The USP select envelope by transaction request id and transaction message id 
        /// </summary>
        public const string UspSelectEnvelopeByTransactionRequestIdAndTransactionMessageId = "usp_SelectEnvelopeByTransactionRequestIdAndTransactionMessageId";

        /// <summary>
        /// The usp get transaction response envelope edi
        /// </summary>
        public const string UspGetTransactionResponseEnvelopeEdi = "usp_GetTransactionResponseEnvelopeEDI";
        #endregion        
        #region Public Methods
        
        /// <summary>
        /// Create/ Update/ Select/ Delete operation for stored procedure
        /// </summary>
        /// <typeparam name="T">T as Generic parameter.</typeparam>
        /// <param name="elraLinEntities">elraLinEntities parameter</param>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        /// <returns>Return T entity</returns>
        /// <exception cref="System.ArgumentNullException">ELRALIN entites object is null.</exception>
        public static T Insert<T>(this ELRALINEntities elraLinEntities, string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Because this is an extension method it can be invoked on a null context, so the
            // check gives ArgumentNullException with the parameter name. The method runs a
            // procedure and maps only the first returned row to T, which suits inserts or updates
            // that select back a key or a row.
            if (elraLinEntities == null)
            {
                throw new ArgumentNullException("elraLinEntities");
            }

            // The command text depends only on parameter names and directions, so building it
            // before the null-to-DBNull pass gives the same text. A null parameter list throws
            // NullReferenceException inside sqlQuery.
            string query = sqlQuery(storedProcedure, parameterNameValueList);
            // ADO.NET treats a parameter whose Value is null as not supplied, so the procedure
            // would use its default or fail for a missing argument. DBNull.Value sends an explicit
            // SQL NULL instead. This changes the caller's SqlParameter objects in place.
            foreach (SqlParameter param in parameterNameValueList.Where(c => c.Value == null))
            {
                param.Value = DBNull.Value;
            }

            // SqlQuery is deferred, and FirstOrDefault is what runs it. It returns default(T) when
            // the procedure yields no rows, and any further rows are ignored.
            return elraLinEntities.Database.SqlQuery<T>(query, parameterNameValueList.ToArray()).FirstOrDefault();
        }

        /// <summary>
        /// Update Operation
        /// </summary>
        /// <param name="elraLinEntities">elraLinEntities parameter</param>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        public static void Update(ELRALINEntities elraLinEntities, string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Update and Delete share one path, and the affected-row count is dropped. A null
            // context is not checked here, so it fails inside ExecuteSqlCommand with
            // NullReferenceException rather than ArgumentNullException.
            ExecuteSqlCommand(elraLinEntities, storedProcedure, parameterNameValueList);
        }

        /// <summary>
        /// Delete operation 
        /// </summary>
        /// <param name="elraLinEntities">elraLinEntities parameter</param>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        public static void Delete(ELRALINEntities elraLinEntities, string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Same path as Update; the method name only marks the caller's intent.
            ExecuteSqlCommand(elraLinEntities, storedProcedure, parameterNameValueList);
        }

        /// <summary>
        /// Select Operation
        /// </summary>
        /// <typeparam name="T">T As Generic</typeparam>
        /// <param name="elraLinEntities">elraLinEntities parameter</param>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        /// <returns>Returns List of T entities</returns>
        /// <exception cref="System.ArgumentNullException">ELRALIN entites object is null.</exception>
        public static IList<T> Select<T>(this ELRALINEntities elraLinEntities, string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Also an extension method, so the context may be null at this point.
            if (elraLinEntities == null)
            {
                throw new ArgumentNullException("elraLinEntities");
            }

            string query = sqlQuery(storedProcedure, parameterNameValueList);
            foreach (SqlParameter param in parameterNameValueList.Where(c => c.Value == null))
            {
                param.Value = DBNull.Value;
            }

            // ToList reads every row before returning. ADO.NET fills output parameters only after
            // the reader has finished, so callers can read values such as @TotalCount from their
            // own SqlParameter as soon as this returns. No rows gives an empty list, never null.
            return elraLinEntities.Database.SqlQuery<T>(query, parameterNameValueList.ToArray()).ToList();
        }

        /// <summary>
        /// Selects the specified elralin entities.
        /// </summary>
        /// <typeparam name="T">T As Generic</typeparam>
        /// <param name="elraLinEntities">The elralin entities.</param>
        /// <param name="storedProcedure">The stored procedure.</param>
        /// <returns>Returns List of T entities</returns>
        /// <exception cref="System.ArgumentNullException">ELRALIN entites object is null.</exception>
        public static IList<T> Select<T>(ELRALINEntities elraLinEntities, string storedProcedure)
        {
            // This overload is not an extension method and takes no parameters.
            if (elraLinEntities == null)
            {
                throw new ArgumentNullException("elraLinEntities");
            }

            // The given text is sent as the whole command, with no parameters and no OUTPUT
            // handling. It only suits procedures that need no arguments.
            return elraLinEntities.Database.SqlQuery<T>(storedProcedure).ToList();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Execute stored procedure as a sql command.
        /// </summary>
        /// <param name="elraLinEntities">elraLinEntities parameter</param>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        /// <returns>Returns integer value</returns>
        private static int ExecuteSqlCommand(ELRALINEntities elraLinEntities, string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Same null-to-DBNull pass as Insert and Select, so null values reach the procedure as
            // SQL NULL.
            string query = sqlQuery(storedProcedure, parameterNameValueList);
            foreach (SqlParameter param in parameterNameValueList.Where(c => c.Value == null))
            {
                param.Value = DBNull.Value;
            }

            // Returns the row count reported for the call; Update and Delete discard it.
            return elraLinEntities.Database.ExecuteSqlCommand(query, parameterNameValueList.ToArray());
        }

        /// <summary>
        /// Returns SQL query.
        /// </summary>
        /// <param name="storedProcedure">Name of stored procedure</param>
        /// <param name="parameterNameValueList">The parameter name value list.</param>
        /// <returns>Returns string value.</returns>
        private static string sqlQuery(string storedProcedure, List<SqlParameter> parameterNameValueList)
        {
            // Builds a call with no EXEC keyword. For example, "usp_GetErrorLogs" with @SchoolId,
            // @OrderBy and an output @TotalCount gives "usp_GetErrorLogs
            // @SchoolId,@OrderBy,@TotalCount OUTPUT". SQL Server runs a bare procedure name only
            // as the first statement of a batch, so nothing may be prepended to this text.
            StringBuilder builder = new StringBuilder();
            builder.Append(storedProcedure);
            builder.Append(" ");
            // Each name is written once, in list order, with no "@Param =" prefix, so arguments
            // bind by position. The list order must match the procedure's declared parameter
            // order. The SqlParameter names only have to match themselves, not the procedure's
            // parameter names.
            foreach (SqlParameter parameter in parameterNameValueList)
            {
                builder.Append(parameter.ParameterName);
                // Without the OUTPUT keyword T-SQL does not copy the value back, even when
                // Direction is Output. The caller would then see only the starting value it set.
                if (parameter.Direction.Equals(ParameterDirection.Output) || parameter.Direction.Equals(ParameterDirection.InputOutput))
                {
                    builder.Append(" OUTPUT");
                }

                builder.Append(",");
            }

            // Removes the comma after the last parameter. With an empty list the result is the
            // name plus a trailing space, which still runs as a call with no arguments.
            return builder.ToString().TrimEnd(new[] { ',' });
        }
        #endregion SQL Formation
    }
}
