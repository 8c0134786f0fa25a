/*
 * Pairs a selected transaction request id with its school id.
 */
namespace ELRALIN.Model
{
    public class SelectedELRALINTransactionRequestList
    {
        public int ELRALINTransactionRequestId { get; set; }

        public int SchoolId { get; set; }
    }
}
