/*
 * Handles the sign-in lifecycle: the logon page, checking posted credentials, the password change
 * after a first logon, password reset and change, and logoff. Credential checks, password policy,
 * SMTP lookups and password updates go to an AccountHelper created and disposed inside each action
 * that needs one. Issuing and clearing the forms-authentication cookie goes through the
 * IFormsAuthenticationService passed to the constructor. A valid logon either issues the cookie
 * and sends the user home or, when the helper reports IsFirstTimeLogOn, sends them to
 * ChangePassword without a cookie, and that page relies on SessionCache.UserName instead. LogOff
 * ends the session and returns to LogOn with a parameter that selects the logout message.
 */
namespace ELRALIN.Web.Application.Controllers
{
    using System;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.SessionState;
    using ELRALIN.Component;
    using ELRALIN.Component.Constants;
    using ELRALIN.Configuration;
    using ELRALIN.Global;
    using ELRALIN.Model;
    using ELRALIN.Resources;
    using ELRALIN.Security;
    using ELRALIN.Session;
    using ELRALIN.Web.Application.Helpers;

    /// <summary>
    /// All login/logoff, change passwords, session methods are handled with this controller
    /// </summary>
    [SessionState(SessionStateBehavior.ReadOnly)]
    [ScreenLevel(ScreenLevelType.ELRALINWeb)]
    public class AccountController : BaseController
    {
        /// <summary>
        /// instance declaration of IFormsAuthenticationService
        /// </summary>
        IFormsAuthenticationService formsAuthenticationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountController" /> class
        /// This constrcutor call default constructor with default arguments
        /// </summary>
        public AccountController()
            : this(new FormsAuthenticationService())
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountController" /> class
        /// This constrcutor call directly instance only
        /// </summary>
        /// <param name="formsAuthenticationService">formsAuthenticationService</param>
        public AccountController(IFormsAuthenticationService formsAuthenticationService)
        {
            // The parameterless constructor chains here with a FormsAuthenticationService, which
            // wraps FormsAuthentication. Passing another implementation replaces cookie issuing
            // and sign-out without touching the actions.
            this.formsAuthenticationService = formsAuthenticationService;
        }

        /// <summary>
        /// To show Logon screen
        /// </summary>
        /// <param name="parameter">critera used to retreive specified data</param>
        /// <returns>Account/Logon screen</returns>
        [Screen(ScreenType.ELRALINWebLogin)]
        [HttpGet]
        public ActionResult LogOn(string parameter)
        {
            // Users who are already authenticated never see the form and are redirected to
            // Home/Index in the else branch.
            if (!Request.IsAuthenticated)
            {
                // The parameter comes from the optional third route segment or the query string,
                // e.g. LogOff redirects with parameter=Logout. It is matched case-insensitively
                // against three known values, and any other value shows the form with no message.
                if (!string.IsNullOrWhiteSpace(parameter))
                {
                    if (string.Equals(parameter, "ResetPasswordMailSent", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ViewBag.Message = Resource.ResetPasswordMailSent;
                    }
                    else if (string.Equals(parameter, "PasswordChangedSuccessfully", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ViewBag.Message = Resource.PasswordChangedSuccessfully;
                    }
                    else if (string.Equals(parameter, "Logout", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ViewBag.Message = Resource.LogoutSuccessfully;
                    }
                }

                bool isSMTPConfigured = true;

                /// Only ELRALIN applicaion required SMTP mail setting, to avoid extra DB call always making default true.
                if (CommonSetting.Default.MISApplicationName.Equals(MISApplicationNameContext.Facility.ToString()))
                {
                    using (AccountHelper account = new AccountHelper(this))
                    {
                        isSMTPConfigured = account.CheckIsSMTPConfigured();
                    }
                }

                // IsDisplay carries the SMTP check result to the LogOn view.
                ViewBag.IsDisplay = isSMTPConfigured;
                ViewBag.Title = "Login";

                return View("LogOn");
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        /// <summary>
        /// This Method used to login and authenticate user as well as check for first time logon
        /// </summary>
        /// <param name="user">User details</param>
        /// <returns>return user details</returns>
        [Screen(ScreenType.ELRALINWebLogin)]
        [ActionSessionState(SessionStateBehavior.Required)]
        [ValidateInput(false)]
        [HttpPost]        
        public JsonResult LogOn(User user)
        {
            // A null model throws ArgumentNullException instead of producing a JSON error list.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            ModelStateWrapper wrapper = null;

            using (AccountHelper account = new AccountHelper(this))
            {
                // The returned wrapper's IsValid decides between the two JSON shapes below: {
                // isValid, redirectTo } or { isValid, errorList }.
                wrapper = account.InitiateSignInProcess(user.UserName, user.Password);
                if (wrapper.IsValid)
                {
                    string redirectTo = string.Empty;

                    // First-time logons go to ChangePassword without SetAuthCookie, so the request
                    // stays unauthenticated. ChangePassword then checks SessionCache.UserName, and
                    // its POST clears that session identity afterwards, which forces a fresh
                    // logon.
                    if (account.IsFirstTimeLogOn)
                    {
                        redirectTo = "/Account/ChangePassword";
                    }
                    else
                    {
                        redirectTo = "/Home/Index";
                        // The cookie is issued for the name held in SessionCache, not the posted
                        // user.UserName, so it follows whatever the sign-in step stored there.
                        formsAuthenticationService.LogOn(SessionCache.UserName);
                    }

                    return Json(new { isValid = wrapper.IsValid, redirectTo });
                }
                else
                {
                    return Json(new { isValid = wrapper.IsValid, errorList = wrapper.GetErrorList() });
                }
            }
        }

        /// <summary>
        /// Method used to logoff
        /// </summary>
        /// <returns>Redirect to logon view</returns>
        public ActionResult LogOff()
        {
            // Teardown runs in this order: sign out the forms-authentication ticket, abandon the
            // server session, then resend every request cookie already expired.
            formsAuthenticationService.LogOff();
            if (Session != null)
            {
                Session.Abandon();
            }

            if (Request != null)
            {
                // Walks the request cookies from last to first and writes each back to the
                // response with an expiry a year before today, which tells the browser to delete
                // it. With three cookies, for example, indices 2, 1 and 0 are expired in turn.
                for (int count = Request.Cookies.Count - 1; count >= 0; count--)
                {
                    HttpCookie cookie = HttpContext.Request.Cookies[count];
                    cookie.Expires = DateTime.Today.AddYears(-1);
                    Response.Cookies.Set(cookie);
                }
            }

            // parameter=Logout is one of the three values the LogOn GET maps to a message, here
            // the logout-success text.
            return this.Redirect("/Account/LogOn?parameter=Logout");
        }

        /// <summary>
        /// To show forgot password screen
        /// </summary>
        /// <param name="parameter">critera used to retreive specified data</param>
        /// <returns>ForgotPassword screen</returns>
        [Screen(ScreenType.ELRALINWebForgotPassword)]
        [HttpGet]
        public ActionResult ForgotPassword(string parameter)
        {
            ForgotPassword forgotPasswordModel = new ForgotPassword();
            forgotPasswordModel.UserName = parameter;
            ViewBag.Title = "Forgot Password";

            // In the Facility application the form renders only when SMTP is configured. Every
            // other application gets the form without an SMTP lookup.
            if (CommonSetting.Default.MISApplicationName.Equals(MISApplicationNameContext.Facility.ToString()))
            {
                using (AccountHelper accountHelper = new AccountHelper(this))
                {
                    if (accountHelper.CheckIsSMTPConfigured())
                    {
                        return View(forgotPasswordModel);
                    }
                }
            }
            else
            {
                return View(forgotPasswordModel);
            }

            // Reached only in the Facility application when SMTP is not configured, and MVC treats
            // a null action result as an empty response.
            return null;
        }

        /// <summary>
        /// Method to reset user password by admin role user 
        /// </summary>
        /// <param name="userName">UserName</param>
        /// <returns>success or failure based on reset status</returns>
        [HttpPost]
        [Screen(ScreenType.ELRALINWebForgotPassword)]
        public JsonResult ResetUserPassword(string userName)
        {
            // A null or empty userName skips the reset and falls through to the same { isValid =
            // true } response as a successful reset.
            if (!string.IsNullOrEmpty(userName))
            {
                using (AccountHelper accountHelper = new AccountHelper(this))
                {
                    ModelStateWrapper wrapper = null;

                    if (CommonSetting.Default.MISApplicationName.Equals(MISApplicationNameContext.Facility.ToString()))
                    {
                        // As in ForgotPassword, a Facility application without SMTP gets a null
                        // result, which becomes an empty response rather than JSON.
                        if (!accountHelper.CheckIsSMTPConfigured())
                        {
                            return null;
                        }
                    }

                    // Only a failed reset returns its error list, and a successful one leaves the
                    // using block and reaches the shared success response.
                    wrapper = accountHelper.ResetPassword(userName);

                    if (!wrapper.IsValid)
                    {
                        return Json(new { isValid = wrapper.IsValid, errorList = wrapper.GetErrorList() });
                    }                    
                }
            }

            return Json(new { isValid = true });
        }

        /// <summary>
        /// To show Change password screen
        /// </summary>
        /// <returns>view render to Account Change Password</returns>
        [HttpGet]
        [Screen(ScreenType.ELRALINWebChangePassword)]
        public ActionResult ChangePassword()
        {
            ViewBag.Title = "Change screen";
            // The check is on SessionCache.UserName rather than Request.IsAuthenticated, which
            // fits the first-time logon path: it sets no auth cookie before redirecting here.
            if (!string.IsNullOrWhiteSpace(SessionCache.UserName))
            {
                return View("ChangePassword", AccountHelper.GetChangePasswordModel());
            }
            else
            {
                return RedirectToAction("LogOn", "Account");
            }
        }

        /// <summary>
        /// Method to change account password
        /// </summary>
        /// <returns>Success Or Failed</returns>
        [Screen(ScreenType.ELRALINWebChangePassword)]
        [ValidateInput(false)]
        [HttpPost]
        public JsonResult ChangePassword(ChangePassword changePasswordModel)
        {
            if (changePasswordModel == null)
            {
                throw new ArgumentNullException("changePasswordModel");
            }

            ModelStateWrapper wrapper = null;
            using (AccountHelper accountHelper = new AccountHelper(this))
            {
                // Three checks run in order, and each failure returns its errors at once: policy
                // on the new password, then the current password for the session user, then the
                // update. A weak new password is therefore reported without the current one being
                // checked.
                wrapper = accountHelper.CheckPasswordPolicy(changePasswordModel.NewPassword);

                if (!wrapper.IsValid)
                {
                    return Json(new { isValid = wrapper.IsValid, errorList = wrapper.GetErrorList() });
                }

                wrapper = accountHelper.ValidatePasswordForUser(SessionCache.UserName, changePasswordModel.CurrentPassword);

                if (!wrapper.IsValid)
                {
                    return Json(new { isValid = wrapper.IsValid, errorList = wrapper.GetErrorList() });
                }

                wrapper = accountHelper.UpdatePassword(SessionCache.UserName, SessionCache.UserId, changePasswordModel);

                if (!wrapper.IsValid)
                {
                    return Json(new { isValid = wrapper.IsValid, errorList = wrapper.GetErrorList() });
                }

                /// here remove session related information, so that user forced to relogon.
                if (!Request.IsAuthenticated)
                {
                    SessionCache.UserName = null;
                    SessionCache.UserId = Guid.Empty;
                }

                return Json(new { isValid = wrapper.IsValid });
            }
        }
    }
}
