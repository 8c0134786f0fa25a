namespace ELRALIN.Global
{
    /// <summary>
    /// Interface for performing validation
    /// </summary>
    public interface IValidation
    {
        /// <summary>
        /// Checks error
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Add an error
        /// </summary>
        /// <param name="key">Key of error</param>
        /// <param name="errorMessage">Message of error</param>
        void AddError(string key, string errorMessage);
    }
}
