using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related all the ELRALIN Transaction Response Errors
    /// </summary>
    public static class ELRALINTransactionResponseErrors
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response Error
        /// </summary>
        /// <param name="elraLinTransactionResponseError">dbMapping class of elraLinTransactionResponseError</param>
        /// <returns>returns ELRALIN Transaction Response Error Id</returns>
        public static int InsertELRALINTransactionResponseError(ELRALINTransactionResponseError elraLinTransactionResponseError)
        {
            // Rejects null before it reaches the data layer, which returns the new row id.
            if (elraLinTransactionResponseError == null)
                throw new ArgumentNullException("elraLinTransactionResponseError");

            return DataLayer.ELRALINTransactionResponseErrors.InsertELRALINTransactionResponseError(elraLinTransactionResponseError);
        }
    }
}
