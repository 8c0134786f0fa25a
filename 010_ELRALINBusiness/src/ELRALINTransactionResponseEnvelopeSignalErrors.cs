using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to ELRALIN Transaction Response Signal Errors.
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeSignalErrors
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response Envelope Signal Error
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeSignalError">ELRALINTransactionResponseEnvelopeSignalError object reference</param>
        /// <returns>Returns ELRALIN Transaction Response Envelope Signal Error Id</returns>
        public static int InsertELRALINTransactionResponseEnvelopeSignalError(ELRALINTransactionResponseEnvelopeSignalError elraLinTransactionResponseEnvelopeSignalError)
        {
            if (elraLinTransactionResponseEnvelopeSignalError == null)
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeSignalError");

            return DataLayer.ELRALINTransactionResponseEnvelopeSignalErrors.InsertELRALINTransactionResponseEnvelopeSignalError(elraLinTransactionResponseEnvelopeSignalError);
        }
    }
}
