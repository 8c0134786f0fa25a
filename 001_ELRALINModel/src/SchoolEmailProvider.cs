/*
 * Holds the email-sending settings for a school: which integration mode is selected, plus the
 * addresses, credentials, host and port. Three read-only flags are derived from
 * SelectedEmailIntegrationMode. The other properties carry DataAnnotations rules, and none of
 * those attributes depends on the selected mode.
 */
using System.Diagnostics.CodeAnalysis;
using ELRALIN.Global;
using ELRALIN.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    [Serializable]
    public class SchoolEmailProvider
    {
        #region Properties
        public EmailIntegrationMode SelectedEmailIntegrationMode { get; set; }

        public int EmailConfigurationChoice { get; set; }

        public bool IsFacilityInstallation { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        public bool IsEmailIntegrationModeNone
        {
            get
            {
                var returnValue = false;
                if (SelectedEmailIntegrationMode == EmailIntegrationMode.None)
                {
                    returnValue = true;
                }
                return returnValue;
            }
            set
            {
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP")]
        public bool IsEmailIntegrationModeSMTP
        {
            get
            {
                var returnValue = false;
                if (SelectedEmailIntegrationMode == EmailIntegrationMode.SMTP)
                {
                    returnValue = true;
                }
                return returnValue;
            }
            set
            {
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")]
        public bool IsEmailIntegrationModeAmazon
        {
            get
            {
                var returnValue = false;
                if (SelectedEmailIntegrationMode == EmailIntegrationMode.Amazon)
                {
                    returnValue = true;
                }
                return returnValue;
            }
            set
            {
            }
        }

        [Display(ResourceType = typeof(Resource), Name = "SchoolEmail")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "EmailFormat")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP")]
        public string SMTPEmail { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "SchoolEmail")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "EmailFormat")]
        public string AmazonCloudEmail { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "UserID")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string UserId { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "SchoolUserPassword")]
        [MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string Password { get; set; }

        public bool IsPasswordChanged { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "AuthenticationRequired")]
        public bool AuthenticationRequired { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "Host")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(
            255,
            ErrorMessageResourceType = typeof(Resource),
            ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string Host { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "Port")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Range(0, 9999)]
        public int? Port { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP")]
        public int SMTPEmailProviderId { get; set; }

        public int? SchoolId { get; set; }
        #endregion
    }
}
