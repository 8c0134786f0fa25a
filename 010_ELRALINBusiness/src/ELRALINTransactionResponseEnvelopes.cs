using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to Transaction Response Envelope
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopes
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response Envelope
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelope">Object reference of ELRALINTransactionResponseEnvelope</param>
        /// <returns>Returns ELRALIN Transaction Response Envelope Id</returns>
        public static int InsertELRALINTransactionResponseEnvelope(ELRALINTransactionResponseEnvelope elraLinTransactionResponseEnvelope)
        {
            if (elraLinTransactionResponseEnvelope == null)
                throw new ArgumentNullException("elraLinTransactionResponseEnvelope");

            return DataLayer.ELRALINTransactionResponseEnvelopes.InsertELRALINTransactionResponseEnvelope(elraLinTransactionResponseEnvelope);
        }
    }
}
