/*
 * Models messages read from response envelopes, and the feedback shown for them. The message class
 * combines identifiers for the school, awarding organisation, centre and request with message and
 * reference ids, a timestamp, an incoming sequence and the raw data. Flags on it mark feedback,
 * message-level feedback and red-code feedback. The smaller classes carry feedback XML, feedback
 * entries, and the ids a popup uses to find a message.
 */
using System;

namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseEnvelopeMessage
    {
        public int ELRALINTransactionResponseEnvelopeMessageId { set; get; }
        public int ELRALINSchoolId { set; get; }
        public int AwardingOrganisationDetailId { set; get; }
        public int CentreId { set; get; }
        public int ELRALINTransactionResponseEnvelopeId { set; get; }
        public string MessageId { set; get; }
        public string RefMessageId { set; get; }
        public DateTime Timestamp { set; get; }
        public int ELRALINMessageId { set; get; }
        public string TransactionName { set; get; }
        /// <summary>
        /// The sequence is a long, while the matching sequence fields on the centre link are
        /// nullable ints.
        /// </summary>
        public long IncomingSequence { set; get; }
        public byte[] Data { set; get; }
        public bool IsFeedbackMessage { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public string AwardingOrganisationNumber { set; get; }
        public string CentreNumber { set; get; }
        public bool IsMessageLevelFeedbackMessage { set; get; }
        public int ELRALINTransactionRequestId { set; get; }
        /// <summary>
        /// Import status is held as a 16-bit integer rather than a bool or an enum.
        /// </summary>
        public Int16 DataImportStatus { set; get; }
        public bool IsRedCodeFeedback { set; get; }
    }
    /// <summary>
    /// Holds feedback as an XML string; the nullable flag lets the message-level state stay
    /// unknown.
    /// </summary>
    public class ELRALINFeedback
    {
        public string XmlFeedback { set; get; }
        public bool? IsMessageLevelFeedbackMessage { set; get; }
    }

    /// <summary>
    /// Holds one feedback entry, with its code, severity and description as plain strings.
    /// </summary>
    public class ELRALINFeedbackDetails
    {
        public string Code { set; get; }
        public string Severity { set; get; }
        public string Description { set; get; }
    }

    /// <summary>
    /// Each id is nullable, so a popup can be built from whichever of the three ids is available,
    /// alongside the feedback content.
    /// </summary>
    public class PopupModel
    {
        public int? TransactionResponseEnvelopeMessageId { set; get; }
        public int? TransactionRequestId { set; get; }
        public int? TransactionMessageId { set; get; }
        public ELRALINFeedback FeedbackContent { set; get; }
    }
}
