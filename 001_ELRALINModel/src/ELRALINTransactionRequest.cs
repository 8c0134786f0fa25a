/*
 * Describes an outgoing transaction and its envelope payload. The request class holds the envelope
 * as bytes together with the endpoint, identifiers and centre number.
 */
namespace ELRALIN.Model
{
    public class ELRALINTransactionRequest
    {
        public string ELRALINTransactionGuid { set; get; }
        public string EndPoint { set; get; }
        public byte[] Envelope { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public int ELRALINTransactionId { set; get; }
        public int SchoolId { set; get; }
        public string CentreNumber { set; get; }
    }
    public class ELRALINTransactionRequestEnvelope
    {        
        public byte[] Envelope { set; get; }
    }
    /// <summary>
    /// Unlike the other two classes, this one holds the envelope as a string and pairs it with a
    /// message.
    /// </summary>
    public class ELRALINTransactionRequestEnvelopeAndMessage
    {
        public string Envelope { set; get; }
        public string Message { set; get; }
    }
}
