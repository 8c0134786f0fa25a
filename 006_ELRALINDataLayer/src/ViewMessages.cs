/*
 * Gives a paged, sortable, filterable grid of successful transaction log entries for one school.
 * It uses the same pattern as the user lists: grid settings become SQL text, the procedure returns
 * one page, and an output parameter carries the total count.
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
    using ELRALIN.Model;

    /// <summary>
    /// Defines class ViewMessages.
    /// </summary>
    public static class ViewMessages
    {
        /// <summary>
        /// Get list of transactions which are made successfully.
        /// Method uses stored procedure dbo.usp_SelectSuccessTransactionLog.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="gridOption">ajax grid properties</param>
        /// <returns>list of transactions.</returns>
        public static SmartGridResult<ELRALINTransactionLogSuccess> GetTransactionLogSuccessList(int schoolId, SmartGridProperties gridOption)
        {
            // Guard before Sort, Filter and paging values are read.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            string orderBy = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<ELRALINTransactionLogSuccess>();

            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Output parameter for the total row count, read only after the procedure has run.
                SqlParameter total = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };

                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@SchoolId", schoolId),
                    total,
                    new SqlParameter("@OrderBy", orderBy),
                    new SqlParameter("@GridWhereClause", whereClause),
                    new SqlParameter("@PageNumber", gridOption.Page),
                    new SqlParameter("@PageSize", gridOption.PageSize)
                };

                // Runs the procedure and maps rows to ELRALINTransactionLogSuccess.
                var result = BaseDataAccess.Select<ELRALINTransactionLogSuccess>(context, "usp_SelectSuccessTransactionLog", parameters);

                // The BigInt count is narrowed with Convert.ToInt32, which throws above
                // 2,147,483,647.
                return new SmartGridResult<ELRALINTransactionLogSuccess>(
                    result.AsQueryable<ELRALINTransactionLogSuccess>(),
                    Convert.ToInt32(total.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
