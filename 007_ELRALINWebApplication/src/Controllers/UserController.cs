using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Web.Application.Helpers;
using ELRALIN.Session;
using ELRALIN.Global;
using ELRALIN.Component;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// Users controller class, used to handle all the actions of the users.
    /// </summary>
    [ScreenLevel(ScreenLevelType.District)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [System.Web.Mvc.Authorize]
    public class UserController : BaseController
    {
        /// <summary>
        /// Initializes a new instance of the UserController class.
        /// </summary>
        public UserController()
        {
            // Sets the first-level navigation entry for every action in this controller.
            this.FirstLevelNavigation = Resource.SetupUsers;
        }

        /// <summary>
        /// This method is used to load the users.
        /// </summary>
        /// <param name="parameter">Represents the parameter.</param>
        /// <returns>Action result is returned.</returns>
        [Screen(ScreenType.SchoolUserIndex)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public ActionResult Index(int? parameter)
        {
            // The message starts empty so that the view always receives a value. Only 1 (added)
            // and 2 (edited) set a message. Any other value, or none, leaves it empty.
            ViewBag.UserAddedMessage = string.Empty;
            if (parameter != null)
            {
                if (parameter.Equals(1))
                {
                    ViewBag.UserAddedMessage = Resource.UserAddedSuccess;
                }
            }

            if (parameter != null)
            {
                if (parameter.Equals(2))
                {
                    ViewBag.UserAddedMessage = Resource.UserEditedSuccess;
                }
            }

            ViewBag.Title = Resource.ViewUsers;

            return this.View();
        }

        /// <summary>
        /// This method is used to load the users.
        /// </summary>
        /// <param name="gridOption">Represents the grid option.</param>
        /// <returns>Action result is returned in json format.</returns>
        [HttpPost]
        [Screen(ScreenType.SchoolUserIndex)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public ActionResult GetSchoolUserList(SmartGridProperties gridOption)
        {
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                // The grid options from the client (paging and similar settings) go to the helper
                // unchanged, and the result is returned as JSON.
                return this.Json(schoolUserHelper.GetSchoolUserList(gridOption));
            }
        }

        /// <summary>
        /// Delete the users.
        /// </summary>
        /// <param name="userIds">Represents the user ids.</param>
        /// <returns>Boolean true or false is returned in json format.</returns>
        [HttpPost]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.SchoolUserIndex)]
        public JsonResult DeleteUsers(string userIds)
        {
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                ModelStateWrapper modelState = null;
                modelState = schoolUserHelper.DeleteUsers(userIds);
                // On success only the boolean is returned. On failure the error list is added so
                // the grid can show why the request failed.
                if (modelState.IsValid)
                {
                    return this.Json(new
                        JsonResponse<bool>(modelState.IsValid));
                }
                else
                {
                    return this.Json(new
                       JsonResponse<bool, IEnumerable<ErrorData>>(modelState.IsValid, modelState.GetErrorList()));
                }
            }
        }

        /// <summary>
        /// Unlock the users.
        /// </summary>
        /// <param name="userIds">Represents the user ids.</param>
        /// <returns>Boolean true or false is returned in json format.</returns>
        [Screen(ScreenType.SchoolUserIndex)]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [HttpPost]
        public JsonResult UnlockUsers(string userIds)
        {
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                ModelStateWrapper modelState = null;
                modelState = schoolUserHelper.UnlockUsers(userIds);
                // Same response shape as DeleteUsers: a bare boolean on success, the boolean plus
                // errors on failure.
                if (modelState.IsValid)
                {
                    return this.Json(new
                        JsonResponse<bool>(modelState.IsValid));
                }
                else
                {
                    return this.Json(new
                        JsonResponse<bool, IEnumerable<ErrorData>>(modelState.IsValid, modelState.GetErrorList()));
                }
            }
        }

        /// <summary>
        /// This method is used to add school user.
        /// </summary>
        /// <returns>Action result is returned.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.SchoolUserAddEdit)]
        public ActionResult Add()
        {
            // A fresh model is used for the add form. ActionFlag false and the AddSchoolUser()
            // script name tell the shared AddEdit view it is in add mode.
            SchoolUser schoolUser = SchoolUserHelper.GetAddSchoolUser;

            ViewBag.Title = Resource.SchoolUserAddTitle;
            ViewBag.ActionFlag = false;
            ViewBag.JavaScriptFunctioName = "AddSchoolUser()";
            bool isSMTPConfigured = false;

            using (AccountHelper accountHelper = new AccountHelper(this))
            {
                // The SMTP check is done once here and handed to the view through ViewBag.
                isSMTPConfigured = accountHelper.CheckIsSMTPConfigured();
            }

            ViewBag.IsSMTPConfigured = isSMTPConfigured;

            return this.View("AddEdit", schoolUser);
        }

        /// <summary>
        /// This method is used to add school user.
        /// </summary>
        /// <param name="schoolUser">Represents the school user.</param>
        /// <param name="isSmtpConfigured">Represents whether SMTP Config need to be checked or not.</param>
        /// <returns>Action result is returned in json format.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [HttpPost]
        [Screen(ScreenType.SchoolUserAddEdit)]
        public ActionResult Add([Bind(Exclude = "UserId, Role, Status, RoleList")] SchoolUser schoolUser, bool isSmtpConfigured)
        {
            ModelStateWrapper modelState = null;
            // When SMTP is configured, a new user receives their details by e-mail, so any errors
            // already recorded for Password and ConfirmPassword are dropped. This must happen
            // before the response is built, because the success flag sent back is read from this
            // controller's ModelState. The matching entries are copied into a list first so that
            // ModelState is not changed while it is being enumerated.
            if (isSmtpConfigured)
            {
                // Retrieving key of the errors that is already added in model state
                List<KeyValuePair<string, ModelState>> errorsToRemove = ModelState.Where(ms => ms.Key
               .Equals("schoolUser.Password") || ms.Key.Equals("schoolUser.ConfirmPassword")).Select(ms => new
               KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();

                // Removing error from Modelstate
                foreach (KeyValuePair<string, ModelState> error in errorsToRemove)
                {
                    // Only the two password keys are removed. Errors on every other field still
                    // count against ModelState.IsValid.
                    ModelState.Remove(error);
                }
            }

            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                // The same isSmtpConfigured value from the post is passed on, so the helper sees
                // the same choice about passwords as the ModelState cleanup above.
                modelState = schoolUserHelper.AddSchoolUser(schoolUser, isSmtpConfigured);
            }

            // The success flag comes from the controller's ModelState, while the error list comes
            // from the wrapper returned by the helper. Both are sent in one response.
            return this.Json(new JsonValidationResponse<bool, IEnumerable<ErrorData>>(this.ModelState.IsValid, modelState.GetErrorList()));
        }

        /// <summary>
        /// This method is used to get the user profile.
        /// </summary>
        /// <returns>Action result is returned.</returns>
        [ScreenLevel(ScreenLevelType.SuperUser)]
        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.EditUser)]
        public ActionResult UserProfileSuperUser()
        {
            // The profile is always the signed-in user's own record. No id is taken from the
            // request.
            Guid userId = SessionCache.UserId;
            ViewBag.UserProfile = true;
            // Super users are not tied to a school, so 0 is passed as the school id. The user id
            // always comes from the session, never from the request.
            return this.EditUser(userId, 0, true);
        }

        /// <summary>
        /// This method is used to get the user profile.
        /// </summary>
        /// <returns>Action result is returned.</returns>
        [ScreenLevel(ScreenLevelType.School)]
        [Right(ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.EditUser)]
        public ActionResult UserProfileSchoolUser()
        {
            Guid userId = SessionCache.UserId;
            ViewBag.UserProfile = true;
            // District and school users open their own record within the school held in the
            // session.
            return this.EditUser(userId, SessionCache.SchoolId, true);
        }

        /// <summary>
        /// This method is used to load school user.
        /// </summary>
        /// <param name="parameter">Represents the parameter.</param>
        /// <returns>Action result is returned.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.EditUser)]
        public ActionResult Edit(Guid? parameter)
        {
            ViewBag.UserProfile = false;
            // Ordinary edits always use the session school, whichever user id is requested.
            return this.EditUser(parameter, SessionCache.SchoolId, false);
        }

        /// <summary>
        /// This method is used to edit school user.
        /// </summary>
        /// <param name="parameter">Represents the parameter.</param>
        /// <param name="schoolId">Represents the school id.</param>
        /// <param name="isProfile">Represents the whether its profile.</param>
        /// <returns>Action result is returned.</returns>
        private ActionResult EditUser(Guid? parameter, int? schoolId, bool isProfile)
        {
            if (parameter != null)
            {
                ViewBag.Title = Resource.SchoolUserEditTitle;
                // ActionFlag true and the EditSchoolUser() script name switch the shared AddEdit
                // view into edit mode.
                ViewBag.ActionFlag = true;
                ViewBag.JavaScriptFunctioName = "EditSchoolUser()";
                ViewBag.UserId = parameter.Value;

                using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
                {
                    // For profiles, schoolId is 0 for super users and the session school for
                    // district and school users. isProfile tells the helper which lookup applies.
                    var schoolUser = schoolUserHelper.GetSchoolUser(parameter.Value, schoolId, isProfile);
                    // The helper's validation errors are serialized as compact JSON into ViewBag,
                    // so the AddEdit view can show them without another request.
                    ViewBag.ErrorMsg = Newtonsoft.Json.JsonConvert.SerializeObject(schoolUser.Validation.GetErrorList(), Newtonsoft.Json.Formatting.None);

                    return this.View("AddEdit", schoolUser.SchoolUser);
                }
            }
            else
            {
                // When no user id is given, the request falls back to the user list instead of
                // opening an empty edit screen.
                return this.RedirectToAction("Index");
            }
        }

        /// <summary>
        /// This method is used to edit the school user.
        /// </summary>
        /// <param name="schoolUser">Represents the school user.</param>
        /// <param name="userProfile">Represents the user profile.</param>
        /// <returns>Action result is returned in json format.</returns>
        [HttpPost]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.EditUser)]
        public ActionResult Edit([Bind(Exclude = "IsApproved, Role, Status, RoleList")] SchoolUser schoolUser, bool userProfile)
        {
            ModelStateWrapper modelState = null;
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                // userProfile tells the helper whether this save comes from the user's own profile
                // screen or from the admin edit screen.
                modelState = schoolUserHelper.EditSchoolUser(schoolUser, userProfile);
            }

            return this.Json(new JsonValidationResponse<bool, IEnumerable<ErrorData>>(this.ModelState.IsValid, modelState.GetErrorList()));
        }

        /// <summary>
        /// Deactivate the users.
        /// </summary>
        /// <param name="userIds">Represents the user ids.</param>
        /// <returns>Boolean true or false is returned in json format.</returns>
        [HttpPost]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        [Screen(ScreenType.SchoolUserIndex)]
        public JsonResult DeactivateUsers(string userIds)
        {
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                ModelStateWrapper modelState = null;
                modelState = schoolUserHelper.DeactivateUsers(userIds);
                // Same response shape as DeleteUsers: a bare boolean on success, the boolean plus
                // errors on failure.
                if (modelState.IsValid)
                {
                    return this.Json(new
                        JsonResponse<bool>(modelState.IsValid));
                }
                else
                {
                    return this.Json(new
                       JsonResponse<bool, IEnumerable<ErrorData>>(modelState.IsValid, modelState.GetErrorList()));
                }
            }
        }

        /// <summary>
        /// Activate the users.
        /// </summary>
        /// <param name="userIds">Represents the user ids.</param>
        /// <returns>Boolean true or false is returned in json format.</returns>
        [Screen(ScreenType.SchoolUserIndex)]
        [HttpPost]
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
        public JsonResult ActivateUsers(string userIds)
        {
            using (SchoolUserHelper schoolUserHelper = new SchoolUserHelper(this))
            {
                ModelStateWrapper modelState = null;
                modelState = schoolUserHelper.ActivateUsers(userIds);
                // Same response shape as DeleteUsers: a bare boolean on success, the boolean plus
                // errors on failure.
                if (modelState.IsValid)
                {
                    return this.Json(new
                        JsonResponse<bool>(modelState.IsValid));
                }
                else
                {
                    return this.Json(new
                        JsonResponse<bool, IEnumerable<ErrorData>>(modelState.IsValid, modelState.GetErrorList()));
                }
            }
        }
    }
}
