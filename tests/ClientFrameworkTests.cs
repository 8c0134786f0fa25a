using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.ClientFramework.Application;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The client framework's jobs (011) against stubs/AwardingBody: import the centre certificate (as the
    /// import screen calls it), ping, poll now and resend, with the rows they write.
    /// </summary>
    [Collection("AwardingBody")]
    public class ClientFrameworkTests
    {
        private const int SchoolId = 1;
        private const int AwardingOrganisationDetailId = 1;
        private static readonly Guid SuperUser = new Guid("c0ffee00-0000-4000-8000-000000000001");

        public ClientFrameworkTests()
        {
            AwardingBodyFixture.UseForSeededAwardingOrganisation();
        }

        private static int CentreId
        {
            get { return int.Parse(DatabaseFixture.Sql("select CentreId from Centres where CentreNumber = '12345'")); }
        }

        private static Validation Import(byte[] certificate, string password)
        {
            var validation = new Validation();
            AwardingOrganisationCentres.InsertAwardingOrganisationCentreCertificate(validation, SchoolId, "centre-12345.pfx", certificate, password, SuperUser, ELRALINRole.SuperUser);
            return validation;
        }

        private static IList<AwardingOrganisationCentresSelectModel> CertificateList()
        {
            return AwardingOrganisationCentres.SelectAwardingOrganisationCentreList(new AwardingOrganisationCentresModel
            {
                ELRALINSchoolId = SchoolId,
                ActiveStatus = Resource.ImportCentreCertificateActive,
                ExpireStatus = Resource.ImportCentreCertificateExpire,
                ExpireMessage = Resource.ImportCentreCertificateExpireMessage,
                ToExpireMessage = Resource.ImportCentreCertificateToExpireMessage
            });
        }

        [Fact]
        public void ACentreCertificateImportsForItsCentreAndAwardingBodyAndAWrongPasswordIsRefused()
        {
            Assert.Equal(Resource.ELRALINMessageCertificateIncorrectPassward, Import(AwardingBodyFixture.CentreCertificate, "wrong")["Password"]);

            Validation validation = Import(AwardingBodyFixture.CentreCertificate, AwardingBodyFixture.Password);
            Assert.True(validation.IsValid, string.Join("; ", validation.Messages));
            Assert.Equal(string.Format(Resource.ImportCentreCertificateSuccess, "12345", "01"), validation["Success"]);
            AwardingOrganisationCentresSelectModel row = CertificateList().Single();
            Assert.Equal(Resource.ImportCentreCertificateActive, row.Status);
            Assert.Equal("12345", row.CentreNumber);
        }

        [Fact]
        public void ACertificatePastItsExpiryDateShowsAsExpired()
        {
            try
            {
                Assert.True(Import(AwardingBodyFixture.MakeExpiredCentreCertificate(), AwardingBodyFixture.Password).IsValid);
                AwardingOrganisationCentresSelectModel row = CertificateList().Single();
                Assert.Equal(Resource.ImportCentreCertificateExpire, row.Status);
                Assert.Equal(Resource.ImportCentreCertificateExpireMessage, row.Message);
            }
            finally
            {
                Import(AwardingBodyFixture.CentreCertificate, AwardingBodyFixture.Password);
            }
        }

        [Fact]
        public void PingAnswersSuccessAndWritesTheTransactionChain()
        {
            Assert.Equal(Resource.ELRALINMessagePingSuccessful, AwardingBodyApplication.Ping(SchoolId, CentreId, AwardingOrganisationDetailId));

            // transaction -> request -> response -> envelope -> signal (2 = Receipt) of the last ping
            Assert.Equal("2", DatabaseFixture.Sql(@"
select s.SignalResponseMasterId from ELRALINTransactions t
join ELRALINTransactionMasters m on m.ELRALINTransactionMasterId = t.ELRALINTransactionMasterId and m.TransactionName = 'Ping'
join ELRALINTransactionRequests r on r.ELRALINTransactionId = t.ELRALINTransactionId
join ELRALINTransactionResponses p on p.ELRALINTransactionRequestId = r.ELRALINTransactionRequestId
join ELRALINTransactionResponseEnvelopes e on e.ELRALINTransactionResponseId = p.ELRALINTransactionResponseId
join ELRALINTransactionResponseEnvelopeSignals s on s.ELRALINTransactionResponseEnvelopeId = e.ELRALINTransactionResponseEnvelopeId
order by t.ELRALINTransactionId desc limit 1"));
        }

        [Fact]
        public void PingingAnAwardingBodyThatIsDownReportsThatItCouldNotConnect()
        {
            AwardingBodyFixture.UseForSeededAwardingOrganisation("http://127.0.0.1:18089/01/");
            try
            {
                Assert.Equal(Resource.ELRALINMessageAONotAbleToConnect, AwardingBodyApplication.Ping(SchoolId, CentreId, AwardingOrganisationDetailId));
            }
            finally
            {
                AwardingBodyFixture.UseForSeededAwardingOrganisation();
            }
        }

        [Fact]
        public void PollNowWithNothingWaitingAnswersSuccessAndReleasesItsLock()
        {
            Assert.Equal(Resource.AOPolledSuccessfully, AwardingBodyApplication.PollNow(SchoolId, CentreId, AwardingOrganisationDetailId));
            Assert.Equal("0", DatabaseFixture.Sql("select count(*) from PullMessageSyncLocks"));
        }

        [Fact]
        public void PollNowWhileAnotherPollHoldsTheLockIsRefusedAndLeavesTheLock()
        {
            DatabaseFixture.Sql("insert into PullMessageSyncLocks (ELRALINSchoolId, AwardingOrganisationId) values (1, 1);");
            try
            {
                Assert.Equal(Resource.ConcurrentPoll, AwardingBodyApplication.PollNow(SchoolId, CentreId, AwardingOrganisationDetailId));
                Assert.Equal("1", DatabaseFixture.Sql("select count(*) from PullMessageSyncLocks"));
            }
            finally
            {
                DatabaseFixture.Sql("delete from PullMessageSyncLocks;");
            }
        }

        [Fact]
        public void PollNowStoresTheFileWaitingAtTheAwardingBody()
        {
            string waiting = Path.Combine(AwardingBodyFixture.Outbox, "12345");
            Directory.CreateDirectory(waiting);
            File.WriteAllText(Path.Combine(waiting, "R1234501.X21"), "results for centre 12345\r\n");

            Assert.Equal(Resource.AOPolledSuccessfully, AwardingBodyApplication.PollNow(SchoolId, CentreId, AwardingOrganisationDetailId));

            Assert.Equal("R1234501.X21|R", DatabaseFixture.Sql("select FileName || '|' || TransactionName from ELRALINTransactionResponseEnvelopeEDIs where FileName = 'R1234501.X21'"));
            Assert.Single(Directory.GetFiles(Path.Combine(AwardingBodyFixture.Edi, "EDIResultsReceived"), "R1234501.X21", SearchOption.AllDirectories));
            Assert.Empty(Directory.GetFiles(waiting));
        }

        [Fact]
        public void ASentEdiFileIsResentWithANewTransaction()
        {
            string toSend = Path.Combine(AwardingBodyFixture.Edi, "EDIToBeSent", "12345");
            Directory.CreateDirectory(toSend);
            File.WriteAllText(Path.Combine(toSend, "A1234501.X27"), "entries\r\n");
            AwardingBodyApplication.ParallelForEachEdi();
            int requestId = int.Parse(DatabaseFixture.Sql(@"
select r.ELRALINTransactionRequestId from ELRALINTransactionRequests r
join ELRALINTransactionEdis x on x.ELRALINTransactionId = r.ELRALINTransactionId and x.FileName = 'A1234501.X27'"));

            IList<ResendStatus> status = AwardingBodyApplication.ResendMessages(
                ELRALINTransactions.GetELRALINTransactionToResend(new List<int> { requestId }, SchoolId), SchoolId, "superuser", SuperUser, ELRALINRole.SuperUser);

            Assert.True(status.Single().SuccessStatus);
            Assert.Equal("2", DatabaseFixture.Sql("select count(*) from ELRALINTransactionEdis where FileName = 'A1234501.X27'"));
            Assert.Equal(2, AwardingBodyFixture.Exchanges.Split('\n').Count(l => l.Contains("A1234501.X27")));
        }
    }
}
