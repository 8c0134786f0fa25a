/*
 * Serves the transaction-log screens for the school in SessionCache: paged logs, EDI
 * notifications, parsed EDI file details, raw file downloads and feedback. Each query first needs
 * a valid wrapped ModelState and a positive session school id; otherwise it returns an empty grid,
 * null or nothing. The file-detail methods catch every exception, log it with the InvalidEdiFormat
 * prefix and return a total of -1, so callers can tell a failure from an empty result.
 * DownloadEdiFile instead adds a ModelState error and returns null.
 */
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;
using System;
using System.Collections.Generic;
using ELRALIN.Logging;
using ELRALIN.ClientFramework.Application;
using System.Linq;
using System.IO;


namespace ELRALIN.Web.Application.Helpers
{
    public class TransactionLogHelper : IDisposable
    {
        #region Properties
        /// <summary>
        /// Wraps the controller's ModelState; DownloadEdiFile also adds errors to it.
        /// </summary>
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        /// <summary>
        /// Unlike most helpers here, a null controller does not throw; the wrapper is then never
        /// created.
        /// </summary>
        public TransactionLogHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
        }
        #endregion
        #region Methods
        internal SmartGridResult<ELRALINTransactionLog> GetTransactionLogList(SmartGridProperties gridOption)
        {
            // GetValueOrDefault() > 0 rejects a null, zero or negative school id, so the following
            // .Value cannot throw.
            if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                return ELRALINTransactionLogs.GetTransactionLogList(SessionCache.SchoolId.Value, gridOption);

            // An empty grid with a total of 0 means the request was not run.
            return new SmartGridResult<ELRALINTransactionLog>(Enumerable.Empty<ELRALINTransactionLog>().AsQueryable(), 0);
        }
        internal SmartGridResult<EdiNotifications> GetEdiNotifications(SmartGridProperties gridOption)
        {
            if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                return ELRALINTransactionLogs.GetEdiNotifications(SessionCache.SchoolId.Value, gridOption);

            return new SmartGridResult<EdiNotifications>(Enumerable.Empty<EdiNotifications>().AsQueryable(), 0);
        }

        internal SmartGridResult<ResultEdiSYVIFENDataModel> GetReceivedEdiFileDetails(int transactionResponseEnvelopeEdiId)
        {
            // Errors from the business layer, such as unreadable EDI content, are caught and
            // logged instead of reaching the controller.
            try
            {
                if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                    return ELRALIN.Business.EdiFileInformations.GetReceivedEdiFileDetails(SessionCache.SchoolId.Value, transactionResponseEnvelopeEdiId);
                return new SmartGridResult<ResultEdiSYVIFENDataModel>(Enumerable.Empty<ResultEdiSYVIFENDataModel>().AsQueryable(), 0);
            }
            catch (Exception ex)
            {
                // The log text is the InvalidEdiFormat resource, the exception message, the inner
                // message when it is non-empty and the stack trace, joined by spaces.
                string Error = Resource.InvalidEdiFormat + " " + ex.Message;
                if (ex.InnerException != null && ex.InnerException.Message.Length > 0)
                    Error = Error + " " + ex.InnerException.Message;
                Error = Error + " " + ex.StackTrace;
                Logger.LogError(ScreenType.FileDetails, Error, SessionCache.SchoolId);
                // A total of -1 marks failure; 0 on the earlier path only means the query did not
                // run.
                return new SmartGridResult<ResultEdiSYVIFENDataModel>(Enumerable.Empty<ResultEdiSYVIFENDataModel>().AsQueryable(), -1);
            }
        }

        /// <summary>
        /// Follows the same gate, logging and -1 pattern, but takes the request id instead of a
        /// response-envelope id.
        /// </summary>
        internal SmartGridResult<EntryEdiSYVIFENDataModel> GetEntryEdiFileDetails(int transactionRequestId)
        {
            try
            {
                if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                    return ELRALIN.Business.EdiFileInformations.GetEntryEdiFileDetails(SessionCache.SchoolId.Value, transactionRequestId);
                return new SmartGridResult<EntryEdiSYVIFENDataModel>(Enumerable.Empty<EntryEdiSYVIFENDataModel>().AsQueryable(), 0);
            }
            catch (Exception ex)
            {
                string Error = Resource.InvalidEdiFormat + " " + ex.Message;
                if (ex.InnerException != null && ex.InnerException.Message.Length > 0)
                    Error = Error + " " + ex.InnerException.Message;
                Error = Error + " " + ex.StackTrace;
                Logger.LogError(ScreenType.FileDetails, Error, SessionCache.SchoolId);
                return new SmartGridResult<EntryEdiSYVIFENDataModel>(Enumerable.Empty<EntryEdiSYVIFENDataModel>().AsQueryable(), -1);
            }
        }

        /// <summary>
        /// Same pattern for forecast-grade file details, keyed by the request id.
        /// </summary>
        internal SmartGridResult<ForecastGradeEdiSYVIFENDataModel> GetForecastGradeEdiFileDetails(int transactionRequestId)
        {
            try
            {
                if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                    return ELRALIN.Business.EdiFileInformations.GetForecastGradeEdiFileDetails(SessionCache.SchoolId.Value, transactionRequestId);
                return new SmartGridResult<ForecastGradeEdiSYVIFENDataModel>(Enumerable.Empty<ForecastGradeEdiSYVIFENDataModel>().AsQueryable(), 0);
            }
            catch (Exception ex)
            {
                string Error = Resource.InvalidEdiFormat + " " + ex.Message;
                if (ex.InnerException != null && ex.InnerException.Message.Length > 0)
                    Error = Error + " " + ex.InnerException.Message;
                Error = Error + " " + ex.StackTrace;
                Logger.LogError(ScreenType.FileDetails, Error, SessionCache.SchoolId);
                return new SmartGridResult<ForecastGradeEdiSYVIFENDataModel>(Enumerable.Empty<ForecastGradeEdiSYVIFENDataModel>().AsQueryable(), -1);
            }
        }
        /// <summary>
        /// Same pattern for coursework-mark file details, keyed by the request id.
        /// </summary>
        internal SmartGridResult<CourseworkMarkEdiSYVIFENDataModel> GetCourseworkMarkEdiFileDetails(int transactionRequestId)
        {
            try
            {
                if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
                    return ELRALIN.Business.EdiFileInformations.GetCourseworkMarkEdiFileDetails(SessionCache.SchoolId.Value, transactionRequestId);
                return new SmartGridResult<CourseworkMarkEdiSYVIFENDataModel>(Enumerable.Empty<CourseworkMarkEdiSYVIFENDataModel>().AsQueryable(), 0);
            }
            catch (Exception ex)
            {
                string Error = Resource.InvalidEdiFormat + " " + ex.Message;
                if (ex.InnerException != null && ex.InnerException.Message.Length > 0)
                    Error = Error + " " + ex.InnerException.Message;
                Error = Error + " " + ex.StackTrace;
                Logger.LogError(ScreenType.FileDetails, Error, SessionCache.SchoolId);
                return new SmartGridResult<CourseworkMarkEdiSYVIFENDataModel>(Enumerable.Empty<CourseworkMarkEdiSYVIFENDataModel>().AsQueryable(), -1);
            }
        }
        /// <summary>
        /// Returns a received file by envelope id, or else an entry file by request id. It returns
        /// null for an invalid state, a missing school, no ids or a missing received file. On an
        /// exception it also adds a "DownloadFileError" entry to ModelState.
        /// </summary>
        internal byte[] DownloadEdiFile(string fileName, int? transactionResponseEnvelopeEdiId, int? transactionRequestId)
        {
            if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
            {
                // && binds tighter than ||, so the download goes ahead when either id has a value.
                if (transactionResponseEnvelopeEdiId != null && transactionResponseEnvelopeEdiId != null ||
                    transactionRequestId != null && transactionRequestId != null)
                {
                    try
                    {
                        // When both ids are set, the received file by envelope id wins and the
                        // request id is ignored.
                        if (transactionResponseEnvelopeEdiId != null && transactionResponseEnvelopeEdiId != null)
                        {
                            ELRALINTransactionResponseEnvelopeEdi result = ELRALIN.Business.EdiFileInformations.DownloadReceivedEdiFile(SessionCache.SchoolId.Value, transactionResponseEnvelopeEdiId.Value);
                            // A null result falls out of the try and ends at the final return
                            // null.
                            if (result != null)
                                return result.Data;
                        }
                        else
                        {
                            byte[] DataAsByteArray;
                            // The business stream is copied into a MemoryStream so its contents
                            // can be returned as one byte array.
                            using (MemoryStream ms = new MemoryStream())
                            {
                                Stream Data = ELRALIN.Business.EdiFileInformations.DownloadEntryEdiFile(SessionCache.SchoolId.Value, transactionRequestId.Value);
                                Data.CopyTo(ms);
                                DataAsByteArray = ms.ToArray();
                            }
                            return DataAsByteArray;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The fileName is used only in the user and log messages, never in the
                        // lookup.
                        ValidationDictionary.AddError("DownloadFileError", string.Format(System.Globalization.CultureInfo.InvariantCulture, ELRALIN.Resources.Resource.FileDownloadErrorMessage, fileName));
                        string Error = ex.Message;
                        if (ex.InnerException != null && ex.InnerException.Message.Length > 0)
                            Error = Error + " " + ex.InnerException.Message;
                        Error = Error + " " + ex.StackTrace;
                        // The log entry formats the session user name, the file name and the
                        // gathered exception text into the FileDownloadaBusinessErrorLog resource.
                        ELRALIN.Logging.Logger.LogError(ScreenType.FileDetails, string.Format(System.Globalization.CultureInfo.InvariantCulture, Resource.FileDownloadaBusinessErrorLog, SessionCache.UserName, fileName, Error), SessionCache.SchoolId);
                    }
                }
            }
            return null;
        }
        internal SmartGridResult<ELRALINFeedbackDetails> GetFeedback(string feedback)
        {
            // No ModelState or session check is made; the string and the "FB_Feedback" name go
            // straight to the business transform.
            return ELRALIN.Business.ELRALINTransactionResponseEnvelopeMessages.TransformXmlInObject(feedback, "FB_Feedback");
        }

        internal ELRALINFeedback GetFeedbackContant(int? transactionResponseEnvelopeMessageId, int? transactionRequestId, int? transactionMessageId)
        {
            ELRALINFeedback result = new ELRALINFeedback();
            if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId.GetValueOrDefault() > 0)
            {
                // Request feedback is used only when both the request id and the message id are
                // set. Otherwise the response-envelope message id must have a value, or .Value
                // throws InvalidOperationException.
                if (transactionRequestId != null && transactionRequestId != null &&
                    transactionMessageId != null && transactionMessageId != null)
                    result = ELRALIN.Business.ELRALINTransactionRequests.GetRequestFeedback(SessionCache.SchoolId.Value, transactionRequestId.Value, transactionMessageId.Value);
                else
                    result = ELRALIN.Business.ELRALINTransactionResponseEnvelopeMessages.GetFeedback(SessionCache.SchoolId.Value, transactionResponseEnvelopeMessageId.Value);
                return result;
            }
            // Null, rather than an empty ELRALINFeedback, marks an invalid state or a missing session
            // school.
            return null;
        }
        #endregion
        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing) { this.ValidationDictionary = null; }
            }
            this.disposed = true;
        }
        #endregion
    }
}
