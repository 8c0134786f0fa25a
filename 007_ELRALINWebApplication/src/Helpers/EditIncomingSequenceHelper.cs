/*
 * Reads and updates incoming sequence numbers for one awarding-organisation centre of the school
 * held in SessionCache. The static select turns the stored last number into the next expected one
 * and replaces a missing pending value with an empty string. The instance update wraps the
 * controller's ModelState and writes only while that state has no errors, then returns the same
 * wrapper so the caller can read any errors. Every call reads SchoolId.Value, so a school must be
 * in session or InvalidOperationException is thrown.
 */
using System;
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;
using System.Linq;
using ELRALIN.ClientFramework.Application;
using ELRALIN.Logging;
using ELRALIN.Security;

namespace ELRALIN.Web.Application.Helpers
{
    public class EditIncomingSequenceHelper : IDisposable
    {
        #region Properties
        /// <summary>
        /// Wraps the controller's ModelState; IsValid gates the update, and Dispose sets it to
        /// null.
        /// </summary>
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Throwing on a null controller means the wrapper is always set until Dispose.
        /// </summary>
        public EditIncomingSequenceHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            else
                throw new System.ArgumentNullException("controller");
        }
        #endregion
        #region Methods
        #region Select Methods
        internal static Tuple<long, string> SelectExpectedAndPendingIncomingSequenceNumbers(int awardingOrganisationCentreId)
        {
            // Item1 is the last stored number and Item2 the pending one, which may be null or
            // empty.
            Tuple<long, string> result = AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(ELRALIN.Session.SessionCache.SchoolId.Value, awardingOrganisationCentreId);
            if (result != null)
            {
                string pendingIncomingSequenceNumber = string.Empty;
                // A null or empty pending value becomes string.Empty, so callers never get a null
                // Item2.
                if (!string.IsNullOrEmpty(result.Item2))
                    pendingIncomingSequenceNumber = result.Item2;
                // The caller gets the next number to expect, not the stored one: a stored 41 gives
                // 42.
                long expectedSequenceNumber = result.Item1 + 1;
                return new Tuple<long, string>(expectedSequenceNumber, pendingIncomingSequenceNumber);
            }
            // Null, not a default pair, means the business layer found nothing for this centre.
            return null;
        }
        #endregion
        #region Insert Methods
        #endregion
        #region Update Methods
        internal ModelStateWrapper UpdateIncomingSequenceNumber(IncomingSequenceNumberSave incomingSequenceNumber)
        {
            // When ModelState already holds errors, nothing is saved, but the wrapper is still
            // returned.
            if (ValidationDictionary.IsValid)
                AwardingOrganisationCentres.UpdateIncomingSequenceNumber(ELRALIN.Session.SessionCache.SchoolId.Value, incomingSequenceNumber, ELRALIN.Session.SessionCache.UserName, ELRALIN.Session.SessionCache.UserId, (ELRALINRole)ELRALIN.Session.SessionCache.RoleId);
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
                // Only the wrapper reference is dropped; disposed is set either way, so repeat
                // calls do nothing further.
                if (disposing) { this.ValidationDictionary = null; }
            }
            this.disposed = true;
        }
        #endregion
    }
}
