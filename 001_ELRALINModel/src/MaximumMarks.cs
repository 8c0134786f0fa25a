/*
 * Serializable row that gives a nullable maximum mark for one outcome value type of a
 * qualification element at an awarding-organisation centre.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class MaximumMarks
    {
        public int QEAvailabilityMaximumMarkId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string QEOutcomeValueType { get; set; }

        public int? QEAvailabilityMaximumMark { get; set; }
    }
}
