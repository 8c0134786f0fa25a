using System;
using System.ComponentModel.DataAnnotations;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    /// <summary>
    /// Sign-in form model. Both fields are Required, so an empty user name or password fails
    /// validation before any check against stored accounts.
    /// </summary>
    [Serializable]
    public class User : BaseModel
    {
        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "UserName")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "Password")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
