/*
 * Serves a super-user screen for viewing and saving the incoming sequence numbers of an
 * awarding-organisation centre. Index renders the page with a centre dropdown and an
 * awarding-organisation dropdown. GetSequenceNumbers returns the last expected and last pending
 * numbers for one centre link as JSON. SaveSequence hands the edited values to
 * EditIncomingSequenceHelper and reports the validity and any errors. Every action first runs the
 * same session check, so a request with no school, or from a user without the default licence key,
 * throws SecurityException, which ErrorController turns into the insufficient-rights message.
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
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class EditIncomingSequenceNumberController : BaseController
    {
        public EditIncomingSequenceNumberController()
            : base()
        {
            FirstLevelNavigation = Resource.Transactions;
        }

        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.EditIncomingSequenceNumber)]
        public ActionResult Index()
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            List<SelectListItem> centreList = new List<SelectListItem>();
            // The guard above already rules out a null SchoolId, so this test only filters out
            // zero or negative ids. For SchoolId 0 the page still renders, with an empty centre
            // list.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                centreList = (List<SelectListItem>)SubmitRequestHelper.SelectCenterList();
            }
            IncomingSequenceNumber IncomingSequenceNumber = new IncomingSequenceNumber();
            IncomingSequenceNumber.CentreList = centreList;
            IncomingSequenceNumber.SelectedCentreId = "";

            List<SelectListItem> awardingOrganisationList = new List<SelectListItem>();
            // The empty Value matches SelectedAwardingOrganisationId below, so this placeholder is
            // the selected entry when the page first renders.
            awardingOrganisationList.Add(new SelectListItem() { Text = Resource.Select, Value = "" });
            IncomingSequenceNumber.AwardingOrganisationList = awardingOrganisationList;
            IncomingSequenceNumber.SelectedAwardingOrganisationId = "";
            return View(IncomingSequenceNumber);
        }

        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.EditIncomingSequenceNumber)]
        [HttpPost]
        public JsonResult GetSequenceNumbers(int awardingOrganisationCentreId)
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            var sequenceNumbers = EditIncomingSequenceHelper.SelectExpectedAndPendingIncomingSequenceNumbers(awardingOrganisationCentreId);

            // Item1 of the helper's pair is sent as lastExpectedNo and Item2 as lastPendingNo.
            var result = new { lastExpectedNo = sequenceNumbers.Item1, lastPendingNo = sequenceNumbers.Item2 };
            return Json(result);
        }

        [HttpPost]
        [Screen(ScreenType.EditIncomingSequenceNumber)]
        [Right(ELRALINRole.SuperUser)]
        public JsonResult SaveSequence(IncomingSequenceNumberSave incomingSequenceNumber)
        {
            if (SessionCache.SchoolId == null || SessionCache.DefaultLicenseKeyUser == false)
                throw new System.Security.SecurityException();

            if (incomingSequenceNumber == null)
                throw new ArgumentNullException("incomingSequenceNumber");

            ModelStateWrapper errorlist = null;

            using (EditIncomingSequenceHelper editIncomingSequenceHelper = new EditIncomingSequenceHelper(this))
            {
                errorlist = editIncomingSequenceHelper.UpdateIncomingSequenceNumber(incomingSequenceNumber);
            }

            // IsValid is read after the using block, so it reflects the controller's ModelState
            // once the helper, which was given this controller, has run and been disposed.
            // GetErrorList is called without a null check, so the update must return a wrapper.
            return Json(new { IsValid = ModelState.IsValid, ErrorList = errorlist.GetErrorList() });
        }
    }
}
