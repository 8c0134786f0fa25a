using log4net.Appender;
using log4net.Layout;
using System.Data;

namespace ELRALIN.Logging
{
    #region ADONETAppender class

    /// <summary>
    /// Extension helpers that register typed stored-procedure parameters on an AdoNetAppender. Each
    /// parameter name must match both the stored procedure parameter and, for the raw-property
    /// kinds, the ThreadContext property key set before logging.
    /// </summary>
    internal static class AppenderClass
    {
        #region AddStringParameterToAppender Method

        /// <summary>
        /// Add Parameter with type string to the Append type AdoNetAppender
        /// </summary>
        /// <param name="appender">Instance of the Append type AdoNetAppender</param>
        /// <param name="paramName">Name of the parameter</param>
        /// <param name="size">Maximum size of the parameter (i.e. No of charc.) if string is passed</param>
        /// <param name="conversionPattern">Conversion pattern</param>
        internal static void AddStringParameterToAppender(this AdoNetAppender appender, string paramName, int? size, string conversionPattern)
        {
            var parameter = new AdoNetAppenderParameter
            {
                ParameterName = paramName,
                DbType = DbType.String
            };

            // A null size leaves Size unset, so the parameter length is not capped here. That is
            // how ErrorMessage takes the full message text.
            if (size != null)
            {
                parameter.Size = size.Value;
            }

            // The pattern is rendered to text per event, so string parameters come from layout
            // patterns such as %message or %level rather than from context properties.
            var patternLayout = new PatternLayout(conversionPattern);
            parameter.Layout = new Layout2RawLayoutAdapter(patternLayout);
            appender.AddParameter(parameter);
        }

        #endregion

        #region AddBooleanParameterToAppender Method

        /// <summary>
        /// Add Parameter with type boolean to the Append type AdoNetAppender
        /// </summary>
        /// <param name="appender">Instance of the Append type AdoNetAppender</param>
        /// <param name="paramName">Name of the parameter</param>
        internal static void AddBooleanParameterToAppender(this AdoNetAppender appender, string paramName)
        {
            var parameter = new AdoNetAppenderParameter
            {
                ParameterName = paramName,
                DbType = DbType.Boolean
            };

            // RawPropertyLayout passes the property value through unconverted, so the property
            // must hold a value DbType.Boolean can accept, or DBNull.Value for a database NULL.
            parameter.Layout = new RawPropertyLayout();
            ((RawPropertyLayout)parameter.Layout).Key = paramName;

            appender.AddParameter(parameter);
        }

        #endregion

        #region AddIntegerParameterToAppender Method

        /// <summary>
        /// Add Parameter with type integer to the Append type AdoNetAppender
        /// </summary>
        /// <param name="appender">Instance of the Append type AdoNetAppender</param>
        /// <param name="paramName">Name of the parameter</param>
        internal static void AddIntegerParameterToAppender(this AdoNetAppender appender, string paramName)
        {
            var parameter = new AdoNetAppenderParameter
            {
                ParameterName = paramName,
                DbType = DbType.Int32
            };

            // The property named paramName is passed raw. Callers store ints, enum casts or
            // DBNull.Value under the same key before each event.
            parameter.Layout = new RawPropertyLayout();
            ((RawPropertyLayout)parameter.Layout).Key = paramName;

            appender.AddParameter(parameter);
        }

        #endregion

        #region AddUniqueIdentifierParameterToAppender Method

        /// <summary>
        /// Add Parameter with type UniqueIdentifier to the Append type AdoNetAppender
        /// </summary>
        /// <param name="appender">Instance of the Append type AdoNetAppender</param>
        /// <param name="paramName">Name of the parameter</param>
        internal static void AddUniqueIdentifierParameterToAppender(this AdoNetAppender appender, string paramName)
        {
            var parameter = new AdoNetAppenderParameter
            {
                ParameterName = paramName,
                DbType = DbType.Guid
            };

            // The UserId property is stored either as a Guid or as DBNull.Value, and both map to
            // this Guid parameter.
            parameter.Layout = new RawPropertyLayout();
            ((RawPropertyLayout)parameter.Layout).Key = paramName;

            appender.AddParameter(parameter);
        }

        #endregion
    }

    #endregion
}
