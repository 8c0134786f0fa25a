namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    using QualificationElementType = Global.QualificationElementType;

    /// <summary>
    /// Product Catalogue Award business
    /// </summary>
    public static class ProductCatalogueAward
    {
        /// <summary>
        /// Gets the series labels.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Series Labels List</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId)
        {
            // The Award type is passed so only labels for awards are listed.
            return ELRALIN.DataLayer.ProductCatalogueAward.GetSeriesLabels(awardingOrganisationCentreId, QualificationElementType.Award);
        }

        /// <summary>
        /// Gets the award types.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Award Types List</returns>
        public static IList<string> GetAwardTypes(int awardingOrganisationCentreId)
        {
            // Award types are listed per awarding organisation centre with no element type filter.
            return ELRALIN.DataLayer.ProductCatalogueAward.GetAwardTypes(awardingOrganisationCentreId);
        }

        /// <summary>
        /// Gets the awards.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="awardType">Type of the award.</param>
        /// <param name="searchTextValue">The search text value.</param>
        /// <param name="searchPCDetailsForColumn">The search p c details for column.</param>
        /// <param name="gridOption">The smart grid properties.</param>
        /// <returns>Returns Awards</returns>
        public static SmartGridResult<Award> GetAwards(int awardingOrganisationCentreId, string seriesLabel, string awardType, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // A null grid is rejected before its sort is read or set.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A missing or empty sort is replaced in place on the caller's object with one field.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // The short title is the default order for awards.
                        Field = "QEShortTitle"
                    }
                };
            }

            // Every filter is passed through unchanged; empty or null handling is left to the data
            // layer.
            return ELRALIN.DataLayer.ProductCatalogueAward.GetAwards(awardingOrganisationCentreId, seriesLabel, awardType, searchTextValue, searchPCDetailsForColumn, gridOption);
        }
    }
}
