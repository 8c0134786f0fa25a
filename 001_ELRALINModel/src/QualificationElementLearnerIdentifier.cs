/*
 * Records, for one qualification element and centre, a learner reference type and a nullable flag
 * for whether that identifier is mandatory.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementLearnerIdentifier
    {
        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string QEPartyRRReferenceType { get; set; }

        public bool? QELearnerIdMandatory { get; set; }
    }
}
