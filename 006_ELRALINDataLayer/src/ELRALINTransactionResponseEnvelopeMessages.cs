/*
 * Stores one message taken from a response envelope, together with its binary content, and reads
 * back the feedback kept for such a message. The insert passes eighteen of the message's
 * properties to usp_Insert_ELRALINTransactionResponseEnvelopeMessages and returns the int that
 * BaseDataAccess.Insert yields. The row carries the id of its envelope and the id of its request,
 * so those ids have to be at hand before this call. GetFeedback fetches feedback by school id and
 * message id, and every call works on its own ELRALINEntities context.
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
    /// Defines the <see cref="ELRALINTransactionResponseEnvelopeMessage" />
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeMessages
    {
        /// <summary>
        /// Defines the ELRALINTransactionResponseEnvelopeMessage
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeMessage">The <see cref="ELRALINTransactionResponseEnvelopeMessage"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponseEnvelopeXA2CMessage(ELRALINTransactionResponseEnvelopeMessage elraLinTransactionResponseEnvelopeMessage)
        {
            // The null check runs before any context is opened, so a missing message causes no
            // database work.
            if (elraLinTransactionResponseEnvelopeMessage == null)
            {
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeMessage");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // Only the message data gets an explicit null-to-DBNull conversion and a fixed
                // varbinary type. The other seventeen values are passed as they are, so ids, flags
                // and the timestamp take whatever SQL type is inferred from their .NET type. Data
                // is sent under the name @ResponseEnvelope, which matches the procedure rather
                // than the property, and the school id goes as @ELRALINSchoolID.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINSchoolID", elraLinTransactionResponseEnvelopeMessage.ELRALINSchoolId),
                                                             new SqlParameter("@AwardingOrganisationDetailId", elraLinTransactionResponseEnvelopeMessage.AwardingOrganisationDetailId),
                                                             new SqlParameter("@CentreID", elraLinTransactionResponseEnvelopeMessage.CentreId),
                                                             new SqlParameter("@ELRALINTransactionResponseEnvelopeID", elraLinTransactionResponseEnvelopeMessage.ELRALINTransactionResponseEnvelopeId),
                                                             new SqlParameter("@MessageID", elraLinTransactionResponseEnvelopeMessage.MessageId),
                                                             new SqlParameter("@RefMessageID", elraLinTransactionResponseEnvelopeMessage.RefMessageId),
                                                             new SqlParameter("@TimeStamp", elraLinTransactionResponseEnvelopeMessage.Timestamp),
                                                             new SqlParameter("@TransactionName", elraLinTransactionResponseEnvelopeMessage.TransactionName),
                                                             new SqlParameter("@IncomingSequence", elraLinTransactionResponseEnvelopeMessage.IncomingSequence),
                                                             new SqlParameter("@ResponseEnvelope", elraLinTransactionResponseEnvelopeMessage.Data == null ? (object)DBNull.Value : elraLinTransactionResponseEnvelopeMessage.Data)
                                                                 {
                                                                    DbType = DbType.Binary
                                                                      ,SqlDbType = SqlDbType.VarBinary
                                                                 }
                                                            ,new SqlParameter("@IsFeedbackMessage", elraLinTransactionResponseEnvelopeMessage.IsFeedbackMessage),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseEnvelopeMessage.AwardingOrganisationCentreId),
                                                             new SqlParameter("@AwardingOrganisationNumber", elraLinTransactionResponseEnvelopeMessage.AwardingOrganisationNumber),
                                                             new SqlParameter("@CentreNumber", elraLinTransactionResponseEnvelopeMessage.CentreNumber),
                                                             new SqlParameter("@IsMessageLevelFeedbackMessage", elraLinTransactionResponseEnvelopeMessage.IsMessageLevelFeedbackMessage),
                                                             new SqlParameter("@ELRALINTransactionRequestId", elraLinTransactionResponseEnvelopeMessage.ELRALINTransactionRequestId),
                                                             new SqlParameter("@DataImportStatus", elraLinTransactionResponseEnvelopeMessage.DataImportStatus),
                                                             new SqlParameter("@IsRedCodeFeedback", elraLinTransactionResponseEnvelopeMessage.IsRedCodeFeedback)
                                                         };

                // The caller gets back exactly the int that BaseDataAccess.Insert yields for this
                // procedure.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponseEnvelopeMessages", sqlParam);
            }
        }

        /// <summary>
        /// The GetFeedback
        /// </summary>
        /// <param name="schoolId">The <see cref="int"/></param>
        /// <param name="transactionResponseEnvelopeMessageId">The <see cref="int"/></param>
        /// <returns>The <see cref="ELRALINFeedback"/></returns>
        public static ELRALINFeedback GetFeedback(int schoolId, int transactionResponseEnvelopeMessageId)
        {
            // A fresh context is opened for the lookup, and the using block disposes it
            // afterwards.
            using (var context = new ELRALINEntities())
            {
                // Both ids are ints, so both parameters are always sent with a value.
                var sqlParam = new List<SqlParameter>
                                   {
                                       new SqlParameter("@SchoolId", schoolId),
                                       new SqlParameter("@ELRALINTransactionResponseEnvelopeMessageId", transactionResponseEnvelopeMessageId)
                                   };

                // FirstOrDefault runs before the context is disposed. If the procedure finds no
                // feedback for this school and message, the method returns null, so callers must
                // handle null.
                return BaseDataAccess.Select<ELRALINFeedback>(context, "Usp_GetXMLFeedbackForResponseEnvelopeMessage", sqlParam).FirstOrDefault();
            }
        }
    }
}
