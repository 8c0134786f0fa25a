/*
 * Defines the school user form model and its validation rules. Data annotations limit the user
 * name to 6 to 50 characters from a fixed set, cap the name fields at 255 and the email at 256
 * characters, and require a well-formed email. They limit the password to 6 to 99 characters from
 * letters, digits and @#$()%^&*, and require the confirmation to equal it. Error messages and
 * labels come from resource strings. The role list, password hash, approval and licence-key flags
 * carry no validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Web.Security;
using ELRALIN.Resources;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    [Serializable]
    public class SchoolUser
    {
        /// <summary>
        /// The regex is anchored at both ends and its class has no space, so a name such as "john
        /// doe" fails. A name such as "jdoe99" passes both length checks and the regex.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "UserName")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MinLength(6, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMinLength")]
        [RegularExpression(@"^[-a-zA-Z0-9.?$!""#%&'()^_`{}~)]+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyValidateCharacters")]
        [MaxLength(50, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string UserName { set; get; }

        /// <summary>
        /// The user id has no validation attributes.
        /// </summary>
        public Guid UserId { set; get; }

        [Display(ResourceType = typeof(Resource), Name = "Forename")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string Forename { set; get; }

        [Display(ResourceType = typeof(Resource), Name = "Surname")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string Surname { set; get; }

        public string Role { set; get; }
        public string Status { set; get; }

        public bool IsApproved { set; get; }

        [Display(ResourceType = typeof(Resource), Name = "Email")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(256, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "EmailFormat", ErrorMessage = null)]
        public string Email { set; get; }

        public IEnumerable<SelectListItem> RoleList { set; get; }

        /// <summary>
        /// Required only rejects null for a non-string value, so an empty but non-null collection
        /// of roles passes this check.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "Role")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public IEnumerable<int> SelectedRoles { set; get; }

        /// <summary>
        /// Under these rules "abc12" fails MinLength, and "pass word1" fails the regex because of
        /// its space.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "SchoolUserPassword")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MinLength(6, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMinLength")]
        [RegularExpression(@"^[a-zA-Z0-9@#$()%^&*]+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolPasswordPolicyValidateCharacters")]
        [MaxLength(99, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string Password { set; get; }

        /// <summary>
        /// Compare matches this value against Password. The same length and character rules are
        /// repeated here, so a mismatch and a bad format can each give their own message.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "SchoolUserConfirmPassword")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolComparePasswordPolicyValidate")]
        [MinLength(6, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMinLength")]
        [RegularExpression(@"^[a-zA-Z0-9@#$()%^&*]+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolPasswordPolicyValidateCharacters")]
        [MaxLength(99, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string ConfirmPassword { set; get; }

        public string PasswordHash { set; get; }

        public bool IsLicenseKeyUser { set; get; }
    }
}
