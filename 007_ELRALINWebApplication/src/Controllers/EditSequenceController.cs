/*
 * Backs a super-user screen that edits the last issued sequence number of an awarding-organisation
 * centre. Index renders empty centre and organisation dropdowns. SelectAwardingOrganisationList
 * returns the organisations for a centre id, and SelectSequenceNumber returns the last issued
 * number for an awarding-organisation centre id. EditSequenceSave passes the edited model to
 * EditSequenceHelper and returns the validity and error list. Every action starts with the school
 * and licence-key session check, and session state is read-only for these requests.
 */
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Model.Ping;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// Same guard as the incoming screen, but the screen type used for rights is ELRALINAccounts.
    /// </summary>
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class EditSequenceController : BaseController
    {
        public EditSequenceController()
            : base()
        {
            FirstLevelNavigation = Resource.Transactions;
        }

        [Screen(ScreenType.ELRALINAccounts)]
        [Right(ELRALINRole.SuperUser)]
        public ActionResult Index()
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            List<SelectListItem> centreList = new List<SelectListItem>();
            EditSequenceModel EditSequenceModel = new EditSequenceModel();
            // After the guard SchoolId cannot be null, so only a zero or negative id skips the
            // centre lookup and leaves the list empty.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                centreList = (List<SelectListItem>)SubmitRequestHelper.SelectCenterList();
            }
            EditSequenceModel.CentreList = centreList;
            EditSequenceModel.SelectedCentreId = "";
            List<SelectListItem> awardingOrganisationList = new List<SelectListItem>();
            // Only the placeholder is added here; the organisation entries for a centre are
            // returned separately by SelectAwardingOrganisationList.
            awardingOrganisationList.Add(new SelectListItem() { Text = Resource.Select, Value = "" });
            EditSequenceModel.AwardingOrganisationList = awardingOrganisationList;
            EditSequenceModel.SelectedAwardingOrganisationId = "";
            return View(EditSequenceModel);
        }

        [HttpPost]
        [Screen(ScreenType.ELRALINAccounts)]
        [Right(ELRALINRole.SuperUser)]
        public JsonResult SelectAwardingOrganisationList(string centreId)
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            // The centre id arrives as a string, like the model's SelectedCentreId, and is passed
            // unchanged to the helper. The list is serialized to JSON exactly as returned.
            IList<PingAwardingOrganizationModel> awardingOrganisationCentreList = SubmitRequestHelper.SelectAwardingOrganisationCenterList(centreId);
            return Json(awardingOrganisationCentreList);
        }

        [HttpPost]
        [Screen(ScreenType.ELRALINAccounts)]
        [Right(ELRALINRole.SuperUser)]
        public JsonResult SelectSequenceNumber(int awardingOrganisationCentreId)
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            // The Int64 is sent as a bare JSON number, not wrapped in an object.
            Int64 lastIssuedSeqenceNumber = EditSequenceHelper.SelectAwardingOrganisationCentreLastSequenceNumber(awardingOrganisationCentreId);

            return Json(lastIssuedSeqenceNumber);
        }

        [HttpPost]
        [Screen(ScreenType.ELRALINAccounts)]
        [Right(ELRALINRole.SuperUser)]
        public JsonResult EditSequenceSave(EditSequenceModelSave editSequenceModelSave)
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            ModelStateWrapper errorlist = null;

            using (EditSequenceHelper editSequenceHelper = new EditSequenceHelper(this))
            {
                errorlist = editSequenceHelper.UpdateAwardingOrganisationCentreSequenceNumber(editSequenceModelSave);
            }

            // ModelState is read only after the helper, built with this controller, has run and
            // been disposed. GetErrorList is called without a null check, so
            // UpdateAwardingOrganisationCentreSequenceNumber must return a wrapper.
            return Json(new { IsValid = ModelState.IsValid, ErrorList = errorlist.GetErrorList() });
        }
    }
}
