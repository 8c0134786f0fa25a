/*
 * Plain record for one feedback message, tied to a response envelope message, a school and a
 * centre. Severity and feedback level are each held twice: as a raw byte and as the SeverityType
 * or FeedbackLevelType enum. TransactionName can be set only from this class or a subclass.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    public class ELRALINFeedbackMessage
    {
        public int ELRALINFeedbackMessageId { get; set; }

        public int ELRALINTransactionResponseEnvelopeMessageId { get; set; }

        public int SchoolId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public DateTime LastModifiedDate { get; set; }

        public string Code { get; set; }

        public byte SeverityValue { get; set; }

        public SeverityType Severity { get; set; }

        public string FeedbackMessage { get; set; }

        public byte FeedbackLevelValue { get; set; }

        public FeedbackLevelType FeedbackLevel { get; set; }

        public string MessageId { get; set; }

        public string TransactionName { get; protected set; }
    }
}
