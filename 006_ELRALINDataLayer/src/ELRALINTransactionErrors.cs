using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// ELRALINTransactionError: Contains all the methods related to ELRALINTransactionErrors
    /// </summary>
    public static class ELRALINTransactionErrors
    {
        /// <summary>
        /// Inserts the ELRALIN transaction error.
        /// </summary>
        /// <param name="elraLinTransactionError">The ELRALIN transaction error.</param>
        /// <returns>returns ELRALIN transaction error id</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when elraLinTransactionError is null</exception>
        public static int InsertELRALINTransactionError(ELRALINTransactionError elraLinTransactionError)
        {
            // Validated before the context is created, so a null error never opens a connection.
            if (elraLinTransactionError == null) throw new ArgumentNullException("elraLinTransactionError");

            using (var entities = new ELRALINEntities())
            {
                // The error is sent with the centre id, the transaction id and the school id, so
                // the row carries all three.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionError.AwardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINTransactionId", elraLinTransactionError.ELRALINTransactionId), 
                        new SqlParameter("@ErrorDescription", elraLinTransactionError.ErrorDescription), 
                        new SqlParameter("@SchoolId", elraLinTransactionError.SchoolId)
                    };

                // The value the insert procedure returns is handed back as the new error id.
                return BaseDataAccess.Insert<int>(entities, "usp_Insert_ELRALINTransactionErrors", parameterList);
            }
        }
    }
}
