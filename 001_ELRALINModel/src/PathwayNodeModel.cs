/*
 * Serializable flat node for showing a qualification element: its ids, short title and type, a
 * count of children, and the nullable unit and pathway selection bounds that Pathway also holds.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class PathwayNodeModel
    {
        public int QualificationElementId { get; set; }

        public string AoqeId { get; set; }

        public string QEShortTitle { get; set; }

        public string QualificationElementType { get; set; }

        public int ChildrenCount { get; set; }

        public int? MaximumUnitSelection { get; set; }

        public int? MinimumUnitSelection { get; set; }

        public int? MaximumPathwaySelection { get; set; }

        public int? MinimumPathwaySelection { get; set; }
    }
}
