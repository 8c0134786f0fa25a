/*
 * Reads ELRALIN transaction data for one school through stored procedures. Each method opens its
 * own ELRALINEntities context and disposes of it before returning, so no state is kept between
 * calls. The two grid methods share one pattern: they turn the grid's sort and filter settings
 * into strings and pass them to a procedure along with the school id and the page number and size.
 * They then read a BigInt output parameter back as the total and wrap it with the rows in a
 * SmartGridResult. The third method fetches one response envelope record by school and envelope
 * id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// This class deals accessing  ELRALIN Transaction Log details
    /// </summary>
    public static class ELRALINTransactionLogs
    {
        /// <summary>
        /// Gets the elralin transaction log list.
        /// </summary>
        /// <param name="gridOption">The grid option.</param>
        /// <param name="schoolId">The school identifier.</param>
        /// <returns></returns>
        public static SmartGridResult<ELRALINTransactionLog> GetTransactionLogList(int schoolId,
            SmartGridProperties gridOption)
        {
            // The check runs before any context is opened, so a null grid option fails with
            // ArgumentNullException without touching the database.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Sorting and filtering are reduced to plain strings here and sent as @OrderBy and
            // @GridWhereClause, so the procedure, not this code, applies them to the rows it
            // returns.
            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<ELRALINTransactionLog>();
            using (var context = new ELRALINEntities())
            {
                // @TotalCount is written by the procedure and read back after the call; starting
                // it at 0 means Convert below yields 0 if nothing overwrites it.
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    new SqlParameter("@SchoolId", schoolId));
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                // The school id limits the query, and the page number and page size are passed
                // through unchanged from the grid options, so paging is done by the procedure.
                var info = BaseDataAccess.Select<ELRALINTransactionLog>(
                    context, "usp_SelectELRALINTransactionLog", parameters);

                // The output value is read only after Select has returned. Because the parameter
                // is BigInt, a count above Int32.MaxValue makes Convert.ToInt32 throw
                // OverflowException, and a DBNull value throws InvalidCastException.
                return new SmartGridResult<ELRALINTransactionLog>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the EDI notifications.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns></returns>
        public static SmartGridResult<EdiNotifications> GetEdiNotifications(int schoolId,
            SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            string orderBy = gridOption.Sort.OrderBy();
            string wherClause = gridOption.Filter.WhereClause<EdiNotifications>();
            using (var context = new ELRALINEntities())
            {
                // Same output-count pattern as the transaction log list, here feeding a grid of
                // EdiNotifications rows from usp_EDINotification.
                SqlParameter totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt);
                totalCount.Direction = ParameterDirection.Output;
                totalCount.Value = 0;

                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    new SqlParameter("@SchoolId", schoolId));
                parameters.Add(
                    totalCount);
                parameters.Add(
                    new SqlParameter("@OrderBy", orderBy));
                parameters.Add(
                    new SqlParameter("@GridWhereClause", wherClause));
                parameters.Add(
                    new SqlParameter("@PageNumber", gridOption.Page));
                parameters.Add(
                    new SqlParameter("@PageSize", gridOption.PageSize));
                var info = BaseDataAccess.Select<EdiNotifications>(
                    context, "usp_EDINotification", parameters);

                return new SmartGridResult<EdiNotifications>(info.AsQueryable(),
                    Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the received edi file details.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="transactionResponseEnvelopeEdiId">The transaction response envelope edi identifier.</param>
        /// <returns></returns>
        public static ELRALINTransactionResponseEnvelopeEdi GetReceivedEdiFileDetails(int schoolId,
            int transactionResponseEnvelopeEdiId)
        {
            using (var context = new ELRALINEntities())
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(
                    new SqlParameter("@SchoolId", schoolId));
                parameters.Add(
                    new SqlParameter("@TransactionResponseEnvelopeEdiId", transactionResponseEnvelopeEdiId));

                // FirstOrDefault keeps only the first row the procedure returns and gives the
                // type's default (null for a class) when there are none, so callers must handle a
                // missing envelope.
                return
                    BaseDataAccess.Select<ELRALINTransactionResponseEnvelopeEdi>(context,
                        "usp_GetTransactionResponseEnvelopeEDI", parameters).FirstOrDefault();
            }
        }
    }
}
