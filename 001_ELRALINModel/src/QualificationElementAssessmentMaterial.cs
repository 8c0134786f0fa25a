/*
 * Serializable description of one assessment material for a qualification element at an
 * awarding-organisation centre: ids and texts, source and medium types, optional per-learner and
 * per-centre quantities, and an optional release date.
 */
using ELRALIN.Global;
using System;
namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementAssessmentMaterial
    {
        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string MaterialId { get; set; }

        public string MaterialName { get; set; }

        public string Source { get; set; }

        public string MaterialDescription { get; set; }

        public string SourceType { get; set; }

        public string MediumType { get; set; }

        public int? NumberPerLearner { get; set; }

        public int? NumberPerCentre { get; set; }

        [Date]
        public DateTime? ReleaseDate { get; set; }
    }
}
