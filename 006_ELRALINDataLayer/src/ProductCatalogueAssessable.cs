/*
 * Reads product catalogue assessables for one awarding organisation centre. One method lists the
 * series labels to choose from. The other returns one page of assessables, narrowed by series,
 * grid filter and an optional free-text search, together with a total count. Both build
 * SqlParameter lists for BaseDataAccess.Select inside their own ELRALINEntities context, and the
 * list is fully read before that context is disposed.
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
    /// Product catalogue assessables Data access layer
    /// </summary>
    public static class ProductCatalogueAssessable
    {
        #region Exposed Methods ( 2 )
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
                // The element type is sent as the text from GetDisplayName rather than as the
                // enum's number, and each returned row is read as one string label.
                List<SqlParameter> parameter = new[]   
                                           { 
                                               new SqlParameter("@AwardingOrganisationCentreID", awardingOrganisationCentreId),
                                               new SqlParameter("@QualificationElementType", qualificationElementType.GetDisplayName())
                                           }.ToList();

                return BaseDataAccess.Select<string>(entities, BaseDataAccess.UspGetSeriesByAwardingOrganisationCentreId, parameter);
            }
        }

        /// <summary>
        /// Gets product catalogue assessables.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">Awarding organisation Centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="searchTextValue">Search string value</param>
        /// <param name="searchPCDetailsForColumn">Searching column name</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Returns product catalogue assessables.</returns>
        public static SmartGridResult<Assessable> GetAssessables(
            int awardingOrganisationCentreId,
            string seriesLabel,
            string searchTextValue,
            string searchPCDetailsForColumn, 
            SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Sort and filter settings become SQL text here, before the context opens, and are
            // sent as @OrderBy and @GridWhereClause.
            string orderBySql = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<Assessable>();

            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // Declared separately so it can lead the list and be read afterwards. Parameters
                // bind by position in the call text BaseDataAccess builds, so this order must
                // follow the procedure's. The parameter starts at 0 and holds the total row count
                // once Select has read every row.
                var totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                // When searchTextValue is null, empty or blank, both the search column and the
                // search text go as DBNull, so a column name alone has no effect. Otherwise the
                // text is trimmed before ConvertSingleQuoteToSqlString, so "  math  " is converted
                // from "math".
                var parameter = new[]   
                                           { 
                                               totalCount,
                                               new SqlParameter("@AwardingOrganisationCentreId", awardingOrganisationCentreId),
                                               new SqlParameter("@SeriesLabel", seriesLabel),
                                               new SqlParameter("@OrderBy", orderBySql), 
                                               new SqlParameter("@GridWhereClause", whereClause), 
                                               new SqlParameter("@PageNumber", gridOption.Page), 
                                               new SqlParameter("@PageSize", gridOption.PageSize),
                                               new SqlParameter("@SearchPCDetialForColumn", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchPCDetailsForColumn),
                                               new SqlParameter("@SearchTextValue", string.IsNullOrWhiteSpace(searchTextValue) ? null : searchTextValue.Trim().ConvertSingleQuoteToSqlString())
                                           }.ToList();

                IList<Assessable> assessableList =
                    BaseDataAccess.Select<Assessable>(entities, BaseDataAccess.UspGetProductCatalogueAssessables, parameter);

                // The BigInt output is converted to Int32 for the grid's total. The page rows are
                // already in memory, so the result outlives the disposed context.
                return new SmartGridResult<Assessable>(
                      assessableList.AsQueryable(),
                      Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
        #endregion
    }
}
