/*
 * Serves the transaction audit log to super users, school administrators and exam officers. Index
 * renders the page, and GetTransactionLogList returns rows for the grid options as JSON.
 * GetFeedback returns the helper's result for a feedback string, and FeedbackPopup renders one
 * transaction's feedback in a popup view. Each data action opens its own TransactionLogHelper on
 * this controller and disposes it when the action returns.
 */
using ELRALIN.Component;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using System;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Global;
using ELRALIN.Web.Application.Helpers;

namespace ELRALIN.Web.Application.Controllers
{
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Authorize]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class TransactionLogController : BaseController
    {
        public TransactionLogController()
            : base()
        {
            FirstLevelNavigation = Resource.AuditLog;
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.AuditLogTransactions)]
        public ActionResult Index()
        {
            return View();
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.AuditLogTransactions)]
        public JsonResult GetTransactionLogList(SmartGridProperties gridOption)
        {
            // Returning inside the using still disposes the helper, but only after Json has
            // wrapped the data, which MVC serializes later.
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetTransactionLogList(gridOption));
            }
        }


        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.AuditLogTransactions)]
        public JsonResult GetFeedback(string feedback)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetFeedback(feedback));
            }
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.AuditLogTransactions)]
        public ActionResult FeedbackPopup(int? transactionResponseEnvelopeMessageId, int? transactionRequestId,int? transactionMessageId)
        {
            PopupModel popupModel = new PopupModel();
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                // The model holds whatever the helper returns, including null.
                popupModel.FeedbackContent = transactionLogHelper.GetFeedbackContant(transactionResponseEnvelopeMessageId, transactionRequestId,transactionMessageId);
            }
            // The ids are copied into the model after the lookup, so the popup view has them
            // alongside the content whether or not any content was found.
            popupModel.TransactionResponseEnvelopeMessageId = transactionResponseEnvelopeMessageId;
            popupModel.TransactionRequestId = transactionRequestId;
            popupModel.TransactionMessageId = transactionMessageId;

            return View("FeedbackPopup", popupModel);
        }
    }
}
