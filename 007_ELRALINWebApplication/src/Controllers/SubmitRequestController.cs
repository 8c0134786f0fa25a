/*
 * Builds the page with the centre list and empty selections. The page then posts back three times:
 * to fetch the awarding organisations of the chosen centre, to save a request for the chosen
 * organisation, and to page the school's request grid. The class-level ReadOnly session state
 * covers every action. Each action allows only super users and school administrators.
 */
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Model.Ping;
using ELRALIN.Model.SubmitRequest;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Web.Application.Helpers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// Submit ELRALIN request screen: queues a product-catalogue request for a centre's awarding
    /// organisation (sent later by the background component) and lists the school's requests.
    /// </summary>
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class SubmitRequestController : BaseController
    {
        public SubmitRequestController()
        {
            // BaseController.OnResultExecuting hands this to the layout, which highlights the
            // Transactions menu section.
            FirstLevelNavigation = Resource.Transactions;
        }

        [Screen(ScreenType.Transactions)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        public ActionResult Index()
        {
            ViewBag.Title = Resource.Transactions;
            SubmitRequestModel model = new SubmitRequestModel();
            model.CentreList = SubmitRequestHelper.SelectCenterList().ToList();
            // Empty strings mean nothing is chosen yet.
            model.SelectedCentreId = "";
            // The organisation drop-down holds only the Select placeholder until a centre is
            // picked and SelectAwardingOrganisationList fills it.
            model.AwardingOrganisationList = new List<SelectListItem> { new SelectListItem { Text = Resource.Select, Value = "" } };
            model.SelectedAwardingOrganisationId = "";
            return View(model);
        }

        [HttpPost]
        [Screen(ScreenType.Transactions)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        public JsonResult SelectAwardingOrganisationList(string centreId)
        {
            // The organisations of the given centre go back to the page as a JSON array.
            IList<PingAwardingOrganizationModel> awardingOrganisationList = SubmitRequestHelper.SelectAwardingOrganisationCenterList(centreId);
            return Json(awardingOrganisationList);
        }

        [HttpPost]
        [Screen(ScreenType.Transactions)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        public JsonResult SubmitRequestSave(SubmitRequestModel submitRequestModel)
        {
            // The model's [Required] centre and awarding organisation refuse an incomplete request.
            if (ModelState.IsValid)
            {
                // The organisation id arrives as drop-down text and is parsed as an
                // invariant-culture integer; only that id is passed on, not the centre.
                SubmitRequestHelper.SubmitRequestSave(int.Parse(submitRequestModel.SelectedAwardingOrganisationId, CultureInfo.InvariantCulture));
            }

            // The page receives IsValid and ErrorList. ErrorList holds one entry per ModelState
            // key that has errors, with the element id for the scripts, and is empty when the
            // request was valid and saved.
            return Json(new { IsValid = ModelState.IsValid, ErrorList = new ModelStateWrapper(ModelState).GetErrorList() });
        }

        [HttpPost]
        [Screen(ScreenType.Transactions)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        public JsonResult GetRequestList(SmartGridProperties gridOption)
        {
            // A helper bound to this controller serves this one call and is disposed when it
            // returns.
            using (SubmitRequestHelper submitRequestHelper = new SubmitRequestHelper(this))
            {
                return Json(submitRequestHelper.GetRequestList(gridOption));
            }
        }
    }
}
