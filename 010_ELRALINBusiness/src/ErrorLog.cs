namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    using Global;
    using Logging;

    /// <summary>
    /// Sets the error logs.
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// Gets the error log list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Error Log list</returns>
        public static SmartGridResult<Model.ErrorLog> GetErrorLogList(int? schoolId, SmartGridProperties gridOption)
        {
            // The grid options are required because a missing sort is filled in on this same
            // object before the query runs.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // An empty sort list is treated like a null one, so the caller's grid always reaches
            // the data layer with at least one sort field.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // The newest errors come first unless the caller sorts otherwise.
                            Field = "LastModifiedDate",
                            Dir = "desc"
                        }
                    };
            }

            SmartGridResult<Model.ErrorLog> errorLogs = ELRALIN.DataLayer.ErrorLog.GetErrorLogList(schoolId, gridOption);

            return errorLogs;
        }

        /// <summary>
        /// Gets the error log details.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="errorLogId">The error log id.</param>
        /// <returns>Error Log</returns>
        public static Model.ErrorLog GetErrorLogDetails(int? schoolId, int errorLogId)
        {
            // No default sort or null check applies here; the lookup goes straight to the data
            // layer.
            return ELRALIN.DataLayer.ErrorLog.GetErrorLogDetails(schoolId, errorLogId);
        }
    }
}
