/*
 * Stores a response envelope EDI record, including its raw binary payload, by passing its fields
 * as SQL parameters to usp_Insert_ELRALINTransactionResponseEnvelopeEDIs. The int-returning
 * inserts elsewhere use BaseDataAccess.Insert, but this one goes through
 * BaseDataAccess.Select<string>, so its result is the first string in the procedure's result set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// ELRALINTransactionResponseEnvelopeEdis:contains all the methods related to ELRALINTransactionResponseEnvelopeEdis
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeEdis
    {
        /// <summary>
        /// Inserts the ELRALIN transaction response envelope edi.
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeEdi">The ELRALIN transaction response envelope edi.</param>
        /// <returns>Returns the data after inserting</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when elraLinTransactionResponseEnvelopeEdi is null</exception>
        public static string InsertELRALINTransactionResponseEnvelopeEdi(ELRALINTransactionResponseEnvelopeEdi elraLinTransactionResponseEnvelopeEdi)
        {
            // The null check comes before any context is created or any property is read.
            if (elraLinTransactionResponseEnvelopeEdi == null) throw new ArgumentNullException("elraLinTransactionResponseEnvelopeEdi");

            // The context lives only for this one call and is disposed when the using block exits.
            using (var entities = new ELRALINEntities())
            {
                // Data is the only parameter with an explicit type. The (object) cast lets the two
                // branches of the conditional share a type, a null payload becomes DBNull.Value,
                // and setting VarBinary gives that null or byte value a definite column type
                // instead of one inferred from the value.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseEnvelopeEdi.AwardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINTransactionResponseEnvelopeID", elraLinTransactionResponseEnvelopeEdi.ELRALINTransactionResponseEnvelopeId), 
                        new SqlParameter("@Data", elraLinTransactionResponseEnvelopeEdi.Data == null ? (object) DBNull.Value : elraLinTransactionResponseEnvelopeEdi.Data) { DbType = DbType.Binary, SqlDbType = SqlDbType.VarBinary }, 
                        new SqlParameter("@FileName", elraLinTransactionResponseEnvelopeEdi.FileName), 
                        new SqlParameter("@AwardingOrganisationNumber", elraLinTransactionResponseEnvelopeEdi.AwardingOrganisationNumber), 
                        new SqlParameter("@CentreNumber", elraLinTransactionResponseEnvelopeEdi.CentreNumber), 
                        new SqlParameter("@ELRALINSchoolId", elraLinTransactionResponseEnvelopeEdi.ELRALINSchoolId), 
                        new SqlParameter("@TransactionName", elraLinTransactionResponseEnvelopeEdi.TransactionName), 
                        new SqlParameter("@ELRALINTransactionRequestId", elraLinTransactionResponseEnvelopeEdi.ELRALINTransactionRequestId)
                    };

                // FirstOrDefault keeps only the first row. If the procedure returns no rows, the
                // method returns null, so callers must handle a null string.
                return BaseDataAccess.Select<string>(entities, "usp_Insert_ELRALINTransactionResponseEnvelopeEDIs", parameterList).FirstOrDefault();
            }
        }
    }
}
