/*
 * Calls the client framework's business and application methods directly, without HTTP, for school
 * 1 and awarding organisation detail 1 against the awarding body fixture. Each test changes shared
 * state: the imported certificate, the organisation's endpoint or the poll lock table. A finally
 * block restores that state, so the other tests in the collection see the seeded setup again.
 */
using System;
using System.Collections.Generic;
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
    /// The client framework's error paths (011) against stubs/AwardingBody: an expired centre certificate (imported
    /// as the import screen calls it), a ping that cannot connect and a poll refused while another holds its lock.
    /// </summary>
    [Collection("AwardingBody")]
    public class ClientFrameworkTests
    {
        private const int SchoolId = 1;
        private const int AwardingOrganisationDetailId = 1;
        /// <summary>
        /// A fixed user id passed as the acting user on every import.
        /// </summary>
        private static readonly Guid SuperUser = new Guid("c0ffee00-0000-4000-8000-000000000001");

        public ClientFrameworkTests()
        {
            AwardingBodyFixture.UseForSeededAwardingOrganisation();
        }

        private static int CentreId
        {
            // This is queried on each read and the output is parsed as an int, so centre 12345
            // must exist exactly once; two rows would come back as two lines and the parse would
            // fail.
            get { return int.Parse(DatabaseFixture.Sql("select CentreId from Centres where CentreNumber = '12345'")); }
        }

        private static Validation Import(byte[] certificate, string password)
        {
            // The import's messages are collected in this Validation, and callers check IsValid.
            var validation = new Validation();
            AwardingOrganisationCentres.InsertAwardingOrganisationCentreCertificate(validation, SchoolId, "centre-12345.pfx", certificate, password, SuperUser, ELRALINRole.SuperUser);
            return validation;
        }

        private static IList<AwardingOrganisationCentresSelectModel> CertificateList()
        {
            // The status and message texts are passed in from Resource, and the list reports them
            // as given; the expiry test compares against those same texts.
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
        public void ACertificatePastItsExpiryDateShowsAsExpired()
        {
            try
            {
                Assert.True(Import(AwardingBodyFixture.MakeExpiredCentreCertificate(), AwardingBodyFixture.Password).IsValid);
                // Single() also requires school 1 to have exactly one certificate row after the
                // import.
                AwardingOrganisationCentresSelectModel row = CertificateList().Single();
                Assert.Equal(Resource.ImportCentreCertificateExpire, row.Status);
                Assert.Equal(Resource.ImportCentreCertificateExpireMessage, row.Message);
            }
            finally
            {
                // Re-imports the valid certificate so later tests are not left with an expired
                // one.
                Import(AwardingBodyFixture.CentreCertificate, AwardingBodyFixture.Password);
            }
        }

        [Fact]
        public void PingingAnAwardingBodyThatIsDownReportsThatItCouldNotConnect()
        {
            // Points the endpoint at a local port the test expects nothing to be listening on.
            AwardingBodyFixture.UseForSeededAwardingOrganisation("http://127.0.0.1:18089/01/");
            try
            {
                Assert.Equal(Resource.ELRALINMessageAONotAbleToConnect, AwardingBodyApplication.Ping(SchoolId, CentreId, AwardingOrganisationDetailId));
            }
            finally
            {
                // Calling without an address restores the fixture's own endpoint.
                AwardingBodyFixture.UseForSeededAwardingOrganisation();
            }
        }

        [Fact]
        public void PollNowWhileAnotherPollHoldsTheLockIsRefusedAndLeavesTheLock()
        {
            // Plants the lock row for school 1 and awarding organisation 1, as if another poll
            // were already running.
            DatabaseFixture.Sql("insert into PullMessageSyncLocks (ELRALINSchoolId, AwardingOrganisationId) values (1, 1);");
            try
            {
                Assert.Equal(Resource.ConcurrentPoll, AwardingBodyApplication.PollNow(SchoolId, CentreId, AwardingOrganisationDetailId));
                // The planted row is still the only one, so the refused PollNow did not remove
                // another poll's lock.
                Assert.Equal("1", DatabaseFixture.Sql("select count(*) from PullMessageSyncLocks"));
            }
            finally
            {
                // Clears every lock row so later polls can run.
                DatabaseFixture.Sql("delete from PullMessageSyncLocks;");
            }
        }
    }
}
