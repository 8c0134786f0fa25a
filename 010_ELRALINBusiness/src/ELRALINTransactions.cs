#region using...

using System;
using System.Collections.Generic;
using ELRALIN.DataLayer;
using ELRALIN.Model;

#endregion

namespace ELRALIN.Business
{
    /// <summary>
    /// Thin business wrappers over the ELRALIN transaction data layer.
    /// </summary>
    public static class ELRALINTransactions
    {
        #region Public Method

        /// <summary>
        /// Insert ELRALIN Transaction
        /// </summary>
        /// <param name="elraLinTransaction">A model of ELRALIN Transaction</param>
        /// <returns>Identity column value</returns>
        public static int InsertELRALINTransaction(ELRALINTransaction elraLinTransaction)
        {
            // A null model is rejected here and never passed to the data layer. Returns the new
            // identity value.
            if (elraLinTransaction == null)
            {
                throw new ArgumentNullException("elraLinTransaction");
            }

            return DataLayer.ELRALINTransactions.InsertELRALINTransaction(elraLinTransaction);
        }

        /// <summary>
        /// Get ELRALIN transaction details basic on ELRALIN transaction IDs list, to be resend
        /// </summary>
        public static IList<ELRALINTransactionToResend> GetELRALINTransactionToResend(IList<int> selectedELRALINTransactionRequestList, int schoolId)
        {
           // Only transactions belonging to the given school are returned.
           return DataLayer.ELRALINTransactions.GetELRALINTransactionToResend(selectedELRALINTransactionRequestList, schoolId);
        }
        #endregion
    }
}
