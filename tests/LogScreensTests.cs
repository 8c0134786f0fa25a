/*
 * Exercises the log screens and the EDI notifications widget over HTTP as user logroles. Rows are
 * seeded by plain SQL and by the stored procedures the client framework uses, then read back
 * through the grid endpoints, popups and downloads. Grid builds the JSON grid request with a
 * single filter. AoCentre creates a centre of school 1 linked to awarding organisation 01, and
 * each test gives it its own centre number so its rows stay apart. SequenceNumberTests, in the
 * Database collection, calls the sequence number business methods directly.
 */
using System;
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
    [Collection("Web")]
    public class LogScreensTests
    {
        private readonly WebApplicationFixture web;
        private readonly WebSession session;

        public LogScreensTests(WebApplicationFixture web)
        {
            this.web = web;
            session = new WebSession(web);
            Assert.Contains("/Home/Index", session.LogOn("logroles", WebApplicationFixture.FirstPassword));
        }

        /// <summary>
        /// Builds a first page of ten rows with no sort and one filter joined by "and". For
        /// example, Grid("UserName", "eq", "logroles") filters on UserName equal to logroles. The
        /// values are spliced in without escaping, so they must not contain quotes.
        /// </summary>
        private static string Grid(string field, string op, string value)
        {
            return "{\"Page\":1,\"PageSize\":10,\"Sort\":[],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"" + field + "\",\"Operator\":\"" + op + "\",\"Value\":\"" + value + "\"}]}}";
        }

        /// <summary>A centre of school 1 linked to awarding organisation 01 in the database on <paramref name="port"/>; returns the link's id.</summary>
        internal static string AoCentre(string centreNumber, int port = WebApplicationFixture.PgPort)
        {
            // Two statements go in one psql call; only the second returns a row, so the output is
            // just the new link id. The select links every centre with that number, so each caller
            // passes a number of its own.
            return DatabaseFixture.Sql("insert into Centres (ELRALINSchoolId, CentreNumber) values (1, '" + centreNumber + "');"
                + " insert into AwardingOrganisationCentres (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId)"
                + " select 1, CentreId, 1 from Centres where CentreNumber = '" + centreNumber + "' returning AwardingOrganisationCentreId;", port);
        }

        [Fact]
        public void TransactionLogFiltersOnTextAndItsFeedbackPopupReadsTheStoredXml()
        {
            // Centre 70811 is used only by this test, so its feedback message is the only one that
            // matches the filter.
            string aoc = AoCentre("70811");
            const string Xml = "<Msg xmlns=\"http://syvifen.org.uk/elralin\"><FB_Feedback><FB_FeedbackCode>0009</FB_FeedbackCode>"
                + "<FB_FeedbackSeverity>Error</FB_FeedbackSeverity><FB_FeedbackText>Already used</FB_FeedbackText></FB_Feedback></Msg>";
            // Seeds a Ping transaction and a stored response envelope message whose body is Xml as
            // UTF-8 bytes, with MessageId 'log-feedback-70811'. The arguments follow the
            // procedure's positional order.
            web.Sql("select usp_Insert_ELRALINTransactions('Ping', " + aoc + ", 1, '70811');"
                + " select usp_Insert_ELRALINTransactionResponseEnvelopeMessages(1, 0, 0, null, 'log-feedback-70811', null, utc_now(), 'Feedback', 3,"
                + " convert_to('" + Xml + "', 'UTF8'), true, " + aoc + ", '01', '70811', true, 0, 0::smallint, false);");

            Assert.Contains("transaction-log-grid", session.Get("/TransactionLog/Index"));
            // The filter value is upper case while the stored id is lower case, so finding exactly
            // one row requires the contains filter to ignore case.
            string list = session.PostJson("/TransactionLog/GetTransactionLogList", Grid("MessageGuid", "contains", "FEEDBACK-70811"));
            Assert.Contains("\"TotalRecords\":1", list);
            // The stored message's id is read back; the grid row must carry it as
            // ELRALINTransactionMessageId.
            string messageId = web.Sql("select ELRALINTransactionResponseEnvelopeMessageId from ELRALINTransactionResponseEnvelopeMessages where MessageId = 'log-feedback-70811';");
            Assert.Contains("\"ELRALINTransactionMessageId\":" + messageId + ",", list);

            string popup = session.Get("/TransactionLog/FeedbackPopup?transactionResponseEnvelopeMessageId=" + messageId);
            // The popup shows the stored XML HTML-encoded, hence &lt; and &gt; around the element
            // names.
            Assert.Contains("&lt;FB_FeedbackCode&gt;0009", popup);
            // GetFeedback parses the XML sent in the body and returns one grid row per
            // FB_Feedback. The XML's own quotes are escaped so the JSON body stays valid.
            Assert.Equal("{\"SmartGridData\":[{\"Code\":\"0009\",\"Severity\":\"Error\",\"Description\":\"Already used\"}],\"TotalRecords\":1}",
                session.PostJson("/TransactionLog/GetFeedback", "{\"feedback\":\"" + Xml.Replace("\"", "\\\"") + "\"}"));
        }

        [Fact]
        public void ErrorLogFiltersOnADateAndShowsTheDetailsOfAnError()
        {
            // Seeds two errors on screen 1004, one day apart; an eq filter on the first day must
            // return only the first of them.
            web.Sql("insert into ErrorLogs (ScreenMasterId, ELRALINSchoolId, ErrorMessage, LogType, LastModifiedDate) values"
                + " (1004, 1, 'Error of the fourth', 'ERROR', '2021-03-04 10:00:00'), (1004, 1, 'Error of the fifth', 'ERROR', '2021-03-05 10:00:00');");

            Assert.Contains("error-log-grid", session.Get("/ErrorLog/Index"));
            // The filter is midnight UTC of the first day while the stored row is at ten o'clock,
            // so the single match shows that eq compares whole days.
            string list = session.PostJson("/ErrorLog/GetErrorLogList", Grid("LastModifiedDate", "eq", "2021-03-04T00:00:00Z"));
            Assert.Contains("\"TotalRecords\":1", list);
            // Screen 1004 is listed by its name, Sent EDI.
            Assert.Contains("\"Screen\":\"Sent EDI\",\"Description\":\"Error of the fourth\"", list);

            string id = web.Sql("select ErrorLogId from ErrorLogs where ErrorMessage = 'Error of the fourth';");
            // The details view shows the error message inside a pre element.
            Assert.Contains("<pre>Error of the fourth</pre>", session.Get("/ErrorLog/GetErrorLogDetails?errorLogId=" + id));
        }

        [Fact]
        public void AuditLogListsTheLogOn()
        {
            Assert.Contains("audit-log-grid", session.Get("/AuditLog/Index"));
            // The audit row comes from the constructor's own log on, so this test seeds nothing.
            Assert.Contains("\"Description\":\"User logroles logged on.\"", session.PostJson("/AuditLog/GetAuditLogList", Grid("UserName", "eq", "logroles")));
        }

        [Fact]
        public void EdiNotificationsWidgetShowsAReceivedFileItsResultsAndItsDownload()
        {
            // A new centre, 70812, so that the widget's centre filter finds only this file.
            string aoc = AoCentre("70812");
            // The stored file content; the download at the end must return it unchanged.
            const string Record = "R570812000112345678901231234567890ABC123RES001A A*             ";
            // Stores a received EDI of transaction 'R' named R70812_01.X01 for the new link,
            // through the procedure the client framework uses.
            web.Sql("select usp_Insert_ELRALINTransactionResponseEnvelopeEDIs(" + aoc + ", 0, convert_to('" + Record + "', 'UTF8'), 'R70812_01.X01', '01', '70812', 1, 'R', 0);");
            string ediId = web.Sql("select ELRALINTransactionResponseEnvelopeEdiId from ELRALINTransactionResponseEnvelopeEDIs where FileName = 'R70812_01.X01';");

            Assert.Contains("EdiNotification.js", session.Get("/Widget/EdiNotification"));
            // The received file has no request behind it, so ELRALINTransactionRequestId is null.
            Assert.Contains("\"FileName\":\"R70812_01.X01\",\"ELRALINTransactionRequestId\":null,\"ELRALINTransactionResponseEnvelopeEdiId\":" + ediId,
                session.PostJson("/Widget/GetEdiNotifications", Grid("CentreNumber", "eq", "70812")));
            // The details page carries, in data-url, the address its script loads the rows from,
            // with the same EDI id.
            Assert.Contains("data-url=\"/Widget/GetReceivedEdiFileDetails?transactionResponseEnvelopeEdiId=" + ediId + "\"",
                session.Get("/Widget/EdiFileDetails?FileName=R70812_01.X01&TransactionName=R&ELRALINTransactionResponseEnvelopeEdiId=" + ediId));
            // The details endpoint reads the stored record and reports centre 70812 and candidate
            // 0001 from it.
            Assert.Contains("\"CentreNumber\":\"70812\",\"CandidateNumber\":\"0001\"", session.Post("/Widget/GetReceivedEdiFileDetails?transactionResponseEnvelopeEdiId=" + ediId, string.Empty));
            // The download returns the stored bytes as text, equal to Record.
            Assert.Equal(Record, session.Get("/Widget/DownloadEdiFile?fileName=R70812_01.X01&transactionResponseEnvelopeEdiId=" + ediId));
        }
    }

    /// <summary>
    /// Edit outgoing and incoming sequence numbers through the business calls their helpers make (the screens
    /// themselves open only to a licence-key user's session).
    /// </summary>
    [Collection("Database")]
    public class SequenceNumberTests
    {
        [Fact]
        public void ASavedOutgoingNumberIsTheOneTheNextSentMessageCarries()
        {
            // The Postgres port is passed explicitly because this class runs in the Database
            // collection, not against the web application's database.
            int aoc = int.Parse(LogScreensTests.AoCentre("70821", DatabaseFixture.PgPort));
            // A queued request for the new link, which InsertCheckELRALINSentQueue numbers below.
            DatabaseFixture.Sql("insert into ELRALINRequests (ELRALINSchoolId, AwardingOrganisationCentreId, TransactionType) values (1, " + aoc + ", 'Scheme');");

            // Resets the outgoing number to 57, acting as user sequenceadmin.
            AwardingOrganisationCentres.UpdateAwardingOrganisationCentreSequenceNumber(1, new EditSequenceModelSave
            {
                AwardingOrganisationCentreId = aoc, ResetSequenceNumber = 57, CentreNumber = "70821", AwardingOrganisationNumber = "01"
            }, "sequenceadmin", null, ELRALINRole.SuperUser);

            // The stored value is the last number used, one below the reset: 57 - 1 = 56, so the
            // next message carries 57.
            Assert.Equal(56, AwardingOrganisationCentres.SelectAwardingOrganisationCentreLastSequenceNumber(1, aoc));
            // The queued request takes that next number, 57.
            Assert.Equal(57, ELRALINRequests.InsertCheckELRALINSentQueue(aoc).OutgoingSequence);
            // The information log names the user, the awarding organisation, the centre and both
            // numbers; 0 is the link's number before the reset.
            Assert.Equal("1", DatabaseFixture.Sql("select count(*) from InformationLogs where Message = 'sequenceadmin changed the outgoing sequence number for AO 01, centre 70821 from 0 to 57.';"));
        }

        [Fact]
        public void EditingTheIncomingNumberReleasesPendingMessagesAndAUsedNumberIsRefused()
        {
            int aoc = int.Parse(LogScreensTests.AoCentre("70822", DatabaseFixture.PgPort));
            // A message held with sequence 12 and SequenceStatus 2.
            DatabaseFixture.Sql("insert into ELRALINTransactionResponseEnvelopeMessages (ELRALINSchoolId, AwardingOrganisationCentreId, MessageId, IncomingSequence, SequenceStatus)"
                + " values (1, " + aoc + ", 'pending-70822', 12, 2);");
            // Before the edit, the expected number is 0 and the pending list holds the held
            // sequence as the text "12".
            Assert.Equal(Tuple.Create(0L, "12"), AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(1, aoc));

            // Sets the incoming number to 12, with OldSequenceNumber 1 passed as the previous
            // value.
            AwardingOrganisationCentres.UpdateIncomingSequenceNumber(1, new IncomingSequenceNumberSave
            {
                AwardingOrganisationCentreId = aoc, ResetSequenceNumber = 12, OldSequenceNumber = 1, CentreNumber = "70822", AwardingOrganisationNumber = "01"
            }, "sequenceadmin", Guid.Empty, ELRALINRole.SuperUser);

            // After the edit, 12 is expected and nothing is pending, so the held message was
            // released.
            Assert.Equal(Tuple.Create(12L, (string)null), AwardingOrganisationCentres.SelectExpectedAndPendingIncomingSequenceNumbers(1, aoc));
            // 12 now counts as used for this link; 13 does not yet.
            Assert.True(ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(12, 1, aoc));
            Assert.False(ELRALINFeedbackMessages.CheckIncomingSequenceAlreadyUsed(13, 1, aoc));
        }
    }
}
