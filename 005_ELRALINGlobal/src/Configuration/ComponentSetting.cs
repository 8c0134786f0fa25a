using System.Configuration;

namespace ELRALIN.Configuration
{
    /// <summary>
    /// Settings of the background component (EDI folders and message header values). Values come from the
    /// applicationSettings/ELRALIN.Configuration.ComponentSetting section of the config file.
    /// </summary>
    public sealed class ComponentSetting : ApplicationSettingsBase
    {
        private static readonly ComponentSetting defaultInstance = (ComponentSetting)Synchronized(new ComponentSetting());

        /// <summary>
        /// Gets the settings read from the config file.
        /// </summary>
        public static ComponentSetting Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI holding EDI files to send, one subfolder per centre.
        /// </summary>
        [ApplicationScopedSetting]
        public string EDIToBeSentFolder
        {
            get { return (string)this["EDIToBeSentFolder"]; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI that sent EDI files move to.
        /// </summary>
        [ApplicationScopedSetting]
        public string EDISentFolder
        {
            get { return (string)this["EDISentFolder"]; }
        }

        /// <summary>
        /// Gets the folder under SharedPathEDI that EDI files that could not be sent move to.
        /// </summary>
        [ApplicationScopedSetting]
        public string EDIExceptionsFolder
        {
            get { return (string)this["EDIExceptionsFolder"]; }
        }

        /// <summary>
        /// Gets the schema version written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLSchemaVersion
        {
            get { return (string)this["A2CXMLSchemaVersion"]; }
        }

        /// <summary>
        /// Gets the exchange name written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLSchemaExchangeName
        {
            get { return (string)this["A2CXMLSchemaExchangeName"]; }
        }

        /// <summary>
        /// Gets the exchange specification version written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLSchemaExchangeSpaceVersion
        {
            get { return (string)this["A2CXMLSchemaExchangeSpaceVersion"]; }
        }

        /// <summary>
        /// Gets the package supplier written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLPackageSupplier
        {
            get { return (string)this["A2CXMLPackageSupplier"]; }
        }

        /// <summary>
        /// Gets the package system written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLPackageSystem
        {
            get { return (string)this["A2CXMLPackageSystem"]; }
        }

        /// <summary>
        /// Gets the package version written in each message header.
        /// </summary>
        [ApplicationScopedSetting]
        public string A2CXMLPackageVersion
        {
            get { return (string)this["A2CXMLPackageVersion"]; }
        }
    }
}
