/*
 * Backs the screen where sent transactions are listed, inspected and resent. Index sets the title
 * and the exam-officer flag for the view, and GetTransactionLogSuccessList returns grid rows
 * through a disposable ViewMessageHelper. GetMessageDetails and ResendMessage call static
 * ViewMessageHelper methods that take no controller. All actions use the TransactionLog screen
 * type.
 */
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace ELRALIN.Web.Application.Controllers
{
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Authorize]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class ViewMessageController : BaseController
    {
        public ViewMessageController()
            : base()
        {
            FirstLevelNavigation = Resource.Transactions;
        }

        [Screen(ScreenType.TransactionLog)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public ActionResult Index()
        {
            // An exam officer sees the view-only title and IsExamOfficer flag; every other allowed role
            // sees the view-and-resend title.
            if (SessionCache.RoleId == (int)ELRALINRole.ExamOfficer)
            {
                ViewBag.Title = Resource.ViewMessages;
                ViewBag.IsExamOfficer = true;
            }
            else
            {
                ViewBag.Title = Resource.ViewResendMessages;
                ViewBag.IsExamOfficer = false;
            }

            return View();
        }

        [HttpPost]
        [Screen(ScreenType.TransactionLog)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public JsonResult GetTransactionLogSuccessList(SmartGridProperties gridOption)
        {
            using (ViewMessageHelper viewMessageHelper = new ViewMessageHelper(this))
            {
                // The rows come from gridOption alone; no filtering by role happens in this action
                // beyond its attributes.
                return Json(viewMessageHelper.GetTransactionLogSuccessList(gridOption));
            }
        }

        [Screen(ScreenType.TransactionLog)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [HttpPost]
        public JsonResult GetMessageDetails(int transactionRequestId, bool isXmlFile)
        {
            // isXmlFile is passed through unchanged, and whatever the helper returns is serialized
            // directly as the JSON body.
            return Json(ViewMessageHelper.GenerateEnvelopeAndMessage(transactionRequestId, isXmlFile));
        }

        /// <summary>
        /// Exam officers may view messages but are left out of the roles allowed to resend.
        /// </summary>
        [Screen(ScreenType.TransactionLog)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [HttpPost]
        public JsonResult ResendMessage(IList<int> resendRequestIdList)
        {
            // The whole id list goes to one helper call, and its result is returned as JSON; an
            // empty list is passed on as is.
            return Json(ViewMessageHelper.GetELRALINTransactionToResendAndSend(resendRequestIdList));
        }
    }
}
