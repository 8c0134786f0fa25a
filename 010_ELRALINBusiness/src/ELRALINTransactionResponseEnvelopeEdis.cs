/*
 * Records one transaction response envelope EDI. A null argument is rejected, and any other
 * argument goes to the data layer's insert. Unlike the other insert wrappers, this one returns a
 * string, which is whatever the data-layer insert gives back.
 */
namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region ELRALINTransactionResponseEnvelopeEdis

    /// <summary>
    /// ELRALINTransactionResponseEnvelopeEdis
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeEdis
    {
        #region InsertELRALINTransactionResponseEnvelopeEdi
        /// <summary>
        /// InsertELRALINResponseEnvelopeEdi
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeEdi">ELRALINResponseEnvelopeEdi</param>
        /// <returns>ELRALINResponseEnvelopeEdiId</returns>
      /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        public static string InsertELRALINTransactionResponseEnvelopeEdi(ELRALINTransactionResponseEnvelopeEdi elraLinTransactionResponseEnvelopeEdi)
        {
            // The check runs before the data-layer call, so nothing is inserted for a null
            // argument.
            if (elraLinTransactionResponseEnvelopeEdi == null)
            {
                throw new System.ArgumentNullException("elraLinTransactionResponseEnvelopeEdi");
            }

            // The string result is not parsed or checked here. It goes back to the caller exactly
            // as the data layer returned it.
            return ELRALIN.DataLayer.ELRALINTransactionResponseEnvelopeEdis.InsertELRALINTransactionResponseEnvelopeEdi(elraLinTransactionResponseEnvelopeEdi);
        }

        #endregion InsertELRALINTransactionResponseEnvelopeEdi
    }
    #endregion ELRALINTransactionResponseEnvelopeEdis
}
