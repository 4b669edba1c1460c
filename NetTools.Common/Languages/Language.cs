using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace NetTools.Common.Languages {
	/*
	 * A UI language the program ships: English, held by the neutral resources, and every culture
	 * with a satellite resource folder beside the program.
	 */
	public class Language {
		public Language (CultureInfo culture) {
			Culture = culture;
		}

		public CultureInfo Culture { get; }

		public static Language[] BuildLanguages () {
			var languages = new List<Language> { new Language(CultureInfo.GetCultureInfo("en")) };
			foreach (var folder in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory)) {
				if (Directory.GetFiles(folder, "*.resources.dll").Length == 0) {
					continue;
				}

				try {
					languages.Add(new Language(CultureInfo.GetCultureInfo(Path.GetFileName(folder))));
				} catch (CultureNotFoundException) {
				}
			}

			return languages.ToArray();
		}
	}
}
