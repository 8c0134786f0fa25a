/*
 * Wraps a single outgoing sequence value, held as a 64-bit long.
 */
namespace ELRALIN.Model.SubmitRequest
{
    public class ELRALINOutgoingSequence
    {
         public long OutgoingSequence { get; set; }
    }
}
