/*
 * Carries one transaction for resending. It holds the centre, school and request ids, transaction
 * and file names, message guid, nullable outgoing sequence and the envelope as raw bytes.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionToResend
    {
        public int AwardingOrganisationCentreId { get; set; }

        public string CentreNumber { get; set; }

        public long? OutgoingSequence { get; set; }

        public string TransactionName { get; set; }

        public string FileName { get; set; }

        public string ELRALINMessageGuid { get; set; }

        public int SchoolId { get; set; }

        /// <summary>
        /// Raw envelope bytes; no encoding is applied or checked here.
        /// </summary>
        public byte[] Envelope { get; set; }

        public int ELRALINTransactionRequestId { get; set; }
    }
}
