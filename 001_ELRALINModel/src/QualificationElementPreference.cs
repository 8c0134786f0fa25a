/*
 * Holds one preference value, and the party that created it, for a qualification element at an
 * awarding-organisation centre.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementPreference
    {
        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string QEPartyIdCreator { get; set; }

        public string QEPreference { get; set; }
    }
}
