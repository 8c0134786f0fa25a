/*
 * Runs single passes of the background jobs against the awarding body fixture. EDI files dropped
 * under the EDI folders are sent, queued requests go out as messages, and files waiting in the
 * fixture's outbox are pulled for centre 12345. Each test seeds files or rows, calls one job once,
 * then checks which files moved, what the fixture received and which rows were stored. The
 * constructor sets the working folder to the test's base directory, because the schema is read
 * from XSD there, and Dispose puts the old folder back.
 */
using System;
using System.IO;
using System.Linq;
using ELRALIN.Business;
using ELRALIN.ClientFramework.Application;
using ELRALIN.ClientFramework.ApplicationProgrammingInterface;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Model.SubmitRequest;
using ELRALIN.Resources;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The background component's jobs (ELRALINService runs them at the configured intervals), one pass of
    /// each against stubs/AwardingBody: send the EDI files, send the queued requests, pull for a centre.
    /// </summary>
    [Collection("AwardingBody")]
    public sealed class ServiceTests : IDisposable
    {
        private const int SchoolId = 1;
        private const string Edi = AwardingBodyFixture.Edi;
        /// <summary>
        /// The working folder at construction, which Dispose restores.
        /// </summary>
        private readonly string directory;

        public ServiceTests()
        {
            AwardingBodyFixture.UseForSeededAwardingOrganisation();

            // The message schema is read from XSD/ under the working folder, as the component's start script sets it.
            directory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(directory);
        }

        private static string ToSend(string fileName, string content)
        {
            // Files go under EDIToBeSent/12345, the centre's subfolder that the sending job reads.
            string folder = Path.Combine(Edi, "EDIToBeSent", "12345");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, fileName), content);
            return Path.Combine(folder, fileName);
        }

        private static void Waiting(string fileName, string content)
        {
            // Files placed in the outbox under 12345 are what the fixture hands out on the next
            // pull for that centre.
            string folder = Path.Combine(AwardingBodyFixture.Outbox, "12345");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, fileName), content);
        }

        private static void PullForTheCentre()
        {
            // Single() requires school 1 to have exactly one awarding organisation. The centre is
            // picked by number from those returned for awarding organisation 1.
            AwardingOrganisation awardingOrganisation = AwardingOrganisations.SelectAwardingOrganisationList(1).Single();
            Centre centre = PullMessages.GetCentresByAwardingOrganizationId(SchoolId, 1).Single(c => c.CentreNumber == "12345");
            AwardingBodyApplicationPullMessageHelper.PullRequest(awardingOrganisation, centre);
        }

        private static long NextIncomingSequence()
        {
            // The next expected sequence is one above the stored IncomingSequence; for example, a
            // stored 4 gives 5.
            return long.Parse(DatabaseFixture.Sql("select IncomingSequence + 1 from AwardingOrganisationCentres a join Centres c using (CentreId) where c.CentreNumber = '12345'"));
        }

        /// <summary>An awarding body's non-conforming message notification for centre 12345, as a message of this schema.</summary>
        private static string Message(string messageId, long sequence)
        {
            // Each call makes a new Ref_Message_Id, so two messages built with the same messageId
            // still differ in their body.
            return Message(messageId, sequence, "ProcessNonConformingMessageNotification",
                "<FeedbackMessage><Ref_Message_Id>" + Guid.NewGuid() + "</Ref_Message_Id><FB_MessageLevel><FB_Feedback><FB_FeedbackCode>0010</FB_FeedbackCode>" +
                "<FB_FeedbackSeverity>Error</FB_FeedbackSeverity><FB_FeedbackText>Not conforming</FB_FeedbackText></FB_Feedback></FB_MessageLevel></FeedbackMessage>");
        }

        /// <summary>A message of <paramref name="transactionName"/> for centre 12345 with <paramref name="body"/> after its header.</summary>
        private static string Message(string messageId, long sequence, string transactionName, string body)
        {
            // The header carries the message id, a fixed time stamp, the sequence, initiator 01,
            // receiver 12345 and the transaction name; the body follows the header.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><ELRALINMessage xmlns=\"http://syvifen.org.uk/elralin\"><MsgHeader><MsgInfo>" +
                "<MessageID>" + messageId + "</MessageID><TimeStamp>2026-01-02T10:00:00Z</TimeStamp><Sequence>" + sequence + "</Sequence>" +
                "<Initiator_Data><Initiator_Party_Id>01</Initiator_Party_Id></Initiator_Data><Receiver_Data><Receiver_Party_Id>12345</Receiver_Party_Id></Receiver_Data>" +
                "</MsgInfo><TransactionInfo><TransactionName>" + transactionName + "</TransactionName></TransactionInfo></MsgHeader>" + body + "</ELRALINMessage>";
        }

        /// <summary>DataImportStatus and feedback codes of the stored incoming message(s) matching <paramref name="where"/>.</summary>
        private static string Stored(string where)
        {
            // Returns one line per stored message in id order, as "DataImportStatus|codes", with
            // the feedback codes joined by commas. A message with no feedback gives, for example,
            // "0|". The where text is spliced in as given.
            return DatabaseFixture.Sql(@"select m.DataImportStatus || '|' || coalesce(string_agg(f.Code, ','), '')
from ELRALINTransactionResponseEnvelopeMessages m
left join ELRALINFeedbackMessages f on f.ELRALINTransactionResponseEnvelopeMessageId = m.ELRALINTransactionResponseEnvelopeMessageId
where " + where + " group by m.ELRALINTransactionResponseEnvelopeMessageId order by m.ELRALINTransactionResponseEnvelopeMessageId");
        }

        [Fact]
        public void AnEdiFileDroppedForACentreIsSentAndMovedToTheSentFolder()
        {
            string file = ToSend("E1234501.X03", "entries of centre 12345\r\n");

            // One pass over the files waiting under EDIToBeSent.
            AwardingBodyApplication.ParallelForEachEdi();

            // The sent file leaves EDIToBeSent, lands in EDISent under the centre, and its exact
            // content reaches the fixture's inbox.
            Assert.False(File.Exists(file));
            Assert.True(File.Exists(Path.Combine(Edi, "EDISent", "12345", "E1234501.X03")));
            Assert.Equal("entries of centre 12345\r\n", File.ReadAllText(Path.Combine(AwardingBodyFixture.Inbox, "E1234501.X03")));
            // The file is recorded as a transaction of master E with no EDIFileInformation row for
            // its path, which gives "E|0".
            Assert.Equal("E|0", DatabaseFixture.Sql(@"select m.TransactionName || '|' || (select count(*) from EDIFileInformation where FilePath like '%E1234501.X03')
from ELRALINTransactionEdis x join ELRALINTransactions t using (ELRALINTransactionId) join ELRALINTransactionMasters m using (ELRALINTransactionMasterId)
where x.FileName = 'E1234501.X03'"));
        }

        [Fact]
        public void AnEdiFileWhoseNameExamFileRefusesIsNotSentButMovedToTheExceptions()
        {
            // An R file, which the job refuses to send, unlike the E file in the test above.
            string file = ToSend("R1234501.X04", "results are not sent by a centre\r\n");

            AwardingBodyApplication.ParallelForEachEdi();

            // The refused file moves to EDIExceptions under the centre; it never reaches the
            // fixture and leaves no EDI row.
            Assert.True(File.Exists(Path.Combine(Edi, "EDIExceptions", "12345", "R1234501.X04")));
            Assert.False(File.Exists(file));
            Assert.DoesNotContain("R1234501.X04", AwardingBodyFixture.Exchanges);
            Assert.Equal("0", DatabaseFixture.Sql("select count(*) from ELRALINTransactionEdis where FileName = 'R1234501.X04'"));
        }

        [Fact]
        public void AQueuedRequestIsSentAsAnElralinMessageAndTakenOffTheQueue()
        {
            int awardingOrganisationCentreId = int.Parse(DatabaseFixture.Sql("select AwardingOrganisationCentreId from AwardingOrganisationCentres a join Centres c using (CentreId) where c.CentreNumber = '12345'"));
            // Queues one request for centre 12345 with the save feedback; its id is the highest
            // one afterwards.
            ELRALINRequests.InsertELRALINRequest(new ELRALINRequestSubmit { ELRALINSchoolId = SchoolId, AwardingOrganisationCentreId = awardingOrganisationCentreId, Feedback = Resource.SubmitRequestSave });
            int requestId = int.Parse(DatabaseFixture.Sql("select max(ELRALINRequestId) from ELRALINRequests"));
            // The highest message id before the pass, or 0 on an empty table; messages above it
            // belong to this pass.
            int lastMessageId = int.Parse(DatabaseFixture.Sql("select coalesce(max(ELRALINTransactionMessageId), 0) from ELRALINTransactionMessages"));

            Assert.True(AwardingBodyApplication.ParallelForEachRpc());

            // After the pass, the request is marked sent with the success feedback and has no
            // sent-queue row left: "true|feedback|0".
            Assert.Equal("true|" + Resource.ELRALINMessageRPCSuccessful + "|0", DatabaseFixture.Sql("select IsSent || '|' || Feedback || '|' || (select count(*) from ELRALINSentQueues where ELRALINRequestId = " + requestId + ") from ELRALINRequests where ELRALINRequestId = " + requestId));
            // The request goes first of the centre's waiting items: the first message recorded in this pass.
            string[] sent = DatabaseFixture.Sql("select ELRALINMessageGuid || '|' || OutgoingSequence from ELRALINTransactionMessages where ELRALINTransactionMessageId = (select min(ELRALINTransactionMessageId) from ELRALINTransactionMessages where ELRALINTransactionMessageId > " + lastMessageId + ")").Split('|');
            // Finds the payload the fixture received by the message id recorded for the request;
            // Single requires exactly one match.
            string payload = Directory.GetFiles(AwardingBodyFixture.Inbox).Single(f => File.ReadAllText(f).Contains("<MessageID>" + sent[0] + "</MessageID>"));
            string xml = File.ReadAllText(payload);
            Assert.Contains("<Sequence>" + sent[1] + "</Sequence>", xml);
            Assert.Contains("<DataBlockName>PartyRelationshipRole_DS</DataBlockName>", xml);
            var validator = new XsdValidator();
            // The relative XSD path resolves against the working folder that the constructor set.
            Assert.True(validator.AddSchema(Path.Combine("XSD", "ELRALINEntityBlocksSchema_Ver_7.02.xsd")));
            // The sent payload must validate against that schema with no errors.
            Assert.Equal(SchemaValidationErrorType.None, validator.IsValid(payload));
        }

        [Fact]
        public void ThePullForACentreStoresTheWaitingResultsFileAndMessage()
        {
            string messageId = Guid.NewGuid().ToString();
            Waiting("R1234501.X05", "results of centre 12345\r\n");
            // Built with the next expected sequence so that it is taken in order.
            Waiting("message-" + messageId + ".xml", Message(messageId, NextIncomingSequence()));

            PullForTheCentre();

            // The pull empties the centre's outbox folder.
            Assert.Empty(Directory.GetFiles(Path.Combine(AwardingBodyFixture.Outbox, "12345")));
            // The results file lands somewhere under EDIResultsReceived, so every subfolder is
            // searched.
            Assert.Equal("results of centre 12345\r\n", File.ReadAllText(Directory.GetFiles(Path.Combine(Edi, "EDIResultsReceived"), "R1234501.X05", SearchOption.AllDirectories).Single()));
            // Import status 0 with no feedback codes.
            Assert.Equal("0|", Stored("m.MessageId = '" + messageId + "'"));
            // SequenceStatus 1 marks a message taken in sequence, where SequenceNumberTests seeds
            // 2 for a held one.
            Assert.Equal("1", DatabaseFixture.Sql("select SequenceStatus from ELRALINTransactionResponseEnvelopeMessages where MessageId = '" + messageId + "'"));
        }

        [Fact]
        public void AnInstanceCatalogueMessageWithItsAvailabilityBlockIsAccepted()
        {
            string messageId = Guid.NewGuid().ToString();
            // A catalogue instance whose only data block is an empty QEAvailability_DS.
            Waiting("instance-" + messageId + ".xml", Message(messageId, NextIncomingSequence(), "ProcessProductCatalogueInstance",
                "<DataBlock><DataBlockName>QEAvailability_DS</DataBlockName><QEAvailability_DS /></DataBlock>"));

            PullForTheCentre();

            Assert.Equal("0|", Stored("m.MessageId = '" + messageId + "'"));
        }

        [Fact]
        public void AMessageWhoseIncomingSequenceWasAlreadyUsedGetsItsFeedback()
        {
            string messageId = Guid.NewGuid().ToString();
            long sequence = NextIncomingSequence();
            // Both files carry the same sequence, so whichever is imported second finds that
            // sequence already used.
            Waiting("sequence-1-" + messageId + ".xml", Message(messageId, sequence));
            Waiting("sequence-2-" + messageId + ".xml", Message(messageId, sequence));

            PullForTheCentre();

            // Two stored messages in id order: the first imported with status 0, the second stored
            // with -2 and feedback 0009.
            Assert.Equal("0|\n-2|0009", Stored("m.MessageId = '" + messageId + "'"));
        }

        [Fact]
        public void AMessageThatFailsTheSchemaIsStoredWithItsFailureStatus()
        {
            string marker = Guid.NewGuid().ToString();
            // A message with no header, so it fails the schema; the marker lets its stored
            // envelope be found by text.
            Waiting("schema-" + marker + ".xml", "<?xml version=\"1.0\"?><ELRALINMessage xmlns=\"http://syvifen.org.uk/elralin\"><DataBlock><DataBlockName>" + marker + "</DataBlockName></DataBlock></ELRALINMessage>");

            PullForTheCentre();

            // The stored message is found through elralin_xml_text on its envelope, since it has
            // no MessageId to match; it has status -3 and feedback 0004.
            Assert.Equal("-3|0004", Stored("elralin_xml_text(m.ResponseEnvelope) like '%" + marker + "%'"));
        }
    }
}
