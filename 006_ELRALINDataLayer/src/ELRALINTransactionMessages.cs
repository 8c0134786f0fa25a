/*
 * Records one transaction message by mapping the fields of an ELRALINTransactionMessage to named
 * SQL parameters and running usp_Insert_ELRALINTransactionMessages through BaseDataAccess.Insert,
 * which returns the int result to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;

namespace ELRALIN.DataLayer
{
    /// <summary>
    ///  ELRALINTransactionMessages :contains all the methods related to ELRALINTransactionMessages
    /// </summary>
    public static class ELRALINTransactionMessages
    {
        /// <summary>
        /// Inserts the ELRALIN transaction message.
        /// </summary>
        /// <param name="elraLinTransactionMessage">The ELRALIN transaction message.</param>
        /// <returns>returns ELRALIN transaction message id</returns>
        public static int InsertELRALINTransactionMessage(ELRALINTransactionMessage elraLinTransactionMessage)
        {
            // The null check runs before a database context is opened, so a null message fails
            // with ArgumentNullException instead of a NullReferenceException on the property reads
            // below.
            if (elraLinTransactionMessage == null) throw new ArgumentNullException("elraLinTransactionMessage");
            using (var entities = new ELRALINEntities())
            {
                // Each property maps to one named procedure parameter, and the names must match
                // the ones the procedure declares.
                var parameterList = new List<SqlParameter>
                    {
                        new SqlParameter("@ELRALINTransactionId", elraLinTransactionMessage.ELRALINTransactionId), 
                        new SqlParameter("@AwardingOrganisationCentreID", elraLinTransactionMessage.AwardingOrganisationCentreId), 
                        new SqlParameter("@ELRALINMessageGuid", elraLinTransactionMessage.ELRALINMessageGuid), 
                        new SqlParameter("@OutgoingSequence", elraLinTransactionMessage.OutgoingSequence), 
                        new SqlParameter("@SchoolId", elraLinTransactionMessage.SchoolId)
                    };

                // The context is disposed only after the insert has run and its result has been
                // taken.
                return BaseDataAccess.Insert<int>(entities, "usp_Insert_ELRALINTransactionMessages", parameterList);
            }
        }
    }
}
