using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using NetTools.Render.Data.Recipe;
using NetTools.Render.Translations;

namespace NetTools.Render.Data.BatchReport
{
    public class ReportTranslator
    {
        private readonly ITranslationsCache _translationsCache;

        public ReportTranslator(ITranslationsCache translationsCache)
        {
            _translationsCache = translationsCache;
        }

        public JToken Translate(JToken report, string locale)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));

            var translate = new DataTranslationsBuilder(_translationsCache)
                .Build(report, locale);

            var translated = new RecipeTranslator(_translationsCache).Translate(report, translate);

            AddTranslationEntries(translated, translate);
            FormatAndTranslateEventValues(translated, translate);

            return translated;
        }

        private void AddTranslationEntries(JToken report, Func<string, string> translate)
        {
            if (!(report.SelectToken("Translations") is JObject translationsObject))
            {
                throw new MissingFieldException("Ttranslations missing");
            }
            translationsObject["USER"] = translate("USER");
            translationsObject["ActiveUser"] = translate("REPORTS_VIEW_ACTIVE_USER");
            translationsObject["Approved"] = translate("BATCH_APPROVAL");
            translationsObject["SecondApproval"] = translate("BATCH_APPROVAL_SECOND");
            translationsObject["BatchSize"] = translate("BATCH_SIZE");
            translationsObject["BatchSize"] = translate("BATCH_SIZE");
            translationsObject["UserName"] = translate("USER_NAME");
            translationsObject["ActiveUser"] = translate("REPORTS_VIEW_ACTIVE_USER");
            translationsObject["ActiveUserChange"] = translate("REPORTS_VIEW_ACTIVE_USER_CHANGED");
            translationsObject["BatchSize"] = translate("BATCH_SIZE");
            translationsObject["BatchName"] = translate("BATCH_NAME");
            translationsObject["SoftwareVersion"] = translate("SOFTWARE_VERSION");
            translationsObject["MainBootVersion"] = translate("SOFTWARE_VERSION_PUMP_BOOT");
            translationsObject["MainApplVersion"] = translate("SOFTWARE_VERSION_PUMP_APP");
            translationsObject["HmiBootVersion"] = translate("SOFTWARE_VERSION_HMI_BOOT");
            translationsObject["HmiApplVersion"] = translate("SOFTWARE_VERSION_HMI_APP");
            translationsObject["IoBootVersion"] = translate("SOFTWARE_VERSION_IOBOARD_BOOT");
            translationsObject["IoApplVersion"] = translate("SOFTWARE_VERSION_IOBOARD_APP");
            translationsObject["DispenseStart"] = translate("REPORTS_VIEW_BATCH_STARTED");
            translationsObject["DispensePause"] = translate("REPORTS_VIEW_BATCH_PAUSED");
            translationsObject["DispenseResume"] = translate("REPORTS_VIEW_BATCH_RESUMED");
            translationsObject["DispenseInterrupt"] =
                translate("REPORTS_VIEW_BATCH_INTERRUPTED");
            translationsObject["DispenseEnd"] = translate("REPORTS_VIEW_BATCH_ENDED");
            translationsObject["BatchSizeChange"] = translate("REPORTS_VIEW_BATCH_SIZE_CHANGED");
            translationsObject["DispenseStartAutofill"] = translate("REPORTS_VIEW_AUTOFILL_STARTED");
            translationsObject["DispenseResumeAutofill"] = translate("REPORTS_VIEW_AUTOFILL_RESUMED");
            translationsObject["FillCount"] = translate("REPORTS_VIEW_FILL_COUNT");
            translationsObject["Calibration"] = translate("REPORTS_VIEW_FLOW_RATE_RECALIBRATION");
            translationsObject["AutofillCalibration"] = translate("AUTOFILL_CALIBRATION");
            translationsObject["DispenseCalibration"] = translate("REPORTS_VIEW_FLOW_RATE_RECALIBRATION");
            translationsObject["IncludedInBatch"] = translate("CALIBRATION_INCLUDED_IN_BATCH");
            translationsObject["RemovedFromBatch"] = translate("CALIBRATION_REMOVED_FROM_BATCH");
            translationsObject["DispenseWeighCheck"] = translate("WEIGH_CHECK");
            translationsObject["AutoRecalibration"] = translate("AUTO_RECALIBRATION");
            translationsObject["WithinLimits"] = translate("REPORTS_VIEW_WITHIN_LIMITS");
            translationsObject["DispenseFluidSample"] = translate("FLUID_SAMPLE");
            translationsObject["DispenseFluidSampleInterrupted"] =
                translate("REPORTS_VIEW_FLUID_SAMPLE_INTERRUPTED");
            translationsObject["PowerOn"] = translate("SYSTEM_POWER_WARNING_LINE1");
            translationsObject["PowerLost"] = translate("REPORTS_POWER_LOST");
            translationsObject["PowerRestored"] = translate("REPORTS_POWER_RESTORED");
            translationsObject["RecipeChange"] = translate("REPORTS_VIEW_RECIPE_INGREDIENT_CHANGED");
            translationsObject["FirstFillDelay"] = translate("FIRST_FILL_DELAY");
            translationsObject["InterfillDelay"] = translate("BETWEEN_FILL_DELAY");
            translationsObject["DispenseNote"] = translate("DISPENSE_NOTE");
            translationsObject["Note"] = "";
            translationsObject["TotalDispensed"] = translate("DISPENSED_TOTAL");
            translationsObject["LogMemoryFull"] = translate("SYSTEM_MEMORY_FULL");
        }

        private static void FormatAndTranslateEventValues(JToken report, Func<string, string> translate)
        {
            var events = report.SelectToken("BatchReport.Events")
                ?.Children()
                .SelectMany(e => e.First)
                .OfType<JObject>();
            if (events == null)
            {
                throw new MissingFieldException("Events missing");
            }
            foreach (var evt in events)
            {
                foreach (var property in evt.Properties())
                {
                    FormatAndTranslateEventValue(property, translate);
                }
            }
        }

        private static void FormatAndTranslateEventValue(JProperty property, Func<string, string> translate)
        {
            switch (property.Name)
            {
                case "Velocity":
                {
                    property.Value = $"{property.Value:0} {translate("UNITS_RPM")}";
                    return;
                }
                default:
                {
                    switch (((string)property.Value)?.ToLower())
                    {
                        case "yes":
                            property.Value = translate("YES");
                            return;
                        case "no":
                            property.Value = translate("NO");
                            return;
                        case "undefined":
                            break;
                        default:
                            return;
                    }
                    property.Value = translate("NOT_APPLICABLE");
                    return;
                }
            }
        }
    }
}
