/*
 * Backs the product catalogue screens and the qualification records shown on them. The first model
 * requires both a centre and an awarding organisation to be selected. The second offers
 * qualification type and series filters without requiring either. Scheme holds one qualification
 * element from the catalogue and adds read-only string views of its dates for display.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using ELRALIN.Resources;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    [System.Serializable]
    public class ProductCatalogueModel
    {
        public IReadOnlyList<SelectListItem> AwardingOrganisationOrBoardList { set; get; }
        public IReadOnlyList<SelectListItem> CentreList { set; get; }
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(ResourceType = typeof(Resource), Name = "Centre")]
        public string SelectedCentreId { set; get; }
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(ResourceType = typeof(Resource), Name = "AwardignOrganisationOrBoard")]
        public string SelectedAwardingOrganisationId { set; get; }
    }

    [System.Serializable]
    public class ProductCatalogueSchemeModel
    {
        /// <summary>
        /// Neither selection below carries Required, so both qualification type and series may be
        /// left empty.
        /// </summary>
        public IReadOnlyList<SelectListItem> QualificationTypeList { set; get; }
        public IReadOnlyList<SelectListItem> SeriesList { set; get; }
        [Display(ResourceType = typeof(Resource), Name = "QaulificationType")]
        public string SelectedQualificationType { set; get; }
        [Display(ResourceType = typeof(Resource), Name = "SeriesLabel")]
        public string SelectedSeries { set; get; }
    }

    [System.Serializable]
    public class Scheme
    {
        /// <summary>
        /// All fields that may be missing are nullable, so an absent value stays null rather than
        /// defaulting to false, 0 or DateTime.MinValue.
        /// </summary>
        public int QEId { set; get; }
        public int AwardingOrganisationCentreId { set; get; }
        public string AoqeId { set; get; }
        public string QEShortTitle { set; get; }
        public string QEDescription { set; get; }
        public string QETitle { set; get; }
        /// <summary>
        /// The date fields carry the Global.Date attribute from ELRALIN.Global.
        /// </summary>
        [Global.Date]
        public DateTime? QEEffectiveVersionDate { set; get; }
        [Global.Date]
        public DateTime? QEEffectiveVersionEndDate { set; get; }
        public string PrivateLearnerType { set; get; }
        public string QEModerationType { set; get; }
        public bool? FirstLanguageRequired { set; get; }
        public bool? RecordDeleted { set; get; }
        public string QualificationReferenceNumber { set; get; }
        public string LearningAimCode { set; get; }
        public string QEAdminCode { set; get; }
        public string SeriesLabel { set; get; }
        public string QualificationType { set; get; }
        public bool? SeriesBased { set; get; }
        public string QEAvailabilityText { set; get; }
        public int? AssessmentMaxLearnerAge { set; get; }
        public int? AssessmentMinLearnerAge { set; get; }
        [Global.Date]
        public DateTime? FirstTeachingDate { set; get; }
        [Global.Date]
        public DateTime? LastTeachingDate { set; get; }
        public string QECentreAuthenticationAgreementText { set; get; }
        public bool? DateOfBirthRequired { set; get; }
        public bool? LegalSexRequired { set; get; }

        /// <summary>
        /// Returns QETitle under a second name and has no setter.
        /// </summary>
        public string QualificationElementTitle
        {
            get { return QETitle; }
        }
        /// <summary>
        /// A null date gives an empty string. Otherwise ToShortDateString formats the date using
        /// the current culture, so the same date can read differently under different cultures. The
        /// three properties below follow the same rule.
        /// </summary>
        public string QEEffectiveStartDate
        {
            get
            {
                return QEEffectiveVersionDate != null ?
                    QEEffectiveVersionDate.Value.ToShortDateString() : string.Empty;
            }
        }
        public string QEEffectiveEndDate
        {
            get
            {
                return QEEffectiveVersionEndDate != null ?
                    QEEffectiveVersionEndDate.Value.ToShortDateString() : string.Empty;
            }
        }
        public string QEFirstTeachingDate
        {
            get
            {
                return FirstTeachingDate != null ?
                    FirstTeachingDate.Value.ToShortDateString() : string.Empty;
            }
        }
        public string QELastTeachingDate
        {
            get
            {
                return LastTeachingDate != null ?
                    LastTeachingDate.Value.ToShortDateString() : string.Empty;
            }
        }
    }
}
