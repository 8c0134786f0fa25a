/*
 * Records one error raised for a transaction response. It passes the response id, the centre id,
 * the description and the school id to usp_Insert_ELRALINTransactionResponseErrors on a new
 * ELRALINEntities context, and returns the int that BaseDataAccess.Insert yields.
 */
namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionResponseError" />
    /// </summary>
    public static class ELRALINTransactionResponseErrors
    {
        /// <summary>
        /// The InsertELRALINTransactionResponseError
        /// </summary>
        /// <param name="elraLinTransactionResponseError">The <see cref="ELRALINTransactionResponseError"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponseError(ELRALINTransactionResponseError elraLinTransactionResponseError)
        {
            // A null error object throws at once, so no context is created for it.
            if (elraLinTransactionResponseError == null)
            {
                throw new ArgumentNullException("elraLinTransactionResponseError");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // ELRALINTransactionResponseID must come from an earlier call to
                // InsertELRALINTransactionResponse.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionResponseID", elraLinTransactionResponseError.ELRALINTransactionResponseId),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponseError.AwardingOrganisationCentreId),
                                                             new SqlParameter("@ErrorDescription", elraLinTransactionResponseError.ErrorDescription),
                                                             new SqlParameter("@SchoolId", elraLinTransactionResponseError.SchoolId)
                                                         };

                // The context is disposed once the insert returns. The int from
                // BaseDataAccess.Insert is passed back unchanged.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponseErrors", sqlParam);
            }
        }
    }
}
