/*
 * Reads the product catalogue's awards for one awarding organisation centre. Two lookups supply
 * the choices: series labels for a qualification element type, and award types. GetAwards then
 * returns one page of awards narrowed by series, award type, grid filter and optional free-text
 * search, with the total count taken from an output parameter. Each method opens its own
 * ELRALINEntities context and goes through BaseDataAccess.Select, which returns a fully read list.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using ELRALIN.DataLayer.Common;
    using ELRALIN.Global;
    using ELRALIN.Model;

    /// <summary>
    /// Product catalogue award Data access layer
    /// </summary>
    public static class ProductCatalogueAward
    {
        #region Exposed Methods ( 3 )

        /// <summary>
        /// Gets list of series labels.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">Awarding organisation Centre id.</param>
        /// <param name="qualificationElementType">Type of the qualification element.</param>
        /// <returns>Returns list of series labels.</returns>
        public static IList<string> GetSeriesLabels(int awardingOrganisationCentreId, QualificationElementType qualificationElementType)
        {
            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // The element type travels as its display name, and each result row comes back as
                // one series label string.
                List<SqlParameter> parameter = new[]   
                                           { 
                                               new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId),
                                               new SqlParameter("@QualificationElementType", qualificationElementType.GetDisplayName())
                                           }.ToList();

                return BaseDataAccess.Select<string>(entities, BaseDataAccess.UspGetSeriesByAwardingOrganisationCentreId, parameter);
            }
        }

        /// <summary>
        /// The method to Get Award Types.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">
        /// The awarding organisation centre Id.
        /// </param>
        /// <returns>
        /// Returns List of Award Types.
        /// </returns>
        public static IList<string> GetAwardTypes(int awardingOrganisationCentreId)
        {
            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // Only the centre id is sent. Each result row is read as one award type string,
                // and a procedure that returns no rows gives an empty list.
                List<SqlParameter> parameter = new[]   
                                           { 
                                               new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId)                                               
                                           }.ToList();
                return BaseDataAccess.Select<string>(entities, BaseDataAccess.UspSelectAwardTypes, parameter);
            }
        }

        /// <summary>
        /// Gets product catalogue awards.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">Awarding organisation Centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="awardType">The award type.</param>
        /// <param name="searchTextValue">The search text value</param>
        /// <param name="searchPCDetailsForColumn">The search product catalogue details for column.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Returns product catalogue awards.</returns>
        public static SmartGridResult<Award> GetAwards(
                            int awardingOrganisationCentreId, 
                            string seriesLabel, 
                            string awardType, 
                            string searchTextValue, 
                            string searchPCDetailsForColumn, 
                            SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Sort and filter settings become SQL text here, before any database work, and are
            // passed as @OrderBy and @GridWhereClause.
            string orderBySql = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<Award>();

            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // Holds the total across all pages and sits first in the list. BaseDataAccess
                // writes the names into the call text in list order, so the list must match the
                // procedure's parameter order.
                var totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                // awardType always goes through ConvertSingleQuoteToSqlString. The search text
                // does so only when it is not blank, and only after trimming. A blank search sends
                // DBNull for both the search column and the text, so searchTextValue " " with a
                // column set sends neither.
                var parameter = new[]   
                                           { 
                                               totalCount,
                                               new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId),
                                               new SqlParameter("@SeriesLabel", seriesLabel),
                                               new SqlParameter("@OrderBy", orderBySql), 
                                               new SqlParameter("@GridWhereClause", whereClause), 
                                               new SqlParameter("@PageNumber", gridOption.Page), 
                                               new SqlParameter("@PageSize", gridOption.PageSize),
                                               new SqlParameter("@AwardType",awardType.ConvertSingleQuoteToSqlString()),
                                               new SqlParameter("@SearchPCDetialForColumn", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchPCDetailsForColumn),
                                               new SqlParameter("@SearchTextValue", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchTextValue.Trim().ConvertSingleQuoteToSqlString())
                                           }.ToList();

                IList<Award> awardList =
                    BaseDataAccess.Select<Award>(entities, BaseDataAccess.UspGetProductCatalogueAward, parameter);

                // The output count is read only now, after Select has consumed every row, and its
                // BigInt value is converted to Int32 for the grid total.
                return new SmartGridResult<Award>(
                      awardList.AsQueryable(),
                      Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        #endregion
    }
}
