using System;

namespace ELRALIN.Global
{
    /// <summary>
    /// Date Time Extension Code
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// This method convert DateTime from UTC to Current Time for UK
        /// </summary>
        /// <param name="dateTime">DateTime to be converted</param>
        /// <returns>Date Time to UK/Current Time</returns>
        public static DateTime ToUKDateTime(this DateTime dateTime)
        {
            // This Windows zone id covers both GMT and British Summer Time, so summer results are
            // one hour ahead of UTC.
            TimeZoneInfo timeZone;
            try
            {
                timeZone = TimeZoneInfo.FindSystemTimeZoneById("GMT Standard Time");
            }
            catch (TimeZoneNotFoundException)
            {
                // Mono on Linux knows the same zone only by its IANA id.
                timeZone = TimeZoneInfo.FindSystemTimeZoneById("Europe/London");
            }
            // Throws ArgumentException for a Kind of Local; an Unspecified Kind is treated as UTC.
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZone);
        }
    }
}
