/*
 * Records ELRALIN transactions and fetches, for one school, the transactions chosen for resending,
 * each through a stored procedure in its own disposed context. The insert sends the transaction
 * name, centre id, school id and centre number, and returns the int that BaseDataAccess.Insert
 * produces. The resend lookup packs the selected request ids into a one-column DataTable and sends
 * it as a table-valued parameter of type dbo.ListInt together with the school id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using System.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ELRALIN.Global;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// This static class keeps no state; each method stands alone.
    /// </summary>
    public static class ELRALINTransactions
    {
        /// <summary>
        /// This method is used to Insert ELRALINTransactions
        /// </summary>
        /// <param name="elraLinTransaction">ELRALINTransaction Parameter</param>
        /// <exception cref="ArgumentNullException">ELRALINTransaction</exception> 
        /// <returns>ELRALIN Transaction Id</returns>
        public static int InsertELRALINTransaction(ELRALINTransaction elraLinTransaction)
        {
            // Null is rejected before a context is opened.
            if (elraLinTransaction == null)
            {
                throw new ArgumentNullException("elraLinTransaction");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parametersList = new List<SqlParameter>();
                parametersList.Add(new SqlParameter("@TransactionName", elraLinTransaction.TransactionName));
                parametersList.Add(new SqlParameter("@AwardingOrganisationCentreID", elraLinTransaction.AwardingOrganisationCentreId));
                parametersList.Add(new SqlParameter("@SchoolId", elraLinTransaction.SchoolId));
                parametersList.Add(new SqlParameter("@CentreNumber", elraLinTransaction.CentreNumber));

                // The int result comes from BaseDataAccess.Insert for
                // usp_Insert_ELRALINTransactions.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactions", parametersList);
            }
        }

        /// <summary>
        /// This method return ELRALIN Transaction to resend missing IUl/Address file response
        /// </summary>
        /// <exception cref="ArgumentNullException">selectedELRALINTransactionRequestList</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "dataTable has been Obsolete type. No Func can be raised using that")]
        public static IList<ELRALINTransactionToResend> GetELRALINTransactionToResend(IList<int> selectedELRALINTransactionRequestList, int schoolId)
        {
            // A null list is rejected, while an empty list is allowed and sends an empty table.
            if (selectedELRALINTransactionRequestList == null)
            {
                throw new ArgumentNullException("selectedELRALINTransactionRequestList");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                // This is declared outside the try so the finally block can dispose whatever was
                // created.
                DataTable dataTable = null;
                List<ELRALINTransactionToResend> schoolELRALINTransactions = null;

                try
                {
                    // The single int column "Id" is the shape passed as dbo.ListInt. Rows follow
                    // the list order, and duplicate ids are kept.
                    dataTable = new DataTable("ListELRALINTransactionRequestsId");
                    dataTable.Locale = CultureInfo.InvariantCulture;
                    dataTable.Columns.Add("Id", typeof(int));
                    foreach (int item in selectedELRALINTransactionRequestList)
                    {
                        dataTable.Rows.Add(item);
                    }

                    List<SqlParameter> parametersList = new List<SqlParameter>();
                    // Structured with TypeName dbo.ListInt makes the DataTable travel as a
                    // table-valued parameter.
                    parametersList.Add(new SqlParameter("@ListELRALINTransactionRequestsId", dataTable) { TypeName = "dbo.ListInt", SqlDbType = System.Data.SqlDbType.Structured });
                    parametersList.Add(new SqlParameter("@SchoolId", schoolId));
                    // ToList reads every row while the context and the table are still alive, so
                    // the returned list does not depend on either.
                    schoolELRALINTransactions = BaseDataAccess.Select<ELRALINTransactionToResend>(context, "usp_SelectELRALINTransactionToResend", parametersList).ToList();
                }
                finally
                {
                    // The null check covers the case where creating the table threw before the
                    // assignment.
                    if (dataTable != null)
                    {
                        dataTable.Dispose();
                    }
                }

                // The return comes after the finally block, so the table is already disposed here.
                return schoolELRALINTransactions;
            }
        }
    }
}
