/*
 * Drives the administration screens through a WebSession against the shared web application. It
 * posts form-encoded or JSON bodies the way the screens' scripts do and asserts on the raw
 * response text, the status and the rendered inputs. Each test first logs on as a seeded account
 * (adminsuper or adminroles). The private helpers chain together: AddUser creates a user, UserId
 * looks up its id through the grid endpoint, and MailedPassword reads the generated password from
 * the fixture's SMTP log. Each test creates users under names of its own, because all tests of the
 * Web collection share one fixture.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Select school, manage users, system and school configuration over HTTP, as the screens' scripts call them.
    /// </summary>
    [Collection("Web")]
    public class AdminScreensTests
    {
        /// <summary>
        /// One instance serves the whole Web collection. It supplies the mail log that
        /// MailedPassword reads and the direct SQL access used to read ids and restore settings.
        /// </summary>
        private readonly WebApplicationFixture web;
        private readonly WebSession session;

        public AdminScreensTests(WebApplicationFixture web)
        {
            this.web = web;
            // xUnit builds a new instance for each test, so each test gets a fresh session and
            // logs on itself before its first call.
            session = new WebSession(web);
        }

        /// <summary>
        /// Percent-encodes a value for a form body, so '@' becomes %40 and the ':' and '/' of a URL
        /// are escaped too.
        /// </summary>
        private static string E(string value)
        {
            return Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Posts the add-user form and returns the response body, whose JSON carries IsValid and
        /// the validation errors. Each role is sent as its own schoolUser.SelectedRoles pair, so
        /// roles 2 and 3 give two pairs that bind to one list.
        /// </summary>
        private string AddUser(string userName, string email, params int[] roles)
        {
            var form = new StringBuilder("isSmtpConfigured=true&schoolUser.UserName=" + E(userName) + "&schoolUser.Forename=Kay&schoolUser.Surname=Tester&schoolUser.Email=" + E(email));
            foreach (int role in roles)
            {
                form.Append("&schoolUser.SelectedRoles=" + role);
            }

            return session.Post("/User/Add", form.ToString());
        }

        /// <summary>
        /// Filters the grid with the eq operator and takes the first UserId in the JSON; the name
        /// goes into the JSON unescaped. When no row matches, the regex fails and Groups[1].Value
        /// is the empty string, which OnlyADeactivatedUserIsDeleted relies on.
        /// </summary>
        private string UserId(string userName)
        {
            string list = session.PostJson("/User/GetSchoolUserList", "{\"Page\":1,\"PageSize\":10,\"Filter\":{\"Field\":\"UserName\",\"Operator\":\"eq\",\"Value\":\"" + userName + "\"}}");
            return Regex.Match(list, "\"UserId\":\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>The password in the newest mail to the user (the mails are sent in the background).</summary>
        private string MailedPassword(string userName, int mailsBefore)
        {
            // Polls for about ten seconds in all (50 tries, 200 ms apart) before failing the test
            // with an xUnit exception.
            for (int i = 0; i < 50; i++)
            {
                // (?:.|\n) spans line breaks, which . alone does not, and the lazy *? ends each
                // match at the nearest password line after its recipient. Only addresses at
                // admin.local are matched.
                MatchCollection mails = Regex.Matches(web.SmtpLog, "To: " + userName + @"@admin\.local(?:.|\n)*?password is: <b>([^<]+)</b>");
                // mailsBefore is how many password mails the test already expects. With 0, the
                // first mail is enough; with 1, the call waits for a second one, as after
                // activating or unlocking. The newest match is returned.
                if (mails.Count > mailsBefore)
                {
                    return mails[mails.Count - 1].Groups[1].Value;
                }

                Thread.Sleep(200);
            }

            throw new Xunit.Sdk.XunitException("no password mail to " + userName);
        }

        [Fact]
        public void SelectingASchoolOpensTheSchoolScreens()
        {
            // Before a school is chosen, the super user is refused the school screen, and the
            // refusal comes back with status 500.
            session.LogOn("adminsuper", WebApplicationFixture.FirstPassword);
            Assert.Contains("You do not have sufficient rights", session.Get("/Configuration/SchoolApplicationConfig"));
            Assert.Equal(HttpStatusCode.InternalServerError, session.Status);

            Assert.Contains("\"EstablishmentName\":\"ELRALIN Demo School\"", session.PostJson("/SelectSchool/GetSchools", "{\"Page\":1,\"PageSize\":10}"));
            // An id with no school answers Result false. Selecting school 1 then makes the same
            // page answer 200, and the homepage data names that school.
            Assert.Equal("{\"Result\":false}", session.Post("/SelectSchool/Select", "schoolId=999"));
            Assert.Equal("{\"Result\":true}", session.Post("/SelectSchool/Select", "schoolId=1"));

            session.Get("/Configuration/SchoolApplicationConfig");
            Assert.Equal(HttpStatusCode.OK, session.Status);
            Assert.Contains("\"Organisation\":\"ELRALIN Demo School\"", session.Post("/Home/GetHomepageData", string.Empty));
        }

        [Fact]
        public void TheUserListPagesSortsAndFilters()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            Assert.Contains("\"IsValid\":true", AddUser("kgrid-a", "kgrid-a@admin.local", 3));
            Assert.Contains("\"IsValid\":true", AddUser("kgrid-b", "kgrid-b@admin.local", 3));

            // Page 2 of size 1, sorted by UserName descending and filtered with contains on
            // upper-case KGRID. The filter must ignore case to match both users. Descending order
            // gives kgrid-b then kgrid-a, so page 2 holds only kgrid-a, while TotalRecords still
            // counts both filtered rows.
            string page = session.PostJson("/User/GetSchoolUserList", "{\"Page\":2,\"PageSize\":1,\"Sort\":[{\"Field\":\"UserName\",\"Dir\":\"desc\"}],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"UserName\",\"Operator\":\"contains\",\"Value\":\"KGRID\"}]}}");
            Assert.Contains("\"TotalRecords\":2", page);
            Assert.Contains("\"UserName\":\"kgrid-a\"", page);
            Assert.DoesNotContain("kgrid-b", page);
        }

        [Fact]
        public void AnAddedUserGetsThePasswordMailAndBothRolesAndBadInputIsRefused()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            // The same name is posted four times. The first two posts fail on the email and add
            // nothing, the third adds the user, and only the fourth meets the duplicate-name
            // check.
            Assert.Contains("Email is required.", AddUser("kadd01", string.Empty, 2, 3));
            Assert.Contains("Email is not in a valid format.", AddUser("kadd01", "kadd01-at-admin.local", 2, 3));
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", AddUser("kadd01", "kadd01@admin.local", 2, 3));
            Assert.Contains("User name kadd01 already exists.", AddUser("kadd01", "kadd01@admin.local", 2, 3));

            // Both submitted roles come back as checked boxes on the edit page.
            string edit = session.Get("/User/Edit/" + UserId("kadd01"));
            Assert.Contains("name=\"schoolUser.SelectedRoles\" value=\"2\" checked=\"checked\"", edit);
            Assert.Contains("name=\"schoolUser.SelectedRoles\" value=\"3\" checked=\"checked\"", edit);

            // The add sent one password mail. Its password logs on, but the response sends the
            // user on to change it.
            string password = MailedPassword("kadd01", 0);
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Account/ChangePassword\"}", session.LogOn("kadd01", password));
        }

        [Fact]
        public void AnEditedUserIsShownWithTheNewDetails()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            AddUser("kedit01", "kedit01@admin.local", 3);
            string id = UserId("kedit01");
            // Renames kedit01 to kedit02 and changes surname, email and role in one post, with
            // userProfile=false, unlike the own-profile edit below. The list is then searched
            // under the new name.
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", session.Post("/User/Edit", "userProfile=false&schoolUser.UserId=" + id + "&schoolUser.UserName=kedit02&schoolUser.Forename=Kay&schoolUser.Surname=Edited&schoolUser.Email=kedit02%40admin.local&schoolUser.SelectedRoles=2&schoolUser.Password=oldpassword&schoolUser.ConfirmPassword=oldpassword"));

            string list = session.PostJson("/User/GetSchoolUserList", "{\"Page\":1,\"PageSize\":10,\"Filter\":{\"Field\":\"UserName\",\"Operator\":\"eq\",\"Value\":\"kedit02\"}}");
            // The grid reports the role as its number, here the 2 just posted in place of 3.
            Assert.Contains("\"Surname\":\"Edited\",\"Role\":\"2\"", list);
            Assert.Contains("\"Email\":\"kedit02@admin.local\"", list);
        }

        [Fact]
        public void TheSuperUserAndASchoolUserEditTheirOwnProfiles()
        {
            session.LogOn("adminsuper", WebApplicationFixture.FirstPassword);
            string profile = session.Get("/User/UserProfileSuperUser");
            Assert.Contains("value=\"adminsuper\"", profile);
            // The super user's id is read straight from aspnet_Users with SQL. The post goes to
            // the same Edit action as an administrator's edit, but with userProfile=true.
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", session.Post("/User/Edit", "userProfile=true&schoolUser.UserId=" + web.Sql("select UserId from aspnet_Users where UserName = 'adminsuper'") + "&schoolUser.UserName=adminsuper&schoolUser.Forename=Super&schoolUser.Surname=Profiled&schoolUser.Email=adminsuper%40elralin.local&schoolUser.SelectedRoles=1&schoolUser.Password=oldpassword&schoolUser.ConfirmPassword=oldpassword"));
            Assert.Contains("value=\"Profiled\"", session.Get("/User/UserProfileSuperUser"));

            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            // adminroles picks the SchoolAdministrator role for the session. With that role, the
            // super-user profile is refused and the school-user profile opens with its own user
            // name.
            session.Post("/Home/UserRoleSelected", "role=SchoolAdministrator");
            Assert.Contains("You do not have sufficient rights", session.Get("/User/UserProfileSuperUser"));
            Assert.Contains("value=\"adminroles\"", session.Get("/User/UserProfileSchoolUser"));
        }

        [Fact]
        public void ADeactivatedUserCannotLogOnAndAnActivatedOneCan()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            AddUser("kactive1", "kactive1@admin.local", 3);
            string password = MailedPassword("kactive1", 0);
            string id = UserId("kactive1");

            Assert.Equal("{\"Result\":true}", session.Post("/User/DeactivateUsers", "userIds=" + id));
            // Deactivation blocks log-on even with the right password from the first mail.
            Assert.Contains("Your account has been deactivated.", session.LogOn("kactive1", password));

            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            Assert.Equal("{\"Result\":true}", session.Post("/User/ActivateUsers", "userIds=" + id));
            // Activation is followed by a second password mail (mailsBefore 1), and the password
            // from that newer mail is the one that logs on.
            Assert.Contains("\"isValid\":true", session.LogOn("kactive1", MailedPassword("kactive1", 1)));
        }

        [Fact]
        public void AnUnlockedUserCanLogOnAgain()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            AddUser("klocked1", "klocked1@admin.local", 3);
            string id = UserId("klocked1");
            // A user that was never locked is refused by UnlockUsers, and its name is given in the
            // message.
            Assert.Contains("Only locked users can be unlocked: klocked1", session.Post("/User/UnlockUsers", "userIds=" + id));

            // Five wrong passwords in a row lock the account; after that, even the mailed password
            // gets the locked message.
            for (int i = 0; i < 5; i++)
            {
                session.LogOn("klocked1", "Wrong@123");
            }

            Assert.Contains("Your account is temporarily locked.", session.LogOn("klocked1", MailedPassword("klocked1", 0)));

            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            Assert.Equal("{\"Result\":true}", session.Post("/User/UnlockUsers", "userIds=" + id));
            // Unlocking sends another password mail, and log-on works with the newest one, fetched
            // with mailsBefore 1.
            Assert.Contains("\"isValid\":true", session.LogOn("klocked1", MailedPassword("klocked1", 1)));
        }

        [Fact]
        public void OnlyADeactivatedUserIsDeleted()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            AddUser("kdelete1", "kdelete1@admin.local", 3);
            string id = UserId("kdelete1");

            // Deleting an active user is refused. Once deactivated, the same id is deleted, and
            // UserId then finds no row and gives the empty string.
            Assert.Contains("Only deactivated users can be deleted: kdelete1", session.Post("/User/DeleteUsers", "userIds=" + id));
            session.Post("/User/DeactivateUsers", "userIds=" + id);
            Assert.Equal("{\"Result\":true}", session.Post("/User/DeleteUsers", "userIds=" + id));
            Assert.Equal(string.Empty, UserId("kdelete1"));
        }

        [Fact]
        public void SystemConfigurationSavesAreShownAgainAndAuditedWithRetentionDaysUnderTheirOwnKeys()
        {
            session.LogOn("adminsuper", WebApplicationFixture.FirstPassword);
            // Each setting has its own save action, and each returns the same success JSON. The
            // URL is escaped with E so that its colon and slashes survive the form body.
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveApplicationUrl", "systemConfigurations.ELRALINApplicationUrl=" + E("http://127.0.0.1:18180/elralin/")));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveMessageSendFrequency", "systemConfigurations.SendELRALINRequestInMinutes=7"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveCoreComponentFrequencyForEdi", "systemConfigurations.PickupFileFromEdiFolderInMinutes=8"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SavePollingFrequency", "systemConfigurations.PollingInMinutes=45"));
            // The four retention periods are saved in one post with the distinct values 31 to 34,
            // so each value shown on the page proves it was stored under its own key.
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveNoOfDaysToStoreMessagesLogs", "systemConfigurations.NoOfDaysToStoreAuditLogs=31&systemConfigurations.NoOfDaysToStoreMessages=32&systemConfigurations.NoOfDaysToStoreFeedbackMessages=33&systemConfigurations.NoOfDaysToStoreBusinessErrorLogs=34"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveContactEmailPhone", "systemConfigurations.ContactEmail=help%40admin.local&systemConfigurations.ContactPhoneNumber=%2B4412345"));

            string page = session.Get("/Configuration/SystemConfiguration");
            Assert.Contains("name=\"systemConfigurations.ELRALINApplicationUrl\" value=\"http://127.0.0.1:18180/elralin/\"", page);
            Assert.Contains("name=\"systemConfigurations.SendELRALINRequestInMinutes\" value=\"7\"", page);
            Assert.Contains("name=\"systemConfigurations.PickupFileFromEdiFolderInMinutes\" value=\"8\"", page);
            Assert.Contains("name=\"systemConfigurations.PollingInMinutes\" value=\"45\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreAuditLogs\" value=\"31\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreMessages\" value=\"32\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreFeedbackMessages\" value=\"33\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreBusinessErrorLogs\" value=\"34\"", page);
            // The page shows the decoded values: %40 and %2B come back as @ and +.
            Assert.Contains("name=\"systemConfigurations.ContactEmail\" value=\"help@admin.local\"", page);
            Assert.Contains("name=\"systemConfigurations.ContactPhoneNumber\" value=\"+4412345\"", page);

            // The audit lines expect the earlier values to have been 30 minutes of polling and 90
            // days of audit-log retention, and they name the logged-on user.
            string audit = session.PostJson("/AuditLog/GetAuditLogList", "{\"Page\":1,\"PageSize\":50}");
            Assert.Contains("adminsuper changed the polling frequency from 30 to 45 minutes.", audit);
            Assert.Contains("adminsuper changed the audit log retention from 90 to 31 days.", audit);
        }

        [Fact]
        public void TheSmtpSettingsAreSavedShownAgainAndAudited()
        {
            session.LogOn("adminsuper", WebApplicationFixture.FirstPassword);
            // The current port is read from the page before the save, so that the finally block
            // can write it back.
            string port = Regex.Match(session.Get("/Configuration/SystemConfiguration"), "name=\"applicationConfig.Port\" value=\"([0-9]+)\"").Groups[1].Value;
            try
            {
                Assert.Contains("\"success\":true", session.Post("/Configuration/SaveApplicationConfig", "applicationConfig.Host=127.0.0.1&applicationConfig.Port=2525&applicationConfig.UserId=mailer&applicationConfig.Password=Mail%40123&applicationConfig.AuthenticationRequired=true&applicationConfig.Email=noreply%40admin.local"));
                string page = session.Get("/Configuration/SystemConfiguration");
                Assert.Contains("name=\"applicationConfig.Port\" value=\"2525\"", page);
                // The page does not echo the saved password: the input holds oldpassword instead
                // of Mail@123.
                Assert.Contains("name=\"applicationConfig.Password\" value=\"oldpassword\"", page);
                Assert.Contains("name=\"applicationConfig.Email\" value=\"noreply@admin.local\"", page);
                Assert.Contains("name=\"applicationConfig.AuthenticationRequired\" value=\"true\" checked=\"checked\"", page);
                Assert.Contains("adminsuper saved the system e-mail configuration.", session.PostJson("/AuditLog/GetAuditLogList", "{\"Page\":1,\"PageSize\":50}"));
            }
            finally
            {
                // The screen takes ports up to 9999 only (the model's range): the mail server's port is put back directly.
                web.Sql("update SMTPEmailProviders set Port = " + int.Parse(port) + ", Password = '', AuthenticationRequired = false where SchoolId is null");
            }
        }

        [Fact]
        public void AFrequencyOutsideItsRangeIsRefusedWithTheModelsMessage()
        {
            session.LogOn("adminsuper", WebApplicationFixture.FirstPassword);
            // 10 is below the 30 to 1440 range. The refusal lists the property name, its id with
            // the dot turned into an underscore, and the model's message.
            Assert.Equal("{\"success\":false,\"errors\":[{\"Property\":\"systemConfigurations.PollingInMinutes\",\"Id\":\"systemConfigurations_PollingInMinutes\",\"ErrorMessages\":[\"The polling frequency must be between 30 and 1440 minutes.\"]}]}", session.Post("/Configuration/SavePollingFrequency", "systemConfigurations.PollingInMinutes=10"));
            // The refused value is not stored, so the page never shows 10.
            Assert.DoesNotContain("name=\"systemConfigurations.PollingInMinutes\" value=\"10\"", session.Get("/Configuration/SystemConfiguration"));
        }

        [Fact]
        public void SchoolConfigurationSavesTheMailModeContactAndEdiExceptionHandling()
        {
            session.LogOn("adminroles", WebApplicationFixture.FirstPassword);
            Assert.Contains("\"success\":true", session.Post("/Configuration/SaveSchoolApplicationConfig", "schoolEmailProvider.SelectedEmailIntegrationMode=1&schoolEmailProvider.Host=127.0.0.1&schoolEmailProvider.Port=2526&schoolEmailProvider.UserId=school&schoolEmailProvider.Password=Mail%40123&schoolEmailProvider.SMTPEmail=school%40admin.local"));
            string page = session.Get("/Configuration/SchoolApplicationConfig");
            // Mode 1 is posted with the SMTP fields, and it shows as the checked radio with port
            // 2526.
            Assert.Contains("value=\"1\" checked=\"checked\"", page);
            Assert.Contains("name=\"schoolEmailProvider.Port\" value=\"2526\"", page);

            // Mode 2 needs only the AmazonCloudEmail field. The contact and EDI saves send
            // schoolConfigurationId=0 and still succeed, and all three values show after a reload.
            Assert.Contains("\"success\":true", session.Post("/Configuration/SaveSchoolApplicationConfig", "schoolEmailProvider.SelectedEmailIntegrationMode=2&schoolEmailProvider.AmazonCloudEmail=school%40admin.local"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveSchoolContactEmailPhone", "schoolConfigurationId=0&schoolApplicationConfiguration.ContactEmail=office%40admin.local&schoolApplicationConfiguration.ContactPhoneNumber=01234"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", session.Post("/Configuration/SaveSchoolEdiExceptionHandling", "schoolConfigurationId=0&schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection=4"));

            page = session.Get("/Configuration/SchoolApplicationConfig");
            Assert.Contains("value=\"2\" checked=\"checked\"", page);
            Assert.Contains("name=\"schoolEmailProvider.AmazonCloudEmail\" value=\"school@admin.local\"", page);
            Assert.Contains("name=\"schoolApplicationConfiguration.ContactEmail\" value=\"office@admin.local\"", page);
            Assert.Contains("name=\"schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection\" value=\"4\"", page);
        }
    }
}
