/*
 * Provides the business rules for managing school user accounts: listing, loading for edit,
 * adding, editing, deleting, unlocking, activating and deactivating, plus username and password
 * policy checks. Each public operation takes an IValidation collector. Apart from null guards, it
 * records user-facing problems there instead of throwing, then calls the SchoolUserData layer and
 * writes an audit entry through Logger. Bulk operations take a comma-separated id string and split
 * the fetched users by state. They rebuild comma-separated lists for the data layer and name the
 * skipped users in one validation error. Add, edit, unlock and activate can produce a plain
 * password, which is mailed on a background task after the data is saved; faults in that task are
 * only logged. ASP.NET Membership is used to create accounts and to look up existing names.
 */
namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Web.Security;
    using ELRALIN.DataLayer;
    using ELRALIN.Global;
    using ELRALIN.Logging;
    using ELRALIN.Model;
    using ELRALIN.Resources;
    using SchoolUserData = ELRALIN.DataLayer.SchoolUser;

    /// <summary>
    ///   Holds all Business logic for the School User Management.
    /// </summary>
    public static class SchoolUser
    {
        /// <summary>
        /// Sets the default password.
        /// </summary>
        private const string DummyPasswordText = "oldpassword";

        /// <summary>
        /// The Get school user list.
        /// </summary>
        /// <param name="schoolId">The school manager selected.</param>
        /// <param name="roleId">The role of the user logged in.</param>
        /// <param name="gridOption">The object which contains the parameters of the smart grid.</param>
        /// <returns>
        /// Smart grid results which contains the list of school user.
        /// </returns>
        public static SmartGridResult<Model.SchoolUser> GetSchoolUserList(int schoolId, int roleId, SmartGridProperties gridOption)
        {
            // A null grid option is rejected up front because the sort default below writes into
            // it.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // When no sort is supplied, a single sort on UserName is added. This mutates the
            // caller's gridOption, so the caller sees that sort afterwards.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                        {
                            Field = "UserName"
                        }
                };
            }

            // A super user with no school selected (schoolId zero or negative) gets the list of
            // super users instead of a school's users.
            if (roleId == (int)ELRALINRole.SuperUser && schoolId <= 0)
            {
                return SchoolUserData.GetSuperUserList(gridOption);
            }

            // Inside a chosen school, a super user is downgraded to the school administrator role
            // id. The data layer then filters exactly as it would for that school's administrator.
            if (roleId == (int)ELRALINRole.SuperUser)
            {
                roleId = (int)ELRALINRole.SchoolAdministrator;
            }

            return SchoolUserData.GetSchoolUserList(schoolId, roleId, gridOption);
        }

        /// <summary>
        /// The Get school user.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userCurrentRole">The user current role.</param>
        /// <param name="editUserId">The user id of the user for which the details are to be fetched.</param>
        /// <param name="isProfile">A value indicating whether it is profile or not.</param>
        /// <returns>
        /// A School User object which contains the user details.
        /// </returns>
        public static Model.SchoolUser GetSchoolUser(IValidation validationDictionary, int schoolId, ELRALINRole userCurrentRole, Guid editUserId, bool isProfile)
        {
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }

            // Only two role ids ever reach the data layer. Super users and school administrators
            // both query as SchoolAdministrator, and every other role queries as ExamOfficer.
            int roleId = userCurrentRole == ELRALINRole.SuperUser || userCurrentRole == ELRALINRole.SchoolAdministrator ? (int)ELRALINRole.SchoolAdministrator : (int)ELRALINRole.ExamOfficer;

            Model.SchoolUser schoolUser = SchoolUserData.GetSchoolUser(schoolId, roleId, editUserId, isProfile);

            // A null result is reported as a deleted user and an unapproved one as deactivated. In
            // both cases the object (possibly null) is still returned, so callers must check
            // IsValid before using it.
            if (schoolUser == null)
            {
                validationDictionary.AddError("Deleted", Resource.SchoolUserEditDeleteValidation);
            }
            else if (!schoolUser.IsApproved)
            {
                validationDictionary.AddError("Deactivated", Resource.SchoolUserEditDeactivated);
            }
            else
            {
                // Role holds comma-separated numeric ids; for example "2,3" becomes the sequence
                // 2, 3. The Select is lazy, so int.Parse runs only when SelectedRoles is
                // enumerated, and a non-numeric entry throws FormatException at that point.
                schoolUser.SelectedRoles = schoolUser.Role.Split(',').Select(r => int.Parse(r, CultureInfo.InvariantCulture));
                // The stored password is not returned. The placeholder lets EditSchoolUser
                // recognise an untouched password field.
                schoolUser.Password = DummyPasswordText;
                schoolUser.ConfirmPassword = DummyPasswordText;
            }

            return schoolUser;
        }

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school ids.</param>
        /// <param name="userId">The user id of the logged in user.</param>
        /// <param name="roleType">The role of the logged in user.</param>
        public static void DeleteUsers(IValidation validationDictionary, string userIds, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            // A null validator or a blank id list turns the whole method into a silent no-op:
            // nothing is deleted and no error is recorded.
            if (validationDictionary != null && !string.IsNullOrWhiteSpace(userIds))
            {
                // The data layer performs the deletion for the comma-separated ids and returns one
                // row per user with a Deleted flag. Which users it refuses to delete is decided
                // there.
                IEnumerable<DeleteSchoolUser> users = SchoolUserData.DeleteUsers(userIds);

                if (users.Any())
                {
                    // Both filters are lazy LINQ queries over the same result and are evaluated by
                    // the Any calls and loops below.
                    IEnumerable<DeleteSchoolUser> deletedUsers = users.Where(d => d.Deleted);

                    IEnumerable<DeleteSchoolUser> undeletedUsers = users.Where(d => !d.Deleted);

                    // Users that were not deleted are joined into one validation error. For
                    // example, user1 and user2 produce "user1,user2", which is inserted into the
                    // DeleteDeactivatedUsers message.
                    if (undeletedUsers != null && undeletedUsers.Any())
                    {
                        StringBuilder validationUserNames = new StringBuilder(string.Empty);

                        foreach (DeleteSchoolUser undeletedUser in undeletedUsers)
                        {
                            validationUserNames.Append(undeletedUser.UserName);
                            validationUserNames.Append(",");
                        }

                        // This strips the comma appended after the last name. Any above guarantees
                        // at least one name, so the length is at least one and Remove never
                        // receives -1.
                        string validationNames = validationUserNames.ToString().Remove(validationUserNames.ToString().Length - 1);
                        validationDictionary.AddError("DeleteSchoolUser", string.Format(CultureInfo.CurrentCulture, Resource.DeleteDeactivatedUsers, validationNames));
                    }

                    // Only users actually deleted are audited, attributed to userName, the acting
                    // user. A mixed selection therefore yields both an error and an audit entry.
                    if (deletedUsers != null && deletedUsers.Any())
                    {
                        StringBuilder auditLogUserNames = new StringBuilder(string.Empty);

                        foreach (DeleteSchoolUser deletedUser in deletedUsers)
                        {
                            auditLogUserNames.Append(deletedUser.UserName);
                            auditLogUserNames.Append(",");
                        }

                        string auditNames = auditLogUserNames.ToString().Remove(auditLogUserNames.ToString().Length - 1);
                        Logger.LogInformation(ScreenType.ManageSchoolUser, string.Format(CultureInfo.CurrentCulture, Resource.DeleteUserLog, userName, auditNames), schoolId, userId, roleType);
                    }
                }
            }
        }

        /// <summary>
        /// Unlocks the user.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">The role of the logged in user.</param>
        /// <param name="applicationName">The application name.</param>
        public static void UnlockUsers(IValidation validationDictionary, string userIds, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType, string applicationName)
        {
            // As with DeleteUsers, a null validator or blank id list does nothing and reports
            // nothing.
            if (validationDictionary != null && !string.IsNullOrWhiteSpace(userIds))
            {
                // Reads the current lock and approval flags for each id. The grouping below is
                // based on this stored state.
                IEnumerable<UserDetail> userDetails = SchoolUserData.GetUserDetailsByUserIds(userIds);
                if (userDetails.Any())
                {
                    // Only users who are both locked out and approved get unlocked. The second
                    // filter is the exact complement, so each fetched user falls in exactly one
                    // group, and a deactivated user is reported as an error even when locked.
                    IEnumerable<UserDetail> lockedUsers = userDetails.Where(u => u.IsLockedOut == true && u.IsApproved == true);
                    IEnumerable<UserDetail> unlockedUsers = userDetails.Where(u => u.IsLockedOut == false || u.IsApproved == false);
                    // Errors for users that cannot be unlocked are added first, yet the locked
                    // ones are still processed. A mixed selection ends with both a validation
                    // error and a partial unlock.
                    LockUserValidationDuringUnlock(validationDictionary, unlockedUsers);

                    if (lockedUsers != null && lockedUsers.Any())
                    {
                        Action action = null;
                        // The SMTP setting decides the path. With mail configured, each unlocked
                        // user gets a generated password whose hash is stored and whose plain text
                        // is mailed. Without it, only the ids go to a separate data-layer call and
                        // no password is generated here.
                        bool isSchoolConfigured = Accounts.CheckIsSmtpConfigured(applicationName);

                        StringBuilder auditLogUserNames = new StringBuilder(string.Empty);
                        StringBuilder validatedSchoolUsers = new StringBuilder(string.Empty);
                        StringBuilder hashedPassword = new StringBuilder(string.Empty);
                        List<string> emailData = new List<string>();
                        List<string> passwordData = new List<string>();
                        List<string> userNames = new List<string>();

                        // The loop builds parallel data. The id list and, when mailing, the hash
                        // list share one order, as do emailData, passwordData and userNames, so
                        // index i refers to the same user in each.
                        foreach (UserDetail lockedUser in lockedUsers)
                        {
                            auditLogUserNames.Append(lockedUser.UserName);
                            auditLogUserNames.Append(",");
                            validatedSchoolUsers.Append(lockedUser.UserGuid);
                            validatedSchoolUsers.Append(",");
                            if (isSchoolConfigured)
                            {
                                string newPassword = Accounts.GeneratePassword();
                                // The new password is hashed with the user's existing
                                // PasswordSalt; no new salt is created here.
                                string hashedNewPassword = Accounts.EncryptUsingHashedAlgorithm(newPassword, lockedUser.PasswordSalt);

                                hashedPassword.Append(hashedNewPassword);
                                hashedPassword.Append(",");
                                emailData.Add(lockedUser.UserEmail);
                                passwordData.Add(newPassword);
                                userNames.Add(lockedUser.UserName);
                            }
                        }

                        // Trailing comma removed. lockedUsers.Any guaranteed at least one id was
                        // appended.
                        string updatedSchoolUser = validatedSchoolUsers.ToString().Remove(validatedSchoolUsers.ToString().Length - 1);
                        if (isSchoolConfigured)
                        {
                            string updatedPassword = hashedPassword.ToString().Remove(hashedPassword.ToString().Length - 1);

                            // The data layer receives two comma-separated lists whose positions
                            // correspond. For example, ids "g1,g2" go with hashes "h1,h2".
                            SchoolUserData.UnlockUsers(updatedSchoolUser, updatedPassword);
                        }
                        else
                        {
                            SchoolUserData.UnlockSelectedUsersEmailDisabled(updatedSchoolUser);
                        }

                        string auditNames = auditLogUserNames.ToString().Remove(auditLogUserNames.ToString().Length - 1);
                        // The audit entry is written after the data update and before any mail is
                        // attempted, so it records the unlock even if mailing later fails.
                        Logger.LogInformation(ScreenType.ManageSchoolUser, string.Format(CultureInfo.CurrentCulture, Resource.UnlockUserLog, userName, auditNames), schoolId, userId, roleType);

                        if (isSchoolConfigured)
                        {
                            // The closure captures the three lists and schoolId. The lists are not
                            // modified after this point, so the background loop reads the values
                            // built above.
                            if (action == null)
                            {
                                action = () =>
                                {
                                    for (int userIndex = 0; userIndex < emailData.Count; userIndex++)
                                    {
                                        UnlockPasswordSendEmail(emailData[userIndex], userNames[userIndex], passwordData[userIndex], schoolId);
                                    }
                                };
                            }

                            // Fire-and-forget: the method returns without waiting for the mail.
                            // The OnlyOnFaulted continuation logs every flattened inner exception,
                            // so the task's fault is observed and never reaches the caller.
                            Task.Run(action).ContinueWith(
                                t =>
                                {
                                    foreach (Exception e in t.Exception.Flatten().InnerExceptions)
                                    {
                                        Logger.LogError(ScreenType.ManageSchoolUser, e, schoolId);
                                    }
                                },
                                TaskContinuationOptions.OnlyOnFaulted);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a single UnlockSchoolUser error naming every user who was not both locked and
        /// approved. It does nothing for a null or empty sequence.
        /// </summary>
        private static void LockUserValidationDuringUnlock(IValidation validationDictionary, IEnumerable<UserDetail> unlockedUsers)
        {
            if (unlockedUsers != null && unlockedUsers.Any())
            {
                StringBuilder validationUserNames = new StringBuilder(string.Empty);

                foreach (UserDetail unlockedUser in unlockedUsers)
                {
                    validationUserNames.Append(unlockedUser.UserName);
                    validationUserNames.Append(",");
                }

                // Any above guarantees at least one name, so stripping the trailing comma always
                // has a character to remove.
                string validationNames = validationUserNames.ToString().Remove(validationUserNames.ToString().Length - 1);
                validationDictionary.AddError("UnlockSchoolUser", string.Format(CultureInfo.CurrentCulture, Resource.UnLockOtherthanLocked, validationNames));
            }
        }

        /// <summary>
        /// Unlock Password Send Email.
        /// </summary>
        /// <param name="emailTo">The email id to.</param>
        /// <param name="username">The user name.</param>
        /// <param name="newPassword">The new password generated.</param>
        /// <param name="schoolId">The school id.</param>
        private static void UnlockPasswordSendEmail(string emailTo, string username, string newPassword, int? schoolId)
        {
            EmailBaseModel emailBaseModel = new EmailBaseModel();
            emailBaseModel.EmailTo = emailTo;
            emailBaseModel.Subject = "User account has been unlocked";
            // The template is filled by string.Format: {0} receives the user name, {1} the plain
            // new password, and {2} to {4} the application URL, contact email and contact phone
            // from the school's mail settings.
            string messageBody = CommunicationTemplateParser.GetTemplate("UnlockPasswordsendviaEmail");
            var mailTemplate = ApplicationConfiguration.GetMailTemplate(schoolId);
            emailBaseModel.MessageBody = string.Format(CultureInfo.CurrentCulture, messageBody, username, newPassword, mailTemplate["ApplicationUrl"], mailTemplate["ContactEmail"], mailTemplate["ContactPhone"]);

            // Sends synchronously on the calling thread. Every caller in this class invokes it
            // from a background task.
            EmailProvider.SendEmailBySmtp(emailBaseModel, schoolId);
        }

        /// <summary>
        /// Add School User Send Email.
        /// </summary>
        /// <param name="emailTo">The email id to.</param>
        /// <param name="username">The user name.</param>
        /// <param name="newPassword">The new password generated.</param>
        /// <param name="schoolId">The school id.</param>
        private static void AddSchoolUserSendEmail(string emailTo, string username, string newPassword, int? schoolId)
        {
            EmailBaseModel emailBaseModel = new EmailBaseModel();
            emailBaseModel.EmailTo = emailTo;
            emailBaseModel.Subject = "User account has been created";
            // Same placeholder layout as the unlock mail: {0} user name, {1} password, {2} to {4}
            // URL, contact email and phone. Only the template key and subject differ.
            string messageBody = CommunicationTemplateParser.GetTemplate("AddUserPasswordsendviaEmail");
            var mailTemplate = ApplicationConfiguration.GetMailTemplate(schoolId);
            emailBaseModel.MessageBody = string.Format(CultureInfo.CurrentCulture, messageBody, username, newPassword, mailTemplate["ApplicationUrl"], mailTemplate["ContactEmail"], mailTemplate["ContactPhone"]);

            EmailProvider.SendEmailBySmtp(emailBaseModel, schoolId);
        }

        /// <summary>
        /// The Check User Policy.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="userId">The user id.</param>
        private static void CheckUserPolicy(IValidation validationDictionary, string userName, Guid userId = new Guid())
        {
            // Checks run in a fixed order: length 6 to 50, allowed characters, then uniqueness in
            // the membership store. Each failure adds one UserName error and stops, so only the
            // first problem is reported.
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }

            // userName must not be null, since its Length is read directly. For example, a
            // 5-character name fails here and the character and uniqueness checks are skipped.
            if (userName.Length < 6)
            {
                validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyMinLength, Resource.SchoolUserName, 6));
                return;
            }

            if (userName.Length > 50)
            {
                validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyMaxLength, Resource.SchoolUserName, 50));
                return;
            }

            // Allowed characters are ASCII letters, digits and the punctuation listed in the
            // class. Spaces and '@' are not allowed, so "name.one_1" passes while "name one"
            // fails.
            if (!Regex.Match(userName, "^[-a-zA-Z0-9.?$!\"#%&'()^_`{}~)]+$").Success)
            {
                validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyValidateCharacters, Resource.SchoolUserName));
                return;
            }

            MembershipUser user;
            // The empty Guid, the default, means a new user, so any existing account with this
            // name is a clash. Otherwise the name clashes only if it belongs to a different
            // account than userId, which lets an edit keep its own name.
            if (new Guid().Equals(userId))
            {
                user = Membership.GetUser(userName);
                if (user != null)
                {
                    validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyCheckUserExists, userName));
                    return;
                }
            }
            else
            {
                user = Membership.GetUser(userName);
                // The existing account's provider key is compared by value with userId; an account
                // whose key equals userId is the user being edited and is not a clash.
                if (user != null && !user.ProviderUserKey.Equals(userId))
                {
                    validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyCheckUserExists, userName));
                }
            }
        }

        /// <summary>
        /// The Check Password Policy.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="password">The password.</param>
        public static void CheckPasswordPolicy(IValidation validationDictionary, string password)
        {
            // Unlike CheckUserPolicy, the character-class checks at the end do not return early. A
            // single call can therefore add several Password errors.
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }

            // Length limits of 6 to 99 apply only to non-blank input. Empty or whitespace input
            // falls through to the character check, which needs at least one allowed character,
            // and space is not allowed. password must not be null, because Regex.Match throws
            // ArgumentNullException for null input.
            if (!string.IsNullOrWhiteSpace(password) && password.Length < 6)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyMinLength);
                return;
            }

            if (!string.IsNullOrWhiteSpace(password) && password.Length > 99)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyMaxLength);
                return;
            }

            // Only letters, digits and @#$()%^&* may appear; any other character stops the checks
            // with a single error.
            if (!Regex.Match(password, "^[a-zA-Z0-9@#$()%^&*]+$").Success)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyValidateCharacters);
                return;
            }

            // The four class checks are independent. For example, "abcdefg" collects the
            // upper-case, digit and special-character errors together, while "Abcdef1#" passes all
            // of them.
            if (!Regex.Match(password, "[a-z]").Success)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyValidateLowerAlphaCharacters);
            }

            if (!Regex.Match(password, "[A-Z]").Success)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyValidateUpperAlphaCharacters);
            }

            if (!Regex.Match(password, "[0-9]").Success)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyValidateNumericCharacters);
            }

            if (!Regex.Match(password, "[@#$()%^&*]").Success)
            {
                validationDictionary.AddError("Password", Resource.SchoolPasswordPolicyValidateSpecialCharacters);
            }
        }

        /// <summary>
        /// Gets the allowed roles.
        /// </summary>
        /// <param name="roleId">The role id of the user logged in.</param>
        /// <param name="schoolId">The school id.</param>
        /// <returns>Returns list of roles of the user.</returns>
        public static IEnumerable<ELRALINRole> GetAllowedRoles(int roleId, int? schoolId)
        {
            // Without a school (null or not positive), only SuperUser can be assigned, whatever
            // roleId is. Inside a school, super users and administrators may assign both school
            // roles, and every other caller only ExamOfficer. A new list is built on each call.
            List<ELRALINRole> roleList;
            if (schoolId == null || schoolId <= 0)
            {
                roleList = new List<ELRALINRole>()
                {
                    ELRALINRole.SuperUser
                };
            }
            else if (roleId == (int)ELRALINRole.SuperUser || roleId == (int)ELRALINRole.SchoolAdministrator)
            {
                roleList = new List<ELRALINRole>()
                {
                    ELRALINRole.SchoolAdministrator,
                    ELRALINRole.ExamOfficer
                };
            }
            else
            {
                roleList = new List<ELRALINRole>()
                {
                    ELRALINRole.ExamOfficer
                };
            }

            return roleList;
        }

        /// <summary>
        /// School User Addition.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="schoolUser">The school user Id.</param>
        /// <param name="schoolId">The school Id.</param>
        /// <param name="currentUserName">The current user name.</param>
        /// <param name="userId">The user Id.</param>
        /// <param name="userRole">The user role.</param>
        /// <param name="isSmtpConfigured">Email Configured or not.</param>
        public static void AddSchoolUser(IValidation validationDictionary, Model.SchoolUser schoolUser, int schoolId, string currentUserName, Guid userId, ELRALINRole userRole, bool isSmtpConfigured)
        {
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }

            // If the validator already holds errors, nothing is created and nothing is added.
            if (validationDictionary.IsValid)
            {
                try
                {
                    // default(Guid) marks a new user, so any existing account with this name fails
                    // the uniqueness check.
                    CheckUserPolicy(validationDictionary, schoolUser.UserName, default(Guid));
                    if (validationDictionary.IsValid)
                    {
                        // Without SMTP, the typed password must satisfy the policy. With SMTP, a
                        // generated password replaces whatever was typed and is not checked
                        // against the policy here.
                        if (!isSmtpConfigured)
                        {
                            CheckPasswordPolicy(validationDictionary, schoolUser.Password);
                            if (!validationDictionary.IsValid)
                            {
                                return;
                            }
                        }
                        else
                        {
                            schoolUser.Password = Accounts.GeneratePassword();
                        }

                        // Name, password and email are trimmed only in this call; schoolUser
                        // itself keeps its original strings. This overload throws
                        // MembershipCreateUserException when creation fails, which the catch below
                        // turns into a validation error.
                        MembershipUser user = Membership.CreateUser(schoolUser.UserName.Trim(), schoolUser.Password.Trim(), schoolUser.Email.Trim());
                        // The provider key is converted through its string form into the Guid
                        // stored with the school user record. It must be set before the data call
                        // that follows.
                        schoolUser.UserId = new Guid(user.ProviderUserKey.ToString());
                        SchoolUserData.AddSchoolUser(schoolUser, schoolId);

                        // The audit entry names both the acting user and the new user name.
                        Logger.LogInformation(ScreenType.AddSchoolUser, string.Format(CultureInfo.InvariantCulture, Resource.UserCreateAuditLog, currentUserName, schoolUser.UserName), schoolId, userId, userRole);
                        // The mail is queued whether or not SMTP is configured. The locals are
                        // assigned inside the lambda, so schoolUser's fields are read when the
                        // task runs, not when it is queued.
                        Task task = Task.Run(() =>
                        {
                            string emailTo = schoolUser.Email;
                            string username = schoolUser.UserName;
                            string newPassword = schoolUser.Password;
                            int? schoolID = schoolId;
                            AddSchoolUserSendEmail(emailTo, username, newPassword, schoolID);
                        });

                        // Faults are only logged. The account and record are already saved, and
                        // the caller is not told about a failed mail.
                        task.ContinueWith(
                            ex =>
                            {
                                foreach (Exception e in ex.Exception.Flatten().InnerExceptions)
                                {
                                    Logger.LogError(ScreenType.AddSchoolUser, e, schoolId);
                                }
                            },
                            TaskContinuationOptions.OnlyOnFaulted);
                    }
                }
                catch (MembershipCreateUserException)
                {
                    // Any MembershipCreateUserException, whatever its status code, is reported as
                    // the user name already existing.
                    validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyCheckUserExists, schoolUser.UserName));
                }
            }
        }

        /// <summary>
        /// Edits the school user.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="schoolUser">The school user object.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="currentUserName">Name of the current user.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="userRole">The user role.</param>
        public static void EditSchoolUser(IValidation validationDictionary, Model.SchoolUser schoolUser, int schoolId, string currentUserName, Guid userId, ELRALINRole userRole)
        {
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                try
                {
                    // Passing the edited user's own id allows them to keep their current name
                    // while rejecting a name owned by another account.
                    CheckUserPolicy(validationDictionary, schoolUser.UserName, schoolUser.UserId);
                    // The password policy runs only when the field differs from the placeholder,
                    // that is, when a new password was entered.
                    if (validationDictionary.IsValid && !schoolUser.Password.Equals(DummyPasswordText, StringComparison.OrdinalIgnoreCase))
                    {
                        CheckPasswordPolicy(validationDictionary, schoolUser.Password);
                    }

                    if (validationDictionary.IsValid)
                    {
                        // Reloads the stored record by the single id to compare against the
                        // submitted values. No row means the user was deleted.
                        UserDetail user = SchoolUserData.GetUserDetailsByUserIds(schoolUser.UserId.ToString()).FirstOrDefault();

                        if (user != null)
                        {
                            if (user.IsApproved)
                            {
                                bool previousAccountLocked = false;
                                // Name and email changes are detected ignoring case and against
                                // trimmed input. A change in letter case alone counts as unchanged
                                // for the audit message.
                                bool isUsernameChanged = !user.UserName.Equals(schoolUser.UserName.Trim(), StringComparison.CurrentCultureIgnoreCase);
                                bool isEmailChanged = !user.UserEmail.Equals(schoolUser.Email.Trim(), StringComparison.CurrentCultureIgnoreCase);

                                // A new password is hashed with the stored salt. PasswordHash is
                                // set only if that hash differs from the stored one and stays null
                                // when the same password was re-entered. For the placeholder,
                                // PasswordHash is not touched here.
                                if (!schoolUser.Password.Equals(DummyPasswordText, StringComparison.OrdinalIgnoreCase))
                                {
                                    string hashedNewPassword = Accounts.EncryptUsingHashedAlgorithm(schoolUser.Password, user.PasswordSalt);
                                    string oldHashedPassword = user.Password;
                                    schoolUser.PasswordHash = null;
                                    if (!oldHashedPassword.Equals(hashedNewPassword))
                                    {
                                        schoolUser.PasswordHash = hashedNewPassword;
                                        // The locked-out flag is captured only when a genuinely
                                        // different password is set. It alone decides whether the
                                        // new password is mailed below.
                                        previousAccountLocked = user.IsLockedOut;
                                    }
                                }

                                SchoolUserData.EditSchoolUser(schoolUser, schoolId);
                                string auditLog = string.Empty;
                                // Exactly one of four audit messages is chosen: both name and
                                // email changed, only the name, only the email, or neither.
                                // isEmailChanged != false is the same test as isEmailChanged.
                                if (isUsernameChanged && isEmailChanged != false)
                                {
                                    auditLog = string.Format(CultureInfo.InvariantCulture, Resource.UsernameAndEmailChangeLog, currentUserName, schoolUser.UserName, user.UserName, schoolUser.UserName, user.UserEmail, schoolUser.Email);
                                }
                                else if (isUsernameChanged)
                                {
                                    auditLog = string.Format(CultureInfo.InvariantCulture, Resource.SchoolUsernameChangeLog, currentUserName, schoolUser.UserName, user.UserName, schoolUser.UserName);
                                }
                                else if (isEmailChanged)
                                {
                                    auditLog = string.Format(CultureInfo.InvariantCulture, Resource.SchoolEmailChangeLog, currentUserName, schoolUser.UserName, user.UserEmail, schoolUser.Email);
                                }
                                else if (!isUsernameChanged && !isEmailChanged)
                                {
                                    auditLog = string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserEditLog, currentUserName, schoolUser.UserName);
                                }

                                Logger.LogInformation(ScreenType.SchoolUserEdit, auditLog, schoolId, userId, userRole);

                                // Only the locked-account case sends a mail carrying the new plain
                                // password; other password changes send none.
                                if (previousAccountLocked)
                                {
                                    // As in AddSchoolUser, the email, password and name are read
                                    // from schoolUser when the background task runs.
                                    Task task = Task.Run(() =>
                                    {
                                        string emailTo = schoolUser.Email;
                                        string newPassword = schoolUser.Password;
                                        int? schoolID = schoolId;
                                        string username = schoolUser.UserName;

                                        UnlockPasswordSendEmail(emailTo, username, newPassword, schoolID);
                                    });

                                    task.ContinueWith(
                                        ex =>
                                        {
                                            foreach (Exception e in ex.Exception.Flatten().InnerExceptions)
                                            {
                                                Logger.LogError(ScreenType.SchoolUserEdit, e, schoolId);
                                            }
                                        },
                                        TaskContinuationOptions.OnlyOnFaulted);
                                }
                            }
                            else
                            {
                                // An existing but unapproved user cannot be edited. The record is
                                // left unchanged and a Status error is reported.
                                validationDictionary.AddError("Status", Resource.SchoolUserEditDeactivated);
                            }
                        }
                        else
                        {
                            validationDictionary.AddError("DeletedUser", Resource.SchoolUserEditDeleteValidation);
                        }
                    }
                }
                catch (MembershipCreateUserException)
                {
                    // Any MembershipCreateUserException raised during the edit is reported as the
                    // name already existing.
                    validationDictionary.AddError("UserName", string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyCheckUserExists, schoolUser.UserName));
                }
            }
        }

        /// <summary>
        /// Deactivates the users.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">The role of the logged in user.</param>
        public static void DeactivateUsers(IValidation validationDictionary, string userIds, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            // Like the other bulk operations, a null validator or a blank id list does nothing.
            if (validationDictionary != null && !string.IsNullOrWhiteSpace(userIds))
            {
                IEnumerable<UserDetail> users = SchoolUserData.GetUserDetailsByUserIds(userIds);

                if (users.Any())
                {
                    // Every user who is approved or locked out is deactivated. Users already
                    // unapproved and not locked are skipped silently; unlike UnlockUsers, no
                    // validation error names them.
                    IEnumerable<UserDetail> validatedSchoolUsers = users.Where(u => u.IsApproved || u.IsLockedOut);

                    if (validatedSchoolUsers != null && validatedSchoolUsers.Any())
                    {
                        StringBuilder auditLogUserNames = new StringBuilder(string.Empty);
                        StringBuilder validatedUserIds = new StringBuilder(string.Empty);

                        foreach (UserDetail validatedSchoolUser in validatedSchoolUsers)
                        {
                            auditLogUserNames.Append(validatedSchoolUser.UserName);
                            auditLogUserNames.Append(",");
                            validatedUserIds.Append(validatedSchoolUser.UserGuid);
                            validatedUserIds.Append(",");
                        }

                        // The selected ids are passed as one comma-separated string. Any above
                        // guarantees there is a trailing comma to strip.
                        string userIdList = validatedUserIds.ToString().Remove(validatedUserIds.ToString().Length - 1);
                        SchoolUserData.DeactivateUsers(userIdList);

                        string auditNames = auditLogUserNames.ToString().Remove(auditLogUserNames.ToString().Length - 1);
                        // The audit entry lists the names of the users passed to the data layer,
                        // attributed to userName.
                        Logger.LogInformation(ScreenType.ManageSchoolUser, string.Format(CultureInfo.CurrentCulture, Resource.UnlockUserLog, userName, auditNames), schoolId, userId, roleType);
                    }
                }
            }
        }

        /// <summary>
        /// Activates the users.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">The role of the logged in user.</param>
        /// <param name="applicationName">The application name.</param>
        public static void ActivateUsers(IValidation validationDictionary, string userIds, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType, string applicationName)
        {
            // A null validator or blank id list makes this a no-op.
            if (validationDictionary != null && !string.IsNullOrWhiteSpace(userIds))
            {
                IEnumerable<UserDetail> users = SchoolUserData.GetUserDetailsByUserIds(userIds);

                if (users.Any())
                {
                    // Only unapproved users are activated; approved ones, locked or not, are
                    // skipped without an error.
                    IEnumerable<UserDetail> validatedSchoolUsers = users.Where(u => !u.IsApproved);

                    if (validatedSchoolUsers != null && validatedSchoolUsers.Any())
                    {
                        Action action = null;
                        // Same SMTP split as UnlockUsers. With mail, each user gets a generated
                        // password hashed with their stored salt and mailed afterwards. Without
                        // it, only the ids are passed to the email-disabled data call.
                        bool isSchoolConfigured = Accounts.CheckIsSmtpConfigured(applicationName);

                        StringBuilder auditLogUserNames = new StringBuilder(string.Empty);
                        StringBuilder validatedUserIds = new StringBuilder(string.Empty);
                        StringBuilder hashedPassword = new StringBuilder(string.Empty);
                        List<string> emailData = new List<string>();
                        List<string> passwordData = new List<string>();
                        List<string> userNames = new List<string>();

                        // The ids and, when mailing, the hashes are appended in one order, and
                        // emailData, passwordData and userNames stay aligned by index.
                        foreach (UserDetail validatedSchoolUser in validatedSchoolUsers)
                        {
                            auditLogUserNames.Append(validatedSchoolUser.UserName);
                            auditLogUserNames.Append(",");
                            validatedUserIds.Append(validatedSchoolUser.UserGuid);
                            validatedUserIds.Append(",");
                            if (isSchoolConfigured)
                            {
                                string newPassword = Accounts.GeneratePassword();
                                string hashedNewPassword = Accounts.EncryptUsingHashedAlgorithm(newPassword, validatedSchoolUser.PasswordSalt);

                                hashedPassword.Append(hashedNewPassword);
                                hashedPassword.Append(",");
                                emailData.Add(validatedSchoolUser.UserEmail);
                                passwordData.Add(newPassword);
                                userNames.Add(validatedSchoolUser.UserName);
                            }
                        }

                        string updatedSchoolUser = validatedUserIds.ToString().Remove(validatedUserIds.ToString().Length - 1);
                        if (isSchoolConfigured)
                        {
                            string updatedPassword = hashedPassword.ToString().Remove(hashedPassword.ToString().Length - 1);

                            // Ids and hashes go to the data layer as two comma-separated lists in
                            // matching order.
                            SchoolUserData.ActivateUsers(updatedSchoolUser, updatedPassword);
                        }
                        else
                        {
                            SchoolUserData.ActivateUsersEmailDisabled(updatedSchoolUser);
                        }

                        string auditNames = auditLogUserNames.ToString().Remove(auditLogUserNames.ToString().Length - 1);
                        Logger.LogInformation(ScreenType.ManageSchoolUser, string.Format(CultureInfo.CurrentCulture, Resource.UnlockUserLog, userName, auditNames), schoolId, userId, roleType);

                        if (isSchoolConfigured)
                        {
                            if (action == null)
                            {
                                // The loop relies on emailData, userNames and passwordData having
                                // equal length, which holds because all three are filled together
                                // in the loop above.
                                action = () =>
                                {
                                    for (int userIndex = 0; userIndex < emailData.Count; userIndex++)
                                    {
                                        ActivatePasswordSendEmail(emailData[userIndex], userNames[userIndex], passwordData[userIndex], schoolId);
                                    }
                                };
                            }

                            // Fire-and-forget, as in UnlockUsers. The method returns at once, and
                            // any fault is flattened and logged under ManageSchoolUser.
                            Task.Run(action).ContinueWith(
                                t =>
                                {
                                    foreach (Exception e in t.Exception.Flatten().InnerExceptions)
                                    {
                                        Logger.LogError(ScreenType.ManageSchoolUser, e, schoolId);
                                    }
                                },
                                TaskContinuationOptions.OnlyOnFaulted);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activate Password Send Email.
        /// </summary>
        /// <param name="emailTo">The email id to.</param>
        /// <param name="username">The user name.</param>
        /// <param name="newPassword">The new password generated.</param>
        /// <param name="schoolId">The school id.</param>
        private static void ActivatePasswordSendEmail(string emailTo, string username, string newPassword, int? schoolId)
        {
            EmailBaseModel emailBaseModel = new EmailBaseModel();
            emailBaseModel.EmailTo = emailTo;
            emailBaseModel.Subject = "User account has been activated";
            string messageBody = CommunicationTemplateParser.GetTemplate("ActivateUser");
            var mailTemplate = ApplicationConfiguration.GetMailTemplate(schoolId);
            // Fills the ActivateUser template with the same five values as the other mails: user
            // name, plain password, application URL, contact email and contact phone.
            emailBaseModel.MessageBody = string.Format(CultureInfo.CurrentCulture, messageBody, username, newPassword, mailTemplate["ApplicationUrl"], mailTemplate["ContactEmail"], mailTemplate["ContactPhone"]);

            EmailProvider.SendEmailBySmtp(emailBaseModel, schoolId);
        }
    }
}
