/*
 * Sequence state: the last sequence number as a long, with pending and missing sequences held as
 * strings.
 */
namespace ELRALIN.Model
{
    public class ELRALINOutSequenceRequest
    {
        public long LastSequence { get; set; }

        public string PendingSequence { get; set; }

        public string MissingSequence { get; set; }
    }
}
