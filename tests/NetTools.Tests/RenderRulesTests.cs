/*
 * Checks the render data rules directly on JSON, with no renderer involved. It covers how the
 * recipe translator formats values and picks labels, and how report events are filtered, renamed
 * and reformatted. It also covers how audit events gain titles and dates, which translations file
 * the cache picks for a version, and how translation lookup falls back by language. Bad input is
 * checked to throw specific exception types.
 */
using System;
using System.IO;
using NetTools.Render.Data.Audit;
using NetTools.Render.Data.BatchReport;
using NetTools.Render.Data.Recipe;
using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NetTools.Tests
{
    public class RenderRulesTests
    {
        /// <summary>
        /// Wraps both parts in the single object Translate expects. The callback returns the id in
        /// angle brackets, so translated words show up in results as, for example, "&lt;OFF&gt;".
        /// </summary>
        private static JToken TranslateRecipe(string recipe, string settings)
        {
            var data = JObject.Parse($"{{\"Recipe\":{recipe},\"Settings\":{settings}}}");
            return new RecipeTranslator(null).Translate(data, id => $"<{id}>")["Recipe"];
        }

        [Fact]
        public void RecipeTranslatorFormatsUnitsAndLimits()
        {
            // The raw values are traced through the asserts below: 2500 becomes 2.5000 mL, 12345
            // becomes 12.3450 g, 1500 becomes 1.5 s and 2500000 becomes 2.5000 g.
            var recipe = TranslateRecipe(
                "{\"Volume\":2500,\"Weight\":12345,\"StartDelay\":1500,\"VialWeight\":2500000,\"VialWeightTolerance\":3," +
                "\"FillLimitsIndicatorUpperLimit\":2.5,\"FillLimitsIndicatorLowerLimit\":5,\"AutoRecalibrationUpperLimit\":1.25," +
                "\"AutoRecalibrationLowerLimit\":0,\"RecalibrationReminder\":30,\"RecalibrationPause\":0}",
                "{\"VialWeightToleranceType\":\"Percent\",\"FillLimitsIndicatorUpperLimitType\":\"Percent\",\"FillLimitsIndicatorLowerLimitType\":\"Percent\"," +
                "\"AutoRecalibrationUpperLimitType\":\"gml\",\"CalibrationUnits\":\"Volume\",\"RecalibrationReminderUnits\":\"Time\"}");

            Assert.Equal("2.5000 mL", (string)recipe["Volume"]);
            Assert.Equal("12.3450 g", (string)recipe["Weight"]);
            Assert.Equal("1.5 s", (string)recipe["StartDelay"]);
            Assert.Equal("2.5000 g", (string)recipe["VialWeight"]);
            Assert.Equal("3.0 %", (string)recipe["VialWeightTolerance"]);
            // Percent limits carry a sign by side: the upper limit 2.5 gets "+" and the lower
            // limit 5 gets "-", each with one decimal.
            Assert.Equal("+2.5 %", (string)recipe["FillLimitsIndicatorUpperLimit"]);
            Assert.Equal("-5.0 %", (string)recipe["FillLimitsIndicatorLowerLimit"]);
            // With type gml and Volume calibration units, 1.25 is shown as mL with four decimals,
            // without the division by 1000 that Volume gets.
            Assert.Equal("+1.2500 mL", (string)recipe["AutoRecalibrationUpperLimit"]);
            // A zero limit or pause is shown as the OFF word instead of a number.
            Assert.Equal("<OFF>", (string)recipe["AutoRecalibrationLowerLimit"]);
            Assert.Equal("30 <UNITS_MINUTES>", (string)recipe["RecalibrationReminder"]);
            Assert.Equal("<OFF>", (string)recipe["RecalibrationPause"]);
            // Velocity is missing from the input yet still comes out as 0 with its unit.
            Assert.Equal("0 <UNITS_RPM>", (string)recipe["Velocity"]);
        }

        [Fact]
        public void RecipeTranslatorLabelsFollowMultiFillTypeAndNeedRecipeAndSettings()
        {
            // With MultiFillType TimeDelay, the delays are labelled as first-fill and between-fill
            // delays. EndDelay gets a label though it is not in the recipe, and an unknown key is
            // labelled with its own name.
            var data = JObject.Parse("{\"Recipe\":{\"StartDelay\":0,\"Unknown\":1},\"Settings\":{\"MultiFillType\":\"TimeDelay\",\"CalibrationUnits\":\"Weight\"}}");
            var labels = new RecipeTranslator(null).Translate(data, id => id)["Translations"];
            Assert.Equal("FIRST_FILL_DELAY", (string)labels["StartDelay"]);
            Assert.Equal("BETWEEN_FILL_DELAY", (string)labels["EndDelay"]);
            Assert.Equal("Unknown", (string)labels["Unknown"]);

            // Both Recipe and Settings are required; leaving out either throws
            // MissingFieldException.
            Assert.Throws<MissingFieldException>(() => new RecipeTranslator(null).Translate(JObject.Parse("{\"Settings\":{}}"), id => id));
            Assert.Throws<MissingFieldException>(() => new RecipeTranslator(null).Translate(JObject.Parse("{\"Recipe\":{}}"), id => id));
        }

        [Fact]
        public void ReportEventsAdjustValuesAndNames()
        {
            // Eight entries go in, and the DispenseSettings and ActiveUser entries yield no
            // events, leaving six. BatchSize 50 still sets the denominator for FillCount.
            var report = JObject.Parse(@"{""BatchReport"":[{""DispenseSettings"":{""BatchSize"":50}},{""ActiveUser"":{""UserName"":""x""}},
                {""DispenseEnd"":{""FillCount"":7}},
                {""DispenseNote"":{""Note"":""short " + new string('a', 30) + @"""}},
                {""RecipeChange"":{""Ingredient"":""StartDelay"",""Value"":2500}},
                {""DispenseResume"":{""Autofill"":""True"",""Timestamp"":""t""}},
                {""DispenseCalibration"":{""WeighCheck"":true,""Value"":""1.2 g"",""RemoveFillFromBatch"":true}},
                {""AutofillCalibration"":{""TotalDispensed"":1500.5}}]}");

            var events = (JArray)ReportEvents.Create(report);

            Assert.Equal(6, events.Count);
            Assert.Equal("7 / 50", (string)events[0]["DispenseEnd"]["FillCount"]);
            // The 36-character note gets a hyphen after its 31st character: "short " plus 25 a's,
            // then "-", then the last five.
            Assert.Equal("short " + new string('a', 25) + "-aaaaa", (string)events[1]["DispenseNote"]["Note"]);
            // A recipe change is re-keyed by its ingredient, with the value formatted for that
            // ingredient and the Ingredient field removed.
            Assert.Equal("2.5 s", (string)events[2]["RecipeChange"]["StartDelay"]);
            Assert.Null(events[2]["RecipeChange"]["Ingredient"]);
            Assert.NotNull(events[3]["DispenseResumeAutofill"]);
            // WeighCheck true renames the event, moves Value to Weight and turns
            // RemoveFillFromBatch into RemovedFromBatch.
            var calibration = events[4]["DispenseWeighCheck"];
            Assert.Equal("1.2 g", (string)calibration["Weight"]);
            Assert.NotNull(calibration["RemovedFromBatch"]);
            Assert.Equal("1.5005 g", (string)events[5]["AutofillCalibration"]["TotalDispensed"]);

            // With a non-numeric BatchSize, FillCount stays a plain integer.
            var unlimited = JObject.Parse(@"{""BatchReport"":[{""DispenseSettings"":{""BatchSize"":""Unlimited""}},{""DispenseEnd"":{""FillCount"":7}}]}");
            Assert.Equal(7, (int)ReportEvents.Create(unlimited)[0]["DispenseEnd"]["FillCount"]);
            Assert.Throws<MissingFieldException>(() => ReportEvents.Create(new JObject()));
        }

        [Fact]
        public void AuditConverterTurnsDatesAndRejectsBadInput()
        {
            // Each single-key event becomes an object with a Title. Only Time is parsed to a date,
            // a date-like At stays a string, and an event without Time gets a null Time.
            var converted = AuditConverter.Convert(JObject.Parse(
                "{\"Events\":[{\"Login\":{\"Time\":\"2024-03-01T09:00:00\",\"User\":\"admin\",\"At\":\"2024-03-01 09:00\"}},{\"Empty\":1}]}"));

            var login = converted["Events"][0];
            Assert.Equal("Login", (string)login["Title"]);
            Assert.Equal(JTokenType.Date, login["Time"].Type);
            Assert.Equal(new DateTime(2024, 3, 1, 9, 0, 0), (DateTime)login["Time"]);
            Assert.Equal(JTokenType.String, login["At"].Type);
            Assert.Equal("admin", (string)login["User"]);
            Assert.Equal(JTokenType.Null, converted["Events"][1]["Time"].Type);

            // A missing Events field, a non-object entry and a null input each throw a different
            // exception type.
            Assert.Throws<MissingFieldException>(() => AuditConverter.Convert(new JObject()));
            Assert.Throws<ArrayTypeMismatchException>(() => AuditConverter.Convert(JObject.Parse("{\"Events\":[1]}")));
            Assert.Throws<ArgumentNullException>(() => AuditConverter.Convert(null));
        }

        [Fact]
        public void TranslationsCachePicksNewestNotNewerVersion()
        {
            // Three versioned files and one whose name holds no version. "old" is never chosen by
            // any assertion below.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            foreach (var version in new[] { "2.1.0", "2.0.0", "1.5.0" })
            {
                File.WriteAllText(Path.Combine(folder, $"Translations.{version}.xml"), "<t/>");
            }
            File.WriteAllText(Path.Combine(folder, "Translations.old.xml"), "<t/>");

            // With true, the cache picks the newest file not newer than the request: 2.0.3 gets
            // 2.0.0. A request older than all files gets the oldest, 1.5.0, and a non-version
            // request gets the newest.
            var release = new TranslationsCache(folder, true);
            Assert.Equal(new Version(2, 0, 0), release.ForVersion("2.0.3").Version);
            Assert.Equal(new Version(1, 5, 0), release.ForVersion("1.0.0").Version);
            Assert.Equal(new Version(2, 1, 0), release.ForVersion("CURRENT").Version);
            // With false, the newest file is chosen whatever version is asked for.
            Assert.Equal(new Version(2, 1, 0), new TranslationsCache(folder, false).ForVersion("1.5.0").Version);

            File.WriteAllText(Path.Combine(folder, "Translations.xml"), "<t/>");
            // Once an unversioned Translations.xml exists, the false-mode cache uses it, and it
            // reports version 0.0.0.
            Assert.Equal(new Version(0, 0, 0), new TranslationsCache(folder, false).ForVersion("2.0.0").Version);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TranslationsXmlFallsBackToLanguageCode()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<translations><trans-unit name=\"YES\"><target language=\"en\">Yes</target>" +
                "<target language=\"de-DE\">Ja</target></trans-unit></translations>");
            // Lookup falls back from de-CH to the de-DE target by language code. A language with
            // no target, or an unknown id, gives the bracketed "[id:language]" form.
            var translations = new TranslationsXml(new Version(1, 0, 0), file);

            Assert.Equal("Yes", translations.Translate("YES", "en"));
            Assert.Equal("Ja", translations.Translate("YES", "de-CH"));
            Assert.Equal("[YES:fr]", translations.Translate("YES", "fr"));
            Assert.Equal("[NO:en]", translations.Translate("NO", "en"));
            File.Delete(file);
        }
    }
}
