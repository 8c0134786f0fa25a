namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using ELRALIN.DataLayer;
    using ELRALIN.Global;
    using ELRALIN.Logging;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// ELRALIN System Business
    /// </summary>
    public static class ApplicationConfiguration
    {
        /// <summary>
        /// Stored passwords are never sent to the screen; this placeholder stands in for them.
        /// Getting it back unchanged on save means "keep the existing password".
        /// </summary>
        private const string DummyPasswordText = "oldpassword";

        /// <summary>
        /// Get Superuser Application Configuration
        /// </summary>
        /// <returns>EmailProvider</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static Model.EmailProvider GetSuperUserApplicationConfiguration()
        {
            // A null result means no superuser email settings are stored yet.
            Model.EmailProvider emailProvider = ELRALIN.DataLayer.ApplicationConfiguration.GetSuperUserApplicationConfiguration();

            if (emailProvider != null)
            {
                // An empty stored password stays empty, so the screen can tell "no password" apart
                // from "password set".
                if (string.IsNullOrEmpty(emailProvider.Password))
                {
                    emailProvider.Password = string.Empty;
                }
                else
                {
                    //// Show dummy password in the screen.
                    emailProvider.Password = DummyPasswordText;
                }
            }
            else
            {
                // With no stored settings, an empty provider is returned so callers never receive
                // null.
                emailProvider = new Model.EmailProvider { Password = string.Empty };
            }

            return emailProvider;
        }

        /// <summary>
        /// Get the System configuration values.
        /// </summary>
        /// <returns>The system configuration values.</returns>
        public static SystemConfigurations GetSystemConfigurations()
        {
            return ELRALIN.DataLayer.ApplicationConfiguration.GetSystemConfigurations();
        }

        /// <summary>
        /// Save Application configuration
        /// </summary>
        /// <param name="validationDictionary">Validation Dictionary</param>
        /// <param name="applicationConfig">Application Configuration</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        /// <param name="userName">The user name.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>Returns counts</returns>
        public static int SaveApplicationConfig(IValidation validationDictionary, Model.EmailProvider applicationConfig, int? schoolId, Guid? userId, ELRALINRole? roleType, string userName)
        {
            int count = 0;
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (applicationConfig == null)
            {
                throw new System.ArgumentNullException("applicationConfig");
            }

            // When validation fails nothing is saved and nothing is logged, and the method returns
            // 0.
            if (validationDictionary.IsValid)
            {
                // Anything other than the placeholder, compared ignoring case, is taken as a new
                // password. An empty value counts as changed too.
                if (string.Compare(applicationConfig.Password, DummyPasswordText, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    applicationConfig.IsPasswordChanged = true;
                }

                // The count is whatever the data layer returns; it is 0 only when validation
                // failed.
                count = ELRALIN.DataLayer.ApplicationConfiguration.SaveApplicationConfig(applicationConfig);

                Logger.LogInformation(
                    ScreenType.SuperUserScreen,
                    string.Format(CultureInfo.CurrentCulture, Resource.configurationSaveAuditlogMessage, userName),
                    schoolId,
                    userId,
                    roleType);
            }

            return count;
        }

        /// <summary>
        /// Save application url.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="applicationUrl">The application url.</param>
        public static void SaveApplicationUrl(IValidation validationDictionary, string applicationUrl)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                // A single key is written here, with "|" as the separator instead of ",". This
                // keeps a comma in the URL from splitting the value.
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(Model.SystemConfigurations.SystemConfigurationColumName.ELRALINApplicationUrl.ToString(), applicationUrl, "|");
            }
        }

        /// <summary>
        /// Save Core Component Frequency For Edi
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="frequency">How long the core component should wait before processing the messages.</param>
        /// <param name="userName">Person the user who submits the frequency</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        public static void SaveCoreComponentFrequencyForEdi(IValidation validationDictionary, int frequency, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                // The old settings are read before the update so the audit message can show the
                // previous value next to the new one.
                SystemConfigurations configurations = GetSystemConfigurations();
                // The invariant culture keeps the stored number free of group separators, so the
                // "," separator cannot split it.
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(Model.SystemConfigurations.SystemConfigurationColumName.PickupFileFromEdiFolderInMinutes.ToString(), frequency.ToString(CultureInfo.InvariantCulture), ",");

                Logger.LogInformation(
                    ScreenType.SuperUserScreen,
                    string.Format(CultureInfo.CurrentCulture, Resource.CoreComponentFrequencySaveAuditlogMessage, userName, configurations.PickupFileFromEdiFolderInMinutes, frequency.ToString(CultureInfo.InvariantCulture)),
                    schoolId,
                    userId,
                    roleType);
            }
        }

        /// <summary>
        /// Save Message Send Frequency
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        public static void SaveMessageSendFrequency(IValidation validationDictionary, int frequency, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                // The old value is read first so the audit entry records both the previous and the
                // new send frequency.
                SystemConfigurations configurations = GetSystemConfigurations();
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(Model.SystemConfigurations.SystemConfigurationColumName.SendELRALINRequestInMinutes.ToString(), frequency.ToString(CultureInfo.InvariantCulture), ",");

                Logger.LogInformation(
                    ScreenType.SuperUserScreen,
                    string.Format(CultureInfo.CurrentCulture, Resource.MessageSendFrequencySaveAuditlogMessage, userName, configurations.SendELRALINRequestInMinutes, frequency.ToString(CultureInfo.InvariantCulture)),
                    schoolId,
                    userId,
                    roleType);
            }
        }

        /// <summary>
        /// Save polling Frequency.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        public static void SavePollingFrequency(IValidation validationDictionary, int frequency, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                // The previous polling value is captured before the update for the audit message.
                SystemConfigurations configurations = GetSystemConfigurations();
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(Model.SystemConfigurations.SystemConfigurationColumName.PollingInMinutes.ToString(), frequency.ToString(CultureInfo.InvariantCulture), ",");

                Logger.LogInformation(
                    ScreenType.SuperUserScreen,
                    string.Format(CultureInfo.CurrentCulture, Resource.PollingFrequencySaveAuditlogMessage, userName, configurations.PollingInMinutes, frequency.ToString(CultureInfo.InvariantCulture)),
                    schoolId,
                    userId,
                    roleType);
            }
        }

        /// <summary>
        /// Save no of days to keep messages &amp; logs
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="noOfDaysToStoreAuditLogs">The no of days to store audit logs.</param>
        /// <param name="noOfDaysToStoreBusinessErrorLogs">The no of days to store business error logs.</param>
        /// <param name="noOfDaysToStoreFeedbackMessages">The no of days to store feedback messages.</param>
        /// <param name="noOfDaysToStoreMessages">The no of days to store messages.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        public static void SaveNoOfDaysToStoreMessagesLogs(IValidation validationDictionary, int noOfDaysToStoreAuditLogs, int noOfDaysToStoreBusinessErrorLogs, int noOfDaysToStoreFeedbackMessages, int noOfDaysToStoreMessages, string userName, int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                // The data layer pairs keys with values by position. The keys run messages,
                // feedback, business errors, audit logs.
                string keys = Model.SystemConfigurations.SystemConfigurationColumName.NoOfDaysToStoreMessages.ToString() + "," + Model.SystemConfigurations.SystemConfigurationColumName.NoOfDaysToStoreFeedbackMessages.ToString() + "," + Model.SystemConfigurations.SystemConfigurationColumName.NoOfDaysToStoreBusinessErrorLogs.ToString() + "," + Model.SystemConfigurations.SystemConfigurationColumName.NoOfDaysToStoreAuditLogs.ToString();

                // The values run in the same order as the keys.
                string values = noOfDaysToStoreMessages + "," + noOfDaysToStoreFeedbackMessages + "," + noOfDaysToStoreBusinessErrorLogs + "," + noOfDaysToStoreAuditLogs;

                // The old settings are read before the update so each changed setting can be
                // logged with its previous value.
                SystemConfigurations configurations = GetSystemConfigurations();
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(keys, values, ",");

                // Only settings whose value actually changed produce an audit entry. Submitting
                // unchanged values logs nothing.
                if (configurations.NoOfDaysToStoreAuditLogs != noOfDaysToStoreAuditLogs)
                {
                    Logger.LogInformation(
                        ScreenType.SuperUserScreen,
                        string.Format(CultureInfo.CurrentCulture, Resource.DaysForWhichAuditLogsWillBeStoredAuditLog, userName, configurations.NoOfDaysToStoreAuditLogs, noOfDaysToStoreAuditLogs.ToString(CultureInfo.InvariantCulture)),
                        schoolId,
                        userId,
                        roleType);
                }

                if (configurations.NoOfDaysToStoreBusinessErrorLogs != noOfDaysToStoreBusinessErrorLogs)
                {
                    Logger.LogInformation(
                        ScreenType.SuperUserScreen,
                        string.Format(CultureInfo.CurrentCulture, Resource.DaysForWhichBusinessErrorLogsWillBeStoredAuditLog, userName, configurations.NoOfDaysToStoreBusinessErrorLogs, noOfDaysToStoreBusinessErrorLogs.ToString(CultureInfo.InvariantCulture)),
                        schoolId,
                        userId,
                        roleType);
                }

                if (configurations.NoOfDaysToStoreFeedbackMessages != noOfDaysToStoreFeedbackMessages)
                {
                    Logger.LogInformation(
                        ScreenType.SuperUserScreen,
                        string.Format(CultureInfo.CurrentCulture, Resource.DaysForWhichFeedbackMessagesReceivedWillBeStoredAuditLog, userName, configurations.NoOfDaysToStoreFeedbackMessages, noOfDaysToStoreFeedbackMessages.ToString(CultureInfo.InvariantCulture)),
                        schoolId,
                        userId,
                        roleType);
                }

                if (configurations.NoOfDaysToStoreMessages != noOfDaysToStoreMessages)
                {
                    Logger.LogInformation(
                        ScreenType.SuperUserScreen,
                        string.Format(CultureInfo.CurrentCulture, Resource.DaysForWhichMessagesWillBeStoredAuditLog, userName, configurations.NoOfDaysToStoreMessages, noOfDaysToStoreMessages.ToString(CultureInfo.InvariantCulture)),
                        schoolId,
                        userId,
                        roleType);
                }
            }
        }

        /// <summary>
        /// Save Contact Email
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="contactEmail">The configuration value1.</param>
        /// <param name="contactPhone">The configuration value2.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        public static void SaveContactEmailPhone(IValidation validationDictionary, string contactEmail, string contactPhone)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                string keys = Model.SystemConfigurations.SystemConfigurationColumName.ContactEmail.ToString() + "," + Model.SystemConfigurations.SystemConfigurationColumName.ContactPhoneNumber.ToString();
                // The two values are joined with ","; a comma inside the email or phone would
                // shift the pairing of keys and values.
                string values = contactEmail + "," + contactPhone;

                //// update the configuration
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSystemConfigurations(keys, values, ",");
            }
        }

        /// <summary>
        /// Get the school configurations.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <returns>The school configurations.</returns>
        public static SchoolApplicationConfiguration GetSchoolConfigurations(int schoolId)
        {
            SchoolApplicationConfiguration schoolConfigurations = ELRALIN.DataLayer.ApplicationConfiguration.GetSchoolConfigurations(schoolId);            
            return schoolConfigurations;
        }

        /// <summary>
        /// Save School Contact Email and Phone number.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="contactEmail">The configuration value1.</param>
        /// <param name="contactPhone">The configuration value2.</param>
        /// <param name="schoolConfigurationId">The school Configuration Id</param>
        /// <param name="schoolId">The school id.</param>
        public static void SaveSchoolContactEmailPhone(IValidation validationDictionary, string contactEmail, string contactPhone, int schoolConfigurationId, int schoolId)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                string keys = Model.SchoolApplicationConfiguration.SchoolConfigurationColumName.ContactEmail.ToString() + "," + Model.SchoolApplicationConfiguration.SchoolConfigurationColumName.ContactPhoneNumber.ToString();
                // Keys and values are paired by position through the "," separator, so a comma
                // inside either value breaks the pairing.
                string values = contactEmail + "," + contactPhone;

                //// update the configuration
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSchoolConfigurations(keys, values, ",", schoolConfigurationId, schoolId);
            }
        }

        /// <summary>
        /// Save School EDI Exception Handling.
        /// </summary>
        /// <param name="validationDictionary">The validation dictionary.</param>
        /// <param name="numberOfAttempt">The number Of Attempt.</param>
        /// <param name="schoolConfigurationId">The school Configuration Id</param>
        /// <param name="schoolId">The school id.</param>
        public static void SaveSchoolEdiExceptionHandling(IValidation validationDictionary, string numberOfAttempt, int schoolConfigurationId, int schoolId)
        {
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (validationDictionary.IsValid)
            {
                string keys = Model.SchoolApplicationConfiguration.SchoolConfigurationColumName.NumberOfAttemptCheckForAOConnection.ToString();
                // The attempt count is stored as the raw string the caller gave, with no numeric
                // check here.
                string values = numberOfAttempt;

                //// update the configuration
                ELRALIN.DataLayer.ApplicationConfiguration.UpdateSchoolConfigurations(keys, values, ",", schoolConfigurationId, schoolId);
            }
        }

        /// <summary>
        /// Save School Application configuration
        /// </summary>
        /// <param name="validationDictionary">Validation Dictionary</param>
        /// <param name="schoolEmailProvider">School Email Provider</param>
        /// <param name="schoolId">The school id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="roleType">Type of the role.</param>
        /// <param name="userName">The user name.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>Returns counts</returns>
        public static int SaveSchoolApplicationConfig(IValidation validationDictionary, SchoolEmailProvider schoolEmailProvider, int? schoolId, Guid userId, ELRALINRole roleType, string userName)
        {
            int count = 0;
            if (validationDictionary == null)
            {
                throw new System.ArgumentNullException("validationDictionary");
            }

            if (schoolEmailProvider == null)
            {
                throw new System.ArgumentNullException("schoolEmailProvider");
            }

            if (validationDictionary.IsValid)
            {
                // A new password is kept only in user-defined mode and only when it differs from
                // the placeholder. Every other case clears it.
                if (schoolEmailProvider.SelectedEmailIntegrationMode == EmailIntegrationMode.userDefined && string.Compare(schoolEmailProvider.Password, DummyPasswordText, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    schoolEmailProvider.IsPasswordChanged = true;
                }
                else
                {
                    schoolEmailProvider.IsPasswordChanged = false;
                    // A null password, together with IsPasswordChanged false, tells the data layer
                    // to leave the stored password alone.
                    schoolEmailProvider.Password = null;
                }

                count = ELRALIN.DataLayer.ApplicationConfiguration.SaveSchoolApplicationConfig(schoolEmailProvider);

                // The audit entry is written under the superuser screen type, even though this
                // saves school settings.
                Logger.LogInformation(
                    ScreenType.SuperUserScreen,
                    string.Format(CultureInfo.CurrentCulture, Resource.configurationSchoolSaveAuditlogMessage, userName),
                    schoolId,
                    userId,
                    roleType);
            }

            return count;
        }

        /// <summary>
        /// User for which the email provider is available
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="applicationName">The application name.</param>
        /// <returns>School Email Provider</returns>
       
        public static SchoolEmailProvider GetSchoolUserApplicationConfiguration(int? schoolId, string applicationName)
        {            
            SchoolEmailProvider schoolEmailProvider = ELRALIN.DataLayer.ApplicationConfiguration.GetSchoolUserApplicationConfiguration(schoolId);
            if (schoolEmailProvider != null)
            {
                // bring value from database to screen as per enum business.
                if (schoolEmailProvider.EmailConfigurationChoice == 0)
                {
                    schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.None;
                }
                else if (schoolEmailProvider.EmailConfigurationChoice == 1)
                {
                    schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.userDefined;
                }
                else if (schoolEmailProvider.EmailConfigurationChoice == 2)
                {
                    schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.superUserDefined;
                }

                // A password is only shown for user-defined mode. In the other modes the school's
                // own password plays no part, so it is blanked.
                if (schoolEmailProvider.SelectedEmailIntegrationMode != EmailIntegrationMode.userDefined)
                {
                    schoolEmailProvider.Password = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(schoolEmailProvider.Password))
                    {
                        schoolEmailProvider.Password = string.Empty;
                    }
                    else
                    {
                        //// Show dummy password in the screen.
                        schoolEmailProvider.Password = DummyPasswordText;
                    }
                }
            }
            else
            {
                // With no school settings stored yet, defaults are built in memory; nothing is
                // saved here.
                schoolEmailProvider = new SchoolEmailProvider { Password = string.Empty };
                
                // If new user created
                if (!string.IsNullOrEmpty(applicationName) && applicationName.Equals("Facility"))
                {
                    Model.EmailProvider emailProvider = ELRALIN.DataLayer.ApplicationConfiguration.GetSuperUserApplicationConfiguration();
                    if (emailProvider != null)
                    {
                        schoolEmailProvider.EmailConfigurationChoice = 2;
                        schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.superUserDefined;
                    }
                    else
                    {
                        schoolEmailProvider.EmailConfigurationChoice = 0;
                        schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.None;
                    }
                }
                else
                {
                    // Every other application defaults to the superuser's email settings without
                    // checking that they exist.
                    schoolEmailProvider.EmailConfigurationChoice = 2;
                    schoolEmailProvider.SelectedEmailIntegrationMode = EmailIntegrationMode.superUserDefined;
                }
            }

            return schoolEmailProvider;
        }

        /// <summary>
        /// Get the mail template custom fields for the user.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <returns>The mail template fields.</returns>
        public static System.Collections.Generic.Dictionary<string, string> GetMailTemplate(int? schoolId)
        {
            string contactEmail = string.Empty;
            string contactPhoneNumber = string.Empty;

            //// initialize the dictionary
            Dictionary<string, string> keyValues = new Dictionary<string, string>();

            //// local configs for superuser
            SystemConfigurations configurations = GetSystemConfigurations();

            // The superuser contacts are the defaults, used when no school id is given or it is
            // not positive.
            contactEmail = configurations.ContactEmail;
            contactPhoneNumber = configurations.ContactPhoneNumber;

            //// Look for school level configs if passed in request
            if (schoolId.HasValue)
            {
                // A school id of zero or below keeps the superuser contacts.
                if (schoolId.HasValue && schoolId > 0)
                {
                    SchoolApplicationConfiguration schoolConfigurations = GetSchoolConfigurations(schoolId.Value);

                    if (schoolConfigurations != null)
                    {
                        contactEmail = schoolConfigurations.ContactEmail;
                        contactPhoneNumber = schoolConfigurations.ContactPhoneNumber;
                    }
                    else
                    {
                        // A positive school id with no school settings gives empty contacts, not
                        // the superuser ones.
                        contactEmail = string.Empty;
                        contactPhoneNumber = string.Empty;
                    }                    
                }                
            }            
            
            // add application url
            keyValues.Add("ApplicationUrl", configurations.ELRALINApplicationUrl);

            // add contact email
            keyValues.Add("ContactEmail", contactEmail);

            // add contact phone
            keyValues.Add("ContactPhone", contactPhoneNumber);

            return keyValues;
        }
    }
}
