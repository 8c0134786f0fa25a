using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// ELRALINTransactionEdis :contains all the methods related to ELRALINTransactionEdis
    /// </summary>
    public static class ELRALINTransactionEdis
    {
        /// <summary>
        /// Inserts the ELRALIN transaction edi.
        /// </summary>
        /// <param name="elraLinTransactionEdi">The ELRALIN transaction edi.</param>
        /// <returns>Returns ELRALIN transaction edi id</returns>
        /// <exception cref="ArgumentNullException">Thrown when elraLinTransactionEdi is null</exception>
        public static int InsertELRALINTransactionEdi(ELRALINTransactionEdi elraLinTransactionEdi)
        {
            // Validated before the context is created, so a null record never opens a connection.
            if (elraLinTransactionEdi == null) throw new ArgumentNullException("elraLinTransactionEdi");

            using (var entities = new ELRALINEntities())
            {
                // FileName is sent under the @TransactionName parameter, so the procedure receives
                // the file name by that name.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@ELRALINTransactionId", elraLinTransactionEdi.ELRALINTransactionId), 
                        new SqlParameter("@TransactionName", elraLinTransactionEdi.FileName), 
                        new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionEdi.AwardingOrganisationCentreId), 
                        new SqlParameter("@SchoolId", elraLinTransactionEdi.SchoolId)
                    };

                // The value the insert procedure returns is handed back as the new record id.
                return BaseDataAccess.Insert<int>(entities, "usp_Insert_ELRALINTransactionEdis", parameterList);
            }
        }
    }
}
