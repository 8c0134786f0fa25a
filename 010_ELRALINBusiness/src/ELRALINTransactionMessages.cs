/*
 * Records one transaction message. A null message object is rejected, and any other object goes
 * straight to the data layer's insert. The int that insert returns is passed back to the caller
 * unchanged.
 */
namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region ELRALINTransactionMessages

    /// <summary>
    /// ELRALINTransactionMessages
    /// </summary>
    public static class ELRALINTransactionMessages
    {
        #region InsertELRALINTransactionMessage

        /// <summary>
        /// Insert ELRALIN Transaction message
        /// </summary>
        /// <param name="elraLinTransactionMessage">ELRALINTransactionMessage</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>elraLinTransactionMessageId</returns>
        public static int InsertELRALINTransactionMessage(ELRALINTransactionMessage elraLinTransactionMessage)
        {
            // The check runs first, so a null argument never reaches the data layer.
            if (elraLinTransactionMessage == null)
            {
                throw new System.ArgumentNullException("elraLinTransactionMessage");
            }
            // The data layer's return value is passed back unchanged.
            return ELRALIN.DataLayer.ELRALINTransactionMessages.InsertELRALINTransactionMessage(elraLinTransactionMessage);
        }

        #endregion InsertELRALINTransactionMessage
    }
    #endregion ELRALINTransactionMessages
}
