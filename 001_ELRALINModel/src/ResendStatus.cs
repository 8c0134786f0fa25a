/*
 * Result of one resend: the request id, a message, whether that message is XML, and a success
 * flag.
 */
namespace ELRALIN.Model
{
    public class ResendStatus
    {
        public int ELRALINTransactionRequestId { get; set; }

        public string Message { get; set; }

        public bool IsXml { get; set; }

        public bool SuccessStatus { get; set; }
    }
}
