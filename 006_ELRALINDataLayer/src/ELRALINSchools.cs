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
    /// ELRALINSchools:Contains all methods that are related to schools which include searching of schools
    /// </summary>
    public static class ELRALINSchools
    {
        /// <summary>
        /// Gets the school data by passing filter and sort parameter in smartgrid
        /// </summary>
        /// <param name="gridOption">Smart grid options</param>
        /// <returns>Smart grid result for schools</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when gridOption is null</exception>
        public static SmartGridResult<ELRALINSchool> GetSchools(SmartGridProperties gridOption)
        {
            // Checked before the context is created; Sort and Filter are then read without further
            // null checks.
            if (gridOption == null) throw new ArgumentNullException("gridOption");
            var orderBy = gridOption.Sort.OrderBy();
            var whereCause = gridOption.Filter.WhereClause<ELRALINSchool>();

            using (var entities = new ELRALINEntities())
            {
                //// out pram for total count
                var totalCount = new SqlParameter("@TotalCount", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                // Unlike the other grid queries, no school or user scope is sent, so the list is
                // bounded only by the filter and the paging values.
                var parameterList = new List<SqlParameter>
                    {
                        totalCount, 
                        new SqlParameter("@OrderBy", orderBy), 
                        new SqlParameter("@GridWhereClause", whereCause), 
                        new SqlParameter("@PageNumber", gridOption.Page), 
                        new SqlParameter("@PageSize", gridOption.PageSize)
                    };

                IEnumerable<ELRALINSchool> generalResult = BaseDataAccess.Select<ELRALINSchool>(entities, "usp_SelectSchoolList", parameterList);

                // TotalCount is read only after Select has consumed the rows, because that is when
                // SqlClient fills it. A count above 2,147,483,647 throws OverflowException.
                return new SmartGridResult<ELRALINSchool>(generalResult.AsQueryable(), Convert.ToInt32(totalCount.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
