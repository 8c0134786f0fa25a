namespace ELRALIN.Global
{
    /// <summary>
    /// The severity type for a feedback object
    /// </summary>
    public enum SeverityType
    {
        /// <summary>
        /// Advisory
        /// </summary>
        Advisory = 0,

        /// <summary>
        /// Confirmation
        /// </summary>
        Confirmation = 1,

        /// <summary>
        /// Error
        /// </summary>
        Error = 2,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 3
    }
}
