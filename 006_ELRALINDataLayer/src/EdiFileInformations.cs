/*
 * Adds, deletes and bulk-removes EDI file information records through stored procedures, each call
 * using its own ELRALINEntities context that is disposed when the method returns. The insert sends
 * only the file path and returns the int from BaseDataAccess.Insert.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// This class holds methods for EDIFileInformations
    /// </summary>
    public static class EdiFileInformations
    {
        /// <summary>
        /// This method is used to Insert EDIFileInformation
        /// </summary>
        /// <param name="ediFileInformation">EDI file information Parameter</param>
        /// <exception cref="ArgumentNullException">ediFileInformation</exception>
        public static int InsertEdiFileInformation(EdiFileInformation ediFileInformation)
        {
            // Null is rejected before a context is opened.
            if (ediFileInformation == null)
            {
                throw new ArgumentNullException("ediFileInformation");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parametersList = new List<SqlParameter>();
                // FilePath is the only value sent; no other property of the record reaches the
                // procedure.
                parametersList.Add(new SqlParameter("@FilePath", ediFileInformation.FilePath));

                // The returned int comes from BaseDataAccess.Insert for
                // usp_Insert_EDIFileInformation.
                return BaseDataAccess.Insert<int>(context, "usp_Insert_EDIFileInformation", parametersList);
            }
        }

        /// <summary>
        /// Deletes a specified EDIFileInformation
        /// </summary>
        /// <param name="ediFileInformationId">EDI file information Id Parameter</param>
        /// <param name="endPointIssue">endPointIssue Parameter</param>
        public static void DeleteEdiFileInformation(int ediFileInformationId, bool endPointIssue)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parametersList = new List<SqlParameter>();

                // Both the id and the endPointIssue flag are passed unchanged to
                // usp_Delete_EDIFileInformation.
                parametersList.Add(new SqlParameter("@ediFileInformationId", ediFileInformationId));
                parametersList.Add(new SqlParameter("@endPointIssue", endPointIssue));
                BaseDataAccess.Delete(context, "usp_Delete_EDIFileInformation", parametersList);
            }
        }

        /// <summary>
        /// Deletes long-standing EDIFileInformation records
        /// </summary>
        public static void DeleteEdiFileInformationLongTime()
        {
            // No arguments are taken; the procedure alone decides which records count as
            // long-standing.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parametersList = new List<SqlParameter>();

                // An empty parameter list is passed because this procedure takes no inputs.
                BaseDataAccess.Delete(context, "usp_Delete_EDIFileInformationLongTime", parametersList);
            }
        }
    }
}
