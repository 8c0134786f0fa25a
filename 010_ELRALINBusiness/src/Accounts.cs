/*
 * Handles sign-in, license-key sign-in, forgotten-password resets and password changes, using
 * ASP.NET Membership and the data layer. Callers pass an IValidation that collects field errors,
 * and methods add errors to it instead of throwing; several do nothing at all when it is null.
 * ResetPassword looks the user up, clears a lapsed lockout, builds a random password, hashes it
 * with the user's salt, stores it and emails the plain text. ValidateLogOn and ResetPassword both
 * treat a lockout as lapsed once LastLockoutDate plus Membership.PasswordAttemptWindow minutes has
 * passed. Random characters come from one RandomNumberGenerator shared by all calls.
 */
#region using...
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Model;
using ELRALIN.Resources;

#endregion

namespace ELRALIN.Business
{
    public static class Accounts
    {
        #region Retrieve User Details / Roles

        /// <summary>
        /// Call DataLayer to retrieve the details for one User.
        /// </summary>
        public static UserDetail GetUserDetailsByUserName(IValidation validationDictionary, string userName, bool isRestPassword = false)
        {
            // Returns whatever the data layer gives, null for an unknown user. The error and the
            // failed-login log entry are added only when a dictionary is supplied and
            // isRestPassword is false, so ResetPassword can report its own message instead.
            var user = DataLayer.Accounts.GetUserDetailsByUserName(userName);
            if ((user == null) && (validationDictionary != null) && (!isRestPassword))
            {
                validationDictionary.AddError("Username", Resource.IncorrectUserNamePassword);
                ScreenType screenType = ScreenType.Login;
                var message = string.Format(CultureInfo.CurrentCulture, Resource.FailedLoginIncorrectUserName, userName);
                Logger.LogInformation(screenType, message);
            }

            return user;
        }

        #endregion

        #region Log On / Reset Password

        /// <summary>
        /// Validate log on
        /// </summary>
        public static void ValidateLogOn(IValidation validationDictionary, UserDetail userDetails, string userName, string password)
        {
            // With a null dictionary nothing is checked or logged. Success and failure paths both
            // log, but only failures add an error, so success shows only as the absence of a new
            // error.
            if (validationDictionary != null)
            {
                if (userDetails != null)
                {
                    // Validate the username and password against the ASP.NET membership accounts service
                    if (!Membership.ValidateUser(userName, password))
                    {
                        // These are local copies taken from the userDetails passed in. They only
                        // choose the message below; the count is never written back.
                        var failedPasswordAttemptCount = userDetails.FailedPasswordAttemptCount;
                        // A lock lapses PasswordAttemptWindow minutes after LastLockoutDate. For
                        // example, a lock at 10:00 with a 10-minute window lapses once UtcNow
                        // passes 10:10.
                        var lockedUserLastLockOutDate = userDetails.LastLockoutDate.AddMinutes(Membership.PasswordAttemptWindow);
                        if (userDetails.IsLockedOut && DateTime.UtcNow > lockedUserLastLockOutDate)
                        {
                            // The lapsed lock is cleared in the membership store and the local
                            // state is reset before the password is tried again. A correct
                            // password then logs a success and returns with no error added.
                            Membership.GetUser(userName).UnlockUser();
                            failedPasswordAttemptCount = 0;
                            userDetails.IsLockedOut = false;

                            if (Membership.ValidateUser(userName, password))
                            {
                                ScreenType screenToLog = ScreenType.Login;
                                var messageToLog = string.Format(CultureInfo.CurrentCulture, Resource.SuccessLogin, userName);
                                Logger.LogInformation(screenToLog, messageToLog, userDetails.SchoolId, userDetails.UserGuid);
                                return;
                            }
                        }

                        // Counts the attempt just made. With MaxInvalidPasswordAttempts of 5, a
                        // stored count of 4 becomes 5 and gives the temporary-lock message. A
                        // stored count of 1 becomes 2 and, for an approved user, gives the second
                        // wording of the incorrect-password message. A stored count of 0 becomes 1
                        // and gives the first wording.
                        failedPasswordAttemptCount++;

                        // Message priority is lock, then deactivated account, then repeated versus
                        // first wrong password. Exactly one error is added on this path.
                        if (userDetails.IsLockedOut || failedPasswordAttemptCount >= Membership.MaxInvalidPasswordAttempts)
                        {
                            validationDictionary.AddError("Username", Resource.TemporaryLock);
                        }
                        else
                            if (!userDetails.IsApproved)
                            {
                                validationDictionary.AddError("Username", Resource.DeactivatedUserLoginFailed);
                            }
                            else
                                if (failedPasswordAttemptCount > 1)
                                {
                                    validationDictionary.AddError("Username", Resource.IncorrectUserNamePassword2);
                                }
                                else
                                {
                                    validationDictionary.AddError("Username", Resource.IncorrectUserNamePassword);
                                }
                        // Failed-password entries carry the user's school and id, unlike the
                        // unknown-user entry below, where neither is known.
                        ScreenType screenType = ScreenType.Login;
                        var message = string.Format(CultureInfo.CurrentCulture, Resource.FailedLogin, userName);
                        Logger.LogInformation(screenType, message, userDetails.SchoolId, userDetails.UserGuid);
                        return;
                    }
                    else
                    {
                        ScreenType screenType = ScreenType.Login;
                        var message = string.Format(CultureInfo.CurrentCulture, Resource.SuccessLogin, userName);
                        Logger.LogInformation(screenType, message, userDetails.SchoolId, userDetails.UserGuid);
                        return;
                    }
                }
                else
                {
                    validationDictionary.AddError("Username", Resource.IncorrectUserNamePassword);
                    ScreenType screenType = ScreenType.Login;
                    var message = string.Format(CultureInfo.CurrentCulture, Resource.FailedLoginIncorrectUserName, userName);
                    Logger.LogInformation(screenType, message);
                    return;
                }
            }
        }

        /// <summary>
        /// Validate log on using License key
        /// </summary>
        public static void ValidateLogOnLicenseKey(IValidation validationDictionary, UserDetail userDetails, string userName, string password)
        {
            // Unlike ValidateLogOn, a null dictionary here throws rather than silently skipping
            // the check.
            if (validationDictionary == null)
            {
                throw new ArgumentNullException("validationDictionary");
            }
            // Builds a six-character key from the current UK-local year, hour, day and month,
            // mixing characters and single digits. The hour position differs for every hour of the
            // day, so a given key matches only within one clock hour.
            var licensekey = new StringBuilder();
            var utcTime = DateTimeExtension.ToUKDateTime(DateTime.UtcNow);

            licensekey.Append((char)(121 - utcTime.Year % 10));
            licensekey.Append((char)(90 - utcTime.Hour));
            licensekey.Append((9 - utcTime.Day % 10));
            licensekey.Append((char)(99 + utcTime.Year % 100 / 10));
            licensekey.Append((char)(77 + utcTime.Month));
            licensekey.Append((utcTime.Day / 10));

            // The password must equal the key exactly, using ordinal, case-sensitive comparison. A
            // null userDetails or password falls to the error branch. A match only logs the
            // sign-in and adds no error.
            if (userDetails != null && password != null && password.Equals(licensekey.ToString(), StringComparison.Ordinal))
            {
                ScreenType screenType = ScreenType.Login;
                var message = string.Format(CultureInfo.CurrentCulture, Resource.LKeyUserLogin, userName);
                Logger.LogInformation(screenType, message, userDetails.SchoolId, userDetails.UserGuid);
            }
            else
                validationDictionary.AddError("Username", Resource.IncorrectUserNamePassword);

        }

        /// <summary>
        /// Validate user and reset user password.
        /// </summary>
        public static void ResetPassword(IValidation validationDictionary, string userName)
        {
            if (validationDictionary != null)
            {
                //Get the user details.
                UserDetail user = GetUserDetailsByUserName(validationDictionary, userName, true);

                // The lookup ran with isRestPassword true, so a missing user produced no error or
                // log there. The else branch below adds the ForgotPassword-specific ones.
                if (user != null)
                {
                    //Check whether it is a license key user.
                    if (user.IsLicenseKeyUser)
                    {
                        // License-key users are refused with a message that names the user, and
                        // nothing is logged for them.
                        validationDictionary.AddError("Username", string.Format(CultureInfo.CurrentCulture, Resource.LKeyForgotPassword, userName));
                        return;
                    }
                    if (!user.IsApproved)
                    {
                        validationDictionary.AddError("Username", Resource.InvalidUserName);
                        ScreenType screenType = ScreenType.ForgotPassword;
                        var message = string.Format(CultureInfo.CurrentCulture, Resource.ForgotPasswordInvalidUser, userName);
                        Logger.LogInformation(screenType, message, user.SchoolId, user.UserGuid);
                        return;
                    }
                    //Check whether it is a locked user.
                    if (user.IsLockedOut)
                    {
                        // Same lapse rule as ValidateLogOn. A lapsed lock is cleared and the reset
                        // continues; a lock still in force stops it with the temporary-lock error
                        // and a log entry.
                        var lockedUserLastLockOutDate = user.LastLockoutDate.AddMinutes(Membership.PasswordAttemptWindow);
                        if (DateTime.UtcNow > lockedUserLastLockOutDate)
                        {
                            Membership.GetUser(userName).UnlockUser();
                            user.IsLockedOut = false;
                        }
                        else
                        {
                            validationDictionary.AddError("Username", Resource.TemporaryLock);
                            ScreenType screenType = ScreenType.ForgotPassword;
                            var message = string.Format(CultureInfo.CurrentCulture, Resource.ForgotPasswordLockedUser, userName);
                            Logger.LogInformation(screenType, message, user.SchoolId, user.UserGuid);
                            return;
                        }
                    }

                    //Generate password
                    var newPassword = GeneratePassword();

                    if (!string.IsNullOrWhiteSpace(newPassword))
                    {
                        // The new password is hashed with the user's existing salt, so the stored
                        // salt stays unchanged and must be valid Base64. The plain text is kept in
                        // memory for the email below.
                        var hashedNewPassword = EncryptUsingHashedAlgorithm(newPassword, user.PasswordSalt);
                        DataLayer.Accounts.ResetPassword(user.UserGuid, hashedNewPassword);

                        //Send email once the password is reseted.
                        ResetPasswordSendEmail(validationDictionary, user.UserEmail, user.UserName, newPassword, user.SchoolId);
                        // The database update happens before the email, so a failed send still
                        // leaves the new password stored. In that case the dictionary gets
                        // EmailNotSent, and this success entry is still logged.
                        ScreenType screenType = ScreenType.ForgotPassword;
                        var message = string.Format(CultureInfo.CurrentCulture, Resource.ForgotPasswordSuccessLog, userName);
                        Logger.LogInformation(screenType, message, user.SchoolId, user.UserGuid);
                    }
                }
                else
                {
                    validationDictionary.AddError("Username", Resource.InvalidUserName);
                    ScreenType screenType = ScreenType.ForgotPassword;
                    var message = string.Format(CultureInfo.CurrentCulture, Resource.ForgotPasswordInvalidUser, userName);
                    Logger.LogInformation(screenType, message);
                }
            }
        }

        /// <summary>
        /// Send an email to the User/Admin with new password after reset password.
        /// </summary>
        private static void ResetPasswordSendEmail(IValidation validationDictionary, string emailTo, string username, string newPassword, int? schoolId)
        {
            // The template is formatted with five arguments in this order: user name, new
            // password, then the school's ApplicationUrl, ContactEmail and ContactPhone. Its
            // placeholders {0} to {4} must follow that order. Any exception while building or
            // sending, including a null contact value, is caught and becomes an EmailNotSent error
            // plus an error log entry.
            try
            {
                EmailBaseModel emailBase = new EmailBaseModel();
                emailBase.EmailTo = emailTo;
                emailBase.Subject = Resource.ResetPasswordEmailSubject;
                var EmailTemplate = CommunicationTemplateParser.GetTemplate("PasswordsendviaEmail");

                var schoolContactInfo = ApplicationConfiguration.GetMailTemplate(schoolId);
                // get school email and phone information.
                emailBase.MessageBody = string.Format(CultureInfo.CurrentCulture, EmailTemplate, username, newPassword, schoolContactInfo["ApplicationUrl"].ToString(), schoolContactInfo["ContactEmail"].ToString(), schoolContactInfo["ContactPhone"].ToString());

                EmailProvider.SendEmailBySmtp(emailBase, schoolId);
            }
            catch (Exception exception)
            {
                validationDictionary.AddError("EmailNotSent", Resource.EmailNotSent);
                Logger.LogError(ScreenType.ForgotPassword, exception, schoolId);

            }
        }



        #endregion

        #region Password Helper Methods

        /// <summary>
        /// Encrypt the given password using hashedAlgorithm with Base64Encoding.
        /// </summary>
        internal static string EncryptUsingHashedAlgorithm(string password, string salt)
        {
            // Hashes the salt bytes followed by the password bytes with SHA-1 and returns Base64
            // text. For a 16-byte salt and the password "ab", the buffer is 16 + 4 = 20 bytes, and
            // the 20-byte digest encodes to 28 Base64 characters.
            HashAlgorithm hashAlgorithm = null;
            byte[] passwordBytes = GenerateByteBuffer(password, salt);
            byte[] computedHash = null;

            using (hashAlgorithm = HashAlgorithm.Create("SHA1"))
            {
                computedHash = hashAlgorithm.ComputeHash(passwordBytes);
                return Convert.ToBase64String(computedHash);
            }
        }

        /// <summary>
        /// Generates the byte buffer.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt.</param>
        internal static byte[] GenerateByteBuffer(string password, string salt)
        {
            // The password is encoded as UTF-16 little-endian, two bytes per character. The salt
            // must be valid Base64, or FromBase64String throws FormatException. Salt bytes go
            // first in the buffer and password bytes follow.
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            byte[] saltBytes = Convert.FromBase64String(salt);

            byte[] buffer = new byte[saltBytes.Length + passwordBytes.Length];
            Buffer.BlockCopy(saltBytes, 0, buffer, 0, saltBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, buffer, saltBytes.Length, passwordBytes.Length);

            return buffer;
        }

        #region Randome password generator
        /// <summary>
        /// Produces eight characters: two lowercase letters, two capitals, two digits and two of
        /// the listed symbols, in that fixed group order, for example "kqTZ47#(". CreatePassword
        /// refuses any character already present, ignoring case, so a capital never repeats an
        /// earlier lowercase letter.
        /// </summary>
        internal static string GeneratePassword()
        {
            string alpha = "abcdefghijklmnopqrstuvwxyz";
            string alphaCaps = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string numeric = "0123456789";
            string special = "@#$()%^&*";
            StringBuilder password = new StringBuilder();
            CreatePassword(alpha, 2, password);
            CreatePassword(alphaCaps, 2, password);
            CreatePassword(numeric, 2, password);
            CreatePassword(special, 2, password);
            return password.ToString();
        }
        /// <summary>
        /// One generator is shared by every NextRandom call for the lifetime of the process.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Reads four random bytes as an unsigned value and takes it modulo range, giving 0 to
        /// range-1. For example, 4,294,967,295 % 26 = 21, which picks 'v' from the lowercase set.
        /// range must be positive, or the modulo divides by zero.
        /// </summary>
        private static int NextRandom(int range)
        {
            var bytes = new byte[4];
            random.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)range);
        }

        /// <summary>
        /// Appends length characters from data to password and returns the same builder it was
        /// given. Each pick is redrawn until it no longer occurs in password, compared
        /// case-insensitively. length must therefore not exceed the characters of data not yet
        /// used, or the retry loop never ends.
        /// </summary>
        internal static StringBuilder CreatePassword(string data, int length, StringBuilder password)
        {
            char[] chars = data.ToCharArray();
            int range = chars.Length;
            //Create a random password of the specified length including the specified characterset
            for (int i = 0; i < length; i++)
            {
                int nextPosition = NextRandom(range);
                string val = chars[nextPosition].ToString();
                while (password.ToString().ToLower(CultureInfo.CurrentCulture).IndexOf(val.ToLower(CultureInfo.CurrentCulture), StringComparison.Ordinal) >= 0)
                {
                    nextPosition = NextRandom(range);
                    val = chars[nextPosition].ToString();
                }
                password.Append(val);

            }
            return password;
        }
        #endregion

        #endregion

        #region AccountInfo - Roles

        /// <summary>
        /// Call DataLayer to retrieve the roles to which the User belongs.
        /// </summary>
        public static IEnumerable<ELRALINRole> RetrieveUserRoles(Guid userId)
        {
            return DataLayer.Accounts.GetUserRolesByUserId(userId);
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Check whether the Smtp provider is configured.
        /// </summary>
        /// <param name="applicationName">School app or category app.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "providerDetails")]
        public static bool CheckIsSmtpConfigured(string applicationName)
        {
            // Null or empty names give false. Only the name FACILITY, in any letter case, is
            // checked against the stored SMTP settings; every other name is treated as configured.
            if (string.IsNullOrEmpty(applicationName))
            {
                return false;
            }
            if (applicationName.ToUpperInvariant().Equals("FACILITY"))
            {
                //Check the smtp configuration.
                return DataLayer.EmailProvider.CheckIsSmtpConfigured(applicationName);
            }
            return true;
        }

        #endregion

        #region Change Password

        /// <summary>
        /// Validate the current password of the user.
        /// </summary>
        public static void ValidateUser(IValidation validationDictionary, string userName, string password)
        {
            // Runs only while the dictionary has no errors, so any earlier validation failure
            // skips the membership check entirely.
            if (validationDictionary != null && validationDictionary.IsValid)
            {
                // Validate the username and password against the ASP.NET membership accounts service
                if (!Membership.ValidateUser(userName, password))
                {
                    validationDictionary.AddError("IncorrectCurrentPassword", Resource.IncorrectCurrentPassword);
                }
            }
        }

        /// <summary>
        /// Update the passowrd
        /// </summary>
        public static void UpdatePassword(IValidation validationDictionary, string userName, Guid userId, ChangePassword changePassword)
        {
            // Gated on IsValid like ValidateUser, so an error added by an earlier check leaves the
            // password unchanged. A false return from ChangePassword is reported as an incorrect
            // current password.
            if (validationDictionary != null && validationDictionary.IsValid && changePassword != null)
            {
                // Change the password of the user
                if (!Membership.GetUser(userName).ChangePassword(changePassword.CurrentPassword, changePassword.NewPassword))
                {
                    validationDictionary.AddError("UpdatePasswordFail", Resource.IncorrectCurrentPassword);
                }
                else
                {

                    // The first-logon flag is cleared only after a successful change. The log
                    // entry passes null for the school id because none is known here.
                    ResetFirstLoginFlagForUser(userName);
                    ScreenType screenType = ScreenType.ConfirmMessage;
                    var message = string.Format(CultureInfo.CurrentCulture, Resource.ChangedPasswordFistLogonLog, userName);
                    Logger.LogInformation(screenType, message, null, userId);
                }
            }
        }

        /// <summary>
        /// Reset the FirstLogon flag after successfull change password
        /// </summary>
        internal static void ResetFirstLoginFlagForUser(string userName)
        {
            DataLayer.Accounts.ResetFirstLogOnForUser(userName);
        }

        #endregion

    }
}
