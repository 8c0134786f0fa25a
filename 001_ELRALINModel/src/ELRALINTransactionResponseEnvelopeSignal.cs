/*
 * Links a response envelope to a signal response master record, a centre and a school.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseEnvelopeSignal
    {
        public int ELRALINTransactionResponseEnvelopeId { set; get; }
        public int SignalResponseMasterId { set; get; }        
        public int AwardingOrganisationCentreId { set; get; }
        public int SchoolId { set; get; }
    }
}
