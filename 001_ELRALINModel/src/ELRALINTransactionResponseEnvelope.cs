/*
 * Stores one response envelope as bytes under its response. Two flags mark whether it is a signal
 * message and whether it is an EDI message.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseEnvelope
    {
        public int ELRALINTransactionResponseEnvelopeId { set; get; }
        public int ELRALINTransactionResponseId { set; get; }
        public bool IsSignalMessage { set; get; }
        public bool IsEdiMessage { set; get; }
        public byte[] ResponseEnvelope { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public int SchoolId { set; get; }
    }
}
