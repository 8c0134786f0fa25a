using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using ELRALIN.Framework.Data;
using ELRALIN.Transport.Transport;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The screens of the client framework's jobs over HTTP (the app of WebApplicationFixture, its awarding
    /// organisation 01 pointed at stubs/AwardingBody): import centre certificate, ping / poll now, view and resend.
    /// </summary>
    [Collection("AwardingBody")]
    public class ClientFrameworkScreenTests : IClassFixture<WebApplicationFixture>
    {
        private readonly WebApplicationFixture web;
        private readonly CookieContainer cookies = new CookieContainer();

        public ClientFrameworkScreenTests(WebApplicationFixture web)
        {
            this.web = web;
            Sql("update AwardingOrganisationDetails set EndPoint = '" + AwardingBodyFixture.EndPoint("01") + "' where AwardingOrganisationId = 1;");
            Assert.Contains("/Home/Index", Post("/Account/LogOn", "UserName=webroles&Password=" + Uri.EscapeDataString(WebApplicationFixture.FirstPassword)));
            if (Sql("select count(*) from AwardingOrganisationCentres") == "0")
            {
                Import(AwardingBodyFixture.Password);
            }
        }

        private static string Sql(string sql)
        {
            var start = new ProcessStartInfo("psql", "-X -q -h 127.0.0.1 -p 54332 -U postgres -d elralin -At -v ON_ERROR_STOP=1")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output.Trim();
            }
        }

        private string Send(string path, string contentType, byte[] body, WebHeaderCollection headers = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(web.Url + path);
            request.Method = "POST";
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            request.Headers["X-Requested-With"] = "XMLHttpRequest";
            request.ContentType = contentType;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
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
                if (headers != null)
                {
                    headers.Add(response.Headers);
                }

                return reader.ReadToEnd();
            }
        }

        private string Post(string path, string form, WebHeaderCollection headers = null)
        {
            return Send(path, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form), headers);
        }

        /// <summary>Uploads the centre certificate as CentreCertificate.js does: the password in the field name.</summary>
        private string Import(string password)
        {
            const string Boundary = "----elralin-test-boundary";
            var body = new MemoryStream();
            byte[] head = Encoding.UTF8.GetBytes("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"file" + password +
                "\"; filename=\"centre-12345.pfx\"\r\nContent-Type: application/x-pkcs12\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + Boundary + "--\r\n");
            byte[] certificate = AwardingBodyFixture.CentreCertificate;
            body.Write(head, 0, head.Length);
            body.Write(certificate, 0, certificate.Length);
            body.Write(tail, 0, tail.Length);
            return Send("/ImportCentreCertificate/Save", "multipart/form-data; boundary=" + Boundary, body.ToArray());
        }

        [Fact]
        public void TheImportScreenImportsTheCentreCertificateWithThePasswordOfItsFieldAndListsIt()
        {
            Assert.Contains("\"Property\":\"Success\",\"Id\":\"Success\",\"ErrorMessages\":[\"Certificate imported for centre(s) 12345 and awarding organisation(s) 01.\"]", Import(AwardingBodyFixture.Password));

            string list = Post("/ImportCentreCertificate/SelectAwardingOrganisationCentreList", string.Empty);
            Assert.Contains("\"AONumber\":\"01\",\"Name\":\"Awarding Organisation 01\",\"CentreNumber\":\"12345\"", list);
            Assert.Contains("\"Status\":\"Active\"", list);
        }

        [Fact]
        public void ThePingScreenPingsAndPollsTheAwardingOrganisationsOfTheCentre()
        {
            string centre = Sql("select CentreId || ',' || AwardingOrganisationCentreId from AwardingOrganisationCentres");
            Assert.Contains("\"Name\":\"Awarding Organisation 01\",\"AwardingOrganisationDetailId\":1", Post("/Ping/GetAwardingOrganisationsByCentreId", "centreId=" + centre));

            string form = "centreId=" + centre + "&awardingOrganisationDetailIdList=1&centreName=12345&names=Awarding+Organisation+01";
            Assert.Contains("\"Feedback\":\"Ping successful.\"", Post("/Ping/Ping", form));
            Assert.Contains("\"Feedback\":\"Awarding organisation polled successfully.\"", Post("/Ping/PollNow", form));
        }

        [Fact]
        public void TheViewMessageScreenShowsASentFileAndOnlyARoleThatMayResendResendsIt()
        {
            // An EDI file sent earlier: the request body the light client stores, written by the messaging part.
            var user = new UserMessage
            {
                FromParty = EdiActions.CentrePartyId("12345"),
                ToParty = EdiActions.AwardingBodyPartyId("01"),
                ServiceValue = EdiActions.EdiService,
                Action = "A"
            };
            user.AddAttachment(new AttachInfo(Encoding.ASCII.GetBytes("UNB+UNOA:3+12345+01'\r\n"), "A1234501.X09", "application/EDI-consent", null));
            byte[] stored;
            using (var output = new MemoryStream())
            using (var envelope = new MemoryStream())
            {
                string contentType;
                long length;
                MessageWriter.WriteMessage(new Message { User = user, Certificate = CertificateFactory.ConstructFromBlob(AwardingBodyFixture.CentreCertificate, AwardingBodyFixture.Password) },
                    output, out contentType, out length, new DefaultPolicy(), envelope);
                stored = output.ToArray();
            }

            string requestId = Sql(@"
with t as (insert into ELRALINTransactions (ELRALINTransactionMasterId, SchoolId, AwardingOrganisationCentreId, CentreNumber)
           select m.ELRALINTransactionMasterId, 1, a.AwardingOrganisationCentreId, '12345' from ELRALINTransactionMasters m, AwardingOrganisationCentres a
           where m.TransactionName = 'A' returning ELRALINTransactionId, AwardingOrganisationCentreId),
     e as (insert into ELRALINTransactionEdis (ELRALINTransactionId, FileName, SchoolId, AwardingOrganisationCentreId)
           select ELRALINTransactionId, 'A1234501.X09', 1, AwardingOrganisationCentreId from t)
insert into ELRALINTransactionRequests (ELRALINTransactionId, ELRALINTransactionGUID, EndPoint, Envelope, CentreNumber, SchoolId, AwardingOrganisationCentreId)
select ELRALINTransactionId, 'test', '', decode('" + Convert.ToBase64String(stored) + @"', 'base64'), '12345', 1, AwardingOrganisationCentreId from t
returning ELRALINTransactionRequestId;");

            string list = Post("/ViewMessage/GetTransactionLogSuccessList", "Page=1&PageSize=10");
            Assert.Contains("\"FileName\":\"A1234501.X09\",\"ELRALINMessageGuid\":null,\"ELRALINTransactionRequestId\":" + requestId, list);
            string details = Post("/ViewMessage/GetMessageDetails", "transactionRequestId=" + requestId + "&isXmlFile=false");
            Assert.Contains("\"Message\":\"UNB+UNOA:3+12345+01\\u0027\\r\\n\"", details);

            // The exam officer may only view.
            Post("/Home/UserRoleSelected", "role=ExamOfficer");
            var headers = new WebHeaderCollection();
            Assert.Contains("You do not have sufficient rights to access this page.", Post("/ViewMessage/ResendMessage", "resendRequestIdList=" + requestId, headers));
            Assert.Equal("true", headers["InternalServerError"]);

            Post("/Home/UserRoleSelected", "role=SuperUser");
            Assert.Equal("[{\"ELRALINTransactionRequestId\":" + requestId + ",\"Message\":\"A1234501.X09\",\"IsXml\":false,\"SuccessStatus\":true}]",
                Post("/ViewMessage/ResendMessage", "resendRequestIdList=" + requestId));
        }
    }
}
