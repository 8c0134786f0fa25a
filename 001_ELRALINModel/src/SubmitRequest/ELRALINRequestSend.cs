/*
 * Row describing one request to be sent: send and request ids, centre and awarding-organisation
 * ids and numbers, the school id, a long outgoing sequence, and optional sequence-request and
 * feedback ids.
 */
namespace ELRALIN.Model.SubmitRequest
{
    public class ELRALINRequestSend
    {
        public int ELRALINSendRequestId { get; set; }

        public int? ELRALINRequestId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public string AOAssignCentreNumber { get; set; }

        public int CentreId { get; set; }

        public int AwardingOrganisationDetailId { get; set; }

        public string CentreNumber { get; set; }

        public int ELRALINSchoolId { get; set; }

        public long OutgoingSequence { get; set; }

        public int? ELRALINOutSequenceRequestId { get; set; }

        public int? ELRALINFeedbackMessageId { get; set; }
    }
}
