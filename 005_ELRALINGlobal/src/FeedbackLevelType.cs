namespace ELRALIN.Global
{
    /// <summary>
    /// The feedback level type for a feedback object
    /// </summary>
    public enum FeedbackLevelType
    {
        /// <summary>
        /// Attribute
        /// </summary>
        Attribute,

        /// <summary>
        /// Message
        /// </summary>
        Message,

        /// <summary>
        /// Transaction
        /// </summary>
        Transaction
    }
}
