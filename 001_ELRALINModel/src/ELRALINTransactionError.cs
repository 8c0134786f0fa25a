/*
 * Records an error description against a transaction, a centre link and a school.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionError
    {
        public int ELRALINTransactionErrorId { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public int ELRALINTransactionId { set; get; }
        public string ErrorDescription { set; get; }
        public int SchoolId { set; get; }
    }
}
