/*
 * Records a transaction error. A null error object is rejected with ArgumentNullException.
 * Otherwise the object goes to the data layer's InsertELRALINTransactionError, and the int it
 * returns comes back to the caller.
 */
namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region ELRALINTransactionErrors

    /// <summary>
    /// ELRALINTransactionErrors
    /// </summary>
    public static class ELRALINTransactionErrors
    {
        #region InsertELRALINTransactionResponseError
        /// <summary>
        /// InsertELRALINTransactionError
        /// </summary>
        /// <param name="elraLinTransactionError">ELRALINTransactionError</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>ELRALINTransactionErrorId</returns>
        public static int InsertELRALINTransactionResponseError(ELRALINTransactionError elraLinTransactionError)
        {
            // The null check runs before any data-layer call, so a null argument writes nothing.
            if (elraLinTransactionError == null)
            {
                throw new System.ArgumentNullException("elraLinTransactionError");
            }

            // The data-layer method name drops the "Response" found in this method's name.
            return ELRALIN.DataLayer.ELRALINTransactionErrors.InsertELRALINTransactionError(elraLinTransactionError);
        }

        #endregion InsertELRALINTransactionResponseError
    }
    #endregion ELRALINTransactionErrors
}
