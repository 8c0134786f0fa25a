using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Starts the web application with scripts/start-web.sh on ports and a data folder of its own (a new
    /// database each run) and adds the users the tests log on as: copies of the seeded super user with its
    /// first password.
    /// </summary>
    public sealed class WebApplicationFixture : IDisposable
    {
        public const string FirstPassword = "Welcome@123";
        public readonly string Url = "http://127.0.0.1:18180";
        public readonly string Data = Path.Combine(Path.GetTempPath(), "elralin-webtests");
        private readonly string root;

        public WebApplicationFixture()
        {
            root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "scripts", "start-web.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            Stop();
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }

            Run("start-web.sh");
            AddUser("webchange", "1", null, true, false);
            AddUser("webforgot", "1", null, false, false);
            AddUser("webroles", "1,2,3", "1", false, false);
            AddUser("weblicence", "1", null, false, true);
        }

        public string SmtpLog
        {
            get { return File.ReadAllText(Path.Combine(Data, "web", "smtpd.log")); }
        }

        private void AddUser(string name, string roles, string schoolId, bool firstLogOn, bool licenceKeyUser)
        {
            const string Sql = @"
insert into aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, LastActivityDate)
  select ApplicationId, :'id'::uuid, :'name', :'name', LastActivityDate from aspnet_Users where LoweredUserName = 'superuser';
insert into aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, Email, LoweredEmail,
    IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastPasswordChangedDate)
  select m.ApplicationId, :'id'::uuid, m.Password, m.PasswordFormat, m.PasswordSalt, :'name' || '@elralin.local', :'name' || '@elralin.local',
    true, false, m.CreateDate, m.LastLoginDate, m.LastPasswordChangedDate
  from aspnet_Membership m join aspnet_Users u on u.UserId = m.UserId where u.LoweredUserName = 'superuser';
insert into UserDetails (UserId, Forename, Surname, SchoolId, IsLicenseKeyUser, IsFirstTimeLogOn)
  values (:'id'::uuid, 'Web', :'name', nullif(:'school', '')::integer, :'licence'::boolean, :'first'::boolean);
insert into UserRoles (UserId, RoleId) select :'id'::uuid, unnest(string_to_array(:'roles', ',')::integer[]);
";
            var psql = new ProcessStartInfo("psql", string.Format(
                "-X -q -h 127.0.0.1 -p 54332 -U postgres -d elralin -v ON_ERROR_STOP=1 -v id={0} -v name={1} -v roles={2} -v school={3} -v first={4} -v licence={5}",
                Guid.NewGuid(), name, roles, schoolId ?? string.Empty, firstLogOn ? "true" : "false", licenceKeyUser ? "true" : "false"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(psql))
            {
                process.StandardInput.Write(Sql);
                process.StandardInput.Close();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }
        }

        private void Run(string script)
        {
            var start = new ProcessStartInfo("bash", Path.Combine(root, "scripts", script)) { UseShellExecute = false };
            start.EnvironmentVariables["ELRALIN_DATA"] = Data;
            start.EnvironmentVariables["ELRALIN_WEB_PORT"] = "18180";
            start.EnvironmentVariables["ELRALIN_FCGI_PORT"] = "19180";
            start.EnvironmentVariables["ELRALIN_SMTP_PORT"] = "9182";
            start.EnvironmentVariables["ELRALIN_PG_PORT"] = "54332";
            start.EnvironmentVariables["ELRALIN_TDS_PORT"] = "14332";
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                if (script == "start-web.sh")
                {
                    Assert.Equal(0, process.ExitCode);
                }
            }
        }

        private void Stop()
        {
            Run("stop-web.sh");
            Run("stop-db.sh");
        }

        public void Dispose()
        {
            Stop();
        }
    }

    /// <summary>
    /// The jobs of the web application over HTTP, as the pages' scripts call them.
    /// </summary>
    public class WebTests : IClassFixture<WebApplicationFixture>
    {
        private readonly WebApplicationFixture web;
        private readonly CookieContainer cookies = new CookieContainer();

        public WebTests(WebApplicationFixture web)
        {
            this.web = web;
        }

        private sealed class Answer
        {
            public HttpStatusCode Status;
            public WebHeaderCollection Headers;
            public string Body;
        }

        private Answer Send(string method, string path, string form, bool ajax)
        {
            var request = (HttpWebRequest)WebRequest.Create(web.Url + path);
            request.Method = method;
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            if (ajax)
            {
                request.Headers["X-Requested-With"] = "XMLHttpRequest";
            }

            if (form != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(form);
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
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
                return new Answer { Status = response.StatusCode, Headers = response.Headers, Body = reader.ReadToEnd() };
            }
        }

        private string Post(string path, string form)
        {
            return Send("POST", path, form, true).Body;
        }

        private string LogOn(string userName, string password)
        {
            return Post("/Account/LogOn", "UserName=" + userName + "&Password=" + Uri.EscapeDataString(password));
        }

        [Fact]
        public void LogOnRefusesAWrongPasswordAndSendsAFirstLogOnToChangePassword()
        {
            Assert.Contains("The user name or password is incorrect.", LogOn("superuser", "Wrong@123"));
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Account/ChangePassword\"}", LogOn("superuser", WebApplicationFixture.FirstPassword));

            // Until the password is changed the user is not signed in.
            Assert.Equal(HttpStatusCode.Found, Send("GET", "/Home/Index", null, false).Status);
        }

        [Fact]
        public void ALicenceKeyUserIsNotSignedInByItsMembershipPassword()
        {
            Assert.Contains("The user name or password is incorrect.", LogOn("weblicence", WebApplicationFixture.FirstPassword));
        }

        [Fact]
        public void LogOffLandsOnTheLogOnPageWithTheLoggedOutMessage()
        {
            Assert.Contains("/Home/Index", LogOn("webroles", WebApplicationFixture.FirstPassword));
            var logOff = Send("GET", "/Account/LogOff", null, false);
            Assert.Equal("/Account/LogOn?parameter=Logout", logOff.Headers["Location"]);
            Assert.Contains("You have been logged out successfully.", Send("GET", "/Account/LogOn?parameter=Logout", null, false).Body);

            var home = Send("GET", "/Home/Index", null, false);
            Assert.Equal(HttpStatusCode.Found, home.Status);
            Assert.StartsWith("/Account/LogOn", home.Headers["Location"]);
        }

        [Fact]
        public void ForgotPasswordMailsANewPasswordThatLogsOn()
        {
            Assert.Equal("{\"isValid\":true}", Post("/Account/ResetUserPassword", "userName=webforgot"));

            Match mail = Regex.Match(web.SmtpLog, @"To: webforgot@elralin\.local(?:.|\n)*?new password is: <b>([^<]+)</b>");
            Assert.True(mail.Success, "no reset mail in the smtpd log");
            Assert.Contains("\"isValid\":true", LogOn("webforgot", mail.Groups[1].Value));
        }

        [Fact]
        public void ChangePasswordKeepsToThePolicyAndTheNewPasswordLogsOn()
        {
            LogOn("webchange", WebApplicationFixture.FirstPassword);
            Assert.Contains("The password must contain an upper-case letter.", Post("/Account/ChangePassword", "CurrentPassword=Welcome%40123&NewPassword=secret%40456&ConfirmNewPassword=secret%40456"));
            Assert.Contains("The current password is incorrect.", Post("/Account/ChangePassword", "CurrentPassword=Other%40123&NewPassword=Secret%40456&ConfirmNewPassword=Secret%40456"));
            Assert.Equal("{\"isValid\":true}", Post("/Account/ChangePassword", "CurrentPassword=Welcome%40123&NewPassword=Secret%40456&ConfirmNewPassword=Secret%40456"));

            Assert.Contains("The user name or password is incorrect.", LogOn("webchange", WebApplicationFixture.FirstPassword));
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Home/Index\"}", LogOn("webchange", "Secret@456"));
        }

        [Fact]
        public void HomePageDataFollowsTheSelectedRole()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Assert.Equal(HttpStatusCode.OK, Send("GET", "/Home/Index", null, false).Status);
            string superUser = Post("/Home/GetHomepageData", string.Empty);
            Assert.Contains("\"FullName\":\"Web webroles\",\"Organisation\":\"ELRALIN Demo School\",\"Roles\":\"SuperUser\",\"TotalRoles\":3", superUser);
            Assert.Contains("\"Title\":\"System Configuration\"", superUser);

            Assert.Contains("\"CurrentRole\":\"SuperUser\"", Post("/Home/GetRoleList", string.Empty));
            Assert.Equal("{\"SessionUpdated\":true}", Post("/Home/UserRoleSelected", "role=ExamOfficer"));
            string examOfficer = Post("/Home/GetHomepageData", string.Empty);
            Assert.Contains("\"Roles\":\"ExamOfficer\"", examOfficer);
            Assert.DoesNotContain("System Configuration", examOfficer);
            Assert.DoesNotContain("Import Centre Certificates", Post("/Menu/GetMenuList", "id=3"));
        }

        [Fact]
        public void AnActionTheRoleMayNotUseAnswersWithInsufficientRights()
        {
            LogOn("webroles", WebApplicationFixture.FirstPassword);
            Post("/Home/UserRoleSelected", "role=ExamOfficer");

            var page = Send("GET", "/Configuration/SystemConfiguration", null, false);
            Assert.Equal(HttpStatusCode.InternalServerError, page.Status);
            Assert.Contains("You do not have sufficient rights to access this page.", page.Body);

            var json = Send("POST", "/Configuration/SaveApplicationUrl", "ELRALINApplicationUrl=x", true);
            Assert.Equal("true", json.Headers["InternalServerError"]);
            Assert.Equal("{\"Type\":\"Error\",\"Title\":\"Error\",\"Message\":\"You do not have sufficient rights to access this page.\"}", json.Body);
        }
    }
}
