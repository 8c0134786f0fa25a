/*
 * Serializable record for one assessable qualification element. It carries its element and centre
 * ids, titles and codes, and mostly nullable assessment settings such as timing, extra time and
 * tier. Two read-only properties turn the nullable effective version dates into display strings.
 */
using System;
using ELRALIN.Global;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    [Serializable]
    public class Assessable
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

        public bool? ExtraTimeRequired { get; set; }

        public string AssessmentMethodType { get; set; }

        public bool? AssessmentActualDateTimeRequired { get; set; }

        public bool? AttendanceDataRequired { get; set; }

        public int? CambridgeAssessmentTimeZoneNumber { get; set; }

        public bool? CarryForwardPermissible { get; set; }

        public int? MaximumExtraTimeMinutes { get; set; }

        public bool? OnDemand { get; set; }

        public bool? QETimetabled { get; set; }

        public bool? TestDayPhotographRequired { get; set; }

        public string TierLevelType { get; set; }

        public string TierLevelCommonReference { get; set; }

        public int? TimeAllowedMinutes { get; set; }

        public string PartyRoleTypeAssessor { get; set; }

        public string PartyRoleTypeAdditionalDecider { get; set; }

        public string AssessmentMediumType { get; set; }

        public string QEAdminCode { get; set; }

        /// <summary>
        /// Formats QEEffectiveVersionDate with ToShortDateString, so the layout follows the current
        /// thread culture. A null date gives an empty string rather than null, and .Value is only
        /// read after the null check.
        /// </summary>
        public string QEEffectiveStartDate
        {
            get
            {
                if (this.QEEffectiveVersionDate != null)
                    return QEEffectiveVersionDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same rule for QEEffectiveVersionEndDate: an unset end date shows as an empty string
        /// instead of throwing on .Value.
        /// </summary>
        public string QEEffectiveEndDate
        {
            get
            {
                if (this.QEEffectiveVersionEndDate != null)
                    return QEEffectiveVersionEndDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }
    }
}
