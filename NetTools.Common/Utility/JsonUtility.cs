/*
 * Parses loosely formatted JSON text into a JObject after patching common deviations.
 * Tab-separated fields become commas, date-times are standardised through DateTimeUtility, and
 * bare nan values become the string "NaN". Empty input or any failure returns an empty JObject,
 * and a failure is also logged. RenameProperty swaps a property for a new one with a different
 * name but the same value.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using NLog;
using NetTools.Common.Utility;

namespace NetTools.Common.Utility {
	public static class JsonUtility {
		public static JToken Parse (string content) {
			if (String.IsNullOrWhiteSpace(content)) {
				return new JObject();
			}

			try {
				// Runs only when the text has no commas at all, so normally delimited JSON that
				// happens to contain tabs is left alone.
				if (!content.Contains(",") && content.Contains("\t")) {
					content = TabSeparatorPattern.Replace(content, ",");
				}

				content = DateTimeUtility.StandardiseDateTimes(content);
				content = NaNPattern.Replace(content, "\"NaN\"");
				return JObject.Parse(content);
			} catch (Exception ex) {
				Log.Error(ex, "Parse");
				return new JObject();
			}
		}
		/// <summary>
		/// Accepts either the JProperty itself or its value token and renames the enclosing
		/// property.
		/// </summary>
		public static JProperty RenameProperty(JToken entry, string newName) {
			if (entry == null)
				throw new ArgumentNullException(nameof(entry), "Cannot rename a null token");

			JProperty parent;
			if (entry.Type == JTokenType.Property) {
				if (entry.Parent == null)
					throw new InvalidOperationException("Cannot rename a property with no parent");

				parent = (JProperty) entry;
			} else {
				if (entry.Parent == null || entry.Parent.Type != JTokenType.Property)
					throw new InvalidOperationException("This token's parent is not a JProperty; cannot rename");

				parent = (JProperty)entry.Parent;
			}

			JToken value = parent.Value;
			// Clears the old property's value so the value token is detached before it is attached
			// to the new property.
			parent.Value = null;
			JProperty newProperty = new JProperty(newName, value);
			// Replace puts the new property at the old one's position inside its parent object.
			parent.Replace(newProperty);
			return newProperty;
		}

		/// <summary>
		/// Matches nan only after ":", "[" or ",", and only before a space, comma, "}" or line
		/// break. For example, {"x": NaN} becomes {"x": "NaN"}.
		/// </summary>
		private static readonly Regex NaNPattern = new Regex("(?<=[:\\[,]\\s*)(nan)(?=[ ,}\\r\\n]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Replaces a run of tabs that follows a value character with one comma. For example,
		/// {"a":1&lt;tab&gt;"b":2} becomes {"a":1,"b":2}, while a tab after "{", "[", ":" or "," is
		/// kept.
		/// </summary>
		private static readonly Regex TabSeparatorPattern = new Regex("(?<=[^\\s{\\[,:]\\s*)\\t+", RegexOptions.Compiled);
		private static readonly Logger Log = LogManager.GetCurrentClassLogger();
	}
}
