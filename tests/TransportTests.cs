/*
 * Tests of the ebMS transport. An EDI file is wrapped in a signed user message, written to a
 * multipart body with MessageWriter, and read back with MessageReader through Received, which
 * replays the written bytes. Two tests alter the attachment's gzip header or the signature value
 * to show that digests and signatures are checked. A receipt made from a read message is itself
 * written, read and verified. Further tests read a stored body as the envelope reader does, and
 * check EDI file names, routing and centre number rules.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using ELRALIN.Framework.Data;
using ELRALIN.Transport.Transport;
using ELRALIN.Transport.Transport.Connectivity;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The messaging part (004): signed ebMS messages written and read back, stored request bodies
    /// read as the business part (010) reads them; and the rules of 008.
    /// </summary>
    [Collection("AwardingBody")]
    public class TransportTests
    {
        /// <summary>The centre certificate of centre 12345 for awarding body 01 made by the stand-in's make-certs.sh.</summary>
        private static X509Certificate2 Certificate
        {
            // Builds a new certificate object from the fixture's blob and password on every read,
            // so tests compare by Thumbprint.
            get { return CertificateFactory.ConstructFromBlob(AwardingBodyFixture.CentreCertificate, AwardingBodyFixture.Password); }
        }

        /// <summary>
        /// The awarding body identifies its certificate by a binary security token, which is what
        /// the reader accepts.
        /// </summary>
        private sealed class TokenPolicy : DefaultPolicy
        {
            /// <summary>
            /// Overrides only the way the signing certificate is placed in the security header.
            /// </summary>
            public override X509TokenType CertificateSerializationMethod()
            {
                return X509TokenType.BinarySecurityToken;
            }
        }

        /// <summary>
        /// An IConnection over a fixed byte array, so MessageReader reads a written message as if
        /// it had just been received.
        /// </summary>
        private sealed class Received : IConnection
        {
            private readonly byte[] body;

            public Received(byte[] body, string contentType)
            {
                this.body = body;
                ContentType = contentType;
            }

            /// <summary>
            /// Each read returns a new stream at position zero, so the same body can be read more
            /// than once.
            /// </summary>
            public Stream ContentStream { get { return new MemoryStream(body); } }

            public long ContentLength { get { return body.Length; } }

            public string ContentType { get; private set; }
        }

        /// <summary>
        /// Two EDI segments, each ending in CRLF. The attachment read back must equal these bytes
        /// exactly.
        /// </summary>
        private static readonly byte[] Payload = Encoding.ASCII.GetBytes("UNB+UNOA:3+12345+01'\r\nUNZ+1+1'\r\n");

        /// <summary>
        /// Writes the message and keeps only the body bytes and the content type. The envelope
        /// stream and the length are discarded.
        /// </summary>
        private static Received Write(Message message)
        {
            using (var output = new MemoryStream())
            using (var envelope = new MemoryStream())
            {
                string contentType;
                long length;
                MessageWriter.WriteMessage(message, output, out contentType, out length, new TokenPolicy(), envelope);
                return new Received(output.ToArray(), contentType);
            }
        }

        private static Message EdiMessage()
        {
            // Routed from centre 12345 to awarding body 01 with action A, the same values that the
            // file name A1234501.X07 carries.
            var user = new UserMessage
            {
                FromParty = EdiActions.CentrePartyId("12345"),
                ToParty = EdiActions.AwardingBodyPartyId("01"),
                ServiceValue = EdiActions.EdiService,
                Action = "A"
            };
            user.AddAttachment(new AttachInfo(Payload, "A1234501.X07", "application/EDI-consent", null));
            return new Message { User = user, Certificate = Certificate };
        }

        /// <summary>
        /// Copies from the stream's current position to its end, so a stream that was already read
        /// needs rewinding first.
        /// </summary>
        private static byte[] ReadAll(Stream data)
        {
            using (var copy = new MemoryStream())
            {
                data.CopyTo(copy);
                return copy.ToArray();
            }
        }

        /// <summary>The request body the light client stores for a signed EDI file A1234501.X07 of centre 12345.</summary>
        internal static byte[] StoredRequestBody()
        {
            return ReadAll(Write(EdiMessage()).ContentStream);
        }

        [Fact]
        public void SignedUserMessageIsReadBackVerifiedWithItsPayload()
        {
            Received sent = Write(EdiMessage());
            // A multipart/related type shows the envelope and the attachment went out as separate
            // MIME parts.
            Assert.StartsWith("multipart/related", sent.ContentType);

            using (var reader = new MessageReader(sent, null))
            {
                // No error signal means the header was parsed and its signature verified.
                Assert.Null(reader.ErrorSignalMessage);
                Assert.Equal(Certificate.Thumbprint, reader.Header.Certificate.Thumbprint);
                Assert.Equal("syvifen:ncn:12345", reader.Header.User.FromParty);
                Assert.Equal(EdiActions.EdiService, reader.Header.User.ServiceValue);

                // GetNext yields each attachment in turn and returns null after the last one.
                AttachInfo part = reader.GetNext();
                Assert.Equal("A1234501.X07", part.FileName);
                Assert.Equal(Payload, ReadAll(part.Data));
                Assert.Null(reader.GetNext());

                // The receipt the reader makes is signed and read back as a receipt whose
                // non-repudiation information matches what was signed.
                SignalMessage receipt = SignalMessage.MakeReceipt(reader);
                // The receipt goes out in a message that carries only a signal, with no user
                // message.
                var answer = new Message { Certificate = Certificate };
                answer.AddSignal(receipt);
                Received receiptSent = Write(answer);
                using (var receiptReader = new MessageReader(receiptSent, null))
                {
                    Assert.Null(receiptReader.ErrorSignalMessage);
                    SignalMessage read = receiptReader.Header.SignalList.Single();
                    Assert.Equal(SignalMessageType.Receipt, read.MessageType);
                    // Verify compares the receipt as made with the one read back.
                    Assert.True(receipt.Receipt.Verify(read.Receipt));
                }
            }
        }

        [Fact]
        public void ChangedPayloadIsRefused()
        {
            Received sent = Write(EdiMessage());
            byte[] body = ReadAll(sent.ContentStream);
            // The gzip modification time of the part: it still unpacks, but its digest differs.
            int gzip = Enumerable.Range(0, body.Length - 1).Last(i => body[i] == 0x1f && body[i + 1] == 0x8b);
            body[gzip + 4] ^= 0x55;

            using (var reader = new MessageReader(new Received(body, sent.ContentType), null))
            {
                // The header still verifies, because the attachment is only digested and refused
                // when GetNext reads it.
                Assert.Null(reader.ErrorSignalMessage);
                Assert.Throws<ValidationException>(() => reader.GetNext());
            }
        }

        [Fact]
        public void ChangedSignatureIsRefused()
        {
            Received sent = Write(EdiMessage());
            string body = Encoding.UTF8.GetString(ReadAll(sent.ContentStream));
            // Points at the first character of the text inside the first SignatureValue element.
            int at = body.IndexOf("SignatureValue>", StringComparison.Ordinal) + "SignatureValue>".Length;
            // Swaps in a different Base64 letter so the XML stays well-formed and only the value
            // changes.
            char changed = body[at] == 'A' ? 'B' : 'A';
            body = body.Substring(0, at) + changed + body.Substring(at + 1);

            using (var reader = new MessageReader(new Received(Encoding.UTF8.GetBytes(body), sent.ContentType), null))
            {
                // A broken signature is reported as an error signal when the reader is built, not
                // as an exception.
                Assert.NotNull(reader.ErrorSignalMessage);
            }
        }

        [Fact]
        public void AnOrdinaryMimeHeaderValueKeepsItsWords()
        {
            var headers = new CanonMime();
            headers.AddString("Content-Description: EDI results file");
            // The value keeps its inner spaces, and the space after the colon is dropped.
            Assert.Equal("EDI results file", headers["Content-Description"]);
        }

        [Fact]
        public void StoredRequestBodyIsReadBackAsTheBusinessPartReadsIt()
        {
            // The light client stores the whole request body it posts.
            byte[] stored = StoredRequestBody();

            // As 010 ELRALINTransactionRequests.GetTransactionRequestEnvelope does.
            var reader = new EnvelopeReader(new MemoryStream(stored), -1);
            // EnvelopeStream holds the SOAP envelope part as XML text.
            XDocument envelope = XDocument.Parse(new StreamReader(reader.EnvelopeStream).ReadToEnd());
            Assert.Equal("Envelope", envelope.Root.Name.LocalName);
            AttachInfo part = reader.GetNext();
            // Rewinds the part's data before reading it, as the business part does.
            part.Data.Seek(0, SeekOrigin.Begin);
            Assert.Equal(Payload, ReadAll(part.Data));
        }

        [Fact]
        public void EdiFileNameGivesTypeCentreAndAwardingBody()
        {
            // A lower-case name behind a folder prefix is still parsed: a1234501.x07 gives type A,
            // centre 12345, awarding body 01 and sequence 7.
            var sent = new ExamFile(@"out/a1234501.x07");
            Assert.True(sent.IsAllowedToSend);
            Assert.Equal("A", sent.DataType);
            Assert.Equal("12345", sent.CentreNumber);
            Assert.Equal("01", sent.AwardingBodyId);
            Assert.Equal(7, sent.SequenceNumber);

            // A results file comes from the awarding body.
            Assert.False(new ExamFile("R1234501.X07").IsAllowedToSend);
            string source, destination;
            EdiActions.GetRouting("R1234501.X07", out source, out destination);
            Assert.Equal("syvifen:ab:01", source);
            Assert.Equal("syvifen:ncn:12345", destination);

            // A name one character short, with a four-digit centre, is not parsed, so FileName
            // stays null.
            Assert.Null(new ExamFile("A123401.X07").FileName);
        }

        [Fact]
        public void CentreNumbersAndAwardingBodyIdsAreValidated()
        {
            // Four digits plus a letter and six digits plus a letter both pass. Four digits alone
            // and blanks fail.
            Assert.True(StringValidators.IsValidCentreNumber("9094B"));
            Assert.True(StringValidators.IsValidCentreNumber("909400A"));
            Assert.False(StringValidators.IsValidCentreNumber("9094"));
            Assert.False(StringValidators.IsValidCentreNumber("     "));
            // Party ids are matched by kind regardless of case. An ab id yields no centre number,
            // and an awarding body id needs two digits.
            Assert.Null(EdiActions.CentreNumber("syvifen:ab:01"));
            Assert.Equal("01", EdiActions.AwardingBodyId("SYVIFEN:AB:01"));
            Assert.Null(EdiActions.AwardingBodyId("syvifen:ab:1"));
        }
    }
}
