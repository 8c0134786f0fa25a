/*
 * Carries the three fields of a password-change form and declares their validation through data
 * annotations, with every label and error message looked up by key in Resource. The current
 * password is only required. The new password and its confirmation share the same length and
 * character rules, and the confirmation must also match the new password exactly.
 */
using ELRALIN.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    /// <summary>
    /// NewPassword and ConfirmNewPassword must be 6 to 99 characters long and use only ASCII
    /// letters, digits and @#$()%^&amp;*. For example, "abc12" fails MinLength because it has 5
    /// characters, and "abc 123" fails the pattern because of its space. Compare then rejects a
    /// confirmation that differs from NewPassword in any character, including case.
    /// </summary>
    [Serializable]
    public class ChangePassword : BaseModel
    {

        /// <summary>
        /// Gets or sets the current password.
        /// </summary>
        /// <value>
        /// The current password.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "CurrentPassword")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string CurrentPassword { get; set; }

        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        /// <value>
        /// The new password.
        /// </value>
        [MinLength(6, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMinLength")]
        [MaxLength(99, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [RegularExpression("^[a-zA-Z0-9@#$()%^&*]+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolPasswordPolicyValidateCharacters")]
        [Display(ResourceType = typeof(Resource), Name = "NewPassword")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Gets or sets the confirm new password.
        /// </summary>
        /// <value>
        /// The confirm new password.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "ConfirmNewPassword")]
        [Compare("NewPassword", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolComparePasswordPolicyValidate")]
        [RegularExpression("^[a-zA-Z0-9@#$()%^&*]+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolPasswordPolicyValidateCharacters")]
        [MinLength(6, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMinLength")]
        [MaxLength(99, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string ConfirmNewPassword { get; set; }
    }
}
