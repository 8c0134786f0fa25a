/*
 * Records a response to a transaction request: its status, the response envelope bytes, the centre
 * and school, and whether errors are attached.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponse
    {
        public int ELRALINTransactionRequestId { set; get; }
        public string TransactionResponseStatus { set; get; }
        public int Id { set; get; }
        public byte[] ResponseEnvelope { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public bool IsErrorAssociated { set; get; }
        public int SchoolId { get; set; }
    }
}
