/*
 * Reads error-log records for a school through two stored procedures: one returns a page of rows
 * for a grid, the other a single record by id. Each method opens its own ELRALINEntities context,
 * builds a SqlParameter list and hands it to BaseDataAccess.Select. Select runs the procedure and
 * returns a fully read list, so the results stay usable after the context is disposed.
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
    /// Error Log Configuration class.
    /// </summary>    

    public static class ErrorLog
    {
        #region public methods
        /// <summary>
        /// Returns list of error logs.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>returns list of error logs</returns>
        public static SmartGridResult<ELRALIN.Model.ErrorLog> GetErrorLogList(int? schoolId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The grid's sort and filter settings are turned into SQL text here and passed to the
            // procedure as @OrderBy and @GridWhereClause.
            string orderBySql = gridOption.Sort.OrderBy();
            string whereClause = gridOption.Filter.WhereClause<ELRALIN.Model.ErrorLog>();

            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // Order matters: BaseDataAccess writes these names into the call text in list
                // order, so they bind by position and must follow the procedure's declared
                // parameter order. A null schoolId is sent as DBNull.
                var parameter = new[]   
                                           { 
                                               new SqlParameter("@SchoolId", schoolId),
                                               new SqlParameter("@OrderBy", orderBySql), 
                                               new SqlParameter("@GridWhereClause", whereClause), 
                                               new SqlParameter("@PageNumber", gridOption.Page), 
                                               new SqlParameter("@PageSize", gridOption.PageSize) 
                                           }.ToList();
                // Holds the total row count across all pages. It starts at 0, BaseDataAccess adds
                // OUTPUT after its name, and its value is read only after Select has read every
                // row.
                var totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                parameter.Add(totalCount);

                IList<ELRALIN.Model.ErrorLog> errorLogList =
               BaseDataAccess.Select<ELRALIN.Model.ErrorLog>(entities, BaseDataAccess.UspGetErrorLogs, parameter);

                // Pairs this one page of rows with the total from the output parameter, converting
                // its BigInt value to Int32 for the grid.
                return new SmartGridResult<ELRALIN.Model.ErrorLog>(
                      errorLogList.AsQueryable(),
                      Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Returns error log details.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="errorLogId">The error log id.</param>
        /// <returns>returns error log details.</returns>
        public static ELRALIN.Model.ErrorLog GetErrorLogDetails(int? schoolId, int errorLogId)
        {
            using (ELRALINEntities entities = new ELRALINEntities())
            {
                var parameter = new[]   
                                           { 
                                               new SqlParameter("@SchoolId", schoolId),
                                               new SqlParameter("@ErrorLogId",errorLogId)                                                
                                           }.ToList();

                // FirstOrDefault gives null when the procedure returns no row for this school and
                // error log id.
                return BaseDataAccess.Select<ELRALIN.Model.ErrorLog>(entities, BaseDataAccess.UspGetErrorLogDetails, parameter).FirstOrDefault();
            }
        }
        #endregion
    }
}
