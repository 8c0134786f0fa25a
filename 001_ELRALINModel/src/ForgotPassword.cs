using System;
using System.ComponentModel.DataAnnotations;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    /// <summary>
    /// Recovery asks only for the user name. Required rejects an empty value with the shared
    /// resource message.
    /// </summary>
    [Serializable]
    public class ForgotPassword : BaseModel
    {
        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "UserName")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string UserName { get; set; }
    }
}
