/*
 * Extends QualificationElementBase with selection rules: an equality flag, a mandatory-in-group
 * flag, nullable minimum and maximum counts for units and pathways, and a minimum credit value.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class Pathway : QualificationElementBase
    {
        public bool? EqualsIndicator { get; set; }

        public bool? MandatoryInGroup { get; set; }

        public int? MinimumUnitSelection { get; set; }

        public int? MaximumUnitSelection { get; set; }

        public int? MinimumPathwaySelection { get; set; }

        public int? MaximumPathwaySelection { get; set; }

        public int? MinimumCreditValue { get; set; }
    }
}
