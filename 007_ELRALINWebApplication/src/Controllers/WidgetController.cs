/*
 * Serves the home page widgets and their JSON feeds. EdiNotification and EdiFileDetails return
 * partial views with no data. GetEdiNotifications and the four Get*EdiFileDetails actions fill
 * them, and DownloadEdiFile returns the file. Each data action creates a TransactionLogHelper
 * bound to this controller, makes one call and disposes it. Every action allows super users,
 * school administrators and exam officers. The class requires a signed-in user on a school-level
 * screen, with read-only session.
 */
using System.Web.Mvc;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Web.Application.Helpers;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// The home page widgets (HomeController.Index names them as WC/WA): the EDI notifications of the
    /// selected school, the details of an EDI file sent or received, and the download of the file.
    /// </summary>
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Authorize]
    [ScreenLevel(ScreenLevelType.SchoolLevel)]
    public class WidgetController : BaseController
    {
        public WidgetController()
            : base()
        {
            // Makes the layout highlight the home screen section for these widgets.
            FirstLevelNavigation = Resource.HomeScreenTitle;
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.Widget)]
        public ActionResult EdiNotification()
        {
            // Only the widget markup is returned; its grid rows come from GetEdiNotifications.
            return PartialView("EdiNotification");
        }

        /// <summary>
        /// Json is called here without JsonRequestBehavior.AllowGet, so MVC rejects a GET to this
        /// action. The grid must post its paging and filter options, and the same holds for every
        /// JSON action below.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.Widget)]
        public JsonResult GetEdiNotifications(SmartGridProperties gridOption)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetEdiNotifications(gridOption));
            }
        }

        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public ActionResult EdiFileDetails(EdiPopupModel ediPopupModel)
        {
            // The popup model is bound from the request and passed to the view as is. The view's
            // scripts load the details through the Get*EdiFileDetails actions.
            return PartialView("EdiFileDetails", ediPopupModel);
        }

        /// <summary>
        /// Received files are looked up by their response envelope EDI id. The entry, forecast
        /// grade and coursework mark files below are looked up by the request id.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public JsonResult GetReceivedEdiFileDetails(int transactionResponseEnvelopeEdiId)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetReceivedEdiFileDetails(transactionResponseEnvelopeEdiId));
            }
        }

        /// <summary>
        /// Details of a sent entry file, looked up by its request id.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public JsonResult GetEntryEdiFileDetails(int transactionRequestId)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetEntryEdiFileDetails(transactionRequestId));
            }
        }

        /// <summary>
        /// Details of a sent forecast grade file, looked up by its request id.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public JsonResult GetForecastGradeEdiFileDetails(int transactionRequestId)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetForecastGradeEdiFileDetails(transactionRequestId));
            }
        }

        /// <summary>
        /// Details of a sent coursework mark file, looked up by its request id.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public JsonResult GetCourseworkMarkEdiFileDetails(int transactionRequestId)
        {
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                return Json(transactionLogHelper.GetCourseworkMarkEdiFileDetails(transactionRequestId));
            }
        }

        /// <summary>
        /// The received file (by envelope EDI id) or the sent one (by request id); when it can't be
        /// had, the text of the helper's error (or none) instead.
        /// </summary>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.FileDetails)]
        public ActionResult DownloadEdiFile(string fileName, int? transactionResponseEnvelopeEdiId, int? transactionRequestId)
        {
            byte[] data;
            // The helper decides from the two optional ids whether the received or the sent file
            // is read.
            using (TransactionLogHelper transactionLogHelper = new TransactionLogHelper(this))
            {
                // The whole file is held as bytes before the helper is disposed, so the result
                // doesn't depend on the helper.
                data = transactionLogHelper.DownloadEdiFile(fileName, transactionResponseEnvelopeEdiId, transactionRequestId);
            }

            // A null result means the helper could not supply the file. The browser then gets a
            // plain-text message built from FileDownloadErrorMessage, with the file name filling
            // {0}. It is sent with a normal success status, not an error code.
            if (data == null)
            {
                return Content(string.Format(System.Globalization.CultureInfo.InvariantCulture, Resource.FileDownloadErrorMessage, fileName));
            }

            // Passing a download name sends the bytes as an attachment, so the browser saves them
            // under fileName rather than showing them.
            return File(data, "application/octet-stream", fileName);
        }
    }
}
