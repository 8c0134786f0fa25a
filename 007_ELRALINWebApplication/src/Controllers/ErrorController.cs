/*
 * Builds the error response for an exception. It picks a message by exception type, then logs the
 * error against the current screen type. Unless the screen level is NonSchool, the log entry also
 * carries the session's school id. It then sets status 500. Ajax requests get a JSON object with
 * the title and message; other requests get the Error view, or Error2 when the user is not
 * authenticated.
 */
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using System;
using System.Web;
using System.Web.Mvc;

namespace ELRALIN.Web.Application.Controllers
{
    public class ErrorController : BaseController
    {
        public ActionResult Index(Exception error)
        {
            // A null error fails this type test and so gets the unhandled-exception message.
            if (error is System.Security.SecurityException)
            {
                ViewBag.Message = Resource.InsufficientRights;
            }
            else
            {
                ViewBag.Message = Resource.UnhandledExceptionScreen;
            }
            ViewBag.Title = Resource.ErrorScreenTitle;


            string viewName = "Error";
            ScreenType screenType = ScreenAttribute.CurrentScreen;
            if (ScreenLevelAttribute.CurrentScreenLevel == ScreenLevelType.NonSchool)
            {
                Logging.Logger.LogError(screenType, error, null);
            }
            else
            {
                Logging.Logger.LogError(screenType, error, SessionCache.SchoolId);
            }
            // The status is set before the branch below, so both the JSON reply and the view reply
            // carry 500.
            Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;


    #region AjaxError
            if (Request.IsAjaxRequest() || Request.Headers["X-Requested-With"] == "XMLHttpRequest")
            {
                Response.AddHeader("InternalServerError", "true");

                return new JsonResult
                {
                    Data = new { Type = "Error", Title = ViewBag.Title, Message = ViewBag.Message },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet
                };
            }
    #endregion

            if (!HttpContext.Request.IsAuthenticated)
            {
                viewName = "Error2";
            }
            return View(viewName);
        }
    }
}
