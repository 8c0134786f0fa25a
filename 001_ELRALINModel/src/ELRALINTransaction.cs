/*
 * Plain record linking a transaction master id and transaction name to a centre id, school id and
 * centre number.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransaction
    {
        public int ELRALINTransactionMasterId { get; set; }

        public string TransactionName { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public int SchoolId { get; set; }

        public string CentreNumber { get; set; }
    }
}
