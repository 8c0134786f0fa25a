using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using ELRALIN.Business;
using ELRALIN.Global;
using ELRALIN.Model;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Transaction log, audit log, business error log and the EDI notifications widget over HTTP, as the
    /// screens' scripts call them (the rows are written the way the client framework writes them).
    /// </summary>
    public class LogScreensTests : IClassFixture<WebApplicationFixture>
    {
        private readonly WebApplicationFixture web;
        private readonly CookieContainer cookies = new CookieContainer();

        public LogScreensTests(WebApplicationFixture web)
        {
            this.web = web;
            Assert.Contains("/Home/Index", Send("/Account/LogOn", "UserName=webroles&Password=" + Uri.EscapeDataString(WebApplicationFixture.FirstPassword), false));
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

        /// <summary>GET when body is null, else a POST of a form or (json) of a grid's JSON.</summary>
        private string Send(string path, string body, bool json)
        {
            var request = (HttpWebRequest)WebRequest.Create(web.Url + path);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            if (body != null)
            {
                request.Method = "POST";
                request.Headers["X-Requested-With"] = "XMLHttpRequest";
                request.ContentType = json ? "application/json" : "application/x-www-form-urlencoded";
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
                Assert.True(response.StatusCode == HttpStatusCode.OK, path + ": " + response.StatusCode);
                return reader.ReadToEnd();
            }
        }

        private static string Grid(string field, string op, string value)
        {
            return "{\"Page\":1,\"PageSize\":10,\"Sort\":[],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"" + field + "\",\"Operator\":\"" + op + "\",\"Value\":\"" + value + "\"}]}}";
        }

        private static string AoCentre(string centreNumber)
        {
            return Sql("insert into Centres (ELRALINSchoolId, CentreNumber) values (1, '" + centreNumber + "');"
                + " insert into AwardingOrganisationCentres (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId)"
                + " select 1, CentreId, 1 from Centres where CentreNumber = '" + centreNumber + "' returning AwardingOrganisationCentreId;");
        }

        [Fact]
        public void TransactionLogFiltersOnTextAndItsFeedbackPopupReadsTheStoredXml()
        {
            string aoc = AoCentre("70811");
            const string Xml = "<Msg xmlns=\"http://syvifen.org.uk/elralin\"><FB_Feedback><FB_FeedbackCode>0009</FB_FeedbackCode>"
                + "<FB_FeedbackSeverity>Error</FB_FeedbackSeverity><FB_FeedbackText>Already used</FB_FeedbackText></FB_Feedback></Msg>";
            Sql("select usp_Insert_ELRALINTransactions('Ping', " + aoc + ", 1, '70811');"
                + " select usp_Insert_ELRALINTransactionResponseEnvelopeMessages(1, 0, 0, null, 'log-feedback-70811', null, utc_now(), 'Feedback', 3,"
                + " convert_to('" + Xml + "', 'UTF8'), true, " + aoc + ", '01', '70811', true, 0, 0::smallint, false);");

            Assert.Contains("transaction-log-grid", Send("/TransactionLog/Index", null, false));
            string list = Send("/TransactionLog/GetTransactionLogList", Grid("MessageGuid", "contains", "FEEDBACK-70811"), true);
            Assert.Contains("\"TotalRecords\":1", list);
            string messageId = Sql("select ELRALINTransactionResponseEnvelopeMessageId from ELRALINTransactionResponseEnvelopeMessages where MessageId = 'log-feedback-70811';");
            Assert.Contains("\"ELRALINTransactionMessageId\":" + messageId + ",", list);

            string popup = Send("/TransactionLog/FeedbackPopup?transactionResponseEnvelopeMessageId=" + messageId, null, false);
            Assert.Contains("&lt;FB_FeedbackCode&gt;0009", popup);
            Assert.Equal("{\"SmartGridData\":[{\"Code\":\"0009\",\"Severity\":\"Error\",\"Description\":\"Already used\"}],\"TotalRecords\":1}",
                Send("/TransactionLog/GetFeedback", "{\"feedback\":\"" + Xml.Replace("\"", "\\\"") + "\"}", true));
        }

        [Fact]
        public void ErrorLogFiltersOnADateAndShowsTheDetailsOfAnError()
        {
            Sql("insert into ErrorLogs (ScreenMasterId, ELRALINSchoolId, ErrorMessage, LogType, LastModifiedDate) values"
                + " (1004, 1, 'Error of the fourth', 'ERROR', '2021-03-04 10:00:00'), (1004, 1, 'Error of the fifth', 'ERROR', '2021-03-05 10:00:00');");

            Assert.Contains("error-log-grid", Send("/ErrorLog/Index", null, false));
            string list = Send("/ErrorLog/GetErrorLogList", Grid("LastModifiedDate", "eq", "2021-03-04T00:00:00Z"), true);
            Assert.Contains("\"TotalRecords\":1", list);
            Assert.Contains("\"Screen\":\"Sent EDI\",\"Description\":\"Error of the fourth\"", list);

            string id = Sql("select ErrorLogId from ErrorLogs where ErrorMessage = 'Error of the fourth';");
            Assert.Contains("<pre>Error of the fourth</pre>", Send("/ErrorLog/GetErrorLogDetails?errorLogId=" + id, null, false));
        }

        [Fact]
        public void AuditLogListsTheLogOn()
        {
            Assert.Contains("audit-log-grid", Send("/AuditLog/Index", null, false));
            Assert.Contains("\"Description\":\"User webroles logged on.\"", Send("/AuditLog/GetAuditLogList", Grid("UserName", "eq", "webroles"), true));
        }

        [Fact]
        public void EdiNotificationsWidgetShowsAReceivedFileItsResultsAndItsDownload()
        {
            string aoc = AoCentre("70812");
            const string Record = "R570812000112345678901231234567890ABC123RES001A A*             ";
            Sql("select usp_Insert_ELRALINTransactionResponseEnvelopeEDIs(" + aoc + ", 0, convert_to('" + Record + "', 'UTF8'), 'R70812_01.X01', '01', '70812', 1, 'R', 0);");
            string ediId = Sql("select ELRALINTransactionResponseEnvelopeEdiId from ELRALINTransactionResponseEnvelopeEDIs where FileName = 'R70812_01.X01';");

            Assert.Contains("EdiNotification.js", Send("/Widget/EdiNotification", null, false));
            Assert.Contains("\"FileName\":\"R70812_01.X01\",\"ELRALINTransactionRequestId\":null,\"ELRALINTransactionResponseEnvelopeEdiId\":" + ediId,
                Send("/Widget/GetEdiNotifications", Grid("CentreNumber", "eq", "70812"), true));
            Assert.Contains("data-url=\"/Widget/GetReceivedEdiFileDetails?transactionResponseEnvelopeEdiId=" + ediId + "\"",
                Send("/Widget/EdiFileDetails?FileName=R70812_01.X01&TransactionName=R&ELRALINTransactionResponseEnvelopeEdiId=" + ediId, null, false));
            Assert.Contains("\"CentreNumber\":\"70812\",\"CandidateNumber\":\"0001\"", Send("/Widget/GetReceivedEdiFileDetails?transactionResponseEnvelopeEdiId=" + ediId, string.Empty, false));
            Assert.Equal(Record, Send("/Widget/DownloadEdiFile?fileName=R70812_01.X01&transactionResponseEnvelopeEdiId=" + ediId, null, false));
        }
    }

    /// <summary>
    /// Edit outgoing and incoming sequence numbers through the business calls their helpers make (the screens
    /// themselves open only to a licence-key user's session).
    /// </summary>
    [Collection("Database")]
    public class SequenceNumberTests
    {
        private static int AoCentre(string centreNumber)
        {
            return int.Parse(DatabaseFixture.Sql("insert into Centres (ELRALINSchoolId, CentreNumber) values (1, '" + centreNumber + "');"
                + " insert into AwardingOrganisationCentres (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId)"
                + " select 1, CentreId, 1 from Centres where CentreNumber = '" + centreNumber + "' returning AwardingOrganisationCentreId;"));
        }

        [Fact]
        public void ASavedOutgoingNumberIsTheOneTheNextSentMessageCarries()
        {
            int aoc = AoCentre("70821");
            DatabaseFixture.Sql("insert into ELRALINRequests (ELRALINSchoolId, AwardingOrganisationCentreId, TransactionType) values (1, " + aoc + ", 'Scheme');");

            AwardingOrganisationCentres.UpdateAwardingOrganisationCentreSequenceNumber(1, new EditSequenceModelSave
            {
                AwardingOrganisationCentreId = aoc, ResetSequenceNumber = 57, CentreNumber = "70821", AwardingOrganisationNumber = "01"
            }, "sequenceadmin", null, ELRALINRole.SuperUser);

            Assert.Equal(56, AwardingOrganisationCentres.SelectAwardingOrganisationCentreLastSequenceNumber(1, aoc));
            Assert.Equal(57, ELRALINRequests.InsertCheckELRALINSentQueue(aoc).OutgoingSequence);
            Assert.Equal("1", DatabaseFixture.Sql("select count(*) from InformationLogs where Message = 'sequenceadmin changed the outgoing sequence number for AO 01, centre 70821 from 0 to 57.';"));
        }

        [Fact]
        public void EditingTheIncomingNumberReleasesPendingMessagesAndAUsedNumberIsRefused()
        {
            int aoc = AoCentre("70822");
            DatabaseFixture.Sql("insert into ELRALINTransactionResponseEnvelopeMessages (ELRALINSchoolId, AwardingOrganisationCentreId, MessageId, IncomingSequence, SequenceStatus)"
                + " values (1, " + aoc + ", 'pending-70822', 12, 2);");
            Assert.Equal(Tuple.Create(0L, "12"), AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(1, aoc));

            AwardingOrganisationCentres.UpdateIncomingSequenceNumber(1, new IncomingSequenceNumberSave
            {
                AwardingOrganisationCentreId = aoc, ResetSequenceNumber = 12, OldSequenceNumber = 1, CentreNumber = "70822", AwardingOrganisationNumber = "01"
            }, "sequenceadmin", Guid.Empty, ELRALINRole.SuperUser);

            Assert.Equal(Tuple.Create(12L, (string)null), AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(1, aoc));
            Assert.True(ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(12, 1, aoc));
            Assert.False(ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(13, 1, aoc));
        }
    }
}
