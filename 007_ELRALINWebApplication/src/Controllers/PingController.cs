using ELRALIN.Component;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Model.Ping;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Global;
using ELRALIN.ClientFramework.Application;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// PingController class is used to populate Ping screen
    /// </summary>
    [ScreenLevel(ScreenLevelType.ScreenLevel2)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    public class PingController : BaseController
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PingController" />
        /// set the header value
        /// </summary>
        public PingController()
        {
            this.FirstLevelNavigation = Resource.SchoolConfig;
        }
        #endregion

        #region Public

        /// <summary>
        /// This method is used to display the Ping screen
        /// </summary>
        /// <returns>Data for the Index View</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.A2PING)]
        public ActionResult Index()
        {
            List<SelectListItem> lCentres = new List<SelectListItem>();
            PingModel pingModel = new PingModel();
            // Centres are listed only when a positive school id is in session; otherwise the
            // dropdown is empty.
            if (SessionCache.SchoolId.HasValue && SessionCache.SchoolId > 0)
            {
                lCentres = SubmitRequestHelper.SelectCenterList().ToList();
            }
            pingModel.CentreList = lCentres;
            // No centre is preselected, so the user must pick one before pinging.
            pingModel.SelectedCentreId = "";
            ViewBag.Title = ScreenType.A2PING;
            return View(pingModel);
        }

        /// <summary>
        /// Selects the awarding organisations of a centre
        /// </summary>
        /// <param name="centreId">the selected centre id</param>
        /// <returns>the Result as <see cref="PingAwardingOrganizationModel"/></returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.A2PING)]
        public JsonResult GetAwardingOrganisationsByCentreId(string centreId)
        {
            IList<PingAwardingOrganizationModel> awardingOrganisationDetailPingList = SubmitRequestHelper.SelectAwardingOrganisationCenterList(centreId);

            return Json(new SmartGridResult<PingAwardingOrganizationModel>(awardingOrganisationDetailPingList.AsQueryable(), awardingOrganisationDetailPingList.Count));
        }

        /// <summary>
        /// Pings the awarding organisations of the selected centre
        /// </summary>
        /// <param name="centreId">the selected centre id</param>
        /// <param name="awardingOrganisationDetailIdList">array of id's of awarding organisation id list</param>
        /// <param name="centreName">the selected centre name</param>
        /// <param name="names">comma separated string of awarding organisation names seperated commas</param>
        /// <returns>Json Result</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.A2PING)]
        public JsonResult Ping(string centreId, int[] awardingOrganisationDetailIdList, string centreName, string names)
        {
            // Pinging needs a school in session; without one a security exception is thrown.
            if (!SessionCache.SchoolId.HasValue)
            {
                throw new System.Security.SecurityException();
            }

            List<PingAwardingOrganizationModel> pingList = new List<PingAwardingOrganizationModel>();
            // A missing id list or centre id returns an empty list and writes no audit entry.
            if (awardingOrganisationDetailIdList != null && !string.IsNullOrEmpty(centreId))
            {
                // Only the text before the first comma is used as the centre id; non-numeric text
                // makes Convert.ToInt32 throw a FormatException.
                int iCentreId = Convert.ToInt32(centreId.Split(',')[0], CultureInfo.InvariantCulture);
                // Each awarding organisation is pinged in turn, one call per id, so duplicate ids
                // are pinged more than once.
                foreach (int awardingOrganisationDetailId in awardingOrganisationDetailIdList)
                {
                    pingList.Add(new PingAwardingOrganizationModel()
                    {
                        AwardingOrganisationDetailId = awardingOrganisationDetailId,
                        Feedback = AwardingBodyApplication.Ping(SessionCache.SchoolId.Value, iCentreId, awardingOrganisationDetailId),
                        Timestamp = DateTime.UtcNow.ToUKDateTime().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
                    });
                }
                // One audit entry covers the whole batch and is written after all pings, using the
                // names text sent by the client rather than the ids pinged.
                Logger.LogInformation(ScreenType.A2PING, string.Format(CultureInfo.InvariantCulture, Resource.PingAuditLog, SessionCache.UserName, centreName, names), schoolId: SessionCache.SchoolId
                                   , userId: SessionCache.UserId
                                   , roleId: (ELRALINRole)SessionCache.RoleId);
            }
            return Json(pingList);
        }

        /// <summary>
        /// Polls the Centre.
        /// </summary>
        /// <param name="centreId">the selected centre id</param>
        /// <param name="awardingOrganisationDetailIdList">array of id's of awarding organisation id list</param>
        /// <param name="centreName">the selected centre name</param>
        /// <param name="names">comma separated string of awarding organisation names seperated by comma</param>
        /// <returns>Json Result</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.A2POLL)]
        public JsonResult PollNow(string centreId, int[] awardingOrganisationDetailIdList, string centreName, string names)
        {
            // Polling needs a school in session; without one a security exception is thrown.
            if (!SessionCache.SchoolId.HasValue)
            {
                throw new System.Security.SecurityException();
            }

            List<PingAwardingOrganizationModel> pingList = new List<PingAwardingOrganizationModel>();
            // A missing id list or centre id returns an empty list and writes no audit entry.
            if (awardingOrganisationDetailIdList != null && !string.IsNullOrEmpty(centreId))
            {
                // As with ping, only the part before the first comma is parsed as the centre id.
                int iCentreId = Convert.ToInt32(centreId.Split(',')[0], CultureInfo.InvariantCulture);

                foreach (int awardingOrganisationDetailId in awardingOrganisationDetailIdList)
                {
                    pingList.Add(new PingAwardingOrganizationModel()
                    {
                        AwardingOrganisationDetailId = awardingOrganisationDetailId,
                        Feedback = AwardingBodyApplication.PollNow(SessionCache.SchoolId.Value, iCentreId, awardingOrganisationDetailId),
                        Timestamp = DateTime.UtcNow.ToUKDateTime().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
                    });
                }
                // A single poll audit entry is written after every awarding organisation has been
                // polled.
                Logger.LogInformation(ScreenType.A2POLL, string.Format(CultureInfo.InvariantCulture, Resource.PollAuditLog, SessionCache.UserName, centreName, names), schoolId: SessionCache.SchoolId
                                   , userId: SessionCache.UserId
                                   , roleId: (ELRALINRole)SessionCache.RoleId);
            }
            return Json(pingList);
        }
        #endregion
    }
}
