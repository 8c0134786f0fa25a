namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.DataLayer;
    using ELRALIN.Global;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    using Logging;

    /// <summary>
    /// ELRALIN Transaction Log
    /// </summary>
    public static class ELRALINTransactionLogs
    {
        #region Public Methods

        /// <summary>
        /// Gets the transaction log list.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Returns ELRALIN Transaction Log model</returns>
        public static SmartGridResult<ELRALINTransactionLog> GetTransactionLogList(int schoolId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because its sort may be set before the query.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default is written onto the caller's grid only when no sort exists.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // Newest transactions come first.
                            Field = "TransactionDate",
                            Dir = "desc"
                        }
                    };
            }

            // The school id is a plain int here, unlike the error log list where it may be null.
            SmartGridResult<ELRALINTransactionLog> transactionLogs = ELRALIN.DataLayer.ELRALINTransactionLogs.GetTransactionLogList(schoolId, gridOption);

            return transactionLogs;
        }

        /// <summary>
        /// Gets the edi notifications.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Returns EDi notification model</returns>
        public static SmartGridResult<EdiNotifications> GetEdiNotifications(int schoolId, SmartGridProperties gridOption)
        {
            // A null grid is rejected before the default sort is applied.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Only a null or empty sort is replaced, in place on the caller's object.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // The notifications use the same newest-first default as
                            // the transaction log.
                            Field = "TransactionDate",
                            Dir = "desc"
                        }
                    };
            }

            return ELRALIN.DataLayer.ELRALINTransactionLogs.GetEdiNotifications(schoolId, gridOption);
        }

        #endregion
    }
}
