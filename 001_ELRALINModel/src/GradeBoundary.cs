/*
 * Serializable row for one grade boundary. It links a maximum-mark id, centre and qualification
 * element to a grade and an outcome value type. GradeBoundaryLowerLimit is nullable, so a grade
 * can have no lower limit.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Model
{
    [Serializable]
    public class GradeBoundary
    {
        public int QEAvailabilityMaximumMarkId { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "QEA")]
        public int QEAMaxMarkGradeBoundaryId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string QEOutcomeValueType { get; set; }

        public string QEGrade { get; set; }

        public int? GradeBoundaryLowerLimit { get; set; }
    }
}
