using System;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Configuration;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using SchoolUserBusiness = ELRALIN.Business.SchoolUser;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// Log on, forgot password and change password over the business accounts.
    /// </summary>
    public class AccountHelper : IDisposable
    {
        private bool disposed;

        protected IValidation ValidationDictionary { get; set; }

        /// <summary>
        /// True when the user who signed in must change the password first.
        /// </summary>
        public bool IsFirstTimeLogOn { get; private set; }

        public AccountHelper(BaseController controller)
        {
            if (controller != null)
            {
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            }
            else
            {
                throw new ArgumentNullException("controller");
            }
        }

        /// <summary>
        /// The empty change password form.
        /// </summary>
        public static ChangePassword GetChangePasswordModel()
        {
            return new ChangePassword();
        }

        /// <summary>
        /// Whether mail can be sent for this MIS application.
        /// </summary>
        public bool CheckIsSMTPConfigured()
        {
            return Accounts.CheckIsSmtpConfigured(CommonSetting.Default.MISApplicationName);
        }

        /// <summary>
        /// Checks the user's password (a licence-key user's through the licence key) and fills the
        /// session of the user who signed in.
        /// </summary>
        public ModelStateWrapper InitiateSignInProcess(string userName, string password)
        {
            if (ValidationDictionary.IsValid)
            {
                UserDetail userDetails = Accounts.GetUserDetailsByUserName(ValidationDictionary, userName);
                if (userDetails != null)
                {
                    if (userDetails.IsLicenseKeyUser)
                    {
                        Accounts.ValidateLogOnLicenseKey(ValidationDictionary, userDetails, userName, password);
                    }
                    else
                    {
                        Accounts.ValidateLogOn(ValidationDictionary, userDetails, userName, password);
                    }

                    if (ValidationDictionary.IsValid)
                    {
                        IsFirstTimeLogOn = userDetails.IsFirstTimeLogOn;
                        var roles = Accounts.RetrieveUserRoles(userDetails.UserGuid).ToList();

                        SessionCache.UserId = userDetails.UserGuid;
                        SessionCache.UserName = userDetails.UserName;
                        SessionCache.UserDisplayName = userDetails.DisplayName;
                        SessionCache.SchoolId = userDetails.SchoolId;
                        SessionCache.SchoolName = userDetails.SchoolName;
                        SessionCache.DefaultLicenseKeyUser = userDetails.IsLicenseKeyUser;
                        SessionCache.UserRolesUIList = roles;
                        SessionCache.RoleId = roles.Count > 0 ? (int)roles[0] : -1;
                    }
                }
            }

            return ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Mails the user a new password.
        /// </summary>
        public ModelStateWrapper ResetPassword(string userName)
        {
            if (ValidationDictionary.IsValid)
            {
                Accounts.ResetPassword(ValidationDictionary, userName);
            }

            return ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Checks the new password against the password policy.
        /// </summary>
        public ModelStateWrapper CheckPasswordPolicy(string newPassword)
        {
            if (ValidationDictionary.IsValid)
            {
                SchoolUserBusiness.CheckPasswordPolicy(ValidationDictionary, newPassword);
            }

            return ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Checks the user's current password.
        /// </summary>
        public ModelStateWrapper ValidatePasswordForUser(string userName, string currentPassword)
        {
            Accounts.ValidateUser(ValidationDictionary, userName, currentPassword);
            return ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Changes the user's password.
        /// </summary>
        public ModelStateWrapper UpdatePassword(string userName, Guid userId, ChangePassword changePassword)
        {
            Accounts.UpdatePassword(ValidationDictionary, userName, userId, changePassword);
            return ValidationDictionary as ModelStateWrapper;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    ValidationDictionary = null;
                }

                disposed = true;
            }
        }
    }
}
