/*
 * Form model for a school's application settings: a contact email and phone number, how many
 * attempts the system makes when checking an awarding-organisation connection, and the email
 * provider settings. Validation attributes enforce the rules below, with messages looked up in
 * Resource.
 */
using ELRALIN.Global;
using ELRALIN.Resources;
using System;
using System.Web.Mvc;

namespace ELRALIN.Model
{
    [Serializable]
    public class SchoolApplicationConfiguration
    {
        public SchoolEmailProvider EmailProvider { get; set; }

        /// <summary>
        /// Its three members have the same names as the three validated properties below.
        /// </summary>
        public enum SchoolConfigurationColumName
        {
            ContactEmail,

            ContactPhoneNumber,

            NumberOfAttemptCheckForAOConnection
        }

        /// <summary>
        /// The setter can only be used inside this class or a subclass, so callers and model
        /// binders outside cannot assign it.
        /// </summary>
        public int SchoolConfigurationId { get; protected set; }

        [System.ComponentModel.DataAnnotations.Required(
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "RequiredField")]
        [System.ComponentModel.DataAnnotations.MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resource), Name = "ContactEmail")]
        [System.ComponentModel.DataAnnotations.EmailAddress(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "EmailFormat")]
        public string ContactEmail { get; set; }

        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resource), Name = "ContactPhoneNumber")]
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [System.ComponentModel.DataAnnotations.RegularExpression(
            "^[+]?[0-9]{0,35}$",
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "EmailFormat")]
        public string ContactPhoneNumber { get; set; }

        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Resource), Name = "AttemptsMadeBySystem")]
        [System.ComponentModel.DataAnnotations.Required(
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "RequiredField")]
        [System.ComponentModel.DataAnnotations.Range(1, 5, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "NumberOfAttemptExceptionHandling")]
        public short NumberOfAttemptCheckForAOConnection { get; set; }
    }
}
