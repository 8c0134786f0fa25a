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
    /// The product catalogue assessable.
    /// </summary>
    public static class ProductCatalogueAssessable
    {
        /// <summary>
        /// Gets series labels
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Series Labels</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId)
        {
            // The element type is fixed to Assessable, so only series labels for assessables come
            // back.
            return ELRALIN.DataLayer.ProductCatalogueAssessable.GetSeriesLabels(awardingOrganisationCentreId, QualificationElementType.Assessable);
        }

        /// <summary>
        /// Gets the assessables.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="searchTextValue">The search text value.</param>
        /// <param name="searchPCDetailsForColumn">The search p c details for column.</param>
        /// <param name="gridOption">The smart grid properties.</param>
        /// <returns>Returns Assessable List</returns>
        public static SmartGridResult<Assessable> GetAssessables(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // A null grid would fail when the default sort is set, so it is rejected with the
            // parameter name.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A null or empty sort list is replaced, never merged, with a single sort on the short
            // title.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // No direction is given, so the order is whatever the data layer uses for
                        // a bare field name.
                        Field = "QEShortTitle"
                    }
                };
            }

            return ELRALIN.DataLayer.ProductCatalogueAssessable.GetAssessables(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }
    }

}
