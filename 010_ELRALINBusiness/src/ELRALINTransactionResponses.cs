using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to ELRALIN Transaction Response.
    /// </summary>
    public static class ELRALINTransactionResponses
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response
        /// </summary>
        /// <param name="elraLinTransactionResponse">ELRALIN.Model.ELRALINTransactionResponse</param>
        /// <returns>Returns ELRALIN Transaction Response Id</returns>
        public static int InsertELRALINTransactionResponse(ELRALINTransactionResponse elraLinTransactionResponse)
        {
            // Rejects null before the insert, which returns the new response id.
            if (elraLinTransactionResponse == null)
                throw new ArgumentNullException("elraLinTransactionResponse");

            return DataLayer.ELRALINTransactionResponses.InsertELRALINTransactionResponse(elraLinTransactionResponse);
        }
    }
}
