using System;
using System.Linq;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// Audit log list for the school, user and role in the session.
    /// </summary>
    public class AuditLogHelper : IDisposable
    {
        private bool disposed;

        protected IValidation ValidationDictionary { get; set; }

        /// <summary>
        /// A null controller throws at once. Otherwise validation wraps the controller's
        /// ModelState, so any errors it records show on that controller.
        /// </summary>
        public AuditLogHelper(BaseController controller)
        {
            if (controller != null)
            {
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            }
            else
            {
                throw new ArgumentNullException("controller");
            }
        }

        internal SmartGridResult<AuditLog> GetAuditLogList(SmartGridProperties gridOption)
        {
            if (ValidationDictionary.IsValid)
            {
                return Business.AuditLog.GetAuditLogList(SessionCache.SchoolId, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId, gridOption);
            }

            // If validation errors are already present, no query runs and an empty grid with a
            // total of 0 comes back instead.
            return new SmartGridResult<AuditLog>(Enumerable.Empty<AuditLog>().AsQueryable(), 0);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    ValidationDictionary = null;
                }

                disposed = true;
            }
        }
    }
}
