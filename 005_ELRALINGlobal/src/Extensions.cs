using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ELRALIN.Global
{
	
    /// <summary>
    ///   Extension methods for working with enum values.
    /// </summary>
    public static class Extensions
    {
        // ReSharper disable InconsistentNaming

		/// <summary>
        ///   Retrieves the display name of an enum value.
        /// </summary>
        /// <param name="enumValue">The enum value (may be null).</param>
        /// <returns>The display name, the value's name if it has none, or an empty string for null.</returns>

		public static string GetDisplayName(this Enum enumValue)
        {
            // ReSharper restore InconsistentNaming

            if (enumValue == null)
            {
                return string.Empty;
            }

            // When the value is not a named member (an undefined number or a combination of
            // flags), ToString returns digits, GetMember finds nothing and First throws
            // InvalidOperationException.
            DisplayAttribute displayAttribute =
                enumValue.GetType().GetMember(enumValue.ToString()).First().GetCustomAttributes(
                    typeof(DisplayAttribute), false).FirstOrDefault() as DisplayAttribute;

            if (displayAttribute != null)
            {
                // GetName returns the localized text when the attribute names a ResourceType,
                // otherwise the literal Name.
                return displayAttribute.GetName();
            }

            // Members without a Display attribute fall back to their identifier, for example
            // LearningUnit rather than "Learning Unit".
            return enumValue.ToString();
        }

    }
}
