using System;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// A null controller leaves ValidationDictionary null, so the list and detail calls need a
    /// non-null controller.
    /// </summary>
    public class ErrorLogHelper : IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        public ErrorLogHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
        }
        #endregion
        #region Methods
        internal SmartGridResult<ELRALIN.Model.ErrorLog> GetErrorLogList(SmartGridProperties gridOption)
        {
            // The school id is passed as a nullable value, not through .Value, so a session
            // without a school does not throw here.
            if (ValidationDictionary.IsValid)
                return ELRALIN.Business.ErrorLog.GetErrorLogList(SessionCache.SchoolId, gridOption);

            return new SmartGridResult<ELRALIN.Model.ErrorLog>(Enumerable.Empty<ELRALIN.Model.ErrorLog>().AsQueryable(), 0);
        }
        internal ELRALIN.Model.ErrorLog GetErrorLogDetails(int errorLogId)
        {
            if (ValidationDictionary.IsValid)
                return ELRALIN.Business.ErrorLog.GetErrorLogDetails(SessionCache.SchoolId, errorLogId);

            // Invalid state gives an entry with an empty description instead of null, so views can
            // show it without a null check.
            return new ELRALIN.Model.ErrorLog() { Description = "" };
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
