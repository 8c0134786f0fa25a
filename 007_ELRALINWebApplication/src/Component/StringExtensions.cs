using System.Globalization;

namespace ELRALIN.Component
{
    /// <summary>
    /// String helpers of the web application.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the invariant culture.
        /// </summary>
        public static string InvariantFormat(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
