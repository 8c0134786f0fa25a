namespace ELRALIN.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// Defines the <see cref="ELRALINTransactionResponse" />
    /// </summary>
    public static class ELRALINTransactionResponses
    {
        /// <summary>
        /// The InsertELRALINTransactionResponse
        /// </summary>
        /// <param name="elraLinTransactionResponse">The <see cref="ELRALINTransactionResponse"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int InsertELRALINTransactionResponse(ELRALINTransactionResponse elraLinTransactionResponse)
        {
            // The null check rejects a missing response before any database work starts.
            if (elraLinTransactionResponse == null)
            {
                throw new ArgumentNullException("elraLinTransactionResponse");
            }

            //do the actual call here.
            using (var context = new ELRALINEntities())
            {
                // ELRALINTransactionRequestId links this response to a request that was stored
                // earlier.
                var sqlParam = new List<SqlParameter>
                                                         {
                                                             new SqlParameter("@ELRALINTransactionRequestId", elraLinTransactionResponse.ELRALINTransactionRequestId),
                                                             new SqlParameter("@TransactionResponseStatus", elraLinTransactionResponse.TransactionResponseStatus),
                                                             new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionResponse.AwardingOrganisationCentreId),
                                                             new SqlParameter("@IsErrorAssociated", elraLinTransactionResponse.IsErrorAssociated),
                                                             new SqlParameter("@SchoolId", elraLinTransactionResponse.SchoolId)
                                                         };

                // The returned id is what envelopes and errors pass as ELRALINTransactionResponseID.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_ELRALINTransactionResponses", sqlParam);
            }
        }
    }
}
