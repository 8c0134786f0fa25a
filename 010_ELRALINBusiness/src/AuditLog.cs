namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELRALIN.DataLayer;
    using ELRALIN.Global;
    using ELRALIN.Model;

    #region AuditLog

    /// <summary>
    /// Audit Log Business
    /// </summary>
    public static class AuditLog
    {
        #region GetAuditLogList

        /// <summary>
        /// Get Audit Log List
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="userId">User Id</param>
        /// <param name="roleType">The role type.</param>
        /// <param name="gridOption">Grid option.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>Returns smart grid result.</returns>
        public static SmartGridResult<Model.AuditLog> GetAuditLogList(int? schoolId, Guid? userId, ELRALINRole roleType, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new System.ArgumentNullException("gridOption");
            }

            // With no sort given, audit entries default to the newest edits first, the same
            // default used for the request list.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                // This overwrites Sort on the caller's gridOption object, so the default remains
                // set after the call.
                gridOption.Sort = new List<GridSort>() { new GridSort { Field = "LastModifiedDate", Dir = "desc" } };

            }

            //// Call the query to get result
            return ELRALIN.DataLayer.AuditLog.GetAuditLogList(schoolId, userId, roleType, gridOption);
        }
        #endregion GetAuditLogList
    }
    #endregion AuditLog
}
