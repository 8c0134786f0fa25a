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
    /// The product catalogue scheme
    /// </summary>
    public static class ProductCatalogueScheme
    {
        /// <summary>
        /// Gets the qualification types.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Qualification types list</returns>
        public static IList<string> GetQualificationTypes(int awardingOrganisationCentreId)
        {
            // Qualification types feed the scheme filter and are listed per centre.
            return ELRALIN.DataLayer.ProductCatalogueScheme.GetQualificationTypes(awardingOrganisationCentreId);
        }

        /// <summary>
        /// Gets the series labels.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>Series labels list</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId)
        {
            // The Scheme type restricts labels to schemes.
            return ELRALIN.DataLayer.ProductCatalogueScheme.GetSeriesLabels(awardingOrganisationCentreId, QualificationElementType.Scheme);
        }

        /// <summary>
        /// Gets the schemes.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qualificationType">Type of the qualification.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="searchTextValue">The search text value.</param>
        /// <param name="searchPCDetailsForColumn">The search p c details for column.</param>
        /// <param name="gridOption">The smart grid properties.</param>
        /// <returns>Returns Scheme List</returns>
        public static SmartGridResult<Scheme> GetSchemes(int awardingOrganisationCentreId, string qualificationType, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // A null grid is rejected before its sort is read or replaced.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default applies only when no sort is given, and it is written onto the caller's
            // grid object.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                        new GridSort
                        {
                            // Schemes default to AOQE id order, which differs from the title order
                            // used for awards and units.
                            Field = "AoqeId"
                        }
                };
            }

            // The qualification type and series label are passed straight through; blank values
            // are handled by the data layer.
            return ELRALIN.DataLayer.ProductCatalogueScheme.GetSchemes(awardingOrganisationCentreId, qualificationType, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }
    }
}
