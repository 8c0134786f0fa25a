/*
 * Serves the message-viewing screens for the school in SessionCache: a paged list of successful
 * transactions, building of a request envelope and message, and resending of chosen requests. Only
 * the list checks the wrapped ModelState and the session school. The two static methods read
 * SchoolId.Value directly and throw when no school is in session. The resend runs in two steps: it
 * first loads the selected transactions for the school, then passes them with the session user
 * name, id and role to the awarding-body resend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.ClientFramework.Application;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Logging;
using ELRALIN.Resources;

namespace ELRALIN.Web.Application.Helpers
{
    public class ViewMessageHelper : IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        /// <summary>
        /// A null controller does not throw; the wrapper is simply never created.
        /// </summary>
        public ViewMessageHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
        }
        #endregion
        #region Methods
        internal SmartGridResult<ELRALINTransactionLogSuccess> GetTransactionLogSuccessList(SmartGridProperties gridOption)
        {
            // The lifted comparison SchoolId > 0 is false for null, so the .Value below cannot
            // throw.
            if (ValidationDictionary.IsValid && SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
                return ViewMessages.GetTransactionLogSuccessList(SessionCache.SchoolId.Value, gridOption);

            // An invalid state or a missing school gives an empty grid with a total of 0.
            return new SmartGridResult<ELRALINTransactionLogSuccess>(Enumerable.Empty<ELRALINTransactionLogSuccess>().AsQueryable(), 0);
        }
        public static ELRALINTransactionRequestEnvelopeAndMessage GenerateEnvelopeAndMessage(int transactionRequestId, bool isXmlFile)
        {
            // isXmlFile is passed through unchanged; the choice of output format is made in the
            // business layer.
            return ELRALINTransactionRequests.GetTransactionRequestEnvelope(SessionCache.SchoolId.Value, transactionRequestId, isXmlFile);
        }
        public static IList<ResendStatus> GetELRALINTransactionToResendAndSend(IList<int> selectedELRALINTransactionRequestList)
        {
            // Only the selected request ids are used to look up transactions, and the lookup is
            // limited to the session school.
            var elraLinTransactionToResend = ELRALINTransactions.GetELRALINTransactionToResend(selectedELRALINTransactionRequestList, SessionCache.SchoolId.Value);
            // The returned statuses come straight from the resend call; this method adds no checks
            // of its own.
            return AwardingBodyApplication.ResendMessages(elraLinTransactionToResend, SessionCache.SchoolId.Value, SessionCache.UserName, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId);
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
