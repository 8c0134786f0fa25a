/*
 * Serializable grade entry for a qualification element at an awarding-organisation centre: grade
 * code, description, outcome, ordering sequence, performance points, three level thresholds, an
 * effective date range and an owner. Every numeric and date field is nullable.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementGrade
    {
        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string Grade { get; set; }

        public string Description { get; set; }

        public string Outcome { get; set; }

        public int? Sequence { get; set; }

        public decimal? PerformancePoints { get; set; }

        public decimal? Level1Threshold { get; set; }

        public decimal? Level2Threshold { get; set; }

        public decimal? Level3Threshold { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public DateTime? EffectiveEndDate { get; set; }

        public string Owner { get; set; }
    }
}
