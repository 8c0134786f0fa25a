/*
 * Inputs for resetting an incoming sequence number on an awarding-organisation centre: the old and
 * new long values, identifying numbers and a flag for ignoring pending messages.
 */
namespace ELRALIN.Model
{
    public class IncomingSequenceNumberSave
    {
        public int AwardingOrganisationCentreId { get; set; }

        public bool IgnorePendingMessages { get; set; }

        public long ResetSequenceNumber { get; set; }

        public string AwardingOrganisationNumber { get; set; }

        public string CentreNumber { get; set; }

        public long OldSequenceNumber { get; set; }
    }
}
