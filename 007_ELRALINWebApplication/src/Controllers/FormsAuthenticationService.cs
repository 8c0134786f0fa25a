namespace ELRALIN.Web.Application.Controllers
{
    using System.Web.Security;
    /// <summary>
    /// FormsAuthenticationService
    /// </summary>
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        /// <summary>
        /// LogOn method
        /// </summary>
        /// <param name="userName">userName</param>
        /// <!--return type: returns void -->
        public void LogOn(string userName)
        {
            // false gives a session cookie that does not persist once the browser closes.
            FormsAuthentication.SetAuthCookie(userName, false);
        }

        /// <summary>
        /// LogOff method
        /// </summary>
        /// <!--return type: returns void -->
        public void LogOff()
        {
            // Removes the forms authentication cookie.
            FormsAuthentication.SignOut();
        }
    }
}
