using System;
using System.Diagnostics;
using System.IO;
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
    public class AdminScreensTests : IClassFixture<WebApplicationFixture>
    {
        private const string SuperUserPassword = "Admin@789";
        private readonly WebApplicationFixture web;
        private readonly CookieContainer cookies = new CookieContainer();

        public AdminScreensTests(WebApplicationFixture web)
        {
            this.web = web;
        }

        private string Send(string method, string path, string body, string contentType, out HttpStatusCode status)
        {
            var request = (HttpWebRequest)WebRequest.Create(web.Url + path);
            request.Method = method;
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            if (body != null)
            {
                request.Headers["X-Requested-With"] = "XMLHttpRequest";
                request.ContentType = contentType;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception) when (exception.Response != null)
            {
                response = (HttpWebResponse)exception.Response;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                status = response.StatusCode;
                return reader.ReadToEnd();
            }
        }

        private string Get(string path)
        {
            HttpStatusCode status;
            return Send("GET", path, null, null, out status);
        }

        private string Post(string path, string form)
        {
            HttpStatusCode status;
            return Send("POST", path, form, "application/x-www-form-urlencoded", out status);
        }

        private string Grid(string path, string gridOption)
        {
            HttpStatusCode status;
            return Send("POST", path, gridOption, "application/json", out status);
        }

        private static string E(string value)
        {
            return Uri.EscapeDataString(value);
        }

        private string LogOn(string userName, string password)
        {
            return Post("/Account/LogOn", "UserName=" + E(userName) + "&Password=" + E(password));
        }

        /// <summary>The seeded super user (no school), with its first password changed once.</summary>
        private void LogOnSuperUser()
        {
            if (!LogOn("superuser", SuperUserPassword).Contains("/Home/Index"))
            {
                LogOn("superuser", WebApplicationFixture.FirstPassword);
                Post("/Account/ChangePassword", "CurrentPassword=" + E(WebApplicationFixture.FirstPassword) + "&NewPassword=" + E(SuperUserPassword) + "&ConfirmNewPassword=" + E(SuperUserPassword));
                Assert.Contains("/Home/Index", LogOn("superuser", SuperUserPassword));
            }
        }

        private string AddUser(string userName, string email, params int[] roles)
        {
            var form = new StringBuilder("isSmtpConfigured=true&schoolUser.UserName=" + E(userName) + "&schoolUser.Forename=Kay&schoolUser.Surname=Tester&schoolUser.Email=" + E(email));
            foreach (int role in roles)
            {
                form.Append("&schoolUser.SelectedRoles=" + role);
            }

            return Post("/User/Add", form.ToString());
        }

        private string UserId(string userName)
        {
            string list = Grid("/User/GetSchoolUserList", "{\"Page\":1,\"PageSize\":10,\"Filter\":{\"Field\":\"UserName\",\"Operator\":\"eq\",\"Value\":\"" + userName + "\"}}");
            return Regex.Match(list, "\"UserId\":\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>The password in the newest mail to the user (the mails are sent in the background).</summary>
        private string MailedPassword(string userName, int mailsBefore)
        {
            for (int i = 0; i < 50; i++)
            {
                MatchCollection mails = Regex.Matches(web.SmtpLog, "To: " + userName + @"@admin\.local(?:.|\n)*?password is: <b>([^<]+)</b>");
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
            LogOnSuperUser();
            HttpStatusCode status;
            Assert.Contains("You do not have sufficient rights", Send("GET", "/Configuration/SchoolApplicationConfig", null, null, out status));
            Assert.Equal(HttpStatusCode.InternalServerError, status);

            Assert.Contains("\"EstablishmentName\":\"ELRALIN Demo School\"", Grid("/SelectSchool/GetSchools", "{\"Page\":1,\"PageSize\":10}"));
            Assert.Equal("{\"Result\":false}", Post("/SelectSchool/Select", "schoolId=999"));
            Assert.Equal("{\"Result\":true}", Post("/SelectSchool/Select", "schoolId=1"));

            Send("GET", "/Configuration/SchoolApplicationConfig", null, null, out status);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("\"Organisation\":\"ELRALIN Demo School\"", Post("/Home/GetHomepageData", string.Empty));
        }

        [Fact]
        public void TheUserListPagesSortsAndFilters()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Contains("\"IsValid\":true", AddUser("kgrid-a", "kgrid-a@admin.local", 3));
            Assert.Contains("\"IsValid\":true", AddUser("kgrid-b", "kgrid-b@admin.local", 3));

            string page = Grid("/User/GetSchoolUserList", "{\"Page\":2,\"PageSize\":1,\"Sort\":[{\"Field\":\"UserName\",\"Dir\":\"desc\"}],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"UserName\",\"Operator\":\"contains\",\"Value\":\"KGRID\"}]}}");
            Assert.Contains("\"TotalRecords\":2", page);
            Assert.Contains("\"UserName\":\"kgrid-a\"", page);
            Assert.DoesNotContain("kgrid-b", page);
        }

        [Fact]
        public void AnAddedUserGetsThePasswordMailAndBothRolesAndBadInputIsRefused()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Contains("Email is required.", AddUser("kadd01", string.Empty, 2, 3));
            Assert.Contains("Email is not in a valid format.", AddUser("kadd01", "kadd01-at-admin.local", 2, 3));
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", AddUser("kadd01", "kadd01@admin.local", 2, 3));
            Assert.Contains("User name kadd01 already exists.", AddUser("kadd01", "kadd01@admin.local", 2, 3));

            string edit = Get("/User/Edit/" + UserId("kadd01"));
            Assert.Contains("name=\"schoolUser.SelectedRoles\" value=\"2\" checked=\"checked\"", edit);
            Assert.Contains("name=\"schoolUser.SelectedRoles\" value=\"3\" checked=\"checked\"", edit);

            string password = MailedPassword("kadd01", 0);
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Account/ChangePassword\"}", LogOn("kadd01", password));
        }

        [Fact]
        public void AnEditedUserIsShownWithTheNewDetails()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            AddUser("kedit01", "kedit01@admin.local", 3);
            string id = UserId("kedit01");
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", Post("/User/Edit", "userProfile=false&schoolUser.UserId=" + id + "&schoolUser.UserName=kedit02&schoolUser.Forename=Kay&schoolUser.Surname=Edited&schoolUser.Email=kedit02%40admin.local&schoolUser.SelectedRoles=2&schoolUser.Password=oldpassword&schoolUser.ConfirmPassword=oldpassword"));

            string list = Grid("/User/GetSchoolUserList", "{\"Page\":1,\"PageSize\":10,\"Filter\":{\"Field\":\"UserName\",\"Operator\":\"eq\",\"Value\":\"kedit02\"}}");
            Assert.Contains("\"Surname\":\"Edited\",\"Role\":\"2\"", list);
            Assert.Contains("\"Email\":\"kedit02@admin.local\"", list);
        }

        [Fact]
        public void TheSuperUserAndASchoolUserEditTheirOwnProfiles()
        {
            LogOnSuperUser();
            string profile = Get("/User/UserProfileSuperUser");
            Assert.Contains("value=\"superuser\"", profile);
            Assert.Equal("{\"IsValid\":true,\"Errors\":[]}", Post("/User/Edit", "userProfile=true&schoolUser.UserId=c0ffee00-0000-4000-8000-000000000001&schoolUser.UserName=superuser&schoolUser.Forename=Super&schoolUser.Surname=Profiled&schoolUser.Email=superuser%40elralin.local&schoolUser.SelectedRoles=1&schoolUser.Password=oldpassword&schoolUser.ConfirmPassword=oldpassword"));
            Assert.Contains("value=\"Profiled\"", Get("/User/UserProfileSuperUser"));

            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Post("/Home/UserRoleSelected", "role=SchoolAdministrator");
            Assert.Contains("You do not have sufficient rights", Get("/User/UserProfileSuperUser"));
            Assert.Contains("value=\"webroles\"", Get("/User/UserProfileSchoolUser"));
        }

        [Fact]
        public void ADeactivatedUserCannotLogOnAndAnActivatedOneCan()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            AddUser("kactive1", "kactive1@admin.local", 3);
            string password = MailedPassword("kactive1", 0);
            string id = UserId("kactive1");

            Assert.Equal("{\"Result\":true}", Post("/User/DeactivateUsers", "userIds=" + id));
            Assert.Contains("Your account has been deactivated.", LogOn("kactive1", password));

            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Equal("{\"Result\":true}", Post("/User/ActivateUsers", "userIds=" + id));
            Assert.Contains("\"isValid\":true", LogOn("kactive1", MailedPassword("kactive1", 1)));
        }

        [Fact]
        public void AnUnlockedUserCanLogOnAgain()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            AddUser("klocked1", "klocked1@admin.local", 3);
            string id = UserId("klocked1");
            Assert.Contains("Only locked users can be unlocked: klocked1", Post("/User/UnlockUsers", "userIds=" + id));

            for (int i = 0; i < 5; i++)
            {
                LogOn("klocked1", "Wrong@123");
            }

            Assert.Contains("Your account is temporarily locked.", LogOn("klocked1", MailedPassword("klocked1", 0)));

            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Equal("{\"Result\":true}", Post("/User/UnlockUsers", "userIds=" + id));
            Assert.Contains("\"isValid\":true", LogOn("klocked1", MailedPassword("klocked1", 1)));
        }

        [Fact]
        public void OnlyADeactivatedUserIsDeleted()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            AddUser("kdelete1", "kdelete1@admin.local", 3);
            string id = UserId("kdelete1");

            Assert.Contains("Only deactivated users can be deleted: kdelete1", Post("/User/DeleteUsers", "userIds=" + id));
            Post("/User/DeactivateUsers", "userIds=" + id);
            Assert.Equal("{\"Result\":true}", Post("/User/DeleteUsers", "userIds=" + id));
            Assert.Equal(string.Empty, UserId("kdelete1"));
        }

        [Fact]
        public void SystemConfigurationSavesAreShownAgainAndAuditedWithRetentionDaysUnderTheirOwnKeys()
        {
            LogOnSuperUser();
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveApplicationUrl", "systemConfigurations.ELRALINApplicationUrl=" + E("http://127.0.0.1:18180/elralin/")));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveMessageSendFrequency", "systemConfigurations.SendELRALINRequestInMinutes=7"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveCoreComponentFrequencyForEdi", "systemConfigurations.PickupFileFromEdiFolderInMinutes=8"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SavePollingFrequency", "systemConfigurations.PollingInMinutes=45"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveNoOfDaysToStoreMessagesLogs", "systemConfigurations.NoOfDaysToStoreAuditLogs=31&systemConfigurations.NoOfDaysToStoreMessages=32&systemConfigurations.NoOfDaysToStoreFeedbackMessages=33&systemConfigurations.NoOfDaysToStoreBusinessErrorLogs=34"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveContactEmailPhone", "systemConfigurations.ContactEmail=help%40admin.local&systemConfigurations.ContactPhoneNumber=%2B4412345"));

            string page = Get("/Configuration/SystemConfiguration");
            Assert.Contains("name=\"systemConfigurations.ELRALINApplicationUrl\" value=\"http://127.0.0.1:18180/elralin/\"", page);
            Assert.Contains("name=\"systemConfigurations.SendELRALINRequestInMinutes\" value=\"7\"", page);
            Assert.Contains("name=\"systemConfigurations.PickupFileFromEdiFolderInMinutes\" value=\"8\"", page);
            Assert.Contains("name=\"systemConfigurations.PollingInMinutes\" value=\"45\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreAuditLogs\" value=\"31\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreMessages\" value=\"32\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreFeedbackMessages\" value=\"33\"", page);
            Assert.Contains("name=\"systemConfigurations.NoOfDaysToStoreBusinessErrorLogs\" value=\"34\"", page);
            Assert.Contains("name=\"systemConfigurations.ContactEmail\" value=\"help@admin.local\"", page);
            Assert.Contains("name=\"systemConfigurations.ContactPhoneNumber\" value=\"+4412345\"", page);

            string audit = Grid("/AuditLog/GetAuditLogList", "{\"Page\":1,\"PageSize\":50}");
            Assert.Contains("superuser changed the polling frequency from 30 to 45 minutes.", audit);
            Assert.Contains("superuser changed the audit log retention from 90 to 31 days.", audit);
        }

        [Fact]
        public void TheSmtpSettingsAreSavedShownAgainAndAudited()
        {
            LogOnSuperUser();
            string port = Regex.Match(Get("/Configuration/SystemConfiguration"), "name=\"applicationConfig.Port\" value=\"([0-9]+)\"").Groups[1].Value;
            try
            {
                Assert.Contains("\"success\":true", Post("/Configuration/SaveApplicationConfig", "applicationConfig.Host=127.0.0.1&applicationConfig.Port=2525&applicationConfig.UserId=mailer&applicationConfig.Password=Mail%40123&applicationConfig.AuthenticationRequired=true&applicationConfig.Email=noreply%40admin.local"));
                string page = Get("/Configuration/SystemConfiguration");
                Assert.Contains("name=\"applicationConfig.Port\" value=\"2525\"", page);
                Assert.Contains("name=\"applicationConfig.Password\" value=\"oldpassword\"", page);
                Assert.Contains("name=\"applicationConfig.Email\" value=\"noreply@admin.local\"", page);
                Assert.Contains("name=\"applicationConfig.AuthenticationRequired\" value=\"true\" checked=\"checked\"", page);
                Assert.Contains("superuser saved the system e-mail configuration.", Grid("/AuditLog/GetAuditLogList", "{\"Page\":1,\"PageSize\":50}"));
            }
            finally
            {
                // The screen takes ports up to 9999 only (the model's range): the mail server's port is put back directly.
                var psql = new ProcessStartInfo("psql", "-X -q -h 127.0.0.1 -p 54332 -U postgres -d elralin -c \"update SMTPEmailProviders set Port = " + int.Parse(port) + ", Password = '', AuthenticationRequired = false where SchoolId is null\"") { UseShellExecute = false };
                using (Process process = Process.Start(psql))
                {
                    process.WaitForExit();
                }
            }
        }

        [Fact]
        public void AFrequencyOutsideItsRangeIsRefusedWithTheModelsMessage()
        {
            LogOnSuperUser();
            Assert.Equal("{\"success\":false,\"errors\":[{\"Property\":\"systemConfigurations.PollingInMinutes\",\"Id\":\"systemConfigurations_PollingInMinutes\",\"ErrorMessages\":[\"The polling frequency must be between 30 and 1440 minutes.\"]}]}", Post("/Configuration/SavePollingFrequency", "systemConfigurations.PollingInMinutes=10"));
            Assert.DoesNotContain("name=\"systemConfigurations.PollingInMinutes\" value=\"10\"", Get("/Configuration/SystemConfiguration"));
        }

        [Fact]
        public void SchoolConfigurationSavesTheMailModeContactAndEdiExceptionHandling()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Contains("\"success\":true", Post("/Configuration/SaveSchoolApplicationConfig", "schoolEmailProvider.SelectedEmailIntegrationMode=1&schoolEmailProvider.Host=127.0.0.1&schoolEmailProvider.Port=2526&schoolEmailProvider.UserId=school&schoolEmailProvider.Password=Mail%40123&schoolEmailProvider.SMTPEmail=school%40admin.local"));
            string page = Get("/Configuration/SchoolApplicationConfig");
            Assert.Contains("value=\"1\" checked=\"checked\"", page);
            Assert.Contains("name=\"schoolEmailProvider.Port\" value=\"2526\"", page);

            Assert.Contains("\"success\":true", Post("/Configuration/SaveSchoolApplicationConfig", "schoolEmailProvider.SelectedEmailIntegrationMode=2&schoolEmailProvider.AmazonCloudEmail=school%40admin.local"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveSchoolContactEmailPhone", "schoolConfigurationId=0&schoolApplicationConfiguration.ContactEmail=office%40admin.local&schoolApplicationConfiguration.ContactPhoneNumber=01234"));
            Assert.Equal("{\"success\":true,\"errors\":[]}", Post("/Configuration/SaveSchoolEdiExceptionHandling", "schoolConfigurationId=0&schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection=4"));

            page = Get("/Configuration/SchoolApplicationConfig");
            Assert.Contains("value=\"2\" checked=\"checked\"", page);
            Assert.Contains("name=\"schoolEmailProvider.AmazonCloudEmail\" value=\"school@admin.local\"", page);
            Assert.Contains("name=\"schoolApplicationConfiguration.ContactEmail\" value=\"office@admin.local\"", page);
            Assert.Contains("name=\"schoolApplicationConfiguration.NumberOfAttemptCheckForAOConnection\" value=\"4\"", page);
        }
    }
}
