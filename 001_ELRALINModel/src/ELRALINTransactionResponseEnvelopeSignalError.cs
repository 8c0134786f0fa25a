/*
 * Records one error reported in a signal response. It holds the error code, detail, origin,
 * referenced message id, severity, short description, category and full description, tied to its
 * signal, centre and school.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseEnvelopeSignalError
    {
        public int ELRALINTransactionResponseEnvelopeSignalErrorId { set; get; }
        public int ELRALINTransactionResponseEnvelopeSignalId { set; get; }
        public int SignalResponseMasterId { set; get; }
        public string ErrorCode { set; get; }
        public string ErrorDetail { set; get; }
        public string Origin { set; get; }
        public string RefMessageId { set; get; }
        public string Severity { set; get; }
        public string ShortDescription { set; get; }
        public string Category { set; get; }
        public string Description { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public int SchoolId { set; get; }
    }
}
