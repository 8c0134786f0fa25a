namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region ELRALINTransactionEdis

    /// <summary>
    /// ELRALINTransactionEdis.
    /// </summary>
    public static class ELRALINTransactionEdis
    {
        #region InsertELRALINTransactionEdi

        /// <summary>
        /// Insert ELRALIN Transaction EDI
        /// </summary>
        /// <param name="elraLinTransactionEdi">ELRALIN Transaction EDI</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>elraLinTransactionEdiId</returns>
        public static int InsertELRALINTransactionEdi(ELRALINTransactionEdi elraLinTransactionEdi)
        {
            // Null is rejected before insertion so the data layer always receives an EDI record.
            if (elraLinTransactionEdi == null)
            {
                throw new System.ArgumentNullException("elraLinTransactionEdi");
            }

            // The returned id is the one assigned by the data layer.
            return ELRALIN.DataLayer.ELRALINTransactionEdis.InsertELRALINTransactionEdi(elraLinTransactionEdi);
        }

        #endregion InsertELRALINTransactionEdi
    }
    #endregion ELRALINTransactionEdis
}
