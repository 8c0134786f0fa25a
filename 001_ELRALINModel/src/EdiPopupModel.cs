/*
 * Carries the file name, transaction name and nullable ids needed to open one EDI file.
 */
namespace ELRALIN.Model
{
    public class EdiPopupModel
    {
        public string FileName { get; set; }
        public string TransactionName { get; set; }
        public int? ELRALINTransactionRequestId { get; set; }
        public int? ELRALINTransactionResponseEnvelopeEdiId { get; set; }
    }
}
