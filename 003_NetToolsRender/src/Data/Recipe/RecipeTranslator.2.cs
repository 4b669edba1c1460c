using System;
using System.Linq;
using NetTools.Render.Translations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#pragma warning disable CS8602
#pragma warning disable CS8670

namespace NetTools.Render.Data.Recipe
{
	public class RecipeTranslator
	{
		private readonly ITranslationsCache _translationsCache;

		public RecipeTranslator(ITranslationsCache translationsCache)
		{
			_translationsCache = translationsCache;
		}

		public JToken Translate(JToken data, string locale)
		{
            if (data == null)
				throw new ArgumentNullException(nameof(data));
			var translator = new DataTranslationsBuilder(_translationsCache).Build(data, locale);
			return Translate(data, translator);
		}

        private JToken BuildTranslationsTable(JToken ingredients, JToken settings, Func<string, string> translator)
		{
			var table = new JObject();
			foreach (var ingredient in ingredients.OfType<JProperty>())
			{
				table[ingredient.Name] = translator(IngredientNameTranslationEntry(ingredient.Name, settings));
			}
			return table;
		}

        private string IngredientNameTranslationEntry(string ingredient, JToken settings)
		{
			var multiFillType = settings["MultiFillType"]?.ToString();
			var isMultiFill = multiFillType == "TimeDelay";
			switch (ingredient)
            {
                case "Acceleration": return "ACCELERATION";
				case "AntiDrip": return "ANTI_DRIP";
				case "AutoRecalibrationLowerLimit": return "AUTO_RECALIBRATION_LOWER_ABBREVIATED";
				case "AutoRecalibrationUpperLimit": return "AUTO_RECALIBRATION_UPPER_ABBREVIATED";
				case "Deceleration": return "DECELERATION";
				case "Density": return "DENSITY";
				case "EndDelay": return isMultiFill ? "BETWEEN_FILL_DELAY" : "END_DELAY";
				case "FillLimitsIndicatorLowerLimit": return "FILL_LIMITS_INDICATOR_LOWER_ABBREVIATED";
				case "FillLimitsIndicatorUpperLimit": return "FILL_LIMITS_INDICATOR_UPPER_ABBREVIATED";
				case "Name": return "REPORTS_VIEW_RECIPE_NAME";
                case "RecalibrationPause": return "RECALIBRATION_PAUSE";
                case "RecalibrationReminder": return "RECALIBRATION_REMINDER";
                case "StartDelay": return isMultiFill ? "FIRST_FILL_DELAY" : "START_DELAY";
				case "TubeSize": return "TUBE_SIZE";
				case "Velocity": return "SPEED";
				case "VialWeight": return "RECIPE_VIAL_WEIGHT";
				case "VialWeightTolerance": return "RECIPE_VIAL_WEIGHT_TOLERANCE";
				case "Volume": return "VOLUME";
				case "Weight": return "WEIGHT";
                case "WeighCheckFrequency": return "RECIPE_WEIGH_CHECK_FREQUENCY";
				default: return ingredient;
			}
		}

		public JToken Translate(JToken data, Func<string, string> translator)
		{
            if (data == null)
				throw new ArgumentNullException(nameof(data));
			var result = data.DeepClone() as JObject;
			if (result == null)
				return data;

			var ingredients = result["Recipe"] ?? result.SelectToken("BatchReport.Recipe");
			if (ingredients == null)
				throw new MissingFieldException("Recipe missing");
			var settings = result["Settings"] ?? result.SelectToken("BatchReport.Settings");
			if (settings == null)
				throw new MissingFieldException("Settings missing");

			TranslateAndFormatValuesInPlace(ingredients, settings, translator);

			result["Translations"] = BuildTranslationsTable(ingredients, settings, translator);

			return result;
		}
        
        private void TranslateAndFormatValuesInPlace(dynamic ingredientList, dynamic settingsList, Func<string, string> translator)
        {
			var weight = (double?)ingredientList.Weight;
			ingredientList.Volume = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000} mL", ((double?)ingredientList.Volume ?? 0) / 1000);

			ingredientList.Weight = weight is null ? "" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000} g", weight / 1000);
			ingredientList.Velocity = string.Format("{0} {1}", (uint?)ingredientList.Velocity ?? 0, translator("UNITS_RPM"));
			ingredientList.Acceleration = string.Format("{0} / 200", (uint?)ingredientList.Acceleration ?? 0);
			ingredientList.Deceleration = string.Format("{0} / 200", (uint?)ingredientList.Deceleration ?? 0);
			ingredientList.AntiDrip = string.Format("{0} / 10", (uint?)ingredientList.AntiDrip ?? 0);
			ingredientList.StartDelay = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0} s", ((double?)ingredientList.StartDelay ?? 0) / 1000);
			ingredientList.EndDelay = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0} s", ((double?)ingredientList.EndDelay ?? 0) / 1000);
			ingredientList.Density = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000} g/mL", (double?)ingredientList.Density ?? 0);
            ingredientList.VialWeight = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000} g", ((double?)ingredientList.VialWeight ?? 0) / 1000000);
            ingredientList.VialWeightTolerance = FormatTolerance((double?)ingredientList.VialWeightTolerance, (string)settingsList.VialWeightToleranceType);
			ingredientList.WeighCheckFrequency = string.Format("{0} {1}", (uint?)ingredientList.WeighCheckFrequency ?? 0, translator("UNITS_FILLS"));

			ingredientList.FillLimitsIndicatorUpperLimit = FormatLimit((double?)ingredientList.FillLimitsIndicatorUpperLimit ?? 0, (string)settingsList.FillLimitsIndicatorUpperLimitType, (string)settingsList.CalibrationUnits, translator);
			ingredientList.FillLimitsIndicatorLowerLimit = FormatLimit(-((double?)ingredientList.FillLimitsIndicatorLowerLimit ?? 0), (string)settingsList.FillLimitsIndicatorLowerLimitType, (string)settingsList.CalibrationUnits, translator);

			ingredientList.AutoRecalibrationUpperLimit = FormatLimit((double?)ingredientList.AutoRecalibrationUpperLimit ?? 0, (string)settingsList.AutoRecalibrationUpperLimitType, (string)settingsList.CalibrationUnits, translator);
			ingredientList.AutoRecalibrationLowerLimit = FormatLimit(-((double?)ingredientList.AutoRecalibrationLowerLimit ?? 0), (string)settingsList.AutoRecalibrationLowerLimitType, (string)settingsList.CalibrationUnits, translator);

			ingredientList.RecalibrationReminder = FormatRecalibration((uint?)ingredientList.RecalibrationReminder ?? 0, (string)settingsList.RecalibrationReminderUnits, translator);
			ingredientList.RecalibrationPause = FormatRecalibration((uint?)ingredientList.RecalibrationPause ?? 0, (string)settingsList.RecalibrationPauseUnits, translator);
        }

        private string FormatTolerance(double? tolerance, string toleranceType)
        {
            switch (toleranceType)
            {
                case "Percent":
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0} %", tolerance);
                default:
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000} g", tolerance);
            }
		}

        private string FormatLimit(double? limit, string limitType, string units, Func<string, string> translator)
        {
            switch (limitType)
            {
                case "Percent":
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:+0.0;-0.0;0.0} %", limit);
                case "gml":
                    return units == "Volume" ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:+0.0000;-0.0000;0.0000} mL", limit) : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:+0.0000;-0.0000;0.0000} g", limit);
                default:
                    return translator("OFF");
			}
		}

		private string FormatRecalibration(uint? recalibration, string recalibrationType, Func<string, string> translator) {
			if (recalibration == null || recalibration == 0)
				return "Off";
			switch (recalibrationType) {
				case "Time":
					return string.Format("{0} {1}", recalibration, translator("UNITS_MINUTES"));
				case "Fills":
					return string.Format("{0} {1}", recalibration, translator("UNITS_FILLS"));
				default:
					return translator("OFF");
			}
		}
	}
}
