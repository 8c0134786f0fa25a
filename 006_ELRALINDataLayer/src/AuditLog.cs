using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Global;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// AuditLog: Contains all methods that are related to audit log which include displaying the audit log
    /// </summary>
    public static class AuditLog
    {
        /// <summary>
        /// Gets the audit log list.
        /// </summary>
        /// <param name="schoolId">The school identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="roleType">Type of the role.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Smart grid result for audit log</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when gridOption is null</exception>
        public static SmartGridResult<Model.AuditLog> GetAuditLogList(int? schoolId, Guid? userId, ELRALINRole roleType, SmartGridProperties gridOption)
        {
            // Checked before the context is created, so a null grid option never opens a
            // connection; Sort and Filter are then read without further null checks.
            if (gridOption == null) throw new ArgumentNullException("gridOption");
            var orderBy = gridOption.Sort.OrderBy();
            var whereCause = gridOption.Filter.WhereClause<Model.AuditLog>();

            using (ELRALINEntities entities = new ELRALINEntities())
            {
                // roleType is an enum, so it is sent as its underlying integer value.
                var parameterList = new List<SqlParameter>
                    {
                    new SqlParameter("@SchoolId", schoolId),
                    new SqlParameter("@UserId", userId),
                    new SqlParameter("@RoleType", roleType),
                    new SqlParameter("@OrderBy", orderBy), 
                    new SqlParameter("@GridWhereClause", whereCause), 
                    new SqlParameter("@PageNumber", gridOption.Page), 
                    new SqlParameter("@PageSize", gridOption.PageSize)
                    };

                //// out pram for total count
                var totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                parameterList.Add(totalCount);

                var auditLogList = BaseDataAccess.Select<Model.AuditLog>(entities, "usp_GetAuditLogs", parameterList);

                // SqlClient fills an output parameter only after the result set has been consumed,
                // so TotalCount must be read after Select returns. The BigInt is narrowed to int,
                // so a count above 2,147,483,647 throws OverflowException.
                return new SmartGridResult<Model.AuditLog>(auditLogList.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
