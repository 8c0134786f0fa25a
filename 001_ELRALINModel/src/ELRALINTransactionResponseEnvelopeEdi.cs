/*
 * Holds one EDI file received in a response envelope: its bytes and file name, together with the
 * awarding organisation number, centre number, school, transaction name and the request it
 * answers.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseEnvelopeEdi
    {
        public int ELRALINTransactionResponseEnvelopeEdiId { get; set; }
        public int AwardingOrganisationCentreId { get; set; }
        public int ELRALINTransactionResponseEnvelopeId { get; set; }
        public byte[] Data { get; set; }
        public string FileName { get; set; }
        public string AwardingOrganisationNumber { get; set; }
        public string CentreNumber { get; set; }
        public int ELRALINSchoolId { get; set; }
        public string TransactionName { get; set; }
        public int ELRALINTransactionRequestId { get; set; }
    }
}
