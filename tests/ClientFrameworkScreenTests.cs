/*
 * Drives the client framework's screens through a logged-on WebSession against the shared web
 * application. The constructor points awarding organisation 1 at the fixture's endpoint for 01 and
 * logs on as screenroles. If centre 12345 has no link yet, it imports the centre's certificate, so
 * every test starts with that centre present. Tests then post forms the way the screens' scripts
 * do and match fragments of the JSON replies. Rows are seeded and read through web.Sql, which
 * returns psql's text output, so ids come back as strings ready to splice into form bodies.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The screens of the client framework's jobs over HTTP (the app of WebApplicationFixture, its awarding
    /// organisation 01 pointed at stubs/AwardingBody): import centre certificate, ping / poll now, view and resend.
    /// </summary>
    [Collection("Web")]
    public class ClientFrameworkScreenTests
    {
        /// <summary>
        /// This is the shared tail of the queries on the link between awarding organisation and
        /// centre 12345; callers prepend only the select list.
        /// </summary>
        private const string FromCentre12345 = " from AwardingOrganisationCentres a join Centres c using (CentreId) where c.CentreNumber = '12345'";
        private readonly WebApplicationFixture web;
        private readonly WebSession session;

        public ClientFrameworkScreenTests(WebApplicationFixture web)
        {
            this.web = web;
            session = new WebSession(web);
            // xUnit builds a new instance for each test, so the endpoint is re-pointed before
            // every test; the update only changes an existing row, so the seeded awarding
            // organisation must already be there.
            web.Sql("update AwardingOrganisationDetails set EndPoint = '" + AwardingBodyFixture.EndPoint("01") + "' where AwardingOrganisationId = 1;");
            // A successful log on replies with the home page's path; checking it here stops the
            // later posts from running without a session.
            Assert.Contains("/Home/Index", session.LogOn("screenroles", WebApplicationFixture.FirstPassword));
            // The import runs once per database rather than once per test, because the count stays
            // above zero after the first success. Sql returns the count as text, hence the
            // comparison with "0".
            if (web.Sql("select count(*)" + FromCentre12345) == "0")
            {
                Import(AwardingBodyFixture.Password);
            }
        }

        /// <summary>Uploads the centre certificate as CentreCertificate.js does: the password in the field name.</summary>
        private string Import(string password)
        {
            // Builds a one-part multipart body by hand: the opening boundary, the part headers,
            // the raw certificate bytes, then the closing boundary with its two trailing dashes.
            const string Boundary = "----elralin-test-boundary";
            var body = new MemoryStream();
            // The password is appended to the field name, so Import("wrong") sends a field named
            // "filewrong"; the password reaches the server only through that name.
            byte[] head = Encoding.UTF8.GetBytes("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"file" + password +
                "\"; filename=\"centre-12345.pfx\"\r\nContent-Type: application/x-pkcs12\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + Boundary + "--\r\n");
            byte[] certificate = AwardingBodyFixture.CentreCertificate;
            body.Write(head, 0, head.Length);
            body.Write(certificate, 0, certificate.Length);
            body.Write(tail, 0, tail.Length);
            // Returns the raw JSON reply, whose validation entries the tests match as text.
            return session.Send("/ImportCentreCertificate/Save", "multipart/form-data; boundary=" + Boundary, body.ToArray());
        }

        [Fact]
        public void TheImportScreenImportsTheCentreCertificateWithThePasswordOfItsFieldAndListsIt()
        {
            // The wrong password is tried first and the right one second, so this also shows that
            // a refused import does not block a later one for the same centre.
            Assert.Contains("\"Property\":\"Password\",\"Id\":\"Password\",\"ErrorMessages\":[\"The certificate password is incorrect.\"]", Import("wrong"));
            Assert.Contains("\"Property\":\"Success\",\"Id\":\"Success\",\"ErrorMessages\":[\"Certificate imported for centre(s) 12345 and awarding organisation(s) 01.\"]", Import(AwardingBodyFixture.Password));

            // The list is matched as text, so the order of the properties in each JSON row matters
            // to the assertion.
            string list = session.Post("/ImportCentreCertificate/SelectAwardingOrganisationCentreList", string.Empty);
            Assert.Contains("\"AONumber\":\"01\",\"Name\":\"Awarding Organisation 01\",\"CentreNumber\":\"12345\"", list);
            Assert.Contains("\"Status\":\"Active\"", list);
        }

        [Fact]
        public void ThePingScreenPingsAndPollsTheAwardingOrganisationsOfTheCentre()
        {
            // The || concatenation returns "CentreId,AwardingOrganisationCentreId" as one value,
            // for example "3,5", and that whole string is sent as centreId.
            string centre = web.Sql("select CentreId || ',' || AwardingOrganisationCentreId" + FromCentre12345);
            Assert.Contains("\"Name\":\"Awarding Organisation 01\",\"AwardingOrganisationDetailId\":1", session.Post("/Ping/GetAwardingOrganisationsByCentreId", "centreId=" + centre));

            // The same form is posted to both Ping and PollNow; detail id 1 is the awarding
            // organisation that the constructor pointed at the fixture.
            string form = "centreId=" + centre + "&awardingOrganisationDetailIdList=1&centreName=12345&names=Awarding+Organisation+01";
            Assert.Contains("\"Feedback\":\"Ping successful.\"", session.Post("/Ping/Ping", form));
            Assert.Contains("\"Feedback\":\"Awarding organisation polled successfully.\"", session.Post("/Ping/PollNow", form));
        }

        [Fact]
        public void TheViewMessageScreenShowsASentFileAndOnlyARoleThatMayResendResendsIt()
        {
            // An EDI file sent earlier: the request body the light client stores, written by the messaging part.
            byte[] stored = TransportTests.StoredRequestBody();
            // One statement with two data-modifying CTEs. t inserts a transaction of master 'A'
            // for centre 12345 and returns its ids, and e adds the EDI file row. The final insert
            // stores the request with its body decoded from base64 and returns the new request id
            // as text.
            string requestId = web.Sql(@"
with t as (insert into ELRALINTransactions (ELRALINTransactionMasterId, SchoolId, AwardingOrganisationCentreId, CentreNumber)
           select m.ELRALINTransactionMasterId, 1, a.AwardingOrganisationCentreId, '12345' from ELRALINTransactionMasters m, AwardingOrganisationCentres a join Centres c using (CentreId)
           where m.TransactionName = 'A' and c.CentreNumber = '12345' returning ELRALINTransactionId, AwardingOrganisationCentreId),
     e as (insert into ELRALINTransactionEdis (ELRALINTransactionId, FileName, SchoolId, AwardingOrganisationCentreId)
           select ELRALINTransactionId, 'A1234501.X07', 1, AwardingOrganisationCentreId from t)
insert into ELRALINTransactionRequests (ELRALINTransactionId, ELRALINTransactionGUID, EndPoint, Envelope, CentreNumber, SchoolId, AwardingOrganisationCentreId)
select ELRALINTransactionId, 'test', '', decode('" + Convert.ToBase64String(stored) + @"', 'base64'), '12345', 1, AwardingOrganisationCentreId from t
returning ELRALINTransactionRequestId;");

            string list = session.Post("/ViewMessage/GetTransactionLogSuccessList", "Page=1&PageSize=10");
            // The row is matched by file name and request id; ELRALINMessageGuid is null because
            // the seeded request has none.
            Assert.Contains("\"FileName\":\"A1234501.X07\",\"ELRALINMessageGuid\":null,\"ELRALINTransactionRequestId\":" + requestId, list);
            string details = session.Post("/ViewMessage/GetMessageDetails", "transactionRequestId=" + requestId + "&isXmlFile=false");
            Assert.Contains("\"Message\":\"UNB+UNOA:3+12345+01\\u0027\\r\\nUNZ+1+1\\u0027\\r\\n\"", details);

            // The exam officer may only view.
            session.Post("/Home/UserRoleSelected", "role=ExamOfficer");
            // The refusal comes back both as the rights message and as an InternalServerError
            // header set to "true", and both are checked.
            Assert.Contains("You do not have sufficient rights to access this page.", session.Post("/ViewMessage/ResendMessage", "resendRequestIdList=" + requestId));
            Assert.Equal("true", session.Headers["InternalServerError"]);

            // Switching back to SuperUser in the same session lets the same request be resent; the
            // reply lists it with IsXml false and SuccessStatus true.
            session.Post("/Home/UserRoleSelected", "role=SuperUser");
            Assert.Equal("[{\"ELRALINTransactionRequestId\":" + requestId + ",\"Message\":\"A1234501.X07\",\"IsXml\":false,\"SuccessStatus\":true}]",
                session.Post("/ViewMessage/ResendMessage", "resendRequestIdList=" + requestId));
        }
    }
}
