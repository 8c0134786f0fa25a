/*
 * Serves the system-level and school-level configuration screens and the posts that save each
 * section of them. Display actions fetch a model through static ConfigurationHelper methods and
 * render a named view. Save actions bind a model and drop the validation entries for fields their
 * section does not own. They then pass the remaining values to a ConfigurationHelper instance
 * built around this controller and return JSON with success, errors and, for the two full saves, a
 * result value. The school held in the session sets the navigation label and decides which
 * school's settings are read and written. The session is opened read-only, so these actions only
 * read it.
 */
#region Namespace
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Resources;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Security;
using ELRALIN.Web.Application.Helpers;
#endregion

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// To deal with the system and school level configuration
    /// </summary>
    [ScreenLevel(ScreenLevelType.Both)]
    [SessionState(SessionStateBehavior.ReadOnly)]
    public class ConfigurationController : BaseController
    {
        /// <summary>
        /// Represents the ConfigurationController Constructor.
        /// </summary>
        public ConfigurationController()
        {
            // The navigation label depends on whether a school is in the session. A SchoolId of 5
            // selects the school label, while null, 0 or a negative value falls through to the
            // system label. The district-level SystemConfiguration action sets the label again for
            // its own view.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                this.FirstLevelNavigation = Resource.SchoolConfig;
            }
            else
            {
                this.FirstLevelNavigation = Resource.SystemConfig;
            }
        }

        /// <summary>
        /// To show the System Configuration screen.
        /// </summary>
        /// <returns>Returns System Configuration view.</returns>
        #region SystemConfiguration
        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.SystemConfig)]
        [ScreenLevel(ScreenLevelType.District)]
        public ActionResult SystemConfiguration()
        {
            // Set again because this screen is district-level. Without it, a user who still has a
            // school in the session would see the school label chosen by the constructor.
            this.FirstLevelNavigation = Resource.SystemConfig;
            ViewBag.Title = Resource.MISConfigs;

            // Read through a static helper method, so this display path creates no helper instance
            // and has nothing to dispose.
            var systemConfigurations = ConfigurationHelper.GetSystemConfiguration();

            // The view is named explicitly because its name differs from the action name.
            return this.View("ApplicationConfig", systemConfigurations);
        }

        /// <summary>
        /// To save application configuration.
        /// </summary>
        /// <param name="applicationConfig">Indicates Model object of EmailProvider with all settings.</param>
        /// <returns>Returns the validation state, errors and result in JSON type.</returns>
        [HttpPost]
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveApplicationConfig(Model.EmailProvider applicationConfig)
        {
            // The helper assigns this through its out parameter, so the initial 0 is always
            // replaced before it goes back to the client unchanged.
            int result = 0;
            // Filled inside the using block below, then read after the helper has been disposed.
            ModelStateWrapper errors = null;

            // Unlike the section saves below, this action removes no validation entries, so every
            // rule on the email provider model counts toward success. The helper receives this
            // controller and is disposed when the block ends.
            using (var configurationHelper = new ConfigurationHelper(this))
            {
                errors = configurationHelper.SaveApplicationConfig(applicationConfig, out result);
            }

            // ModelState is read only after the helper has run, so success reflects the state at
            // that moment, including anything recorded through the controller passed to the
            // helper.
            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList(), result });
        }

        /// <summary>
        /// To Save ELRALIN Application Url.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns the results in Json object.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveApplicationUrl([Bind(Exclude = "EmailProvider, ContactEmail, ContactPhoneNumber, PickupFileFromEdiFolderInMinutes,SendELRALINRequestInMinutes,PollingInMinutes,NoOfDaysToStoreAuditLogs,NoOfDaysToStoreMessages,NoOfDaysToStoreFeedbackMessages,NoOfDaysToStoreBusinessErrorLogs")] SystemConfigurations systemConfigurations)
        {
            // Rejects a null model with ArgumentNullException before any validation state is
            // touched. Each section save below does the same.
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            ModelStateWrapper errors = null;

            // Bind(Exclude) only stops these properties from being bound. Model-level validation
            // can still add errors under their keys, for example required fields left empty.
            // Removing the entries for every field except ELRALINApplicationUrl means
            // ModelState.IsValid judges only the URL being saved. The keys carry the
            // "systemConfigurations." prefix taken from the parameter name, so renaming the
            // parameter silently stops the removal.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ContactEmail") || ms.Key.Equals("systemConfigurations.ContactPhoneNumber") || ms.Key.Equals("systemConfigurations.PickupFileFromEdiFolderInMinutes") || ms.Key.Equals("systemConfigurations.SendELRALINRequestInMinutes") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreAuditLogs") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreFeedbackMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreBusinessErrorLogs") || ms.Key.Equals("systemConfigurations.PollingInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
            
            // The matching entries are copied into a list first because removing entries from the
            // ModelState dictionary while enumerating it would throw. Each removal uses the exact
            // key and value pair taken from the dictionary, so it matches the stored entry.
            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Only the URL leaves the bound model. The excluded properties were not bound and
                // are not passed on.
                errors = configurationHelper.SaveApplicationUrl(systemConfigurations.ELRALINApplicationUrl);
            }

            // With the other entries gone, success reflects only the URL's validation plus
            // anything recorded during the save. The errors list comes from the wrapper the helper
            // returned.
            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To Save Send Message Frequency.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveMessageSendFrequency([Bind(Exclude = "EmailProvider, ContactEmail, ContactPhoneNumber,ELRALINApplicationUrl ,PickupFileFromEdiFolderInMinutes,PollingInMinutes,NoOfDaysToStoreAuditLogs,NoOfDaysToStoreMessages,NoOfDaysToStoreFeedbackMessages,NoOfDaysToStoreBusinessErrorLogs")] SystemConfigurations systemConfigurations)
        {
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            // Assigned only by the helper call below.
            ModelStateWrapper errors = null;

            // Same pattern as the URL save: clear the validation entries for every field except
            // SendELRALINRequestInMinutes. This list must mirror the Bind(Exclude) list above, or a
            // leftover error on an unrelated field makes "success" false.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ContactEmail") || ms.Key.Equals("systemConfigurations.ContactPhoneNumber") || ms.Key.Equals("systemConfigurations.ELRALINApplicationUrl") || ms.Key.Equals("systemConfigurations.PickupFileFromEdiFolderInMinutes") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreAuditLogs") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreFeedbackMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreBusinessErrorLogs") || ms.Key.Equals("systemConfigurations.PollingInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();


            // Removal happens before the helper is created, so the helper sees a ModelState
            // already trimmed to this one field.
            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Only SendELRALINRequestInMinutes is passed. Values posted for the other fields
                // were skipped by the binder because of Bind(Exclude).
                errors = configurationHelper.SaveMessageSendFrequency(systemConfigurations.SendELRALINRequestInMinutes);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To Save Core Component Frequency for EDI.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveCoreComponentFrequencyForEdi([Bind(Exclude = "EmailProvider, ContactEmail, ContactPhoneNumber,ELRALINApplicationUrl ,SendELRALINRequestInMinutes,PollingInMinutes,NoOfDaysToStoreAuditLogs,NoOfDaysToStoreMessages,NoOfDaysToStoreFeedbackMessages,NoOfDaysToStoreBusinessErrorLogs")] SystemConfigurations systemConfigurations)
        {
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            ModelStateWrapper errors = null;

            // Keeps only PickupFileFromEdiFolderInMinutes under validation. The ten keys removed
            // here are the same ten fields that the Bind(Exclude) list skips, so an error on an
            // unrelated field cannot turn success false.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ContactEmail") || ms.Key.Equals("systemConfigurations.ContactPhoneNumber") || ms.Key.Equals("systemConfigurations.ELRALINApplicationUrl") || ms.Key.Equals("systemConfigurations.SendELRALINRequestInMinutes") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreAuditLogs") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreFeedbackMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreBusinessErrorLogs") || ms.Key.Equals("systemConfigurations.PollingInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();

            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Only the EDI pickup interval is handed to the helper.
                errors = configurationHelper.SaveCoreComponentFrequencyForEDI(systemConfigurations.PickupFileFromEdiFolderInMinutes);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To Save Polling Frequency.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SavePollingFrequency([Bind(Exclude = "EmailProvider, ContactEmail, ContactPhoneNumber,ELRALINApplicationUrl ,PickupFileFromEdiFolderInMinutes,SendELRALINRequestInMinutes,NoOfDaysToStoreAuditLogs,NoOfDaysToStoreMessages,NoOfDaysToStoreFeedbackMessages,NoOfDaysToStoreBusinessErrorLogs")] SystemConfigurations systemConfigurations)
        {
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            ModelStateWrapper errors = null;

            // Keeps only PollingInMinutes under validation. SendELRALINRequestInMinutes is removed
            // here, because this action does not save it.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ContactEmail") || ms.Key.Equals("systemConfigurations.ContactPhoneNumber") || ms.Key.Equals("systemConfigurations.ELRALINApplicationUrl") || ms.Key.Equals("systemConfigurations.PickupFileFromEdiFolderInMinutes") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreAuditLogs") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreFeedbackMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreBusinessErrorLogs") || ms.Key.Equals("systemConfigurations.SendELRALINRequestInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();

            // Same copy-then-remove pattern as above, so the dictionary is never changed while it
            // is being enumerated.
            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Only PollingInMinutes reaches the helper. The model's other properties keep
                // whatever values its construction gives them, because they were excluded from
                // binding.
                errors = configurationHelper.SavePollingFrequency(systemConfigurations.PollingInMinutes);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To Save No Of Days To Store Messages.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveNoOfDaysToStoreMessagesLogs([Bind(Exclude = "EmailProvider, ContactEmail, ContactPhoneNumber,ELRALINApplicationUrl ,PickupFileFromEdiFolderInMinutes,SendELRALINRequestInMinutes,PollingInMinutes")] SystemConfigurations systemConfigurations)
        {
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            ModelStateWrapper errors = null;

            // The four retention fields stay under validation together, so an invalid value in any
            // one of them makes success false for the whole section. The seven keys removed here
            // are exactly the ones the Bind(Exclude) list skips.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ContactEmail") || ms.Key.Equals("systemConfigurations.ContactPhoneNumber") || ms.Key.Equals("systemConfigurations.ELRALINApplicationUrl") || ms.Key.Equals("systemConfigurations.PickupFileFromEdiFolderInMinutes") || ms.Key.Equals("systemConfigurations.SendELRALINRequestInMinutes") || ms.Key.Equals("systemConfigurations.PollingInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();

            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Arguments go in the order audit logs, business error logs, feedback messages,
                // then messages, which differs from the order in the Bind lists. The helper's
                // parameters must follow this order, or the day counts are stored against the
                // wrong setting.
                errors = configurationHelper.SaveNoOfDaysToStoreMessagesLogs(systemConfigurations.NoOfDaysToStoreAuditLogs, systemConfigurations.NoOfDaysToStoreBusinessErrorLogs, systemConfigurations.NoOfDaysToStoreFeedbackMessages, systemConfigurations.NoOfDaysToStoreMessages);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To Save Contact Email Phone.
        /// </summary>
        /// <param name="systemConfigurations">Indicates SystemConfigurations object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser)]
        [ScreenLevel(ScreenLevelType.District)]
        [HttpPost]
        [Screen(ScreenType.SystemConfig)]
        public ActionResult SaveContactEmailPhone([Bind(Exclude = "EmailProvider, ELRALINApplicationUrl, PickupFileFromEdiFolderInMinutes,SendELRALINRequestInMinutes,PollingInMinutes,NoOfDaysToStoreAuditLogs,NoOfDaysToStoreMessages,NoOfDaysToStoreFeedbackMessages,NoOfDaysToStoreBusinessErrorLogs")] SystemConfigurations systemConfigurations)
        {
            if (systemConfigurations == null)
            {
                throw new ArgumentNullException("systemConfigurations");
            }

            ModelStateWrapper errors = null;

            // Both ContactEmail and ContactPhoneNumber stay under validation, so either one
            // failing its rule makes success false. The nine removed keys match the Bind(Exclude)
            // list.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("systemConfigurations.EmailProvider") || ms.Key.Equals("systemConfigurations.ELRALINApplicationUrl") || ms.Key.Equals("systemConfigurations.PickupFileFromEdiFolderInMinutes") || ms.Key.Equals("systemConfigurations.SendELRALINRequestInMinutes") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreAuditLogs") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreFeedbackMessages") || ms.Key.Equals("systemConfigurations.NoOfDaysToStoreBusinessErrorLogs") || ms.Key.Equals("systemConfigurations.PollingInMinutes")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();

            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Email and phone are saved together in one helper call, so the section succeeds
                // or fails as a whole.
                errors = configurationHelper.SaveContactEmailPhone(systemConfigurations.ContactEmail, systemConfigurations.ContactPhoneNumber);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }
        #endregion

        #region SchoolConfig
        /// <summary>
        /// To show the School Level Configuration screen.
        /// </summary>
        /// <returns>Returns School Level Configuration view.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.SchoolConfig)]
        [ScreenLevel(ScreenLevelType.School)]
        public ActionResult SchoolApplicationConfig()
        {
            // The school label is set here as well, so the label matches this screen even when the
            // constructor chose the system label because no school is in the session.
            this.FirstLevelNavigation = Resource.SchoolConfig;
            ViewBag.Title = Resource.MISConfigs;
            // Stays 0 when the session holds no school, so in that case the helper is asked for
            // the configuration of school 0.
            int schoolId = 0;

            SchoolApplicationConfiguration schoolApplicationConfiguration;
            if (ELRALIN.Session.SessionCache.SchoolId != null)
            {
                // The null check above already guarantees a value here. The coalesce only turns a
                // null into 0.
                schoolId = ELRALIN.Session.SessionCache.SchoolId ?? 0;
            }

            // Read through a static helper method, like the system screen, so there is no instance
            // to dispose.
            schoolApplicationConfiguration = ConfigurationHelper.GetSchoolConfiguration(schoolId);
            return this.View("SchoolApplicationConfig", schoolApplicationConfiguration);
        }

        /// <summary>
        /// To save SchoolApplication Config.
        /// </summary>
        /// <param name="schoolEmailProvider">Indicates SchoolEmailProvider Model object.</param>
        /// <returns>Returns JSON result.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.SchoolConfig)]
        [ScreenLevel(ScreenLevelType.School)]
        [HttpPost]
        public ActionResult SaveSchoolApplicationConfig(SchoolEmailProvider schoolEmailProvider)
        {
            if (schoolEmailProvider == null)
            {
                throw new ArgumentNullException("schoolEmailProvider");
            }

            ModelStateWrapper errors = null;
            int result = 0;

            // Which validation entries survive depends on the chosen integration mode. A value
            // other than these three leaves every entry in place, so the whole model is validated.
            if (schoolEmailProvider.SelectedEmailIntegrationMode == EmailIntegrationMode.None)
            {
                // With no email integration, every entry is removed, not just the email ones.
                // Posted field errors therefore cannot make success false in this mode.
                List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
                foreach (var field in removeFieldsFromValidation)
                {
                    ModelState.Remove(field);
                }
            }
            else if (schoolEmailProvider.SelectedEmailIntegrationMode == EmailIntegrationMode.AWS)
            {
                // AWS mode drops the five SMTP field entries and leaves AmazonCloudEmail under
                // validation. The keys carry the schoolEmailProvider prefix taken from the
                // parameter name, so renaming the parameter stops the removal.
                List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("schoolEmailProvider.SMTPEmail") || ms.Key.Equals("schoolEmailProvider.UserId") || ms.Key.Equals("schoolEmailProvider.Password") || ms.Key.Equals("schoolEmailProvider.Host") || ms.Key.Equals("schoolEmailProvider.Port")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
                foreach (var field in removeFieldsFromValidation)
                {
                    ModelState.Remove(field);
                }
            }
            else if (schoolEmailProvider.SelectedEmailIntegrationMode == EmailIntegrationMode.SMTP)
            {
                // SMTP mode drops only AmazonCloudEmail and leaves all the SMTP fields under
                // validation.
                List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("schoolEmailProvider.AmazonCloudEmail")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
                foreach (var field in removeFieldsFromValidation)
                {
                    ModelState.Remove(field);
                }
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // SchoolId is taken from the session and overwrites any posted value, so the saved
                // settings belong to the session's school. It may be null when no school is
                // selected.
                schoolEmailProvider.SchoolId = SessionCache.SchoolId;
                // The helper must assign result through its out parameter. It is returned to the
                // client next to success and errors.
                errors = configurationHelper.SaveSchoolApplicationConfig(schoolEmailProvider, out result);
            }

            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList(), result });
        }

        /// <summary>
        /// To save school contact email and phone.
        /// </summary>
        /// <param name="schoolApplicationConfiguration">Indicates SchoolApplicationConfiguration Model object.</param>
        /// <param name="schoolConfigurationId">Represents the schoolConfigurationId.</param>
        /// <returns>Returns the validation state and errors in JSON type.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.SystemConfig)]
        [ScreenLevel(ScreenLevelType.School)]
        [HttpPost]
        public ActionResult SaveSchoolContactEmailPhone([Bind(Exclude = "EmailProvider, NumberOfAttemptCheckForAOConnection")] SchoolApplicationConfiguration schoolApplicationConfiguration, int schoolConfigurationId)
        {
            // Rejects a null model with ArgumentNullException before validation entries are
            // changed.
            if (schoolApplicationConfiguration == null)
            {
                throw new ArgumentNullException("schoolApplicationConfiguration");
            }

            ModelStateWrapper errors = null;
            // Only ContactEmail and ContactPhoneNumber remain under validation. EmailProvider and
            // the attempt count are cleared to match the Bind(Exclude) list, and the keys use the
            // schoolApplicationConfiguration prefix.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("schoolApplicationConfiguration.EmailProvider") || ms.Key.Equals("schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
            
            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // The school comes from the session and falls back to 0, while
                // schoolConfigurationId arrives as a separate posted value. Both go to the helper,
                // which receives the session school, not a posted one.
                int schoolId = 0;
                if (ELRALIN.Session.SessionCache.SchoolId != null)
                {
                    schoolId = ELRALIN.Session.SessionCache.SchoolId.Value;
                }

                // Email and phone are passed together, so one call saves the school's whole
                // contact section.
                errors = configurationHelper.SaveSchoolContactEmailPhone(schoolApplicationConfiguration.ContactEmail, schoolApplicationConfiguration.ContactPhoneNumber, schoolConfigurationId, schoolId);
            }

            // success reflects the contact fields' validation and anything recorded during the
            // save.
            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }

        /// <summary>
        /// To save school EDI Exception handling.
        /// </summary>
        /// <param name="schoolApplicationConfiguration">Indicates SchoolApplicationConfiguration Model object.</param>
        /// <param name="schoolConfigurationId">Represents the schoolConfigurationId.</param>
        /// <returns>Returns the validation state and errors in JSON type.</returns>
        [Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator)]
        [Screen(ScreenType.SystemConfig)]
        [ScreenLevel(ScreenLevelType.School)]
        [HttpPost]
        public ActionResult SaveSchoolEdiExceptionHandling([Bind(Exclude = "EmailProvider, ContactEmail,ContactPhoneNumber")] SchoolApplicationConfiguration schoolApplicationConfiguration, int schoolConfigurationId)
        {
            // Rejects a null model with ArgumentNullException, as the other school saves do.
            if (schoolApplicationConfiguration == null)
            {
                throw new ArgumentNullException("schoolApplicationConfiguration");
            }

            ModelStateWrapper errors = null;
            // Clears the email provider and contact entries so that only
            // NumberOfAttemptCheckForAOConnection decides success, matching the Bind(Exclude)
            // list.
            List<KeyValuePair<string, ModelState>> removeFieldsFromValidation = ModelState.Where(ms => ms.Key.Equals("schoolApplicationConfiguration.EmailProvider") || ms.Key.Equals("schoolApplicationConfiguration.ContactEmail") || ms.Key.Equals("schoolApplicationConfiguration.ContactPhoneNumber")).Select(ms => new KeyValuePair<string, ModelState>(ms.Key, ms.Value)).ToList();
            
            foreach (var field in removeFieldsFromValidation)
            {
                ModelState.Remove(field);
            }

            using (var configurationHelper = new ConfigurationHelper(this))
            {
                // Falls back to 0 when no school is in the session, in the same way as the contact
                // save.
                int schoolId = 0;
                if (ELRALIN.Session.SessionCache.SchoolId != null)
                {
                    schoolId = ELRALIN.Session.SessionCache.SchoolId.Value;
                }

                // The attempt count is converted to text with the invariant culture, so the string
                // passed on does not depend on the server's regional settings. A count of 3
                // becomes "3".
                errors = configurationHelper.SaveSchoolEDIExceptionHandling(schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection.ToString(CultureInfo.InvariantCulture), schoolConfigurationId, schoolId);
            }

            // As with the other section saves, success is read after the helper has been disposed.
            return Json(new { success = ModelState.IsValid, errors = errors.GetErrorList() });
        }
        #endregion
    }
}
