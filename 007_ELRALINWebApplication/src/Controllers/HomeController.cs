using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.CodeDom.Compiler;
using ELRALIN.Resources;
using ELRALIN.Component;
using ELRALIN.Session;
using ELRALIN.Security;
using ELRALIN.Model;
using ELRALIN.Business;
using ELRALIN.Global;
using ELRALIN.Logging;
using Newtonsoft.Json;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// Home controller to be used in the site navigation and display home details
    /// </summary>
    [ScreenLevel(ScreenLevelType.ScreenLevel3)]
    [Authorize]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    public class HomeController : Component.BaseController
    {
        #region Constructor

        /// <summary>
        /// This constructor is used to set the UI header values.
        /// </summary>
        public HomeController()
        {
            this.FirstLevelNavigation = Resource.Home;
        }
        #endregion

        #region Public
       
        /// <summary>
        /// This method is used to get Homepage Data.
        /// </summary>        
        /// <returns>Json Result</returns>
        [Screen(ScreenType.A2CHOME)]
        [ActionSessionState(System.Web.SessionState.SessionStateBehavior.Required)]
        public JsonResult GetHomepageData()
        {
            // The role is read from the session here and sent back both as a menu key and as a
            // display name, so the left navigation always matches the role currently stored in
            // session.
            ELRALINRole roleId = (ELRALINRole)SessionCache.RoleId;
            bool isShowEdiContent = false;
            // EDI content is shown only to a super user with a positive school
            // id in session; a null or zero SchoolId keeps it hidden.
            if (SessionCache.RoleId == (int)ELRALINRole.SuperUser &&
                SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                isShowEdiContent = true;
            }
            var MasterMenuList = PopulateMenuHelper.GetMasterMenuList((int)roleId);
            return Json(new
            {
                FullName = SessionCache.UserDisplayName,
                Organisation = SessionCache.SchoolName,
                Roles = roleId.GetDisplayName(),
                TotalRoles = SessionCache.UserRolesUIList.Count(),
                LeftNavigation = MasterMenuList,
                IsShowEdiContent = isShowEdiContent,
                DefaultLicenseKeyUser = SessionCache.DefaultLicenseKeyUser
            });

        }
        /// <summary>
        /// This method is used to get all user roles.
        /// </summary>
        /// <returns></returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [ActionSessionState(System.Web.SessionState.SessionStateBehavior.Required)]
        [Screen(ScreenType.A2CHOME)]
        public JsonResult GetRoleList()
        {
            // The role list is loaded lazily on first request and then reused from session for the
            // rest of the visit.
            if (SessionCache.UserRolesUIList == null)
            {
                SessionCache.UserRolesUIList = Accounts.RetrieveUserRoles(SessionCache.UserId);
            }
            var currentRole = (ELRALINRole)SessionCache.RoleId;
            return Json(new { TotalRoles = SessionCache.UserRolesUIList.Count(), Roles = SessionCache.UserRolesUIList.Select(r => r.GetDisplayName()), CurrentRole = currentRole.GetDisplayName() });
        }
        
        /// <summary>
        /// This method is used to update session values after all user roles selection.
        /// </summary>
        /// <param name="role">Selected role</param>
        /// <returns>Json Result as True/False</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [ActionSessionState(System.Web.SessionState.SessionStateBehavior.Required)]
        [Screen(ScreenType.A2CHOME)]
        public JsonResult UserRoleSelected(string role)
        {
        	if (string.IsNullOrWhiteSpace(role))
            {
                // nothing passed, or empty string, return false
                return Json(new { SessionUpdated = false });
            }
            // Spaces are stripped because the client sends display names; Enum.Parse throws on any
            // text that is not an ELRALINRole member, so an unknown role ends in an exception rather
            // than a false result.
            ELRALINRole roleName = (ELRALINRole)Enum.Parse(typeof(ELRALINRole), role.Replace(" ", ""));
                                  
            // Only roles already granted to this user may be selected, which stops a user
            // switching into a role they do not hold.
            if ((!SessionCache.UserRolesUIList.Any(r => r.Equals(roleName))))
            {
                // invalid option so update failed
                return Json(new { SessionUpdated = false });
            }
            // The previous role is kept so the audit entry is written under the role that made the
            // change, not the new one.
            var oldRoleName = (ELRALINRole)SessionCache.RoleId;
            SessionCache.RoleId = (int)roleName;
            string roleDescription = string.Format(CultureInfo.CurrentCulture, Resource.RoleChangeLog, role);

            Logger.LogInformation(ScreenType.A2CHOME, roleDescription, schoolId: SessionCache.SchoolId
                                           , userId: SessionCache.UserId, roleId: oldRoleName);
            return Json(new { SessionUpdated = true });
        }

        /// <summary>
        /// This method used to load home page related information.
        /// </summary>
        /// <returns>Information for the page display</returns>
        [Screen(ScreenType.A2CHOME)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public ActionResult Index()
        {
            this.ViewBag.Title = Resource.HomeScreenTitle;
            List<JSONWidget> widgetInfo =  new List<JSONWidget>();

            // The EDI notification widget is added only when a positive school id is in session;
            // otherwise the view receives an empty widget group.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                widgetInfo.Add(new JSONWidget
                {
                    WID = 0,
                    WBID = 0,
                    WO = 1,
                    WN = Resource.EDINotificationTitle,
                    WSS = false,
                    WC = "Widget",
                    WA = "EdiNotification",
                    WI = "fa fa-cogs",
                    WRE = string.Empty,
                    WL = string.Empty,
                    WMID = 0,
                    WCOL = 1,
                    SaveSettingsCallBack = string.Empty
                });
            }

            // The widget list is wrapped as WG and serialised to a JSON string for the view to
            // read.
            ViewBag.widgetInfo = JsonConvert.SerializeObject(new { WG = widgetInfo });
            return View();
        }
        #endregion
    }
}
