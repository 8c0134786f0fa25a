namespace ELRALIN.Global
{
    /// <summary>
    /// The validation failure type for Schema Error
    /// </summary>
    public enum SchemaValidationErrorType
    {
        /// <summary>
        /// No Error
        /// </summary>
        None,

        /// <summary>
        /// File Corrupt
        /// </summary>
        FileCorrupt,

        /// <summary>
        /// Schema Mismatch
        /// </summary>
        SchemaMismatch,

        // Names the XSD validator returns.
        Valid = None,
        NotWellFormedXml = FileCorrupt,
        SchemaErrors = SchemaMismatch
    }
}
