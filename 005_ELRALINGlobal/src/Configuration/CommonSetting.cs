using System.Configuration;

namespace ELRALIN.Configuration
{
    /// <summary>
    /// Settings shared by the web application and the background component. Values come from the
    /// applicationSettings/ELRALIN.Configuration.CommonSetting section of the config file.
    /// </summary>
    public sealed class CommonSetting : ApplicationSettingsBase
    {
        private static readonly CommonSetting defaultInstance = (CommonSetting)Synchronized(new CommonSetting());

        /// <summary>
        /// Gets the settings read from the config file.
        /// </summary>
        public static CommonSetting Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gets the name of the MIS the application works with (e.g. Facility).
        /// </summary>
        [ApplicationScopedSetting]
        public string MISApplicationName
        {
            get { return (string)this["MISApplicationName"]; }
        }

        /// <summary>
        /// Gets 1 when log entries are also written to the event log.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int EventViewerLogging
        {
            get { return (int)this["EventViewerLogging"]; }
        }

        /// <summary>
        /// Gets the root folder of the EDI file exchange.
        /// </summary>
        [ApplicationScopedSetting]
        public string SharedPathEDI
        {
            get { return (string)this["SharedPathEDI"]; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI for temporary files of large streams.
        /// </summary>
        [ApplicationScopedSetting]
        public string TempFolder
        {
            get { return (string)this["TempFolder"]; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI for received files other than results.
        /// </summary>
        [ApplicationScopedSetting]
        public string OtherEDIFilesReceivedFolder
        {
            get { return (string)this["OtherEDIFilesReceivedFolder"]; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI for received result files.
        /// </summary>
        [ApplicationScopedSetting]
        public string EDIResultsReceivedFolder
        {
            get { return (string)this["EDIResultsReceivedFolder"]; }
        }

        /// <summary>
        /// Gets 1 when messages are also copied to OtherEDIFilesReceivedFolder.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int EnableRPCCopyToExternalFolder
        {
            get { return (int)this["EnableRPCCopyToExternalFolder"]; }
        }

        /// <summary>
        /// Gets 1 when feedback is read from FeedbackTestInputFilePath for testing.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int EnableFeedbackTestFromPhysicalFile
        {
            get { return (int)this["EnableFeedbackTestFromPhysicalFile"]; }
        }

        /// <summary>
        /// Gets the feedback file used when EnableFeedbackTestFromPhysicalFile is 1.
        /// </summary>
        [ApplicationScopedSetting]
        public string FeedbackTestInputFilePath
        {
            get { return (string)this["FeedbackTestInputFilePath"]; }
        }
    }
}
