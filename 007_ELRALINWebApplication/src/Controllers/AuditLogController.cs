namespace ELRALIN.Web.Application.Controllers
{
    using System;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.SessionState;
    using ELRALIN.Component;
    using ELRALIN.Global;
    using ELRALIN.Model;
    using ELRALIN.Resources;
    using ELRALIN.Security;
    using ELRALIN.Web.Application.Helpers;

    /// <summary>
    /// To handle audit log page related action methods.
    /// </summary>
    [Authorize]
    [ScreenLevel(ScreenLevelType.ELRALINWeb)]
    [SessionState(SessionStateBehavior.ReadOnly)]
    public class AuditLogController : BaseController
    {
        /// <summary>
        /// Initializes a new instance of the AuditLogController class.
        /// </summary>
        public AuditLogController()
        {
            // Set to display master page navigation.
            FirstLevelNavigation = Resource.AuditLog;
        }

        /// <summary>
        /// To show audit log page.
        /// </summary>
        /// <returns>Audit log page.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.ELRALINAuditLog)]
        public ActionResult Index()
        {
            // Access needs both the forms login required by Authorize and one of the three roles.
            return View();
        }

        /// <summary>
        /// To get audit log list.
        /// </summary>
        /// <param name="gridOption">Grid option.</param>
        /// <returns>Json audit log list.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.ELRALINAuditLog)]
        public JsonResult GetAuditLogList(SmartGridProperties gridOption)
        {
            // The list is built while the helper is alive. The JsonResult is serialized later,
            // after the helper is disposed. Because the default JsonRequestBehavior is used, GET
            // requests are refused.
            using (AuditLogHelper auditLogHelper = new AuditLogHelper(this))
            {
                return Json(auditLogHelper.GetAuditLogList(gridOption));
            }
        }
    }
}
