/*
 * Rewrites each date-time found in free text into the fixed form yyyy-MM-ddTHH:mm:ss, padding
 * every numeric part through a regex match evaluator. For example, "2023/1/5 7:3:9" becomes
 * "2023-01-05T07:03:09".
 */
using System;
using System.Text.RegularExpressions;

namespace NetTools.Common.Utility {
	public static class DateTimeUtility {
		public static string StandardiseDateTimes (string content) {
			// Null passes through unchanged rather than throwing.
			if (content == null) {
				return null;
			}

			return DateTimeRegEx.Replace(content, StandardiseDateTimeFormat);
		}

		private static string StandardiseDateTimeFormat (Match match) {
			int year = Int32.Parse(match.Groups["year"].Value);
			int month = Int32.Parse(match.Groups["month"].Value);
			int day = Int32.Parse(match.Groups["day"].Value);
			int hour = Int32.Parse(match.Groups["hour"].Value);
			int minute = Int32.Parse(match.Groups["minute"].Value);
			int second = Int32.Parse(match.Groups["second"].Value);

			return $"{year:0000}-{month:00}-{day:00}T{hour:00}:{minute:00}:{second:00}";
		}

		/// <summary>
		/// Accepts "/" or "-" between date parts and a space or "T" before the time. Values are
		/// only padded, never range-checked, so "2023-13-40" still matches.
		/// </summary>
		private static readonly Regex DateTimeRegEx = new Regex(@"(?<year>\d{4})[\/-](?<month>\d{1,2})[\/-](?<day>\d{1,2})[ T](?<hour>\d{1,2}):(?<minute>\d{1,2}):(?<second>\d{1,2})", RegexOptions.Compiled);
	}
}
