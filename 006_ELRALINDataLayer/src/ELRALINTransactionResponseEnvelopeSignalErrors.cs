/*
 * Records one error reported in a signal of a response envelope. It does this by passing eleven of
 * the error's properties to usp_Insert_ELRALINTransactionResponseEnvelopeSignalErrors on a new
 * ELRALINEntities context. The row points to its signal through
 * ELRALINTransactionResponseEnvelopeSignalId, so that signal's id must be known before this call.
 * The int that BaseDataAccess.Insert yields is returned to the caller.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionResponseEnvelopeSignalError" />
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeSignalErrors
    {
        /// <summary>
        /// The InsertELRALINTransactionResponseEnvelopeSignalError
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeSignalError">The <see cref="ELRALINTransactionResponseEnvelopeSignalError"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponseEnvelopeSignalError(ELRALINTransactionResponseEnvelopeSignalError elraLinTransactionResponseEnvelopeSignalError)
        {
            // The argument is checked first, so a null error object stops the call before any
            // context or parameter is created.
            if (elraLinTransactionResponseEnvelopeSignalError == null)
            {
                // The name given here matches the parameter, so the exception's ParamName points
                // the caller at the right argument.
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeSignalError");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // Every property is passed as given; BaseDataAccess.Insert sends a null one as NULL.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionResponseEnvelopeSignalID", elraLinTransactionResponseEnvelopeSignalError.ELRALINTransactionResponseEnvelopeSignalId),
                                                             new SqlParameter("@ErrorCode", elraLinTransactionResponseEnvelopeSignalError.ErrorCode),
                                                             new SqlParameter("@ErrorDetail", elraLinTransactionResponseEnvelopeSignalError.ErrorDetail),
                                                             new SqlParameter("@Origin", elraLinTransactionResponseEnvelopeSignalError.Origin),
                                                             new SqlParameter("@RefMessageId", elraLinTransactionResponseEnvelopeSignalError.RefMessageId),
                                                             new SqlParameter("@Severity", elraLinTransactionResponseEnvelopeSignalError.Severity),
                                                             new SqlParameter("@ShortDescription", elraLinTransactionResponseEnvelopeSignalError.ShortDescription),
                                                             new SqlParameter("@Category", elraLinTransactionResponseEnvelopeSignalError.Category),
                                                             new SqlParameter("@Description", elraLinTransactionResponseEnvelopeSignalError.Description),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseEnvelopeSignalError.AwardingOrganisationCentreId),
                                                             new SqlParameter("@SchoolId", elraLinTransactionResponseEnvelopeSignalError.SchoolId)
                                                         };

                // The context lives only for this one insert. Whatever int comes back from
                // BaseDataAccess.Insert is returned as is.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponseEnvelopeSignalErrors", sqlParam);
            }
        }
    }
}
