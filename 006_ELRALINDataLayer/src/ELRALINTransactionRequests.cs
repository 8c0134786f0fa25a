/*
 * Stores outgoing transaction requests and reads their stored binary envelopes back, each through
 * a stored procedure run on a new ELRALINEntities context. InsertELRALINTransactionRequest checks
 * its argument, maps the request's properties to procedure parameters and returns the int that
 * BaseDataAccess.Insert yields. The two getters look an envelope up by school id and request id,
 * and the second also narrows by message id. Nothing is kept between calls, so each method stands
 * alone and needs no set-up call first.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionRequest" />
    /// </summary>
    public static class ELRALINTransactionRequests
    {
        /// <summary>
        /// The InsertELRALINTransactionRequest
        /// </summary>
        /// <param name="elraLinTransaction">The <see cref="ELRALINTransactionRequest"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionRequest(ELRALINTransactionRequest elraLinTransaction)
        {
            // Failing here, before the context is created, means a null request never reaches the
            // database.
            if (elraLinTransaction == null)
            {
                throw new ArgumentNullException("elraLinTransaction");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // Parameter names have to match those of usp_Insert_ELRALINTransactionRequests. A
                // null envelope goes in as DBNull.Value, and the (object) cast gives both branches
                // of the conditional one type. Both DbType and SqlDbType are set to binary types,
                // so the parameter stays varbinary even when its value is DBNull, which carries no
                // type of its own.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionId", elraLinTransaction.ELRALINTransactionId),
                                                             new SqlParameter("@ELRALINTransactionGUID", elraLinTransaction.ELRALINTransactionGuid),
                                                             new SqlParameter("@EndPoint", elraLinTransaction.EndPoint),
                                                             new SqlParameter("@Envelope", elraLinTransaction.Envelope == null ? (object)DBNull.Value : elraLinTransaction.Envelope)
                                                                 {
                                                                    DbType = DbType.Binary
                                                                      ,SqlDbType = SqlDbType.VarBinary
                                                                 }
                                                            ,new SqlParameter("@AwardingOrganisationCentreID", elraLinTransaction.AwardingOrganisationCentreId),
                                                             new SqlParameter("@SchoolId", elraLinTransaction.SchoolId),
                                                             new SqlParameter("@CentreNumber", elraLinTransaction.CentreNumber)
                                                         };

                // The int from BaseDataAccess.Insert is handed back to the caller unchanged.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionRequests", sqlParam);
            }
        }

        /// <summary>
        /// The GetTransactionRequestEnvelope
        /// </summary>
        /// <param name="schoolId">The <see cref="int"/></param>
        /// <param name="transactionRequestId">The <see cref="int"/></param>
        /// <returns>The <see cref="byte[]"/></returns>
        public static byte[] GetTransactionRequestEnvelope(int schoolId, int transactionRequestId)
        {
            // Each call opens its own context, and the using block disposes it even if the query
            // throws.
            using (var context = new ELRALINEntities())
            {
                // The school id and the request id together pick the envelope. Both are value
                // types, so neither can be null.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@schoolId", schoolId),
                                       new SqlParameter("@ELRALINTransactionRequestId", transactionRequestId)
                                   };

                // FirstOrDefault runs inside the using block, before the context is disposed. When
                // the procedure yields no row, the result is null rather than an exception, so
                // callers must check for null.
                return
                    BaseDataAccess.Select<byte[]>(context, "usp_SelectEnvelopeByTransactionRequestId", sqlParam).FirstOrDefault();
            }
        }

        /// <summary>
        /// The GetTransactionRequestEnvelopeByTransactionMessageId
        /// </summary>
        /// <param name="schoolId">The <see cref="int"/></param>
        /// <param name="transactionRequestId">The <see cref="int"/></param>
        /// <param name="transactionMessageId">The <see cref="int"/></param>
        /// <returns>The <see cref="byte[]"/></returns>
        public static byte[] GetTransactionRequestEnvelopeByTransactionMessageId(int schoolId, int transactionRequestId, int transactionMessageId)
        {
            // A separate context is used here too, so this lookup shares nothing with the other
            // methods.
            using (var context = new ELRALINEntities())
            {
                // Compared with the lookup above, @ELRALINTransactionMessageId is added, so the
                // envelope is chosen for one message within the request.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@schoolId", schoolId),
                                       new SqlParameter("@ELRALINTransactionRequestId", transactionRequestId),
                                       new SqlParameter("@ELRALINTransactionMessageId", transactionMessageId),
                                   };

                // As above, no matching row gives null. If several rows come back, only the first
                // one is returned.
                return
                    BaseDataAccess.Select<byte[]>(context, "usp_SelectEnvelopeByTransactionRequestIdAndTransactionMessageId", sqlParam).FirstOrDefault();
            }
        }
    }
}
