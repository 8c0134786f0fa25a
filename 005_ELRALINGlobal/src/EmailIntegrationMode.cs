using System.Diagnostics.CodeAnalysis;

namespace ELRALIN.Global
{
    /// <summary>
    /// Email Asynchronous integration to start/stop
    /// </summary>
    public enum EmailIntegrationMode
    {
        #pragma warning disable 1591
        /// <summary>
        /// None is declared first with value 0, so an unset or default value means no e-mail
        /// integration.
        /// </summary>
        None,
        /// <summary>
        /// The suppression keeps the acronym in upper case without a code analysis warning.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP")]
        SMTP,
        AmazonCloud,
        // Names the callers use: the school's own SMTP host, or the super user's (Amazon cloud)
        // provider with the school's address.
        userDefined = SMTP,
        superUserDefined = AmazonCloud,
        AWS = AmazonCloud,
        Amazon = AmazonCloud
        #pragma warning restore 1591
    }
}
