/*
 * Turns pathway node records from the data layer into tree-view nodes, and passes series-label and
 * pathway grid queries through to the data layer. GetPathwayNodes takes a path of ids joined by
 * underscores and uses its last segment as the parent id. It fetches that parent's child nodes and
 * wraps each one with PrepareTreeNode, which appends the child's id to the incoming path, so each
 * level adds one segment. GetRootNode does the same for a single root node, starting from a plain
 * id. GetNodeIconByQEType maps each type's display name to an icon class used on every node.
 */
namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Resources;
    using Extensions = ELRALIN.Global.Extensions;
    using QualificationElementType = ELRALIN.Global.QualificationElementType;

    /// <summary>
    /// The product catalogue pathway class
    /// </summary>
    public static class ProductCataloguePathway
    {
        /// <summary>
        /// Gets the pathway nodes.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <returns>Pathway Nodes List</returns>
        public static IEnumerable<TreeModel> GetPathwayNodes(int awardingOrganisationCentreId, string qualificationElementId)
        {
            if (string.IsNullOrWhiteSpace(qualificationElementId))
            {
                // A blank path returns null, not an empty sequence, so callers must check for
                // null; the other branches below always return a list.
                return null;
            }

            int parentQualificationElementId;
            if (qualificationElementId.Contains("_"))
            {
                // Only the last segment is the parent id: for "12_34_56" the substring after the
                // last underscore is "56", giving 56. A trailing underscore or a non-numeric
                // segment makes Convert.ToInt32 throw a FormatException.
                parentQualificationElementId = Convert.ToInt32(qualificationElementId.Substring(qualificationElementId.LastIndexOf('_') + 1), CultureInfo.InvariantCulture);
            }
            else
            {
                // With no underscore the whole string is the id, so "12" gives 12.
                parentQualificationElementId = Convert.ToInt32(qualificationElementId, CultureInfo.InvariantCulture);
            }

            IList<PathwayNodeModel> nodes = ELRALIN.DataLayer.ProductCataloguePathway.GetPathwayNodes(awardingOrganisationCentreId, parentQualificationElementId);
            List<TreeModel> tree = new List<TreeModel>();
            TreeModel treeModel = null;
            // A null or empty result from the data layer leaves the tree empty rather than null.
            if (nodes != null && nodes.Any())
            {
                foreach (PathwayNodeModel node in nodes)
                {
                    // The full incoming path, not just the parent id, is passed on, so the child
                    // of "12_34" with id 56 gets the path "12_34_56".
                    treeModel = PrepareTreeNode(qualificationElementId, node);

                    tree.Add(treeModel);
                }
            }

            return tree.AsEnumerable();
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <returns>Root Node List</returns>
        public static IEnumerable<TreeModel> GetRootNode(int awardingOrganisationCentreId, int qualificationElementId)
        {
            PathwayNodeModel node = ELRALIN.DataLayer.ProductCataloguePathway.GetPathwayRootNode(awardingOrganisationCentreId, qualificationElementId);
            List<TreeModel> tree = new List<TreeModel>();
            if (node != null)
            {
                // The root's path is built from the bare id, so with an id of 12 and a node id of
                // 30 the root's TreeNodePath is "12_30".
                TreeModel treeModel = PrepareTreeNode(qualificationElementId.ToString(CultureInfo.InvariantCulture), node);
                tree.Add(treeModel);
            }

            return tree.AsEnumerable();
        }

        private static TreeModel PrepareTreeNode(string qualificationElementId, PathwayNodeModel node)
        {
            // Only Pathway nodes get the unit and pathway selection limits after their title; a
            // missing limit prints as nothing, e.g. "Core (Unit Min:2 Max:), (Pathway Min:1
            // Max:1)". Every other type uses only its short title.
            string description = node.QualificationElementType == Extensions.GetDisplayName(QualificationElementType.Pathway) ? node.QEShortTitle + " (Unit Min:" + (node.MinimumUnitSelection.HasValue ? node.MinimumUnitSelection.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + " Max:" + (node.MaximumUnitSelection.HasValue ? node.MaximumUnitSelection.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + "), (Pathway Min:" + (node.MinimumPathwaySelection.HasValue ? node.MinimumPathwaySelection.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + " Max:" + (node.MaximumPathwaySelection.HasValue ? node.MaximumPathwaySelection.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + ")" : node.QEShortTitle;
            // The node text is the AoqeId, followed by " - " and the description only when the
            // description is not blank. HasChild is true only when ChildrenCount is above zero.
            TreeModel treeModel = new TreeModel
            {
                TreeNodePath = qualificationElementId + "_" + node.QualificationElementId.ToString(CultureInfo.InvariantCulture),
                TreeNodeId = node.QualificationElementId,
                TreeNodeText = node.AoqeId + (string.IsNullOrWhiteSpace(description) ? string.Empty : " - " + description),
                HasChild = node.ChildrenCount > 0 ? true : false,
                spriteCssClass = GetNodeIconByQEType(node.QualificationElementType),
                TreeNodeDisplayId = node.AoqeId
            };
            return treeModel;
        }

        /// <summary>
        ///  Gets the node icon by qe type.
        /// </summary>
        /// <param name="qualificationElementType">Type of the qualification element.</param>
        /// <returns>css class for the specified QE type</returns>
        public static string GetNodeIconByQEType(string qualificationElementType)
        {
            // The match is an exact string comparison against each type's display name. Any type
            // that matches none of the five, including null, gets an empty class.
            if (qualificationElementType == Extensions.GetDisplayName(QualificationElementType.Assessable))
            {
                return "fa fa-SmallA";
            }
            else if (qualificationElementType == Extensions.GetDisplayName(QualificationElementType.Award))
            {
                return "fa fa-A";
            }
            else if (qualificationElementType == Extensions.GetDisplayName(QualificationElementType.LearningUnit))
            {
                return "fa fa-L";
            }
            else if (qualificationElementType == Extensions.GetDisplayName(QualificationElementType.Scheme))
            {
                return "fa fa-S";
            }
            else if (qualificationElementType == Extensions.GetDisplayName(QualificationElementType.Pathway))
            {
                return "fa fa-P";
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets series labels
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Series Labels</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId)
        {
            return ELRALIN.DataLayer.ProductCataloguePathway.GetSeriesLabels(awardingOrganisationCentreId, QualificationElementType.Pathway);
        }

        /// <summary>
        /// Gets the pathways.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="searchTextValue">The search text value.</param>
        /// <param name="searchPCDetailsForColumn">The search p c details for column.</param>
        /// <param name="gridOption">The smart grid properties.</param>
        /// <returns>Returns Pathway List</returns>
        public static SmartGridResult<Pathway> GetPathways(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default sort is written into the caller's gridOption object, so the caller sees
            // the change after the call.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        Field = "AOQEId"
                    }
                };
            }

            return ELRALIN.DataLayer.ProductCataloguePathway.GetPathways(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }
    }
}
