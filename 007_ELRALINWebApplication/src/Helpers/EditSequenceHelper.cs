/*
 * Reads and updates the last outgoing sequence number of one awarding-organisation centre for the
 * school in SessionCache. The select is static and returns the stored number unchanged, unlike the
 * incoming helper, which adds one. The update runs only while the wrapped ModelState is valid and
 * passes the session user name, id and role. It returns the wrapper so the controller sees any
 * errors. SchoolId.Value throws when no school is in session.
 */
using System;
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
namespace ELRALIN.Web.Application.Helpers
{
    public class EditSequenceHelper: IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;
        #endregion
        #region Constructor
        /// <summary>
        /// A null controller throws, so ValidationDictionary is set for the helper's whole life
        /// before Dispose.
        /// </summary>
        public EditSequenceHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            else
                throw new System.ArgumentNullException("controller");
        }
        #endregion
        #region Methods
        #region Select Methods
        internal static long SelectAwardingOrganisationCentreLastSequenceNumber(int awardingOrganisationCentreId)
        {
            // The stored last number comes back as is; a stored 41 returns 41.
            return AwardingOrganisationCentres.SelectAwardingOrganisationCentreLastSequenceNumber(ELRALIN.Session.SessionCache.SchoolId.Value, awardingOrganisationCentreId);
        }
        #endregion
        #region Insert Methods
        #endregion
        #region Update Methods
        internal ModelStateWrapper UpdateAwardingOrganisationCentreSequenceNumber(EditSequenceModelSave editSequenceModelSave)
        {
            // Existing ModelState errors skip the save; the caller must check the returned
            // wrapper.
            if (ValidationDictionary.IsValid)
                AwardingOrganisationCentres.UpdateAwardingOrganisationCentreSequenceNumber(ELRALIN.Session.SessionCache.SchoolId.Value, editSequenceModelSave, 
                    ELRALIN.Session.SessionCache.UserName, ELRALIN.Session.SessionCache.UserId, (ELRALINRole)ELRALIN.Session.SessionCache.RoleId);
            // The `as` cast returns the wrapper built in the constructor, or null once the helper
            // has been disposed.
            return ValidationDictionary as ModelStateWrapper;
        }
        #endregion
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
