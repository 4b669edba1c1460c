/*
 * Builds the Events section of a batch report. Elements of the BatchReport array whose first
 * property is not an excluded kind are deep copied into a new array. A fixed sequence of Adjust
 * passes then rewrites the copies in place: it converts units, turns boolean flags into marker
 * properties or new event names, splits overlong note words and flattens recipe changes. Each pass
 * finds its events by recursive JSONPath search over the copied array, so the source report is
 * only read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using NetTools.Common.Utility;

namespace NetTools.Render.Data.BatchReport {
    public static class ReportEvents {
        private const int DispenseNoteMaxWordLength = 25;

        private static readonly List<string> ExcludedEvents = new List<string> {
            "ActiveUser",
            "BatchApproval",
            "BatchSecondApproval",
            "DispenseSettings",
            "Recipe"
        };

        /// <summary>
        /// The interpolation yields the pattern [^ -]{26,}, which matches any run of 26 or more
        /// characters that contains no space or hyphen.
        /// </summary>
        private static readonly Regex DispenseNoteMaxWordLengthPattern =
            new Regex($"[^ -]{{{DispenseNoteMaxWordLength + 1},}}", RegexOptions.Compiled);

        public static JToken Create(JToken report) {
            if (!(report["BatchReport"] is JArray sourceEvents)) {
                throw new MissingFieldException("BatchReport missing");
            }

            var events = new JArray();

            // Only the first property of each element is checked, so an element is copied whole
            // even if later properties have excluded names; empty objects drop out because First
            // is null.
            sourceEvents.Select(e => e.First)
                .OfType<JProperty>()
                .Where(e => !ExcludedEvents.Contains(e.Name))
                .ToList()
                .ForEach(e => events.Add(e.Parent?.DeepClone() ?? new JObject()));

            // Order matters here. AdjustCalibrationAndFluidSample and AdjustCalibrationWeighCheck
            // both look up DispenseCalibration events, and AdjustFillCount runs after
            // AdjustDispenseEnd so the formatted FillCount is the one moved to the end.
            AdjustAutofillCalibration(events);
            AdjustCalibrationAndFluidSample(events);
            AdjustCalibrationWeighCheck(events);
            AdjustDispenseEnd(events, report);
            AdjustDispenseNote(events);
            AdjustDispenseResume(events);
            AdjustDispenseStart(events);
            AdjustFillCount(events);
            AdjustRecipeChange(events);

            return events;
        }

        private static void AdjustAutofillCalibration(JToken events) {
            // Only floating-point TotalDispensed values are divided by 1000 and printed with four
            // decimals, e.g. 1234.5 becomes "1.2345 g"; integer values stay as they are.
            foreach (var autofillCalibration in events.SelectTokens("$..AutofillCalibration")) {
                var totalDispensed = autofillCalibration["TotalDispensed"];

                if (totalDispensed?.Type == JTokenType.Float) {
                    autofillCalibration["TotalDispensed"] =
                        (totalDispensed.Value<double>() / 1000).ToString("0.0000 g", CultureInfo.InvariantCulture);
                }
            }
        }

        private static void AdjustCalibrationAndFluidSample(JToken events) {
            // The matches are collected into a list first because the loop adds, removes and
            // renames properties while walking them.
            var filteredEvents = events.SelectTokens("$..Calibration")
                .Concat(events.SelectTokens("$..DispenseCalibration"))
                .Concat(events.SelectTokens("$..DispenseFluidSample"))
                .ToList();

            foreach (var @event in filteredEvents) {
                var removeFillFromBatch = @event["RemoveFillFromBatch"];
                if (removeFillFromBatch != null) {
                    // The flag becomes an empty marker property, RemovedFromBatch when true and
                    // IncludedInBatch when false, and the flag itself is removed.
                    var value = removeFillFromBatch.Value<bool>() ? "RemovedFromBatch" : "IncludedInBatch";
                    @event[value] = "";
                    @event["RemoveFillFromBatch"]?.Parent?.Remove();
                }

                var calibrationValue = @event["Value"];
                if (calibrationValue != null) {
                    // Value goes to RenameProperty with Weight when its text ends in g, e.g. "12.5
                    // g", or with Volume when it ends in L; other suffixes and blank values keep
                    // the name Value.
                    var stringValue = calibrationValue.Value<string>();
                    if (!string.IsNullOrWhiteSpace(stringValue)) {
                        if (stringValue.EndsWith("g")) {
                            JsonUtility.RenameProperty(calibrationValue.Parent, "Weight");
                        }
                        else if (stringValue.EndsWith("L")) {
                            JsonUtility.RenameProperty(calibrationValue.Parent, "Volume");
                        }
                    }
                }
            }
        }

        private static void AdjustCalibrationWeighCheck(JToken events) {
            var calibrationEvents = events.SelectTokens("$..DispenseCalibration").ToList();

            foreach (var calibration in calibrationEvents) {
                var weighCheck = calibration["WeighCheck"];

                // WeighCheck is dropped in every case. The detached token still holds its value,
                // so a true flag then sends the calibration event to RenameProperty with
                // DispenseWeighCheck.
                weighCheck?.Parent?.Remove();
                if (weighCheck?.Value<bool>() == true) {
                    JsonUtility.RenameProperty(calibration, "DispenseWeighCheck");
                }
            }
        }

        private static void AdjustDispenseEnd(JToken events, JToken report) {
            var batchSizeEvent = report.SelectToken("BatchReport..DispenseSettings.BatchSize");
            // Nothing changes when DispenseSettings has no BatchSize or it is Unlimited; otherwise
            // FillCount 12 with BatchSize 50 becomes "12 / 50".
            if (batchSizeEvent == null || batchSizeEvent.ToString() == "Unlimited") {
                return;
            }

            var dispenseEndEvents = events.SelectTokens("$..DispenseEnd").ToList();
            foreach (var dispenseEnd in dispenseEndEvents) {
                var fillCount = dispenseEnd["FillCount"];
                dispenseEnd["FillCount"] = $"{fillCount} / {batchSizeEvent}";
            }
        }

        private static void AdjustDispenseNote(JToken events) {
            foreach (var note in events.SelectTokens("$..DispenseNote")) {
                var noteValue = note.Value<string>("Note");

                if (!string.IsNullOrWhiteSpace(noteValue)) {
                    // Each long run is replaced by its hyphen-joined chunks. For example, a
                    // 60-character run becomes chunks of 25, 25 and 10 characters, which the
                    // pattern no longer matches.
                    var adjustedValue = DispenseNoteMaxWordLengthPattern.Replace(noteValue, match => SplitLongNoteWord(match.Value));
                    note["Note"] = adjustedValue;
                }
            }
        }

        private static string SplitLongNoteWord(string word) {
            var parts = new List<string>();

            // Math.Min trims the last chunk to what remains, so a 26-character word gives 25 plus
            // 1.
            for (var i = 0; i < word.Length; i += DispenseNoteMaxWordLength) {
                parts.Add(word.Substring(i, Math.Min(DispenseNoteMaxWordLength, word.Length - i)));
            }

            return string.Join("-", parts);
        }

        private static void AdjustDispenseResume(JToken events) {
            var dispenseResumeEvents = events.SelectTokens("$..DispenseResume").ToList();
            foreach (var dispenseResume in dispenseResumeEvents) {
                // Value<string> renders a JSON true as "True", so both a boolean true and the
                // string "True" count, while the text "true" does not.
                var isAutofill = "True" == dispenseResume.Value<string>("Autofill");
                dispenseResume["Autofill"]?.Parent?.Remove();

                if (isAutofill) {
                    JsonUtility.RenameProperty(dispenseResume, "DispenseResumeAutofill");
                }
            }
        }

        private static void AdjustDispenseStart(JToken events) {
            var dispenseStartEvents = events.SelectTokens("$..DispenseStart").ToList();
            foreach (var dispenseStart in dispenseStartEvents) {
                // The event body is replaced by an object holding only its Timestamp. Autofill is
                // then read from the old, detached body, and a true value sends the event property
                // to RenameProperty with DispenseStartAutofill.
                if (dispenseStart.Parent is JProperty eventProperty) {
                    var timestamp = dispenseStart["Timestamp"];
                    eventProperty.Value = new JObject {
                        ["Timestamp"] = timestamp
                    };

                    var isAutofill = "True" == dispenseStart.Value<string>("Autofill");
                    if (isAutofill) {
                        JsonUtility.RenameProperty(eventProperty, "DispenseStartAutofill");
                    }
                }
            }
        }

        private static void AdjustFillCount(JToken events) {
            // First() of each event object is its event property, whose child is the event body;
            // removing and re-adding FillCount moves it to the end of that body with the same
            // value.
            foreach (var item in events.SelectMany(e => e.First())) {
                var fillCount = item["FillCount"];
                if (fillCount != null) {
                    item["FillCount"]?.Parent?.Remove();
                    item["FillCount"] = fillCount;
                }
            }
        }

        /// <summary>
        /// Formats/Renames ingredient event values.
        /// </summary>
        private static void AdjustRecipeChange(JToken events) {
            // For example, Ingredient StartDelay with Value 1500 becomes "StartDelay": "1.5 s",
            // and Acceleration 120 becomes "Acceleration": "120 / 200".
            var recipeChangeEvents = events.SelectTokens("$..RecipeChange").ToList();
            foreach (var recipeChange in recipeChangeEvents) {
                var ingredient = recipeChange.Value<string>("Ingredient");
                if (!string.IsNullOrWhiteSpace(ingredient)) {
                    var value = recipeChange.Value<double>("Value");
                    recipeChange[ingredient] = FormatRecipeChangeValue(ingredient, value);
                    recipeChange["Ingredient"]?.Parent?.Remove();
                    recipeChange["Value"]?.Parent?.Remove();
                }
            }
        }

        private static JToken FormatRecipeChangeValue(string ingredient, double value) {
            // Velocity and any unlisted ingredient keep the raw number, while delays are divided
            // by 1000 and shown in seconds with one decimal.
            switch (ingredient) {
                case "Velocity":
                    return value;
                case "Acceleration":
                case "Deceleration":
                    return $"{value:0} / 200";
                case "AntiDrip":
                    return $"{value:0} / 10";
                case "StartDelay":
                case "FirstFillDelay":
                case "EndDelay":
                case "InterfillDelay":
                    return string.Format(CultureInfo.InvariantCulture, "{0:0.0} s", value / 1000);
                default:
                    return value;
            }
        }
    }
}
