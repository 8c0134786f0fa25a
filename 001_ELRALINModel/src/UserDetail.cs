using System;

namespace ELRALIN.Model
{
    /// <summary>
    /// This type is serializable and holds Password and PasswordSalt. Any serialized copy of it
    /// therefore includes those values.
    /// </summary>
    [Serializable]
    public class UserDetail
    {

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user unique Id.
        /// </summary>
        /// <value>
        /// The user unique identifier.
        /// </value>
        public Guid UserGuid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is approved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is approved; otherwise, <c>false</c>.
        /// </value>
        public bool IsApproved { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is locked out.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is locked out; otherwise, <c>false</c>.
        /// </value>
        public bool IsLockedOut { get; set; }

        /// <summary>
        /// Gets or sets the last password changed date.
        /// </summary>
        /// <value>
        /// The last password changed date.
        /// </value>
        public DateTime LastPasswordChangedDate { get; set; }

        /// <summary>
        /// Gets or sets the failed password attempt count.
        /// </summary>
        /// <value>
        /// The failed password attempt count.
        /// </value>
        public int FailedPasswordAttemptCount { get; set; }

        /// <summary>
        /// Gets or sets the failed password answer attempt count.
        /// </summary>
        /// <value>
        /// The failed password answer attempt count.
        /// </value>
        public int FailedPasswordAnswerAttemptCount { get; set; }

        /// <summary>
        /// Gets or sets the forename.
        /// </summary>
        /// <value>
        /// The forename.
        /// </value>
        public string Forename { get; set; }

        /// <summary>
        /// Gets or sets the surname.
        /// </summary>
        /// <value>
        /// The surname.
        /// </value>
        public string Surname { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the last log on date.
        /// </summary>
        /// <value>
        /// The last log on date.
        /// </value>
        public DateTime LastLogOnDate { get; set; }

        /// <summary>
        /// Gets or sets the last activity date.
        /// </summary>
        /// <value>
        /// The last activity date.
        /// </value>
        public DateTime LastActivityDate { get; set; }

        /// <summary>
        /// Gets or sets the school identifier.
        /// </summary>
        /// <value>
        /// The school identifier.
        /// </value>
        public int? SchoolId { get; set; }

        /// <summary>
        /// Gets or sets the last lockout date.
        /// </summary>
        /// <value>
        /// The last lockout date.
        /// </value>
        public DateTime LastLockoutDate { get; set; }

        /// <summary>
        /// Gets or sets the user email.
        /// </summary>
        /// <value>
        /// The user email.
        /// </value>
        public string UserEmail { get; set; }

        /// <summary>
        /// Gets or sets the password salt.
        /// </summary>
        /// <value>
        /// The password salt.
        /// </value>
        public string PasswordSalt { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the school.
        /// </summary>
        /// <value>
        /// The name of the school.
        /// </value>
        public string SchoolName { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is license key user.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is license key user; otherwise, <c>false</c>.
        /// </value>
        public bool IsLicenseKeyUser
        {
            // This flag and IsFirstTimeLogOn default to false when not set by whatever fills the
            // object.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first time log on.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is first time log on; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirstTimeLogOn
        {
            get;
            set;
        }
    }
}
