using System.Web.Mvc;
using System.Web.Security;
using ELRALIN.Session;

namespace ELRALIN.Component
{
    /// <summary>
    /// Base of every controller of the web application.
    /// </summary>
    public class BaseController : Controller
    {
        /// <summary>
        /// Title of the left menu section the screen belongs to (a PopulateMenuHelper menu title);
        /// the layout highlights it.
        /// </summary>
        public string FirstLevelNavigation { get; set; }

        /// <summary>
        /// Runs before the action's filters: sends a signed-in user whose session has gone back to
        /// the log-on page.
        /// </summary>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            string controllerName = filterContext.ActionDescriptor.ControllerDescriptor.ControllerName;
            if (Request.IsAuthenticated && SessionCache.UserName == null && controllerName != "Account" && controllerName != "Error")
            {
                FormsAuthentication.SignOut();
                if (Request.IsAjaxRequest())
                {
                    Response.SuppressFormsAuthenticationRedirect = true;
                    filterContext.Result = new HttpStatusCodeResult(401);
                }
                else
                {
                    filterContext.Result = Redirect(FormsAuthentication.LoginUrl);
                }

                return;
            }

            base.OnActionExecuting(filterContext);
        }

        /// <summary>
        /// Hands the menu section to the layout once the action has run (some actions set it).
        /// </summary>
        protected override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            ViewBag.FirstLevelNavigation = FirstLevelNavigation;
            base.OnResultExecuting(filterContext);
        }
    }
}
