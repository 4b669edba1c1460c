using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace NetTools.Render.Data.Audit
{
    internal static class ParseDataType
    {
        public static DateTime? ParseDateTime(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            if (!Regex.Match(value, Format.DateTimeFormatRegEx).Success) return null;
            if (!DateTime.TryParseExact(value, Format.DateTimeFormat, DateTimeFormatInfo.InvariantInfo,
                DateTimeStyles.None, out DateTime dateTimeValue))
            {
                 return null;
            }
            return dateTimeValue;
        }
    }
}
