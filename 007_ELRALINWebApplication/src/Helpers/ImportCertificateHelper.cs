/*
 * Imports a certificate file for an awarding-organisation centre and lists the school's centres
 * with certificate status texts. The insert hands the wrapped ModelState straight to the business
 * layer, which can record errors in it, and returns that wrapper to the controller. The list call
 * is static and builds its query model from the session school id and localised resource texts.
 * Both methods read SessionCache.SchoolId.Value, which throws when no school is in session.
 */
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ELRALIN.Web.Application.Helpers
{
    public class ImportCertificateHelper : IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        /// <summary>
        /// A null controller throws ArgumentNullException, so the wrapper always exists before
        /// Dispose.
        /// </summary>
        public ImportCertificateHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            else
                throw new System.ArgumentNullException("controller");
        }
        #endregion

        #region Start Methods
        #region Select Methods
        #endregion
        #region Insert Methods

        internal ELRALIN.Component.ModelStateWrapper InsertAwardingOrganisationCentreCertificate(byte[] certificateBytes, string password, string fileName)
        {
            // Unlike the other helpers, no IsValid check is made first; the wrapper is passed in
            // so the business call can add its own errors. The file name, raw bytes and password
            // are passed through unchanged.
            Business.AwardingOrganisationCentres.InsertAwardingOrganisationCentreCertificate(ValidationDictionary, ELRALIN.Session.SessionCache.SchoolId.Value, fileName, certificateBytes, password ,ELRALIN.Session.SessionCache.UserId, (ELRALINRole)ELRALIN.Session.SessionCache.RoleId);
            // Callers read IsValid on this wrapper to learn whether the import succeeded.
            return ValidationDictionary as ELRALIN.Component.ModelStateWrapper;
        }
        #endregion
        #region Update Methods

        #endregion
        #region Other Methods

        internal static IList<AwardingOrganisationCentresSelectModel> SelectAwardingOrganisationCenterList()
        {
                                // Carries the session school id and the resource texts for active,
                                // expired and soon-to-expire states into the business query.
                                var awardingOrganisationCentresModel = new AwardingOrganisationCentresModel
            {
                ELRALINSchoolId = ELRALIN.Session.SessionCache.SchoolId.Value,
                ActiveStatus = Resource.ImportCentreCertificateActive,
                ExpireStatus = Resource.ImportCentreCertificateExpire,
                ExpireMessage = Resource.ImportCentreCertificateExpireMessage,
                ToExpireMessage = Resource.ImportCentreCertificateToExpireMessage
            };

            return AwardingOrganisationCentres.SelectAwardingOrganisationCentreList(awardingOrganisationCentresModel);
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

        /// <summary>
        /// Only drops the wrapper reference; disposed is set even when disposing is false.
        /// </summary>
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
