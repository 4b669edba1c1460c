/*
 * Holds the one date-time format used by audit data and parses strings against it, returning null
 * instead of throwing for anything that does not fit.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace NetTools.Render.Data.Audit
{
    static class Format
    {
        public const string DateTimeFormatRegEx = @"\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}";
        public const string DateTimeFormat = "yyyy-MM-dd\\THH:mm:ss";
    }

    static class ParseDataType
    {
        public static DateTime? ParseDateTime(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            // The regex is not anchored and only screens out strings with no date-time pattern at
            // all; TryParseExact below still rejects extra text such as fractional seconds or a
            // trailing zone suffix.
            if (!Regex.Match(value, Format.DateTimeFormatRegEx).Success)
            {
                return null;
            }

            // The invariant culture keeps parsing independent of the machine's culture, and with
            // DateTimeStyles.None the result has Unspecified kind.
            if (!DateTime.TryParseExact(value, Format.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
            {
                return null;
            }

            return dateTime;
        }
    }
}
