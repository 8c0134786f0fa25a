/*
 * Sends a school id and a file path to a stored procedure and returns the first bool it yields, or
 * false when it yields no rows.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using System.Linq;

namespace ELRALIN.DataLayer
{
  public static class EdiFileNotConnectedInformations
    {
        /// <summary>
        /// This method is used to Insert EDIFileInformation for the specified school
        /// </summary>
        /// <param name="ediFileInformation">EDI file information Parameter</param>
        /// <exception cref="ArgumentNullException">ediFileInformation</exception>
        public static bool InsertCheckEdiFileInformation(EdiFileNotConnectedInformation ediFileInformation)
        {
            // Null is rejected before any context is opened.
            if (ediFileInformation == null)
            {
                throw new ArgumentNullException("ediFileInformation");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> parametersList = new List<SqlParameter>();
                parametersList.Add(new SqlParameter("@SchoolId", ediFileInformation.SchoolId));
                parametersList.Add(new SqlParameter("@FilePath", ediFileInformation.FilePath));

                // FirstOrDefault on a bool sequence gives false when no row comes back.
                return BaseDataAccess.Select<bool>(context, "usp_InsertCheck_EDIFileNotConnectedInformations", parametersList).FirstOrDefault();
            }
        }
    }
}
