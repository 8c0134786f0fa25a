namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DataLayer;
    using Model;
    using Resources;
    using QualificationElementType = ELRALIN.Global.QualificationElementType;

    /// <summary>
    /// The product catalogue learning unit
    /// </summary>
    public static class ProductCatalogueLearningUnit
    {
        /// <summary>
        /// Gets series labels
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Series Labels</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId)
        {
            // The labels come through the award data class with the learning unit type passed in,
            // so the type argument alone picks the rows.
            return ELRALIN.DataLayer.ProductCatalogueAward.GetSeriesLabels(awardingOrganisationCentreId, QualificationElementType.LearningUnit);
        }

        /// <summary>
        /// Gets the learning units.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="searchTextValue">The search text value.</param>
        /// <param name="searchPCDetailsForColumn">The search p c details for column.</param>
        /// <param name="gridOption">The smart grid properties.</param>
        /// <returns>Returns Learning Unit List</returns>
        public static SmartGridResult<LearningUnit> GetLearningUnits(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // A null grid is rejected because the default sort is written into it.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Only a null or empty sort list is replaced; any caller sort is kept as it is.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // The bare field name carries no direction, leaving that to the data
                        // layer.
                        Field = "QEShortTitle"
                    }
                };
            }

            return ELRALIN.DataLayer.ProductCatalogueLearningUnit.GetLearningUnits(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }
    }
}
