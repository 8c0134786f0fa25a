/*
 * Serializable base for qualification element records. It holds the element's ids, titles,
 * nullable version start and end dates, learner and moderation types, and reference codes. Pathway
 * derives from it, and the two date strings are computed from the nullable dates on each read.
 */
using ELRALIN.Global;
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementBase
    {
        public int QualificationElementId { get; set; }

        public int AwardingOrganisationCentreId { get; set; }

        public string AoqeId { get; set; }

        public string QEDescription { get; set; }

        public string QualificationElementTitle { get; set; }
        
        public string QEShortTitle { get; set; }

        [Date]
        public DateTime? QEEffectiveVersionDate { get; set; }

        [Date]
        public DateTime? QEEffectiveVersionEndDate { get; set; }

        public string PrivateLearnerType { get; set; }

        public string QEModerationType { get; set; }

        public bool? IsFirstLanguageRequired { get; set; }

        public string QualificationReferenceNumber { get; set; }

        public string LearningAimCode { get; set; }

        public string QEAdminCode { get; set; }

        /// <summary>
        /// Formats QEEffectiveVersionDate with ToShortDateString, which follows the current thread
        /// culture. It yields an empty string rather than null when the date is missing.
        /// </summary>
        public string QEEffectiveStartDate
        {
            get
            {
                if (QEEffectiveVersionDate != null)
                {
                    return QEEffectiveVersionDate.Value.ToShortDateString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// End-date counterpart of QEEffectiveStartDate, with the same empty-string result when the
        /// date is null.
        /// </summary>
        public string QEEffectiveEndDate
        {
            get
            {
                if (QEEffectiveVersionEndDate != null)
                {
                    return QEEffectiveVersionEndDate.Value.ToShortDateString();
                }
                return string.Empty;
            }
        }
    }
}
