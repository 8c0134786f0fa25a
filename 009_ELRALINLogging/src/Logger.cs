/*
 * Writes log entries through log4net to a SQL Server stored procedure and, when enabled, to the
 * Windows event log. The public LogError and LogInformation overloads all lead to two private
 * methods. These make sure both appenders exist on the root logger, then fill ThreadContext
 * properties whose keys match the appender parameter names. When the EventViewerLogging setting is
 * "1", they also build an event-log prefix, and finally they call Error or Info on one shared
 * ILog. The properties must be set before that call, because the parameter layouts read them by
 * key when the event is appended on the same thread.
 */
using System;
using System.Data;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Core;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using ELRALIN.Configuration;
using ELRALIN.Global;
using log4net.Util;
using System.Text;

namespace ELRALIN.Logging
{
    #region Logger class

    public static class Logger
    {
        #region LogInstance Property

        /// <summary>
        /// Filled lazily on first read of LogInstance, with no locking, and reused afterwards.
        /// </summary>
        private static ILog _LogInstance;
        public static ILog LogInstance
        {
            get
            {
                if (_LogInstance == null)
                {
                    // DeclaringType of this getter is Logger, so the logger is named after this
                    // class.
                    _LogInstance = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                }
                return _LogInstance;
            }
        }

        #endregion

        #region AddEventLogAppender Method

        /// <summary>
        /// Add Event Log Appender
        /// </summary>
        public static void AddEventLogAppender()
        {
            // The cast to Hierarchy is what exposes Root, so appenders can be attached to the root
            // logger directly.
            var repository = (Hierarchy)LogManager.GetRepository();

            // The appender name is the marker for whether setup already ran. The first call
            // creates the appender, and later calls only bring its threshold in line with the
            // current setting.
            if (repository.GetAppenders().Where(c => c.Name == "EventLogAppender").Count() <= 0)
            {
                var appender = new EventLogAppender();

                // The setting is compared as the string "1". Any other value still adds the
                // appender, but with threshold Off, so nothing reaches the event log.
                if (CommonSetting.Default.EventViewerLogging.ToString() == "1")
                {
                    appender.Threshold = Level.All;
                }
                else
                {
                    appender.Threshold = Level.Off;
                }

                appender.Name = "EventLogAppender";
                appender.ApplicationName = "ELRALIN";

                // CustomMessage is the prefix built by LogEventViewerError or
                // LogEventViewerInformation. Output is that prefix, a space, then the logged
                // message.
                var patternLayout = new PatternLayout("%property{CustomMessage} %message");

                appender.Layout = patternLayout;

                appender.ActivateOptions();

                repository.Root.AddAppender(appender);

                BasicConfigurator.Configure(appender);
            }
            else
            {
                // This cannot be null here, because this branch runs only when an appender with
                // this name exists. The cast would throw if an appender of another type used the
                // same name.
                var eventLogAppender = (EventLogAppender)repository.GetAppenders().Where(c => c.Name == "EventLogAppender").FirstOrDefault();

                // Only switches between All and Off. For example, if the setting changes from "1"
                // to "0" while running, the next log call sets Off. A threshold set to any other
                // level elsewhere is left unchanged.
                if (eventLogAppender.Threshold == Level.Off && CommonSetting.Default.EventViewerLogging.ToString() == "1")
                {
                    eventLogAppender.Threshold = Level.All;
                }
                else if (eventLogAppender.Threshold == Level.All && CommonSetting.Default.EventViewerLogging.ToString() != "1")
                {
                    eventLogAppender.Threshold = Level.Off;
                }
            }
        }

        #endregion

        #region AddAdoNetAppender Method

        /// <summary>
        /// Add ADO.NET Appender.
        /// 1. Set the name of the the appender.
        /// 2. Set the logging level (log level).
        /// 3. By default, log4net uses an internal buffer of 512 which has to be filled before FlushBuffer strategy
        ///    kicks in and pushes the contents of the buffer to the database or other configured output.
        /// 4. Set the type of adapter that will be used for logging.
        /// 5. Set the database server name along with the database name and the security credentials i.e. userid and password.
        /// 6. Specify the type of command to pass the SQL statement that is used for logging.
        /// 7. Sets the stored procedure that is invoked for logging.
        /// 8. There are a number of different error handlers that can be used with the ADO.NET appender. 
        ///    If one isn’t explicitly selected, log4net will use the OnlyOnceErrorHandler,
        ///    which will cause it to report only one error message and stop logging if there’s an error performing Logger.
        /// 9. The reconnectOnError property can be used to tell the appender to try and reconnect if there’s an error.
        /// </summary>
        public static void AddAdoNetAppender()
        {
            var repository = (Hierarchy)LogManager.GetRepository();

            // Unlike the event-log setup, an existing appender is left exactly as it is. The
            // connection string and parameters are therefore read only once, on the first log
            // call.
            if (repository.GetAppenders().Where(c => c.Name == "AdoNetAppender").Count() > 0)
            {
                return;
            }

            var adoNetAppender = new AdoNetAppender();

            adoNetAppender.Name = "AdoNetAppender";

            // A buffer size of 0 turns buffering off, so each event goes to the stored procedure
            // as soon as it is logged, while the current ThreadContext values are still in place.
            adoNetAppender.BufferSize = 0;

            adoNetAppender.ConnectionType = "System.Data.SqlClient.SqlConnection, System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

            // ELRALINEntities holds an Entity Framework connection string; the builder pulls out
            // the inner provider string that SqlConnection accepts. If the entry is missing, the
            // indexer returns null and this line throws.
            var entityConnectionStringBuilder = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["ELRALINEntities"].ConnectionString);

            adoNetAppender.ConnectionString = entityConnectionStringBuilder.ProviderConnectionString;
            adoNetAppender.CommandText = "usp_Insert_Logs";
            adoNetAppender.CommandType = CommandType.StoredProcedure;
            // Together with CustomErrorHandler, database write failures are swallowed and never
            // reach the caller.
            adoNetAppender.ErrorHandler = new CustomErrorHandler();
            adoNetAppender.ReconnectOnError = true;

            // Each parameter name must match a stored procedure parameter. Those filled by a raw
            // property layout must also match a ThreadContext key set in AdoNetAppenderForError or
            // AdoNetAppenderForInformation. ErrorMessage and LogType instead come from the
            // %message and %level patterns, and LogType is limited to 10 characters.
            adoNetAppender.AddIntegerParameterToAppender("ScreenMasterId");
            adoNetAppender.AddIntegerParameterToAppender("ELRALINSchoolId");
            adoNetAppender.AddStringParameterToAppender("ErrorMessage", null, "%message");
            adoNetAppender.AddStringParameterToAppender("LogType", 10, "%level");
            adoNetAppender.AddBooleanParameterToAppender("IsError");
            adoNetAppender.AddUniqueIdentifierParameterToAppender("UserId");
            adoNetAppender.AddIntegerParameterToAppender("RoleType");
            adoNetAppender.AddIntegerParameterToAppender("IsVisibleToAll");
            adoNetAppender.AddIntegerParameterToAppender("AwardingOrganisationCentreId");

            var patternLayout = new PatternLayout();
            adoNetAppender.Layout = patternLayout;
            
            adoNetAppender.ActivateOptions();

            repository.Root.AddAppender(adoNetAppender);

            BasicConfigurator.Configure(adoNetAppender); 
        }

        #endregion

        #region LogError Method

        /// <summary>
        /// LogError to record the exception details
        /// </summary>
        /// <param name="exception">Exception object</param>
        /// <param name="schoolId">School Id</param>
        public static void LogError(ScreenType screenType, Exception exception , int? schoolId = null)
        {
            // With a null exception nothing is logged, and no appender is created either.
            if(exception == null)
                return;

            // Only the innermost exception's text is kept. For example, a wrapper around a
            // SqlException stores just the SqlException's type, message and stack trace.
            AdoNetAppenderForError(screenType, exception.GetBaseException().ToString(), schoolId, null);
        }
        public static void LogError(ScreenType screenType, Exception exception, int? schoolId, int? awardingOrganisationCentreId)
        {
            if (exception == null)
                return;

            AdoNetAppenderForError(screenType, exception.GetBaseException().ToString(), schoolId, awardingOrganisationCentreId);
        }

        /// <summary>
        /// The string is logged unchanged, with no null check.
        /// </summary>
        public static void LogError(ScreenType screenType, string exception, int? schoolId)
        {
            AdoNetAppenderForError(screenType, exception, schoolId, null);
        }

        public static void LogError(ScreenType screenType, string exception, int? schoolId, int? awardingOrganisationCentreId)
        {
            AdoNetAppenderForError(screenType, exception, schoolId, awardingOrganisationCentreId);
        }
        #endregion

        #region LogInformation Method

        /// <summary>
        /// LogInformation
        /// </summary>
        /// <param name="screenType">Screen Type</param>
        /// <param name="information">information</param>
        /// <param name="schoolId">School Id</param>
        public static void LogInformation(ScreenType screenType, string information, int? schoolId = null, Guid? userId = null, ELRALINRole? roleId = null)
        {
            AdoNetAppenderForInformation(screenType, information, schoolId, userId, roleId, false);
        }

        /// <param name="screenType">Screen Type</param>
        /// <param name="information">information</param>
        public static void LogInformationVisibleToAll(ScreenType screenType, string information)
        {
            // Passes no school, user or role, so those columns are stored as DBNull.
            AdoNetAppenderForInformation(screenType, information, null, null, null, true);
        }

        #endregion

        #region AdoNetAppenderForError Method

        private static void AdoNetAppenderForError(ScreenType screenType, string message, int? schoolId, int? awardingOrganisationCentreId)
        {
            var logger = LogInstance;

            // Add AdoNet Appender
            AddAdoNetAppender();

            // Add properties to the AdoNet appender
            ThreadContext.Properties["ScreenMasterId"] = (int)screenType;
            // Zero or negative school ids are stored as DBNull. The event-log prefix still prints
            // any id that has a value, so schoolId 0 gives NULL in the database but "School Id: 0"
            // in the event log.
            if (schoolId.HasValue && schoolId.Value > 0)
            {
                ThreadContext.Properties["ELRALINSchoolId"] = schoolId.Value;
            }
            else
            {
                ThreadContext.Properties["ELRALINSchoolId"] = DBNull.Value;
            }
            if (awardingOrganisationCentreId.HasValue && awardingOrganisationCentreId.Value > 0)
            {
                ThreadContext.Properties["AwardingOrganisationCentreId"] = awardingOrganisationCentreId.Value;
            }
            else
            {
                ThreadContext.Properties["AwardingOrganisationCentreId"] = DBNull.Value;
            }
            // Error entries never carry a user or role; both are always DBNull.
            ThreadContext.Properties["IsError"] = 1;
            ThreadContext.Properties["UserId"] = DBNull.Value;
            ThreadContext.Properties["RoleType"] = DBNull.Value;
            ThreadContext.Properties["IsVisibleToAll"] = 0;

            // Called on every log call so that a changed EventViewerLogging setting takes effect
            // on the event-log threshold.
            AddEventLogAppender();

            // When the setting is off, CustomMessage is not rebuilt and may still hold this
            // thread's earlier prefix. The event-log appender is Off in that case, so the stale
            // prefix is not written.
            if (CommonSetting.Default.EventViewerLogging.ToString() == "1")
            {
                LogEventViewerError(screenType, schoolId);
            }

            // IsVisibleToAll is set to 0 above, so an error entry is never visible to all.
            logger.Error(message);
        }

        #endregion

        #region AdoNetAppenderForInformation Method

        /// <summary>
        /// Same order as AdoNetAppenderForError: appenders, then properties, then the event-log
        /// prefix, then the log call. It also records user, role and visibility.
        /// </summary>
        private static void AdoNetAppenderForInformation(ScreenType screenType, string message, int? schoolId, Guid? userId, ELRALINRole? roleType, bool isVisibleToAll)
        {
            var logger = LogInstance;

            // Add AdoNet Appender
            AddAdoNetAppender();

            // Add properties to the AdoNet appender
            ThreadContext.Properties["ScreenMasterId"] = (int)screenType;
            if (schoolId.HasValue && schoolId.Value > 0)
            {
                ThreadContext.Properties["ELRALINSchoolId"] = schoolId.Value;
            }
            else
            {
                ThreadContext.Properties["ELRALINSchoolId"] = DBNull.Value;
            }
            ThreadContext.Properties["IsError"] = 0;
            // Unlike the school id, no value is filtered out, so Guid.Empty is stored as given.
            if (userId.HasValue)
            {
                ThreadContext.Properties["UserId"] = userId.Value;
            }
            else
            {
                ThreadContext.Properties["UserId"] = DBNull.Value;
            }
            if (roleType.HasValue)
            {
                // The role is stored as its integer enum value.
                ThreadContext.Properties["RoleType"] = (int)roleType.Value;
            }
            else
            {
                ThreadContext.Properties["RoleType"] = DBNull.Value;
            }

            ThreadContext.Properties["IsVisibleToAll"] = isVisibleToAll;

            AddEventLogAppender();
            
            if (CommonSetting.Default.EventViewerLogging.ToString() == "1")
            {
                LogEventViewerInformation(screenType, schoolId, userId, roleType);
            }

            // Logged at Info level, so the LogType parameter receives "INFO".
            logger.Info(message);
        }

        #endregion

        #region LogEventViewerInformation Method

        /// <summary>
        /// Builds the event-log prefix one labelled line at a time. For school 5 on screen X with
        /// no user or role, the text is "School Id: 5\nScreen Information: X\nDescription: ". The
        /// message then follows through the appender's pattern.
        /// </summary>
        private static void LogEventViewerInformation(ScreenType screenType,int? schoolId, Guid? userId, ELRALINRole? roleType)
        {
            var messageBuilder = new StringBuilder();

            // Any value is printed here, including ids that the database path stores as DBNull.
            if (schoolId.HasValue)
            {
                messageBuilder.Append("School Id: ");
                messageBuilder.Append(schoolId.Value);
                messageBuilder.Append("\n");
            }
            if (userId.HasValue)
            {
                messageBuilder.Append("User Id: ");
                messageBuilder.Append(userId.Value);
                messageBuilder.Append("\n");
            }
            if (roleType.HasValue)
            {
                messageBuilder.Append("Role: ");
                messageBuilder.Append(roleType.Value);
                messageBuilder.Append("\n");
            }
            messageBuilder.Append("Screen Information: ");
            messageBuilder.Append(screenType.ToString());
            messageBuilder.Append("\n");
            messageBuilder.Append("Description: ");
            // Stored per thread, so only the next logging call on this thread uses this prefix.
            ThreadContext.Properties["CustomMessage"] = messageBuilder.ToString();
        }

        #endregion

        #region LogEventViewerError Method

        /// <summary>
        /// Error variant of the prefix, with only the school id, screen and "Description: " label;
        /// no user or role lines.
        /// </summary>
        private static void LogEventViewerError(ScreenType screenType, int? schoolId)
        {
            var messageBuilder = new StringBuilder();

            if (schoolId.HasValue)
            {
                messageBuilder.Append("School Id: ");
                messageBuilder.Append(schoolId.Value);
                messageBuilder.Append("\n");
            }
            messageBuilder.Append("Screen Information: ");
            messageBuilder.Append(screenType.ToString());
            messageBuilder.Append("\n");
            messageBuilder.Append("Description: ");
            ThreadContext.Properties["CustomMessage"] = messageBuilder.ToString();
        }

        #endregion

    }

    #endregion
}
