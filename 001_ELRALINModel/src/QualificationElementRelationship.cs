/*
 * Serializable link from a qualification element to another element, which is named by its AoqeId
 * and short title. It also holds a relationship type, a rule type and an element type.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class QualificationElementRelationship
    {
        public int AwardingOrganisationCentreId { get; set; }

        public int QualificationElementId { get; set; }

        public string AoqeId { get; set; }

        public string QEChildShortTitle { get; set; }

        public string RelationshipType { get; set; }

        public string RelationshipRuleType { get; set; }

        public string QualificationElementType { get; set; }
    }
}
