/*
 * Lets super users, school administrators and exam officers browse logged errors. Index renders
 * the page, GetErrorLogList returns the entries for the given grid options as JSON, and
 * GetErrorLogDetails renders a single entry. Each data action creates an ErrorLogHelper bound to
 * this controller and disposes it before the result is written.
 */
using System;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using System.Web.Mvc;
using ELRALIN.Model;
using Newtonsoft.Json;
using ELRALIN.Web.Application.Helpers;

namespace ELRALIN.Web.Application.Controllers
{
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Authorize]
    [ScreenLevel(ScreenLevelType.AdminLevel)]
    public class ErrorLogController : BaseController
    {
        public ErrorLogController() : base()
        {
            FirstLevelNavigation = Resource.AuditLog;
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.AuditLogErrorlogs)]
        public ActionResult Index()
        {
            return View();
        }

        [Screen(ScreenType.AuditLogErrorlogs)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public JsonResult GetErrorLogList(SmartGridProperties gridOption)
        {
            using (ErrorLogHelper errorLogHelper = new ErrorLogHelper(this))
            {
               // Json is called without AllowGet, so MVC rejects this result on a GET request. The
               // data is serialized after the helper has been disposed.
               return Json(errorLogHelper.GetErrorLogList(gridOption));
            }
        }

        [Screen(ScreenType.AuditLogErrorlogs)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public ActionResult GetErrorLogDetails(int errorLogId)
        {
            ErrorLog errorlog;
            using (ErrorLogHelper errorLogHelper = new ErrorLogHelper(this))
            {
                errorlog = errorLogHelper.GetErrorLogDetails(errorLogId);
            }
            // An unknown id yields an empty entry with a blank Description instead of a null
            // model, so the details view still renders.
            if (errorlog == null)
            {
                errorlog = new ErrorLog()
                {
                    Description = string.Empty
                };
            }
            return View("ErrorLogDetails", errorlog);
        }
    }
}
