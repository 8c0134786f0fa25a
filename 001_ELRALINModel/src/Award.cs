/*
 * Serializable record for one award-level qualification element. It has the same ids, titles and
 * effective-version fields as Assessable and adds accreditation, certification and operational
 * date ranges, guided learning hour bounds, delivery and evidence settings, and study guide
 * details. Each nullable date has a read-only string twin that formats it with ToShortDateString,
 * or returns an empty string when unset, so a view can show every date without its own null
 * checks.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    [Serializable]
    public class Award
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

        public string QEAdminCode { get; set; }

        /// <summary>
        /// Accreditation window: AccreditationStartDate to AccreditationEndReviewDate, both
        /// optional. They are shown through QEAccreditationStartDate and QEAccreditationEndDate.
        /// </summary>
        [Date]
        public DateTime? AccreditationEndReviewDate { get; set; }

        [Date]
        public DateTime? AccreditationStartDate { get; set; }

        public string AOAccredVersionNumber { get; set; }

        public string AssessmentLanguageType { get; set; }

        public string AwardLevelType { get; set; }

        public string AwardType { get; set; }

        public bool? IsCertificateOfUnitCreditIssued { get; set; }

        [Date]
        public DateTime? CertificationEndDate { get; set; }

        [Date]
        public DateTime? CertificationStartDate { get; set; }

        public bool? IsContributingUnitsListed { get; set; }

        public string CourseLengthType { get; set; }

        public bool? IsEndorsedTitleRequired { get; set; }

        /// <summary>
        /// GuidedLearningHoursMax and GuidedLearningHoursMin are separate nullables; either may be
        /// missing on its own.
        /// </summary>
        public int? GuidedLearningHoursMax { get; set; }

        public int? GuidedLearningHoursMin { get; set; }

        [Date]
        public DateTime? OperationalEndDate { get; set; }

        [Date]
        public DateTime? OperationalStartDate { get; set; }

        public string QEDeliveryModelType { get; set; }

        public bool? IsQEEvidenceRequirementProvided { get; set; }

        public string QEEvidenceRequirementType { get; set; }

        public int? RegistrationExpiryMonth { get; set; }

        public string ResitRuleText { get; set; }

        public bool? IsStatementOfCreditIssued { get; set; }

        public string StudyGuideAvailableType { get; set; }

        public string StudyGuideDetails { get; set; }

        public string StudyGuideReference { get; set; }

        public string StudyGuideReferenceType { get; set; }

        public string QEClassification { get; set; }

        public string PartyIdAccreditor { get; set; }

        public string PartyIdSectorLead { get; set; }

        public string PartyRoleTypeAssessor { get; set; }

        /// <summary>
        /// Returns QEEffectiveVersionDate as a culture-dependent short date, or an empty string
        /// when it is null.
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
        /// Returns QEEffectiveVersionEndDate formatted the same way; an open-ended version shows
        /// blank.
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

        /// <summary>
        /// Reads AccreditationStartDate. The Q E prefix belongs only to the display property, not
        /// to the field it formats.
        /// </summary>
        public string QEAccreditationStartDate
        {
            get
            {
                if (this.AccreditationStartDate != null)
                    return AccreditationStartDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads AccreditationEndReviewDate, so the displayed accreditation end is the review date.
        /// Null gives an empty string.
        /// </summary>
        public string QEAccreditationEndDate
        {
            get
            {
                if (this.AccreditationEndReviewDate != null)
                    return AccreditationEndReviewDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Formats CertificationStartDate under the current culture, giving an empty string when it
        /// is unset and never null.
        /// </summary>
        public string QECertificationStartDate
        {
            get
            {
                if (this.CertificationStartDate != null)
                    return CertificationStartDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Formats CertificationEndDate the same way; a missing end date shows as an empty string.
        /// </summary>
        public string QECertificationEndDate
        {
            get
            {
                if (this.CertificationEndDate != null)
                    return CertificationEndDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Formats OperationalStartDate; a null start gives an empty string.
        /// </summary>
        public string QEOperationalStartDate
        {
            get
            {
                if (this.OperationalStartDate != null)
                    return OperationalStartDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Formats OperationalEndDate; a null end gives an empty string, matching the other seven
        /// date display properties.
        /// </summary>
        public string QEOperationalEndDate
        {
            get
            {
                if (this.OperationalEndDate != null)
                    return OperationalEndDate.Value.ToShortDateString();
                else
                    return string.Empty;
            }
        }
    }
}
