namespace ELRALIN.DataLayer.Common
{
   public static class SqlExtension
   {
        /// <summary>To convert Single Quotation string to Sql Single Quotation string
        /// </summary>
        /// <param name="parameterValue">get paramter value</param>
        /// <returns>Sql string</returns>
        public static string ConvertSingleQuoteToSqlString(this string parameterValue)
        {
            // Null or empty input is returned unchanged; otherwise each quote is doubled, so
            // "it's" becomes "it''s".
            return !string.IsNullOrEmpty(parameterValue) ? parameterValue.Replace("'", "''") : parameterValue;
        }
   }
}
