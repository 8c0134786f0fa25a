/*
 * End-to-end tests over HTTP against the web application started by WebApplicationFixture, which
 * shares the Web collection with AwardingBodyFixture. The fixture stops anything left running,
 * wipes its data folder, starts the application on its own ports and inserts users copied from the
 * seeded super user, so each logs on with FirstPassword. WebSession keeps cookies across requests,
 * posts as XMLHttpRequest and does not follow redirects, so tests can read each answer's Status
 * and Location header. xUnit builds a new WebTests for each test, so every test starts with an
 * empty session. Tests that change a user's state use a user that no other test uses.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Test classes that use the web application: [Collection("Web")] (the application, and the awarding body stand-in).
    /// </summary>
    [CollectionDefinition("Web")]
    public class WebCollection : ICollectionFixture<WebApplicationFixture>, ICollectionFixture<AwardingBodyFixture>
    {
    }

    /// <summary>
    /// Starts the web application with scripts/start-web.sh on ports and a data folder of its own (a new
    /// database each run) and adds the users the test classes log on as, each class its own: copies of the
    /// seeded super user with its first password.
    /// </summary>
    public sealed class WebApplicationFixture : IDisposable
    {
        /// <summary>
        /// The seeded super user's password, which every copied user inherits along with its stored
        /// hash and salt.
        /// </summary>
        public const string FirstPassword = "Welcome@123";
        /// <summary>
        /// Differs from DatabaseFixture.PgPort, so this application's database is kept apart from
        /// the one the database tests use.
        /// </summary>
        public const int PgPort = 54332;
        public readonly string Url = "http://127.0.0.1:18180";
        /// <summary>
        /// Lives under the temp folder, unlike the fixed folder used by DatabaseFixture.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "elralin-webtests");

        public WebApplicationFixture()
        {
            // Stops any earlier run before deleting its data, so every run starts from an empty
            // database.
            Stop();
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }

            // Users are added only after the start script succeeds, because AddUser writes into
            // the new database.
            Assert.Equal(0, Run("start-web.sh"));
            // The arguments are the name, the role ids, the school id (null for none), the first
            // log-on flag and the licence key flag.
            AddUser("webchange", "1", null, true, false);
            AddUser("webforgot", "1", null, false, false);
            AddUser("webroles", "1,2,3", "1", false, false);
            AddUser("weblicence", "1", null, false, true);
            AddUser("adminsuper", "1", null, false, false);
            AddUser("adminroles", "1,2,3", "1", false, false);
            AddUser("webcatalogue", "2", "1", false, false);
            AddUser("logroles", "1,2,3", "1", false, false);
            AddUser("screenroles", "1,2,3", "1", false, false);
        }

        public string SmtpLog
        {
            // Reads the whole mail log under the data folder, where the forgot-password test looks
            // for its reset mail.
            get { return File.ReadAllText(Path.Combine(Data, "web", "smtpd.log")); }
        }

        /// <summary>Runs SQL against the application's database; returns psql's unaligned output.</summary>
        public string Sql(string sql)
        {
            return DatabaseFixture.Sql(sql, PgPort);
        }

        /// <summary>Adds a copy of the seeded super user (its first password) with the roles ("1,2,3") and school given.</summary>
        public void AddUser(string name, string roles, string schoolId, bool firstLogOn, bool licenceKeyUser)
        {
            // The psql \set variables carry the values, and :'name' quotes each one as a literal.
            // A null school formats as an empty string and becomes null through nullif. The
            // booleans print as True or False, which the boolean cast accepts. The role list is
            // split into one UserRoles row per id with unnest.
            Sql(string.Format("\\set id {0}\n\\set name {1}\n\\set roles {2}\n\\set school '{3}'\n\\set first {4}\n\\set licence {5}\n", Guid.NewGuid(), name, roles, schoolId, firstLogOn, licenceKeyUser) + @"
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
");
        }

        private int Run(string script)
        {
            // Passes this fixture's own data folder and ports. These override the defaults
            // DatabaseFixture.Run sets, because the settings are applied after them.
            return DatabaseFixture.Run(script, "ELRALIN_DATA=" + Data, "ELRALIN_WEB_PORT=18180", "ELRALIN_FCGI_PORT=19180", "ELRALIN_SMTP_PORT=9182",
                "ELRALIN_PG_PORT=" + PgPort, "ELRALIN_TDS_PORT=14332");
        }

        private void Stop()
        {
            // The web application is stopped before its database.
            Run("stop-web.sh");
            Run("stop-db.sh");
        }

        public void Dispose()
        {
            Stop();
        }
    }

    /// <summary>
    /// A browser's session with the web application: its cookies, and requests as the pages' scripts send
    /// them (a POST as XMLHttpRequest), not following redirects.
    /// </summary>
    public sealed class WebSession
    {
        /// <summary>
        /// One container per session keeps the sign-in cookie between LogOn and the requests that
        /// follow.
        /// </summary>
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly string url;

        public WebSession(WebApplicationFixture web)
        {
            url = web.Url;
        }

        /// <summary>The status of the last answer.</summary>
        public HttpStatusCode Status { get; private set; }

        /// <summary>The headers of the last answer.</summary>
        public WebHeaderCollection Headers { get; private set; }

        public string Get(string path)
        {
            return Send(path, null, null);
        }

        public string Post(string path, string form)
        {
            // The form must already be URL-encoded, for example %40 for @.
            return Send(path, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form));
        }

        /// <summary>A grid's state as smartGrid.js posts it.</summary>
        public string PostJson(string path, string json)
        {
            return Send(path, "application/json", Encoding.UTF8.GetBytes(json));
        }

        public string LogOn(string userName, string password)
        {
            // Both values are escaped here, so callers pass plain text.
            return Post("/Account/LogOn", "UserName=" + Uri.EscapeDataString(userName) + "&Password=" + Uri.EscapeDataString(password));
        }

        /// <summary>A GET when body is null, else a POST of body; returns the answer's body.</summary>
        public string Send(string path, string contentType, byte[] body)
        {
            var request = (HttpWebRequest)WebRequest.Create(url + path);
            request.CookieContainer = cookies;
            // A redirect comes back as it is, so a test can check Found and the Location header.
            request.AllowAutoRedirect = false;
            if (body != null)
            {
                request.Method = "POST";
                // Every POST carries this header, as the pages' scripts send it.
                request.Headers["X-Requested-With"] = "XMLHttpRequest";
                request.ContentType = contentType;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            HttpWebResponse response;
            try
            {
                // An error status throws WebException, and its attached response is used instead,
                // so a 500 still yields its status, headers and body. A failure with no response
                // still throws.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception) when (exception.Response != null)
            {
                response = (HttpWebResponse)exception.Response;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // Status and Headers are overwritten on each request and describe only the last
                // answer.
                Status = response.StatusCode;
                Headers = response.Headers;
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// The jobs of the web application over HTTP, as the pages' scripts call them.
    /// </summary>
    [Collection("Web")]
    public class WebTests
    {
        private readonly WebApplicationFixture web;
        private readonly WebSession session;

        public WebTests(WebApplicationFixture web)
        {
            this.web = web;
            session = new WebSession(web);
        }

        [Fact]
        public void LogOnRefusesAWrongPasswordAndSendsAFirstLogOnToChangePassword()
        {
            // A wrong password puts the message in the answer. The first password then succeeds
            // but redirects to ChangePassword.
            Assert.Contains("The user name or password is incorrect.", session.LogOn("superuser", "Wrong@123"));
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Account/ChangePassword\"}", session.LogOn("superuser", WebApplicationFixture.FirstPassword));

            // Until the password is changed the user is not signed in.
            session.Get("/Home/Index");
            // Found is a redirect away from the home page.
            Assert.Equal(HttpStatusCode.Found, session.Status);
        }

        [Fact]
        public void ALicenceKeyUserIsNotSignedInByItsMembershipPassword()
        {
            // weblicence is added with the licence key flag set, so its copied membership password
            // does not sign it in.
            Assert.Contains("The user name or password is incorrect.", session.LogOn("weblicence", WebApplicationFixture.FirstPassword));
        }

        [Fact]
        public void LogOffLandsOnTheLogOnPageWithTheLoggedOutMessage()
        {
            Assert.Contains("/Home/Index", session.LogOn("webroles", WebApplicationFixture.FirstPassword));
            session.Get("/Account/LogOff");
            Assert.Equal(HttpStatusCode.Found, session.Status);
            Assert.Equal("/Account/LogOn?parameter=Logout", session.Headers["Location"]);
            Assert.Contains("You have been logged out successfully.", session.Get("/Account/LogOn?parameter=Logout"));

            // After log off the cookie no longer signs the session in, so the home page redirects
            // to the log-on page.
            session.Get("/Home/Index");
            Assert.Equal(HttpStatusCode.Found, session.Status);
            Assert.StartsWith("/Account/LogOn", session.Headers["Location"]);
        }

        [Fact]
        public void ForgotPasswordMailsANewPasswordThatLogsOn()
        {
            Assert.Equal("{\"isValid\":true}", session.Post("/Account/ResetUserPassword", "userName=webforgot"));

            // Matches lazily from the To line across lines to the first new password that follows,
            // capturing the text up to the closing b tag.
            Match mail = Regex.Match(web.SmtpLog, @"To: webforgot@elralin\.local(?:.|\n)*?new password is: <b>([^<]+)</b>");
            Assert.True(mail.Success, "no reset mail in the smtpd log");
            Assert.Contains("\"isValid\":true", session.LogOn("webforgot", mail.Groups[1].Value));
        }

        [Fact]
        public void ChangePasswordKeepsToThePolicyAndTheNewPasswordLogsOn()
        {
            session.LogOn("webchange", WebApplicationFixture.FirstPassword);
            // Three posts in turn: a new password with no upper-case letter, a wrong current
            // password, then a valid change. Only the last one changes the password.
            Assert.Contains("The password must contain an upper-case letter.", session.Post("/Account/ChangePassword", "CurrentPassword=Welcome%40123&NewPassword=secret%40456&ConfirmNewPassword=secret%40456"));
            Assert.Contains("The current password is incorrect.", session.Post("/Account/ChangePassword", "CurrentPassword=Other%40123&NewPassword=Secret%40456&ConfirmNewPassword=Secret%40456"));
            Assert.Equal("{\"isValid\":true}", session.Post("/Account/ChangePassword", "CurrentPassword=Welcome%40123&NewPassword=Secret%40456&ConfirmNewPassword=Secret%40456"));

            // The old password now fails. webchange was added with first log-on set, yet it now
            // goes to Home/Index instead of ChangePassword.
            Assert.Contains("The user name or password is incorrect.", session.LogOn("webchange", WebApplicationFixture.FirstPassword));
            Assert.Equal("{\"isValid\":true,\"redirectTo\":\"/Home/Index\"}", session.LogOn("webchange", "Secret@456"));
        }

        [Fact]
        public void HomePageDataFollowsTheSelectedRole()
        {
            session.LogOn("webroles", WebApplicationFixture.FirstPassword);
            session.Get("/Home/Index");
            Assert.Equal(HttpStatusCode.OK, session.Status);
            string superUser = session.Post("/Home/GetHomepageData", string.Empty);
            // webroles holds roles 1, 2 and 3 and school 1. Its first selected role is SuperUser,
            // and TotalRoles counts all three.
            Assert.Contains("\"FullName\":\"Web webroles\",\"Organisation\":\"ELRALIN Demo School\",\"Roles\":\"SuperUser\",\"TotalRoles\":3", superUser);
            Assert.Contains("\"Title\":\"System Configuration\"", superUser);

            Assert.Contains("\"CurrentRole\":\"SuperUser\"", session.Post("/Home/GetRoleList", string.Empty));
            // Choosing ExamOfficer changes the session's role. The home data and the menu then
            // leave out the super-user entries.
            Assert.Equal("{\"SessionUpdated\":true}", session.Post("/Home/UserRoleSelected", "role=ExamOfficer"));
            string examOfficer = session.Post("/Home/GetHomepageData", string.Empty);
            Assert.Contains("\"Roles\":\"ExamOfficer\"", examOfficer);
            Assert.DoesNotContain("System Configuration", examOfficer);
            Assert.DoesNotContain("Import Centre Certificates", session.Post("/Menu/GetMenuList", "id=3"));
        }

        [Fact]
        public void AnActionTheRoleMayNotUseAnswersWithInsufficientRights()
        {
            session.LogOn("webroles", WebApplicationFixture.FirstPassword);
            session.Post("/Home/UserRoleSelected", "role=ExamOfficer");

            // A GET of a page the role may not use returns the message with status 500.
            Assert.Contains("You do not have sufficient rights to access this page.", session.Get("/Configuration/SystemConfiguration"));
            Assert.Equal(HttpStatusCode.InternalServerError, session.Status);

            // A POST instead gets a JSON error object, and the answer's InternalServerError header
            // is set to true.
            Assert.Equal("{\"Type\":\"Error\",\"Title\":\"Error\",\"Message\":\"You do not have sufficient rights to access this page.\"}", session.Post("/Configuration/SaveApplicationUrl", "ELRALINApplicationUrl=x"));
            Assert.Equal("true", session.Headers["InternalServerError"]);
        }
    }
}
