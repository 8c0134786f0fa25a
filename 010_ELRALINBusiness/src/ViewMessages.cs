/*
 * Checks the grid options for the success list of the transaction log, sorts newest-first by
 * default when no sort is given, and then passes the request to the data layer.
 */
using System;
using System.Linq;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    public static class ViewMessages
    {
        public static SmartGridResult<ELRALINTransactionLogSuccess> GetTransactionLogSuccessList(int schoolId, SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A missing or empty sort is replaced on the caller's own gridOption object, so the
            // caller sees the LastModifiedDate descending default afterward.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new System.Collections.Generic.List<GridSort>()
                {
                    new GridSort {Field = "LastModifiedDate", Dir = "desc"}
                };
            }

            return DataLayer.ViewMessages.GetTransactionLogSuccessList(schoolId, gridOption);
        }

    }

}
