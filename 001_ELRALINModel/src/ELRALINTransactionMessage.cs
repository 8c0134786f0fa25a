/*
 * Links a transaction id, centre and school to a message guid and an outgoing sequence, which here
 * is a non-nullable long.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionMessage
    {
        public int ELRALINTransactionId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public string ELRALINMessageGuid { get; set; }

        public long OutgoingSequence { get; set; }

        public int SchoolId { get; set; }
    }
}
