namespace ELRALIN.Business
{
    using System;
    using DataLayer;
    using Model;

    #region EDIFileNotConnectedInformations

    /// <summary>
    /// EdiFileNotConnectedInformations
    /// </summary>
    public static class EdiFileNotConnectedInformations
    {
        #region InsertCheckEdiFileInformation

        /// <summary>
        /// Insert Or Check EdiFile Information
        /// </summary>
        /// <param name="ediFileInformation">The ediFile Information</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>boolean</returns>
        public static bool InsertCheckEdiFileInformation(EdiFileNotConnectedInformation ediFileInformation)
        {
            // Null is rejected before the data layer is asked to insert or check the file record.
            if (ediFileInformation == null)
            {
                throw new System.ArgumentNullException("ediFileInformation");
            }

            // The data layer decides between inserting and checking. The boolean it returns is
            // passed back unchanged.
            return ELRALIN.DataLayer.EdiFileNotConnectedInformations.InsertCheckEdiFileInformation(ediFileInformation);
        }

        #endregion InsertCheckEdiFileInformation
    }
    #endregion EdiFileNotConnectedInformations
}
