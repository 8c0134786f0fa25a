using System;
using ELRALIN.Component;
using ELRALIN.Configuration;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ApplicationConfigurationBusiness = ELRALIN.Business.ApplicationConfiguration;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// System and school configuration screens over the business configuration, with the user,
    /// school and role of the session.
    /// </summary>
    public class ConfigurationHelper : IDisposable
    {
        private bool disposed;

        protected IValidation ValidationDictionary { get; set; }

        /// <summary>
        /// A null controller throws ArgumentNullException. The Save methods below record their
        /// errors in this controller's ModelState.
        /// </summary>
        public ConfigurationHelper(BaseController controller)
        {
            if (controller != null)
            {
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            }
            else
            {
                throw new ArgumentNullException("controller");
            }
        }

        /// <summary>
        /// Read from the session on every use, so each save carries the role that is current at
        /// that moment.
        /// </summary>
        private static ELRALINRole RoleId
        {
            get { return (ELRALINRole)SessionCache.RoleId; }
        }

        /// <summary>
        /// The system configuration with the super user's mail settings.
        /// </summary>
        public static SystemConfigurations GetSystemConfiguration()
        {
            // A null from the business layer becomes an empty configuration. The mail settings can
            // then always be attached, and the caller never gets null.
            SystemConfigurations systemConfigurations = ApplicationConfigurationBusiness.GetSystemConfigurations() ?? new SystemConfigurations();
            systemConfigurations.EmailProvider = ApplicationConfigurationBusiness.GetSuperUserApplicationConfiguration();
            return systemConfigurations;
        }

        /// <summary>
        /// The school's configuration with its mail settings.
        /// </summary>
        public static SchoolApplicationConfiguration GetSchoolConfiguration(int schoolId)
        {
            SchoolApplicationConfiguration schoolConfiguration = ApplicationConfigurationBusiness.GetSchoolConfigurations(schoolId) ?? new SchoolApplicationConfiguration();
            // Mail settings are looked up for this school under the configured MIS application
            // name.
            schoolConfiguration.EmailProvider = ApplicationConfigurationBusiness.GetSchoolUserApplicationConfiguration(schoolId, CommonSetting.Default.MISApplicationName);
            return schoolConfiguration;
        }

        public ModelStateWrapper SaveApplicationConfig(Model.EmailProvider applicationConfig, out int result)
        {
            result = ApplicationConfigurationBusiness.SaveApplicationConfig(ValidationDictionary, applicationConfig, SessionCache.SchoolId, SessionCache.UserId, RoleId, SessionCache.UserName);
            // The business call records its errors in ValidationDictionary, which is handed back
            // for the caller to check. After Dispose this is null.
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveApplicationUrl(string applicationUrl)
        {
            // No user, school or role is passed here, unlike the frequency and retention saves.
            ApplicationConfigurationBusiness.SaveApplicationUrl(ValidationDictionary, applicationUrl);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveMessageSendFrequency(short frequency)
        {
            // Identity is passed in the order user name, school, user, role. SaveApplicationConfig
            // differs and takes the user name last.
            ApplicationConfigurationBusiness.SaveMessageSendFrequency(ValidationDictionary, frequency, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, RoleId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveCoreComponentFrequencyForEDI(short frequency)
        {
            ApplicationConfigurationBusiness.SaveCoreComponentFrequencyForEdi(ValidationDictionary, frequency, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, RoleId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SavePollingFrequency(short frequency)
        {
            ApplicationConfigurationBusiness.SavePollingFrequency(ValidationDictionary, frequency, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, RoleId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveNoOfDaysToStoreMessagesLogs(int noOfDaysToStoreAuditLogs, int noOfDaysToStoreBusinessErrorLogs, int noOfDaysToStoreFeedbackMessages, int noOfDaysToStoreMessages)
        {
            // The four day counts are all int, so the compiler would not catch a swap. Keep them
            // in the business method's order.
            ApplicationConfigurationBusiness.SaveNoOfDaysToStoreMessagesLogs(ValidationDictionary, noOfDaysToStoreAuditLogs, noOfDaysToStoreBusinessErrorLogs, noOfDaysToStoreFeedbackMessages, noOfDaysToStoreMessages, SessionCache.UserName, SessionCache.SchoolId, SessionCache.UserId, RoleId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveContactEmailPhone(string contactEmail, string contactPhone)
        {
            ApplicationConfigurationBusiness.SaveContactEmailPhone(ValidationDictionary, contactEmail, contactPhone);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveSchoolApplicationConfig(SchoolEmailProvider schoolEmailProvider, out int result)
        {
            result = ApplicationConfigurationBusiness.SaveSchoolApplicationConfig(ValidationDictionary, schoolEmailProvider, SessionCache.SchoolId, SessionCache.UserId, RoleId, SessionCache.UserName);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveSchoolContactEmailPhone(string contactEmail, string contactPhone, int schoolConfigurationId, int schoolId)
        {
            // School id and configuration id come from the caller, not from the session as in
            // SaveSchoolApplicationConfig.
            ApplicationConfigurationBusiness.SaveSchoolContactEmailPhone(ValidationDictionary, contactEmail, contactPhone, schoolConfigurationId, schoolId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public ModelStateWrapper SaveSchoolEDIExceptionHandling(string numberOfAttempt, int schoolConfigurationId, int schoolId)
        {
            ApplicationConfigurationBusiness.SaveSchoolEdiExceptionHandling(ValidationDictionary, numberOfAttempt, schoolConfigurationId, schoolId);
            return ValidationDictionary as ModelStateWrapper;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    ValidationDictionary = null;
                }

                disposed = true;
            }
        }
    }
}
