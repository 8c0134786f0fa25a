namespace ELRALIN.DataLayer
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using ELRALIN.DataLayer.Common;
    using ELRALIN.Model;

    /// <summary>
    /// The Email Provider Data Access
    /// </summary>
    public static class EmailProvider
    {
        #region Methods ( 2 )
     
        /// <summary>
        /// Get SMTP email provider details.
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="applicationName">applicationName name.</param>
        /// <returns>Returns email details</returns>
        public static SmtpProvider GetSmtpEmailProviderDetails(int? schoolId, string applicationName)
        {
            using (ELRALINEntities elraLinEntities = new ELRALINEntities())
            {
                // A null schoolId reaches the procedure as SQL NULL, because BaseDataAccess swaps
                // null values for DBNull.Value.
                var parameter = new[] { new SqlParameter("@schoolId", schoolId), new SqlParameter("@ApplicationName", applicationName) }.ToList();
                return BaseDataAccess.Select<SmtpProvider>(elraLinEntities, BaseDataAccess.UspGetSmtpProviderDetails, parameter).FirstOrDefault();
            }
        }

        /// <summary>
        /// Method to check if smtp is configured or not
        /// </summary>
        /// <param name="applicationName">Application Name.</param>
        /// <returns>Returns boolean value.</returns>
        public static bool CheckIsSmtpConfigured(string applicationName)
        {
            using (ELRALINEntities elraLinEntities = new ELRALINEntities())
            {
                var parameter = new[] { new SqlParameter("@ApplicationName", applicationName) }.ToList();
                // The rows are mapped to SmtpProvider only so that the procedure runs. The answer
                // comes from this output parameter, which can be read once Select has read all
                // rows.
                var isRecordExist = new SqlParameter("@IsRecordExist", SqlDbType.BigInt) { Direction = ParameterDirection.Output, Value = 0 };
                parameter.Add(isRecordExist);
                BaseDataAccess.Select<SmtpProvider>(elraLinEntities, BaseDataAccess.UspCheckIsSmtpConfigured, parameter).FirstOrDefault();
                // Any nonzero value converts to true and zero to false.
                return Convert.ToBoolean(isRecordExist.Value, CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}
