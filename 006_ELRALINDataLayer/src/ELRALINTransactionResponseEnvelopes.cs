/*
 * Stores one response envelope, with its raw bytes, through
 * usp_Insert_ELRALINTransactionResponseEnvelopes. The row refers to its response through
 * ELRALINTransactionResponseId and records whether it is a signal or an EDI message. The int from
 * BaseDataAccess.Insert is returned, and each call runs on its own ELRALINEntities context.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionResponseEnvelope" />
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopes
    {
        /// <summary>
        /// The InsertELRALINTransactionResponseEnvelope
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelope">The <see cref="ELRALINTransactionResponseEnvelope"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponseEnvelope(ELRALINTransactionResponseEnvelope elraLinTransactionResponseEnvelope)
        {
            // A null envelope object is rejected before any database work begins.
            if (elraLinTransactionResponseEnvelope == null)
            {
                throw new ArgumentNullException("elraLinTransactionResponseEnvelope");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // A null ResponseEnvelope is sent as DBNull.Value. The fixed binary type keeps the
                // parameter varbinary in that case, because DBNull carries no type of its own. The
                // remaining values go in as they are.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionResponseID", elraLinTransactionResponseEnvelope.ELRALINTransactionResponseId),
                                                             new SqlParameter("@IsSignalMessage", elraLinTransactionResponseEnvelope.IsSignalMessage),
                                                             new SqlParameter("@ResponseEnvelope", elraLinTransactionResponseEnvelope.ResponseEnvelope == null ? (object)DBNull.Value : elraLinTransactionResponseEnvelope.ResponseEnvelope)
                                                                 {
                                                                    DbType = DbType.Binary
                                                                      ,SqlDbType = SqlDbType.VarBinary
                                                                 }
                                                            ,new SqlParameter("@IsEDIMessage", elraLinTransactionResponseEnvelope.IsEdiMessage),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseEnvelope.AwardingOrganisationCentreId),
                                                             new SqlParameter("@SchoolId", elraLinTransactionResponseEnvelope.SchoolId)
                                                         };

                // The int yielded by BaseDataAccess.Insert is what the caller receives.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponseEnvelopes", sqlParam);
            }
        }
    }
}
