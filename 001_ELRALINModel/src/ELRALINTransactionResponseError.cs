/*
 * Records an error description against a transaction response, a centre and a school.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionResponseError
    {
        public int ELRALINTransactionResponseErrorId { set; get; }
        public int ELRALINTransactionResponseId { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public string ErrorDescription { set; get; }
        public int SchoolId { set; get; }
    }
}
