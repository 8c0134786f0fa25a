using ELRALIN.Component;
using ELRALIN.Model;
using ELRALIN.Model.CentreCertificate;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Resources;
using ELRALIN.Global;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// class define import centre certificate screen
    /// </summary>
    [ScreenLevel(ScreenLevelType.ScreenLevel2)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    public class ImportCentreCertificateController : Component.BaseController
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportCentreCertificateController" /> class
        /// </summary>
        public ImportCentreCertificateController()
        {
            this.FirstLevelNavigation = Resource.SchoolConfig;
        }
        #endregion

        /// <summary>
        /// ejecution start point for import centre certificate screen
        /// </summary>
        /// <returns>screen model</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.A2IMPORTCENTERCERTIFICATE)]
        public ActionResult Index()
        {
            CentreCertificateModel importCentreCertificateModel = new CentreCertificateModel();
            return View(importCentreCertificateModel);
        }

        /// <summary>
        /// save awarding organisation certificate
        /// </summary>
        /// <returns>A Json result</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.A2IMPORTCENTERCERTIFICATE)]
        public JsonResult Save()
        {
            // Saving needs a school in session; without one the request fails with a security
            // exception instead of importing data.
            if (!SessionCache.SchoolId.HasValue)
            {
                throw new System.Security.SecurityException();
            }

            StringBuilder errorList = new StringBuilder();
            bool bReadFilesSuccess = false;

            // The method returns inside the first iteration, so only the first posted file is
            // processed and any others are ignored.
            foreach (string file in Request.Files)
            {
                HttpPostedFileBase hpf = Request.Files[file];
                Regex reg = new Regex("file");
                // Only the first occurrence of "file" is removed from the form field key to get
                // the certificate password passed to the helper.
                string password = reg.Replace(file, string.Empty, 1);
                // Path.GetFileName drops any client-side directory part of the uploaded name.
                String fileName = Path.GetFileName(hpf.FileName);
                byte[] fileContent;

                using (MemoryStream ms = new MemoryStream())
                {
                    // The whole upload is buffered in memory before it is handed to the helper.
                    hpf.InputStream.CopyTo(ms);
                    fileContent = ms.ToArray();
                }
                using (ImportCertificateHelper certificateHelper = new ImportCertificateHelper(this))
                {
                    ModelStateWrapper modelState = null;
                    modelState = certificateHelper.InsertAwardingOrganisationCentreCertificate(fileContent, password, fileName);
                    if (modelState.IsValid)
                    {
                        return Json(new { IsSuccess = modelState.IsValid });
                    }
                    else
                    {
                        return Json(new { IsSuccess = modelState.IsValid, Errors = modelState.GetErrorList() });
                    }
                }
            }
            // This is reached only when no file was posted, and it reports failure with an empty
            // error text.
            return Json(new { ImportSuccess = bReadFilesSuccess, Errors = errorList.ToString()});
        }

        /// <summary>
        /// Selects the Awarding Organisation Name and Id to populate /
        /// the filter dropdown controls
        /// </summary>
        /// <returns>list of AwardingOrganisationCentresSelectModel</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.A2IMPORTCENTERCERTIFICATE)]
        public JsonResult SelectAwardingOrganisationCentreList()
        {
            // The awarding organisation list is only available when a school is in session.
            if (!SessionCache.SchoolId.HasValue)
            {
                throw new System.Security.SecurityException();
            }
            IList<AwardingOrganisationCentresSelectModel> awardingOrganisationCenters;
            
            using (ImportCertificateHelper ImpCertificateHelper = new ImportCertificateHelper(this))
            {
                awardingOrganisationCenters = ImportCertificateHelper.SelectAwardingOrganisationCenterList();
            }

            return Json(new SmartGridResult<AwardingOrganisationCentresSelectModel>(awardingOrganisationCenters.AsQueryable(), awardingOrganisationCenters.Count()));
        }
    }
}
