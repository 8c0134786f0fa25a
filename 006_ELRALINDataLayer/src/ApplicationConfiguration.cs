/*
 * Reads and saves email-provider settings for the super user and for each school, and reads and
 * updates system-wide and per-school configuration values, each by calling a named stored
 * procedure through BaseDataAccess. Every method opens its own ELRALINEntities context in a using
 * block, so the context is disposed when the method returns and no state is shared between calls.
 * The read methods take only the first row of the result through FirstOrDefault, so they return
 * null when no row comes back. The two save methods send the settings as SqlParameters plus a
 * BigInt output parameter named @RecordId, then read that parameter back once the update has run
 * and return it as an int.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System;
using ELRALIN.DataLayer.Common;
using ELRALIN.Model;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace ELRALIN.DataLayer
{
    /// <summary>
    /// All application configuration related code in single class
    /// </summary>
    public static class ApplicationConfiguration
    {
        /// <summary>
        /// Get Super User App Configuration detail method
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static Model.EmailProvider GetSuperUserApplicationConfiguration()
        {
            // The context is disposed at the end of the block, after FirstOrDefault has already
            // taken the row.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // No parameters are sent; only the first row is used, and null is returned if
                // there are no rows.
                return BaseDataAccess.Select<Model.EmailProvider>(
                        context,
                        "usp_GetSuperUserApplicationConfiguration",
                        new List<SqlParameter>()).FirstOrDefault();
            }
        }

        /// <summary>Save or Update the email provider detail
        /// </summary>
        /// <param name="applicationConfig">info you want to save</param>
        /// <returns>returns the save successfull status</returns>
        public static int SaveApplicationConfig(Model.EmailProvider applicationConfig)
        {
            // This holds the id read back from the @RecordId output parameter of the save
            // procedure.
            int recordId = 0;

            // The argument is checked before any context is created, so a null argument never
            // reaches the database.
            if (applicationConfig == null)
            {
                throw new ArgumentNullException("applicationConfig");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Some parameter names differ from the property names: Host is sent as @HostName,
                // UserId as @UserName and Email as @FromEmail. Renaming a parameter here must
                // match the stored procedure.
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@SMTPEmailProviderId", applicationConfig.SMTPEmailProviderId));
                sqlParameters.Add(new SqlParameter("@HostName", applicationConfig.Host));
                sqlParameters.Add(new SqlParameter("@Port", applicationConfig.Port));
                sqlParameters.Add(new SqlParameter("@UserName", applicationConfig.UserId));
                sqlParameters.Add(new SqlParameter("@Password", applicationConfig.Password));
                sqlParameters.Add(new SqlParameter("@PasswordChanged", applicationConfig.IsPasswordChanged));
                sqlParameters.Add(new SqlParameter("@AuthenticationRequired", applicationConfig.AuthenticationRequired));
                sqlParameters.Add(new SqlParameter("@FromEmail", applicationConfig.Email))
                ;

                // The output parameter is declared BigInt, so after execution its Value holds a
                // 64-bit number even though this method returns an int.
                SqlParameter sqlParamRecordId = new SqlParameter("@RecordId", SqlDbType.BigInt);
                sqlParamRecordId.Direction = ParameterDirection.Output;
                sqlParamRecordId.Value = 0;
                sqlParameters.Add(sqlParamRecordId);

                // The output value is only available after this call has run, so the read on the
                // next line must stay after it.
                BaseDataAccess.Update(context, "usp_SaveSuperUserApplicationConfiguration", sqlParameters);
                // Convert.ToInt32 narrows the 64-bit value. For example, 42 becomes 42, but a
                // value above 2147483647 throws OverflowException.
                recordId = Convert.ToInt32(sqlParamRecordId.Value, CultureInfo.InvariantCulture);
                return recordId;
            }
        }

        /// <summary>Update System configuration field name and field value
        /// </summary>
        /// <param name="fieldName">field name list</param>
        /// <param name="fieldValue">field value list</param>
        /// <param name="delimiter">delimiter</param>
        public static void UpdateSystemConfigurations(string fieldName, string fieldValue, string delimiter)
        {
            // The names and values arrive as delimited strings and are passed on exactly as given,
            // with no splitting or checks here.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@FieldNames", fieldName));
                sqlParameters.Add(new SqlParameter("@FieldValues", fieldValue));
                sqlParameters.Add(new SqlParameter("@Delimiter", delimiter));
                BaseDataAccess.Update(context, "USP_UpdateSystemConfiguration", sqlParameters);
            }
        }

        /// <summary>Update School configuration field name and field value
        /// </summary>
        /// <param name="fieldName">field name list</param>
        /// <param name="fieldValue">field value list</param>
        /// <param name="delimiter">delimiter</param>
        public static void UpdateSchoolConfigurations(string fieldName, string fieldValue, string delimiter, int schoolConfigurationId, int schoolId)
        {
            // This works like UpdateSystemConfigurations, but it also sends the school id and the
            // school configuration id so the procedure can target one school's row.
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@FieldNames", fieldName));
                sqlParameters.Add(new SqlParameter("@FieldValues", fieldValue));
                sqlParameters.Add(new SqlParameter("@Delimiter", delimiter));
                sqlParameters.Add(new SqlParameter("@SchoolId", schoolId));
                sqlParameters.Add(new SqlParameter("@schoolConfigurationId", schoolConfigurationId));
                BaseDataAccess.Update(context, "USP_UpdateSchoolConfiguration", sqlParameters);
            }
        }

        /// <summary>
        /// save the school email provider integration with elralin
        /// </summary>
        /// <param name="schoolEmailProvider">school email provider object</param>
        /// <returns>int</returns>
        public static int SaveSchoolApplicationConfig(SchoolEmailProvider schoolEmailProvider)
        {
            // This holds the id read back from @RecordId after
            // usp_SaveSchoolUserApplicationConfiguration runs.
            int recordId = 0;

            // The argument is checked before a context is opened, so null fails without touching
            // the database.
            if (schoolEmailProvider == null)
            {
                throw new ArgumentNullException("schoolEmailProvider");
            }

            using (ELRALINEntities context = new ELRALINEntities())
            {
                // Unlike SaveApplicationConfig, this sends both SMTPEmail and AmazonCloudEmail,
                // along with the chosen integration mode and the school id.
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@SMTPEmailProviderId", schoolEmailProvider.SMTPEmailProviderId));
                sqlParameters.Add(new SqlParameter("@HostName", schoolEmailProvider.Host));
                sqlParameters.Add(new SqlParameter("@Port", schoolEmailProvider.Port));
                sqlParameters.Add(new SqlParameter("@UserName", schoolEmailProvider.UserId));
                sqlParameters.Add(new SqlParameter("@Password", schoolEmailProvider.Password));
                sqlParameters.Add(new SqlParameter("@PasswordChanged", schoolEmailProvider.IsPasswordChanged));
                sqlParameters.Add(new SqlParameter("@AuthenticationRequired", schoolEmailProvider.AuthenticationRequired));
                sqlParameters.Add(new SqlParameter("@SMTPEmail", schoolEmailProvider.SMTPEmail));
                sqlParameters.Add(new SqlParameter("@AmazonCloudEmail", schoolEmailProvider.AmazonCloudEmail));
                // The enum is cast to int, so the procedure receives its numeric value and not its
                // name.
                sqlParameters.Add(new SqlParameter("@EmailChoice", (int)schoolEmailProvider.SelectedEmailIntegrationMode));
                sqlParameters.Add(new SqlParameter("@SchoolId", schoolEmailProvider.SchoolId));
                // As in SaveApplicationConfig, a BigInt output parameter carries the saved
                // record's id back.
                SqlParameter sqlParamRecordId = new SqlParameter("@RecordId", SqlDbType.BigInt);
                sqlParamRecordId.Direction = ParameterDirection.Output;
                sqlParamRecordId.Value = 0;
                sqlParameters.Add(sqlParamRecordId);

                BaseDataAccess.Update(context, "usp_SaveSchoolUserApplicationConfiguration", sqlParameters);
                // Converting the 64-bit output to int throws OverflowException if the value
                // exceeds the int range.
                recordId = Convert.ToInt32(sqlParamRecordId.Value, CultureInfo.InvariantCulture);
                return recordId;
            }
        }

        /// <summary>Gets the school user application configuration.
        /// </summary>
        /// <param name="schoolId">school id of the school</param>
        /// <returns>email provider object</returns>
        public static SchoolEmailProvider GetSchoolUserApplicationConfiguration(int? schoolId)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                int intschoolid;
                // A null school id is sent as 0, so the procedure always gets an integer and never
                // a missing parameter.
                if (schoolId.HasValue)
                {
                    intschoolid = schoolId.Value;
                }
                else
                {
                    intschoolid = 0;
                }

                sqlParameters.Add(new SqlParameter("@SchoolId", intschoolid));

                // Only the first row is returned; if there is none, the result is null.
                return BaseDataAccess.Select<SchoolEmailProvider>(
                        context,
                        "usp_GetSchoolUserApplicationConfiguration",
                        sqlParameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Method to get the system configuration.
        /// </summary>
        /// <returns>System Configuration Object</returns>
        public static SystemConfigurations GetSystemConfigurations()
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                // There are no parameters; the first row is returned, or null when the procedure
                // returns nothing.
                return BaseDataAccess.Select<SystemConfigurations>(
                        context,
                        "Usp_GetSystemConfigurations",
                        new List<SqlParameter>()).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the school app configurations.
        /// </summary>
        /// <param name="schoolId">School id.</param>
        /// <returns>gets the school app configuration data</returns>
        public static SchoolApplicationConfiguration GetSchoolConfigurations(int schoolId)
        {
            using (ELRALINEntities context = new ELRALINEntities())
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(new SqlParameter("@SchoolID", schoolId));
                // The school id is passed as @SchoolID; the first row is returned, or null if none
                // matches.
                return BaseDataAccess.Select<SchoolApplicationConfiguration>(
                        context,
                        "usp_GetSchoolConfigurations",
                        sqlParameters).FirstOrDefault();
            }
        }
    }
}
