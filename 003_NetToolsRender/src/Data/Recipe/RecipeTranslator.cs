/*
 * Turns a batch report's recipe into report-ready text. It clones the input JSON and finds Recipe
 * and Settings either at the top level or under BatchReport. Each recipe value is then rewritten
 * in place as a formatted string with units, and a Translations object is added that maps each
 * recipe key to its translated label. Localization comes only through the translator function; the
 * locale overload builds that function from the translations cache first. Settings decide units,
 * limit styles and some label choices, so they must belong to the same report as the recipe.
 */
using System;
using System.Globalization;
using System.Linq;
using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data.Recipe
{
    public class RecipeTranslator
    {
        private readonly ITranslationsCache _translationsCache;

        public RecipeTranslator(ITranslationsCache translationsCache)
        {
            _translationsCache = translationsCache;
        }

        /// <summary>
        /// Builds a translator for the locale with DataTranslationsBuilder and passes it to the
        /// other overload, so both overloads format the same way.
        /// </summary>
        public JToken Translate(JToken data, string locale)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            var translator = new DataTranslationsBuilder(_translationsCache).Build(data, locale);
            return Translate(data, translator);
        }

        public JToken Translate(JToken data, Func<string, string> translator)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // The work is done on a deep clone, so the caller's token is never changed. Input that
            // is not a JSON object, such as an array or a scalar, is returned as given without
            // translation.
            var dataCopy = data.DeepClone() as JObject;
            if (dataCopy == null)
            {
                return data;
            }

            // A top-level Recipe wins over BatchReport.Recipe when both exist; the same order
            // applies to Settings below.
            var recipe = dataCopy["Recipe"] ?? dataCopy.SelectToken("BatchReport.Recipe");
            if (recipe == null)
            {
                throw new MissingFieldException("Recipe missing");
            }

            var settings = dataCopy["Settings"] ?? dataCopy.SelectToken("BatchReport.Settings");
            if (settings == null)
            {
                throw new MissingFieldException("Settings missing");
            }

            // Recipe points into the clone, so formatting it in place changes the returned object.
            // This runs before the table is built, and the formatter adds every key it assigns
            // even if the input lacked it, so those keys also get labels.
            TranslateAndFormatValuesInPlace(recipe, settings, translator);

            dataCopy["Translations"] = BuildTranslationsTable(recipe, settings, translator);

            return dataCopy;
        }

        private JToken BuildTranslationsTable(JToken ingredients, JToken settings, Func<string, string> translator)
        {
            var table = new JObject();

            // Only JProperty children are visited, so the table has one entry per recipe key, and
            // keys with no known mapping pass through unchanged to the translator.
            foreach (var ingredient in ingredients.OfType<JProperty>())
            {
                table[ingredient.Name] = translator(IngredientNameTranslationEntry(ingredient.Name, settings));
            }

            return table;
        }

        private string IngredientNameTranslationEntry(string ingredient, JToken settings)
        {
            // The "TimeDelay" multi-fill mode renames only the two delay labels: StartDelay
            // becomes FIRST_FILL_DELAY and EndDelay becomes BETWEEN_FILL_DELAY.
            var isMinicellSetup = settings["MultiFillType"]?.ToString() == "TimeDelay";

            switch (ingredient)
            {
                case "Acceleration":
                    return "ACCELERATION";
                case "AntiDrip":
                    return "ANTI_DRIP";
                case "AutoRecalibrationLowerLimit":
                    return "AUTO_RECALIBRATION_LOWER_ABBREVIATED";
                case "AutoRecalibrationUpperLimit":
                    return "AUTO_RECALIBRATION_UPPER_ABBREVIATED";
                case "Deceleration":
                    return "DECELERATION";
                case "Density":
                    return "DENSITY";
                case "EndDelay":
                    if (isMinicellSetup)
                    {
                        return "BETWEEN_FILL_DELAY";
                    }

                    return "END_DELAY";
                case "FillLimitsIndicatorLowerLimit":
                    return "FILL_LIMITS_INDICATOR_LOWER_ABBREVIATED";
                case "FillLimitsIndicatorUpperLimit":
                    return "FILL_LIMITS_INDICATOR_UPPER_ABBREVIATED";
                case "Name":
                    return "REPORTS_VIEW_RECIPE_NAME";
                case "RecalibrationPause":
                    return "RECALIBRATION_PAUSE";
                case "RecalibrationReminder":
                    return "RECALIBRATION_REMINDER";
                case "StartDelay":
                    if (isMinicellSetup)
                    {
                        return "FIRST_FILL_DELAY";
                    }

                    return "START_DELAY";
                case "TubeSize":
                    return "TUBE_SIZE";
                case "Velocity":
                    return "SPEED";
                case "VialWeight":
                    return "RECIPE_VIAL_WEIGHT";
                case "VialWeightTolerance":
                    return "RECIPE_VIAL_WEIGHT_TOLERANCE";
                case "Volume":
                    return "VOLUME";
                case "Weight":
                    return "WEIGHT";
                case "WeighCheckFrequency":
                    return "RECIPE_WEIGH_CHECK_FREQUENCY";
                default:
                    return ingredient;
            }
        }

        private void TranslateAndFormatValuesInPlace(JToken ingredientList, JToken settingsList, Func<string, string> translator)
        {
            // Dynamic access on the JSON tokens means a missing property reads as null, which the
            // "?? 0" defaults turn into zero, and each assignment creates the property if it was
            // absent.
            dynamic recipe = ingredientList;
            dynamic settings = settingsList;

            // Weight is read before it is overwritten because, unlike Volume, a missing weight
            // gives an empty string rather than zero. Example: Weight 12345 becomes "12.3450 g",
            // and Volume 2500 becomes "2.5000 mL".
            var weight = (double?)recipe.Weight;
            recipe.Volume = string.Format(CultureInfo.InvariantCulture, "{0:0.0000} mL", ((double?)recipe.Volume ?? 0) / 1000);
            recipe.Weight = $"{(weight.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0:0.0000} g", weight / 1000) : "")}";
            recipe.Velocity = $"{((uint?)recipe.Velocity) ?? 0} {translator("UNITS_RPM")}";
            // Acceleration and Deceleration are shown against 200 and AntiDrip against 10, so 150
            // becomes "150 / 200".
            recipe.Acceleration = $"{((uint?)recipe.Acceleration) ?? 0} / 200";
            recipe.Deceleration = $"{((uint?)recipe.Deceleration) ?? 0} / 200";
            recipe.AntiDrip = $"{((uint?)recipe.AntiDrip) ?? 0} / 10";
            // The delays are divided by 1000 and shown with one decimal, so 1500 becomes "1.5 s".
            recipe.StartDelay = string.Format(CultureInfo.InvariantCulture, "{0:0.0} s", ((double?)recipe.StartDelay ?? 0) / 1000);
            recipe.EndDelay = string.Format(CultureInfo.InvariantCulture, "{0:0.0} s", ((double?)recipe.EndDelay ?? 0) / 1000);
            recipe.Density = string.Format(CultureInfo.InvariantCulture, "{0:0.0000} g/mL", (double?)recipe.Density ?? 0);
            // VialWeight is divided by 1,000,000, so 2500000 becomes "2.5000 g". Density is shown
            // as stored, with no scaling.
            recipe.VialWeight = string.Format(CultureInfo.InvariantCulture, "{0:0.0000} g", ((double?)recipe.VialWeight ?? 0) / 1000000);

            // The tolerance is neither scaled nor defaulted. A missing value formats as empty,
            // which leaves only the unit.
            recipe.VialWeightTolerance = FormatTolerance((double?)recipe.VialWeightTolerance, (string)settings.VialWeightToleranceType);
            recipe.WeighCheckFrequency = $"{((uint?)recipe.WeighCheckFrequency) ?? 0} {translator("UNITS_FILLS")}";
            recipe.FillLimitsIndicatorUpperLimit = FormatLimit(
                (double?)recipe.FillLimitsIndicatorUpperLimit ?? 0,
                (string)settings.FillLimitsIndicatorUpperLimitType,
                (string)settings.CalibrationUnits,
                translator);
            // Lower limits are negated so they print with a minus sign. A stored 5 with type
            // "Percent" becomes "-5.0 %", while zero prints "0.0 %" with no sign.
            recipe.FillLimitsIndicatorLowerLimit = FormatLimit(
                -((double?)recipe.FillLimitsIndicatorLowerLimit ?? 0),
                (string)settings.FillLimitsIndicatorLowerLimitType,
                (string)settings.CalibrationUnits,
                translator);
            recipe.AutoRecalibrationUpperLimit = FormatLimit(
                (double?)recipe.AutoRecalibrationUpperLimit ?? 0,
                (string)settings.AutoRecalibrationUpperLimitType,
                (string)settings.CalibrationUnits,
                translator);
            recipe.AutoRecalibrationLowerLimit = FormatLimit(
                -((double?)recipe.AutoRecalibrationLowerLimit ?? 0),
                (string)settings.AutoRecalibrationLowerLimitType,
                (string)settings.CalibrationUnits,
                translator);
            recipe.RecalibrationReminder = FormatRecalibration(
                (uint?)recipe.RecalibrationReminder ?? 0,
                (string)settings.RecalibrationReminderUnits,
                translator);
            recipe.RecalibrationPause = FormatRecalibration(
                (uint?)recipe.RecalibrationPause ?? 0,
                (string)settings.RecalibrationPauseUnits,
                translator);
        }

        /// <summary>
        /// Any type other than "Percent", including null, is shown as grams with four decimals.
        /// </summary>
        private string FormatTolerance(double? tolerance, string toleranceType)
        {
            switch (toleranceType)
            {
                case "Percent":
                    return string.Format(CultureInfo.InvariantCulture, "{0:0.0} %", tolerance);
                default:
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:0.0000} g", tolerance);
                }
            }
        }

        private string FormatLimit(
            double? limit,
            string limitType,
            string units,
            Func<string, string> translator)
        {
            switch (limitType)
            {
                case "Percent":
                    // The three format sections are for positive, negative and zero values, which
                    // forces an explicit plus: 2.5 becomes "+2.5 %".
                    return string.Format(CultureInfo.InvariantCulture, "{0:+0.0;-0.0;0.0} %", limit);
                // For "gml", the unit follows CalibrationUnits: "Volume" gives mL and anything
                // else gives g. Any other limit type, including null, shows the translated OFF
                // label.
                case "gml" when units == "Volume":
                    return string.Format(CultureInfo.InvariantCulture, "{0:+0.0000;-0.0000;0.0000} mL", limit);
                case "gml":
                    return string.Format(CultureInfo.InvariantCulture, "{0:+0.0000;-0.0000;0.0000} g", limit);
                default:
                    return translator("OFF");
            }
        }

        private string FormatRecalibration(
            uint? recalibration,
            string recalibrationType,
            Func<string, string> translator)
        {
            // Zero or missing gives the translated OFF label.
            if (!recalibration.HasValue || recalibration == 0)
            {
                return translator("OFF");
            }

            // The count is followed by the translated unit. For example, 30 with "Time" gives "30
            // " plus the minutes label, and an unknown unit type gives the translated OFF label.
            switch (recalibrationType)
            {
                case "Time":
                    return $"{recalibration} {translator("UNITS_MINUTES")}";
                case "Fills":
                    return $"{recalibration} {translator("UNITS_FILLS")}";
                default:
                    return translator("OFF");
            }
        }
    }
}
