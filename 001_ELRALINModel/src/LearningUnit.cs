/*
 * Serializable record of a learning-unit qualification element. It declares the same members as
 * QualificationElementBase without deriving from it, and adds a deleted flag, a level type and a
 * nullable resit limit. A change to the base class's members is therefore not picked up here and
 * has to be repeated.
 */
using ELRALIN.Global;
using System;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    [Serializable]
    public class LearningUnit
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

        public bool IsRecordDeleted { get; set; }

        public string QualificationReferenceNumber { get; set; }

        public string LearningAimCode { get; set; }

        public string LearningUnitLevelType { get; set; }

        public int? MaximumResitsAllowed { get; set; }

        public string QEAdminCode { get; set; }

        /// <summary>
        /// Read-only text form of QEEffectiveVersionDate, built with ToShortDateString and so using
        /// the current culture's short date pattern. It returns an empty string, never null, when
        /// no date is set.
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
        /// Same rule as QEEffectiveStartDate, applied to QEEffectiveVersionEndDate, so a missing
        /// end date also gives an empty string.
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
