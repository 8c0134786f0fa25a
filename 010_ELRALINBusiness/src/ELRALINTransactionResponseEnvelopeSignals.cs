using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to Transaction Response Envelope Signal.
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeSignals
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response Envelope
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeSignal">object reference of ELRALINTransactionResponseEnvelopeSignal</param>
        /// <returns>Returns ELRALIN Transaction Response Envelope Id</returns>
        public static int InsertELRALINTransactionResponseEnvelope(ELRALINTransactionResponseEnvelopeSignal elraLinTransactionResponseEnvelopeSignal)
        {
            if (elraLinTransactionResponseEnvelopeSignal == null)
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeSignal");

            return DataLayer.ELRALINTransactionResponseEnvelopeSignals.InsertELRALINTransactionResponseEnvelope(elraLinTransactionResponseEnvelopeSignal);
        }
    }
}
