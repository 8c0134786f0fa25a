/*
 * Pairs a transaction master id with a transaction name, which is stored as an integer.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionMaster
    {
        public int ELRALINTransactionMasterId { set; get; }
        public int TransactionName { set; get; }
    }
}
