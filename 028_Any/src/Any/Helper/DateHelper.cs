using System;
using System.Globalization;

namespace Any.Helper
{
    /// <summary>
    /// Times are stored as long numbers of the form yyyyMMddHHmmss (e.g. 20120305143000), which
    /// sort and compare as the times do.
    /// </summary>
    public static class DateHelper
    {
        private const string Format = "yyyyMMddHHmmss";

        public static long GetLongFromDate(DateTime date)
        {
            return long.Parse(date.ToString(Format, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The time of a stored number; a number that is no such time (0 for one) gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime GetDateFromLong(long value)
        {
            DateTime date;
            return DateTime.TryParseExact(value.ToString(CultureInfo.InvariantCulture), Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                ? date : DateTime.MinValue;
        }
    }
}
