using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Component;
using ELRALIN.Configuration;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using SchoolUserBusiness = ELRALIN.Business.SchoolUser;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// Provide helper methods related to School
    /// </summary>
    public class SchoolUserHelper : IDisposable
    {
        // To detect redundant calls
        private bool disposed;

        /// <summary>
        /// Gets or sets the validation dictionary.
        /// </summary>
        /// <value>
        /// The validation dictionary.
        /// </value>
        protected IValidation ValidationDictionary { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchoolUserHelper" /> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <exception cref="System.ArgumentNullException">controller</exception>
        public SchoolUserHelper(BaseController controller)
        {
            // check the controller is not null
            if (controller != null)
            {
                // Errors reported by the business layer are written into the controller's
                // ModelState, so the page shows them without copying.
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            }
            else
            {
                // A helper without a controller would have nowhere to report validation errors.
                throw new ArgumentNullException("controller");
            }
        }

        /// <summary>
        /// Gets the school user list.
        /// </summary>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Smart grid result of SchoolUser</returns>
        public SmartGridResult<SchoolUser> GetSchoolUserList(SmartGridProperties gridOption)
        {
            if (this.ValidationDictionary.IsValid)
            {
                // The list is scoped to the school and role from the session, not to anything the
                // grid request supplies.
                return SchoolUserBusiness.GetSchoolUserList(SchoolId, SelectedRoleId, gridOption);
            }

            // With an invalid model state the grid receives an empty page with a total count of
            // zero, not null.
            return new SmartGridResult<SchoolUser>(Enumerable.Empty<SchoolUser>().AsQueryable(), 0);
        }

        /// <summary>
        /// Gets the school id.
        /// </summary>
        /// <value>
        /// The school id.
        /// </value>
        public static int SchoolId
        {
            get
            {
                // A session with no school maps to zero, which the business layer receives as the
                // school id.
                return SessionCache.SchoolId ?? 0;
            }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public static string UserName
        {
            get
            {
                return SessionCache.UserName;
            }
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        public static Guid UserId
        {
            get
            {
                return SessionCache.UserId;
            }
        }

        /// <summary>
        /// Gets the role id.
        /// </summary>
        /// <value>
        /// The role id.
        /// </value>
        public static ELRALINRole RoleId
        {
            get
            {
                // The session holds the role as an int, and this cast assumes it matches a
                // ELRALINRole value.
                return (ELRALINRole)SessionCache.RoleId;
            }
        }
        /// <summary>
        /// Same session value as RoleId, left as an int for calls that take the raw role number.
        /// </summary>
        public static int SelectedRoleId
        {
            get
            {
                return SessionCache.RoleId;
            }
        }
        /// <summary>
        /// Deletes the users.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <returns></returns>
        internal ModelStateWrapper DeleteUsers(string userIds)
        {
            // A null or empty id string skips the call and returns the current model state
            // unchanged.
            if (userIds != null && userIds.Length > 0)
            {
                // The id list goes through as one string, unparsed; the business layer handles
                // splitting it and reports problems through the validation dictionary.
                SchoolUserBusiness.DeleteUsers(this.ValidationDictionary, userIds, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId);
            }

            // The cast gives null if ValidationDictionary was set to another IValidation type or
            // cleared by Dispose.
            return this.ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Unlocks the users.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <returns></returns>
        internal ModelStateWrapper UnlockUsers(string userIds)
        {
            if (userIds != null && userIds.Length > 0)
            {
                // Unlocking also passes the MIS application name, which deleting and deactivating
                // do not.
                SchoolUserBusiness.UnlockUsers(this.ValidationDictionary, userIds, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId, CommonSetting.Default.MISApplicationName);
            }

            return this.ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Provide a fresh school user object
        /// </summary>
        public static SchoolUser GetAddSchoolUser
        {
            get
            {
                // Only the roles the current role may assign are offered in the form, each with
                // the numeric enum value and its display name.
                var roles = SchoolUserBusiness.GetAllowedRoles(SelectedRoleId, SessionCache.SchoolId);
                return new SchoolUser
                {
                    RoleList = roles.Select(r => new SelectListItem { Value = ((int)r).ToString(CultureInfo.InvariantCulture), Text = r.GetDisplayName() })
                };
            }
        }

        /// <summary>
        /// Add new School User to the database using the provided School User object
        /// </summary>
        /// <param name="schoolUser"></param>
        /// <param name="isSmtpConfigured"></param>
        /// <returns></returns>
        public ModelStateWrapper AddSchoolUser(SchoolUser schoolUser, bool isSmtpConfigured)
        {
            if (this.ValidationDictionary.IsValid)
            {
                // Nothing is saved if the model state already holds errors from binding.
                SchoolUserBusiness.AddSchoolUser(this.ValidationDictionary, schoolUser, SchoolId, UserName, UserId, RoleId, isSmtpConfigured);
            }

            return this.ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Gets the school user.
        /// </summary>
        /// <param name="editUserId">The edit user id.</param>
        /// <param name="schoolId"></param>
        /// <param name="isProfile"></param>
        /// <returns></returns>
        public SchoolUserResult GetSchoolUser(Guid editUserId,int? schoolId,bool isProfile)
        {
            SchoolUser user = null;
            if (this.ValidationDictionary.IsValid)
            {
                // A missing schoolId is sent as zero, and errors go into the same dictionary, so
                // the check below also catches a failed lookup.
                user = SchoolUserBusiness.GetSchoolUser(ValidationDictionary, schoolId ?? 0, RoleId, editUserId, isProfile);
            }
            // Checked again so that a lookup that added errors does not reach the role list
            // assignment.
            if (this.ValidationDictionary.IsValid)
            {
                // Roles here come from the requested school, not the session school.
                var roles = SchoolUserBusiness.GetAllowedRoles(SelectedRoleId, schoolId);
                user.RoleList = roles.Select(r => new SelectListItem { Value = ((int)r).ToString(CultureInfo.InvariantCulture), Text = r.GetDisplayName() });
                return new SchoolUserResult { Validation = ValidationDictionary as ModelStateWrapper, SchoolUser = user };
            }
            else
            {
                // On any error the page gets an empty add form along with the errors, so it can
                // still render.
                return new SchoolUserResult { Validation = ValidationDictionary as ModelStateWrapper, SchoolUser = GetAddSchoolUser };
            }
        }

        /// <summary>
        /// Edits the school user.
        /// </summary>
        /// <param name="schoolUser">The school user.</param>
        /// <param name="userProfile"></param>
        /// <returns></returns>
        public ModelStateWrapper EditSchoolUser(SchoolUser schoolUser, bool userProfile)
        {
            if (this.ValidationDictionary.IsValid)
            {
                int schoolId = 0;
                // A super user editing their own profile saves with school zero, not the school in
                // the session.
                if (userProfile && SessionCache.RoleId == (int)ELRALINRole.SuperUser)
                {
                    schoolId = 0;
                }
                else
                {
                    schoolId = SessionCache.SchoolId ?? 0;
                }
                SchoolUserBusiness.EditSchoolUser(ValidationDictionary, schoolUser, schoolId, UserName, UserId, RoleId);
            }

            return this.ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Deactivates the users.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <returns></returns>
        internal ModelStateWrapper DeactivateUsers(string userIds)
        {
            if (userIds != null && userIds.Length > 0)
            {
                SchoolUserBusiness.DeactivateUsers(this.ValidationDictionary, userIds, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId);
            }

            return this.ValidationDictionary as ModelStateWrapper;
        }

        /// <summary>
        /// Activates the users.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <returns></returns>
        internal ModelStateWrapper ActivateUsers(string userIds)
        {
            if (userIds != null && userIds.Length > 0)
            {
                // Activating passes the MIS application name too, as unlocking does.
                SchoolUserBusiness.ActivateUsers(this.ValidationDictionary, userIds, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, (ELRALINRole)SessionCache.RoleId,  CommonSetting.Default.MISApplicationName);
            }

            return this.ValidationDictionary as ModelStateWrapper;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) clears the validation dictionary, after which the helper's methods
            // cannot be used.
            this.Dispose(true);

            // Use SupressFinalize in case a subclass
            // of this type implements a finalizer.
            GC.SuppressFinalize(this);
        }

        #endregion
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.ValidationDictionary = null;
                }
                this.disposed = true;
            }
        }
    }

    /// <summary>
    /// A school user read for editing, with the errors of the lookup.
    /// </summary>
    public class SchoolUserResult
    {
        public ModelStateWrapper Validation { get; set; }

        public SchoolUser SchoolUser { get; set; }
    }
}
