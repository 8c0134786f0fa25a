namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// Provide facility to logon and logoff the application.
    /// </summary>
    public interface IFormsAuthenticationService
    {
        /// <summary>
        /// Signs the given user name in to the application.
        /// </summary>
        void LogOn(string userName);

        /// <summary>
        /// Signs the current user out.
        /// </summary>
        void LogOff();
    }
}
