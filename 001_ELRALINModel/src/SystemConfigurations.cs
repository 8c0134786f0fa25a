/*
 * Defines the editable system settings as two serializable models checked by DataAnnotations.
 * EmailProvider holds the mail server connection details. SystemConfigurations holds an
 * EmailProvider together with the application URL, contact details, three frequencies in minutes
 * and four retention periods in days. Every label and error message is looked up in the Resource
 * class by name, so each name used here must exist there. The nested SystemConfigurationColumName
 * enum lists the ten scalar setting names.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    /// <summary>
    /// Mail server settings. Email, UserId and Host are required and capped at 255 characters;
    /// Password is optional and also capped at 255.
    /// </summary>
    [Serializable]
    public class EmailProvider
    {
        /// <summary>
        /// EmailAddress checks only the format. The 255-character cap shows the
        /// SchoolUserPolicyMaxLength message.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "EmailFormat")]
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [Display(ResourceType = typeof(Resource), Name = "Email")]
        public string Email { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "UserID")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        public string UserId { get; set; }

        /// <summary>
        /// Not marked Required, so model validation accepts a blank password whatever
        /// AuthenticationRequired holds.
        /// </summary>
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [Display(ResourceType = typeof(Resource), Name = "SchoolUserPassword")]
        public string Password { get; set; }

        /// <summary>
        /// Plain flag with no validation attributes.
        /// </summary>
        public bool IsPasswordChanged { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "AuthenticationRequired")]
        public bool AuthenticationRequired { get; set; }

        /// <summary>
        /// Required and capped at 255 characters; no host format check is applied.
        /// </summary>
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength"), Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "Host", ResourceType = typeof(Resource))]
        public string Host { get; set; }

        /// <summary>
        /// Because Port is nullable, Required rejects a missing value. Range then accepts 0 to 9999
        /// inclusive, so 587 passes and 10000 fails.
        /// </summary>
        [Range(0, 9999), Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [Display(ResourceType = typeof(Resource), Name = "Port")]
        public Nullable<int> Port { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP")]
        public int SMTPEmailProviderId { get; set; }

    }

    /// <summary>
    /// This class defines all the system configurations required by ELRALIN.
    /// </summary>
    [Serializable]
    public class SystemConfigurations
    {
        public EmailProvider EmailProvider { get; set; }

        /// <summary>
        /// Ten names, spelled exactly like the ten scalar setting properties below; EmailProvider
        /// and SystemConfigurationId have no entry.
        /// </summary>
        public enum SystemConfigurationColumName
        {
            ELRALINApplicationUrl,
            ContactEmail,
            ContactPhoneNumber,
            PickupFileFromEdiFolderInMinutes,
            SendELRALINRequestInMinutes,
            PollingInMinutes,
            NoOfDaysToStoreAuditLogs,
            NoOfDaysToStoreMessages,
            NoOfDaysToStoreFeedbackMessages,
            NoOfDaysToStoreBusinessErrorLogs
        }

        /// <summary>
        /// Identifier of the settings row; it carries no validation attributes.
        /// </summary>
        public int SystemConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the ELRALIN application URL.
        /// </summary>
        /// <value>
        /// The ELRALIN application URL.
        /// </value>
        [Url(ErrorMessageResourceName="InvalidUrl",ErrorMessageResourceType=typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "ApplicationUrl", ResourceType = typeof(Resource))]
        public string ELRALINApplicationUrl { get; set; }

        /// <summary>
        /// Required, checked for email format and capped at 255 characters, using the same messages
        /// as EmailProvider.Email.
        /// </summary>
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [EmailAddress(ErrorMessageResourceName = "EmailFormat", ErrorMessageResourceType = typeof(Resource))]
        [MaxLength(255, ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "SchoolUserPolicyMaxLength")]
        [Display(Name = "ContactEmail", ResourceType = typeof(Resource))]    
        public string ContactEmail { get; set; }

        /// <summary>
        /// The pattern allows an optional leading plus, then up to 35 digits: +123 passes, but 12
        /// 34 fails on the space. Because {0,35} admits zero digits, a lone + matches, and only
        /// Required rejects an empty value. On a mismatch the EmailFormat resource text is shown.
        /// </summary>
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [RegularExpression("^[+]?[0-9]{0,35}$",ErrorMessageResourceName="EmailFormat",ErrorMessageResourceType=typeof(Resource))]
        [Display(Name = "ContactPhoneNumber", ResourceType = typeof(Resource))]      
        public string ContactPhoneNumber { get; set; }

        /// <summary>
        /// An Int16 number of minutes. Range 1 to 1440 caps it at one day (24 × 60 = 1440), so 0
        /// and 1441 fail.
        /// </summary>
        [Range(1, 1440, ErrorMessageResourceName="CoreComponentFrequencyLimit",
            ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "CoreComponentFrequencyInputLabel", ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        public Int16 PickupFileFromEdiFolderInMinutes { get; set; }

        /// <summary>
        /// Same 1 to 1440 minute bounds and CoreComponentFrequencyLimit message as
        /// PickupFileFromEdiFolderInMinutes.
        /// </summary>
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [Range(1, 1440, ErrorMessageResourceName = "CoreComponentFrequencyLimit",
            ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "MessageSendFrequencyLabel", ResourceType = typeof(Resource))]
        public Int16 SendELRALINRequestInMinutes { get; set; }

        /// <summary>
        /// The lower bound is 30 rather than 1, so a value of 15 fails here while it would pass the
        /// other two frequency fields. The upper bound is again 1440, and its own
        /// PollingFrequencyLimit message is shown.
        /// </summary>
        [Display(Name = "PollingFrequencyLabel", ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [Range(30, 1440, ErrorMessageResourceName="PollingFrequencyLimit",
            ErrorMessageResourceType = typeof(Resource))]
        public Int16 PollingInMinutes { get; set; }

        /// <summary>
        /// Retention periods are Int32 with Range 30 to 365 days: 29 and 366 fail, while 30 through
        /// 365 pass. All four share the DayRangeToStoreLogsMessages message.
        /// </summary>
        [Range(30, 365, ErrorMessageResourceName = "DayRangeToStoreLogsMessages",
            ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "DaysForWhichAuditLogsWillBeStored", ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        public Int32 NoOfDaysToStoreAuditLogs { get; set; }

        /// <summary>
        /// Same 30 to 365 day range and message as NoOfDaysToStoreAuditLogs.
        /// </summary>
        [Range(30, 365, ErrorMessageResourceName = "DayRangeToStoreLogsMessages",
            ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "DaysForWhichMessagesWillBeStored", ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        public Int32 NoOfDaysToStoreMessages { get; set; }

        /// <summary>
        /// Same 30 to 365 day range; only the attribute order differs, which does not change
        /// validation.
        /// </summary>
        [Display(Name = "DaysForWhichFeedbackMessagesReceivedWillBeStored", ResourceType = typeof(Resource))]
        [Range(30, 365, ErrorMessageResourceName = "DayRangeToStoreLogsMessages",
            ErrorMessageResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        public Int32 NoOfDaysToStoreFeedbackMessages { get; set; }

        /// <summary>
        /// Same 30 to 365 day bounds as the other three retention settings.
        /// </summary>
        [Display(Name = "DaysForWhichBusinessErrorLogsWillBeStored", ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resource))]
        [Range(30, 365, ErrorMessageResourceName = "DayRangeToStoreLogsMessages",
            ErrorMessageResourceType = typeof(Resource))]
        public Int32 NoOfDaysToStoreBusinessErrorLogs { get; set; }
    }
}
