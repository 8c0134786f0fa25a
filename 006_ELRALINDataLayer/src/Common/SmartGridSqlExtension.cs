using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using ELRALIN.Model;
using ELRALIN.Global;

namespace ELRALIN.DataLayer.Common
{
    /// <summary>
    /// This class is used to order Clause in the query which is helpful for efficient data retrieval.
    /// </summary>
    public static class SmartGridSqlExtension
    {
        // Orderby
        private const string orderByFormat = "{0} {1}";
        private const string orderBySeperator = ", ";

        // Where
        private const string fieldFormat = " [{0}] ";
        private const string logicFormat = " {0} ";
        private const string openBracket = "(";
        private const string closeBracket = ")";
        private const string equalToFormat = " = {0} ";
        private const string nullFormat = " is null";
        private const string notEqualToFormat = " != {0} ";
        private const string greaterThenFormat = " > {0} ";
        private const string greaterThanEqualFormat = " >= {0} ";
        private const string islessThanFormat = " < {0} ";
        private const string islessThanOrEqualFormat = " <= {0} ";
        private const string startsWithFormat = "Like '{0}%' ";
        private const string endsWithFormat = "Like '%{0}' ";
        private const string containsFormat = "Like '%{0}%' ";
        private const string doesNotContainFormat = "NOT Like '%{0}%' ";
        private const string stringFieldTypeFormat = "'{0}'";
        private const string dateFieldFormat = "cast({0} as date)";

        private const string dateTimeEqualFormat = " between '{0}' and '{1}'";
        private const string dateTimeNotEqualFormat = " not between '{0}' and '{1}'";
        private const string greaterThenFormatDate = " > '{0}' ";
        private const string greaterThanEqualFormatDate = " >= '{0}' ";
        private const string islessThanFormatDate = " < '{0}' ";
        private const string islessThanOrEqualFormatDate = " <= '{0}' ";

        private const string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private const string dateFormat = "yyyy-MM-dd";

        /// <summary>
        /// common method for OrderBy Collection
        /// </summary>
        /// <param name="gridSort"></param>
        /// <returns></returns>
        public static string OrderBy(this IEnumerable<GridSort> gridSort)
        {
            return String.Join(orderBySeperator, gridSort.Select(s => String.Format(CultureInfo.InvariantCulture, orderByFormat, QuoteSortField(s.Field), "desc".Equals(s.Dir, StringComparison.OrdinalIgnoreCase) ? "desc" : "asc")));
        }

        private static string QuoteSortField(string field)
        {
            return "[" + (field ?? string.Empty).Replace("]", "]]") + "]";
        }

        private static bool CheckForNullConditionInsertion<T>(string filterOperator, string field) where T : class
        {
            if (String.IsNullOrWhiteSpace(filterOperator))
            {
                throw new ArgumentNullException("filterOperator");
            }

            switch (filterOperator.ToLowerInvariant())
            {
                case "neq":
                case "isnotequalto":
                case "notequals":
                case "notequalto":
                case "notequal":
                case "ne":
                case "!=":
                case "lt":
                case "islessthan":
                case "lessthan":
                case "less":
                case "<":
                case "lte":
                case "islessthanorequalto":
                case "lessthanequal":
                case "le":
                case "<=":
                case "doesnotcontain":
                    Type propertyType = typeof(T).GetProperty(field).PropertyType;
                    // If the value type is 'Nullable' or 'string' and the Filter Operator in the list above, then return true
                    if (Nullable.GetUnderlyingType(propertyType) != null || typeof(string).IsAssignableFrom(propertyType))
                    {
                        return true;
                    }

                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// This function returns the where clause for the given filter
        /// </summary>
        /// <typeparam name="T">
        /// Type of the database object to filter
        /// </typeparam>
        /// <param name="filter">
        /// The filter that is passed by the 
        /// </param>
        /// <returns>
        /// The string representation of the where clause that can be passed as the second parameter to Where Condition
        /// </returns>
        public static string WhereClause<T>(this GridFilter filter) where T : class
        {
            if (filter == null)
            {
                return string.Empty;
            }

            StringBuilder whereCondition = new StringBuilder();
            if (filter.Filters == null)
            {
                if (filter.Operator != null && filter.Field != null)
                {
                    StringBuilder finalClause = new StringBuilder();
                    finalClause.Append(openBracket);
                    finalClause.Append(openBracket);
                    finalClause.Append(String.Format(CultureInfo.InvariantCulture, fieldFormat, filter.Field.Replace("]", "]]")));
                    finalClause.Append(ParseOperator<T>(filter.Operator, filter.Field, filter.Value));
                    finalClause.Append(closeBracket);
                    if (SmartGridSqlExtension.CheckForNullConditionInsertion<T>(filter.Operator, filter.Field))
                    {
                        finalClause.Append(" or ");
                        finalClause.Append(openBracket);
                        finalClause.Append(String.Format(CultureInfo.InvariantCulture, fieldFormat, filter.Field.Replace("]", "]]")));
                        finalClause.Append(String.Format(CultureInfo.InvariantCulture, ParseOperator<T>("==", filter.Field, null)));
                        finalClause.Append(closeBracket);
                    }

                    finalClause.Append(closeBracket);
                    whereCondition.Append(finalClause.ToString());
                }
            }
            else
            {
                whereCondition.Append(openBracket);
                int filterCount = filter.Filters.Count();
                GridFilter gridSmartFilter = null;
                for (int iteration = 0; iteration < filterCount; iteration++)
                {
                    gridSmartFilter = filter.Filters.ElementAt(iteration);

                    whereCondition.Append(WhereClause<T>(gridSmartFilter));

                    if (iteration < filterCount - 1)
                    {
                        string logic = "or".Equals(filter.Logic, StringComparison.OrdinalIgnoreCase) ? "or" : "and";
                        whereCondition.Append(String.Format(CultureInfo.InvariantCulture, logicFormat, logic));
                    }
                }

                whereCondition.Append(closeBracket);
            }

            return whereCondition.ToString();
        }

        /// <summary>
        /// Checks the property type of the model
        /// </summary>
        /// <typeparam name="T">Type of the Model</typeparam>
        /// <param name="field">property name</param>
        /// <returns>bool</returns>
        private static bool CheckDateTimeField<T>(string field) where T : class
        {
            Type propertyType = typeof(T).GetProperty(field).PropertyType;
            return (typeof(DateTime?).IsAssignableFrom(propertyType) || typeof(DateTime).IsAssignableFrom(propertyType)) &&
                   !typeof(T).GetProperty(field).GetCustomAttributes(typeof(DateAttribute), false).Any();
        }

        /// <summary>
        /// Method to convert a date value of a UTC field to date value in UK.
        /// </summary>
        /// <param name="value">A UTC date field in string format.</param>
        /// <returns>The date value in UK.</returns>
        private static DateTime GetUnitedKingdomDateFromFieldDate(string value)
        {
            // Converts the UTC value into United Kingdom time zone standard.
            DateTime utcDateTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
            // Converts a value in terms of the local time zone to a value expressed in terms of UTC.
            DateTime dateTimeInUtcTimeZone = utcDateTime.ToUniversalTime();
            // It will retrieve the number of hours that need to added for converting from UTC to United Kingdom date.
            int hourAdjustmentToGetUnitedKingdomDate = (dateTimeInUtcTimeZone - dateTimeInUtcTimeZone.ToUKDateTime()).Hours;
            return dateTimeInUtcTimeZone.AddHours(hourAdjustmentToGetUnitedKingdomDate);
        }

        /// <summary>
        /// Method to convert a date value from UK time to UTC time.
        /// In our UI grid we expect that we have the date value from LocalTime to UTC time.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static DateTime GetUniversalDateFromFieldDate(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture).ToUniversalTime();
        }

        /// <summary>
        /// This method parses the operator and returns the value for the Operator Enumerator
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object to filter
        /// </typeparam>
        /// <param name="filterOperator">
        /// The Filter Operator that needs to be parsed
        /// </param>
        /// <param name="field">
        /// property name
        /// </param>
        /// <param name="value">
        /// The value with which to filter the operator
        /// </param>
        /// <returns>
        /// The String Representation of the Operator Enumerator
        /// </returns>
        private static string ParseOperator<T>(string filterOperator, string field, string value) where T : class
        {
            if (String.IsNullOrWhiteSpace(filterOperator))
            {
                throw new ArgumentNullException("filterOperator");
            }

            // Compare the value to which each one of the operator matches
            switch (filterOperator.ToLowerInvariant())
            {
                // We are lowering the value before testing in the switch case so that irrespective of user data, the query will get satisfied by case insensitive matching
                case "eq":
                case "isequalto":
                case "equals":
                case "equalto":
                case "equal":
                case "==":
                    if (value != null)
                    {
                        if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                        {
                            DateTime fieldDate = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                            return String.Format(CultureInfo.InvariantCulture, dateTimeEqualFormat, fieldDate.ToString(dateTimeFormat, CultureInfo.InvariantCulture), fieldDate.AddHours(24).AddMilliseconds(-1).ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                        }

                        return String.Format(CultureInfo.InvariantCulture, equalToFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                    }

                    return nullFormat;
                case "neq":
                case "isnotequalto":
                case "notequals":
                case "notequalto":
                case "notequal":
                case "ne":
                case "!=":
                    if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                    {
                        DateTime fieldDate = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                        return String.Format(CultureInfo.InvariantCulture, dateTimeNotEqualFormat, fieldDate.ToString(dateTimeFormat, CultureInfo.InvariantCulture), fieldDate.AddHours(24).AddMilliseconds(-1).ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                    }

                    return String.Format(CultureInfo.InvariantCulture, notEqualToFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                case "gt":
                case "isgreaterthan":
                case "greaterthan":
                case "greater":
                case ">":
                    if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                    {
                        DateTime fieldDate = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                        return String.Format(CultureInfo.InvariantCulture, greaterThenFormatDate, fieldDate.AddHours(24).AddMilliseconds(-1).ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                    }

                    return String.Format(CultureInfo.InvariantCulture, greaterThenFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                case "gte":
                case "isgreaterthanorequalto":
                case "greaterthanequal":
                case "ge":
                case ">=":
                    if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                    {
                        DateTime fieldDateTime = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                        return String.Format(CultureInfo.InvariantCulture, greaterThanEqualFormatDate, fieldDateTime.ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                    }

                    return String.Format(CultureInfo.InvariantCulture, greaterThanEqualFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                case "lt":
                case "islessthan":
                case "lessthan":
                case "less":
                case "<":
                    if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                    {
                        DateTime fieldDateTime = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                        return String.Format(CultureInfo.InvariantCulture, islessThanFormatDate, fieldDateTime.ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                    }

                    return String.Format(CultureInfo.InvariantCulture, islessThanFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                case "lte":
                case "islessthanorequalto":
                case "lessthanequal":
                case "le":
                case "<=":
                    if (SmartGridSqlExtension.CheckDateTimeField<T>(field))
                    {
                        DateTime fieldDateTime = SmartGridSqlExtension.GetUnitedKingdomDateFromFieldDate(value);
                        return String.Format(CultureInfo.InvariantCulture, islessThanOrEqualFormatDate, fieldDateTime.AddHours(24).AddMilliseconds(-1).ToString(dateTimeFormat, CultureInfo.InvariantCulture));
                    }

                    return String.Format(CultureInfo.InvariantCulture, islessThanOrEqualFormat, SmartGridSqlExtension.ParseFieldValue<T>(field, value));
                case "startswith":
                    return String.Format(CultureInfo.InvariantCulture, startsWithFormat, value.Replace("'", "''"));
                case "endswith":
                    return String.Format(CultureInfo.InvariantCulture, endsWithFormat, value.Replace("'", "''"));
                case "contains":
                    return String.Format(CultureInfo.InvariantCulture, containsFormat, value.Replace("'", "''"));
                case "doesnotcontain":
                    return String.Format(CultureInfo.InvariantCulture, doesNotContainFormat, value.Replace("'", "''"));
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the proper SQL Syntax field value based on .Net Type
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object in the Grid Filter
        /// </typeparam>
        /// <param name="field">
        /// Field value from which the type is retrieved
        /// </param>
        /// <param name="value">
        /// The value that is to be converted to the SQL syntax based on Type
        /// </param>
        /// <returns>
        /// The value converted  to the SQL Syntax depending upon the Type of the Field
        /// </returns>
        private static string ParseFieldValue<T>(string field, string value) where T : class
        {
            Type propertyType = typeof(T).GetProperty(field).PropertyType;

            if (typeof(DateTime).IsAssignableFrom(propertyType) || typeof(DateTime?).IsAssignableFrom(propertyType))
            {
                return String.Format(CultureInfo.InvariantCulture, stringFieldTypeFormat, SmartGridSqlExtension.GetUniversalDateFromFieldDate(value).Date.ToString(dateFormat, CultureInfo.InvariantCulture));
            }

            if (typeof(int).IsAssignableFrom(propertyType) || typeof(int?).IsAssignableFrom(propertyType))
            {
                int outValue = 0;

                if (!int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out outValue))
                {
                    decimal valueOut = 0;
                    bool result = decimal.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out valueOut);

                    if (result)
                    {
                        try
                        {
                            outValue = Convert.ToInt32(Math.Round(valueOut), CultureInfo.InvariantCulture);
                        }
                        catch (OverflowException)
                        {
                            outValue = 0;
                        }
                    }
                }

                return String.Format(CultureInfo.InvariantCulture, stringFieldTypeFormat, outValue);
            }

            if (typeof(bool).IsAssignableFrom(propertyType) || typeof(bool?).IsAssignableFrom(propertyType))
            {
                return String.Format(CultureInfo.InvariantCulture, stringFieldTypeFormat, bool.Parse(value));
            }

            if (typeof(string).IsAssignableFrom(propertyType))
            {
                return String.Format(CultureInfo.InvariantCulture, stringFieldTypeFormat, value.Replace("'", "''"));
            }

            return value == null ? value : String.Format(CultureInfo.InvariantCulture, stringFieldTypeFormat, value.Replace("'", "''"));
        }
    }
}
