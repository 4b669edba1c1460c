/*
 * Translates a batch report JSON tree for a given locale in three steps. First a translate
 * function is built from the cache for the report and locale. Then the recipe translator produces
 * the translated report. Finally, label strings and event values are written into that result.
 * Labels go into the report's existing "Translations" object, and each event detail value under
 * "BatchReport.Events" is rewritten in place when it is a velocity or a yes, no or undefined
 * marker. Both of these steps change the token returned by the recipe translator, so they must run
 * after it.
 */
using Newtonsoft.Json.Linq;
using NetTools.Render.Translations;
using System;
using System.Linq;

namespace NetTools.Render.Data.BatchReport
{
    public class ReportTranslator
    {
        /// <summary>
        /// Passed to the data translations builder and to the recipe translator that are created on
        /// every Translate call.
        /// </summary>
        readonly ITranslationsCache _translationsCache;

        public ReportTranslator(ITranslationsCache translationsCache)
        {
            _translationsCache = translationsCache;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null report, and MissingFieldException when the
        /// translated report has no "Translations" object or no "BatchReport.Events"; locale is
        /// only passed on to the translations builder.
        /// </summary>
        public JToken Translate(JToken report, string locale)
        {
            if (report == null)
            {
                throw new ArgumentNullException(nameof(report));
            }

            // The returned function maps a translation id to text in the requested locale, and
            // every later step reuses it.
            var translate = new DataTranslationsBuilder(_translationsCache).Build(report, locale);
            var translatedReport = new Recipe.RecipeTranslator(_translationsCache).Translate(report, translate);
            AddTranslationEntries(translatedReport, translate);
            FormatAndTranslateEventValues(translatedReport, translate);

            return translatedReport;
        }

        /// <summary>
        /// Each key written here replaces any entry of the same name already in the object, so
        /// these labels always reflect the locale chosen for this call.
        /// </summary>
        private void AddTranslationEntries(JToken report, Func<string, string> translate)
        {
            var entries = report.SelectToken("Translations") as JObject;
            if (entries == null)
            {
                throw new MissingFieldException("Ttranslations missing");
            }
            entries["USER"] = translate("USER");
            entries["ActiveUser"] = translate("REPORTS_VIEW_ACTIVE_USER");
            entries["Approved"] = translate("BATCH_APPROVAL");
            entries["SecondApproval"] = translate("BATCH_APPROVAL_SECOND");
            entries["BatchSize"] = translate("BATCH_SIZE");
            entries["UserName"] = translate("USER_NAME");
            entries["ActiveUserChange"] = translate("REPORTS_VIEW_ACTIVE_USER_CHANGED");
            entries["BatchName"] = translate("BATCH_NAME");
            entries["SoftwareVersion"] = translate("SOFTWARE_VERSION");
            entries["MainBootVersion"] = translate("SOFTWARE_VERSION_PUMP_BOOT");
            entries["MainApplVersion"] = translate("SOFTWARE_VERSION_PUMP_APP");
            entries["HmiBootVersion"] = translate("SOFTWARE_VERSION_HMI_BOOT");
            entries["HmiApplVersion"] = translate("SOFTWARE_VERSION_HMI_APP");
            entries["IoBootVersion"] = translate("SOFTWARE_VERSION_IOBOARD_BOOT");
            entries["IoApplVersion"] = translate("SOFTWARE_VERSION_IOBOARD_APP");
            entries["DispenseStart"] = translate("REPORTS_VIEW_BATCH_STARTED");
            entries["DispensePause"] = translate("REPORTS_VIEW_BATCH_PAUSED");
            entries["DispenseResume"] = translate("REPORTS_VIEW_BATCH_RESUMED");
            entries["DispenseInterrupt"] = translate("REPORTS_VIEW_BATCH_INTERRUPTED");
            entries["DispenseEnd"] = translate("REPORTS_VIEW_BATCH_ENDED");
            entries["BatchSizeChange"] = translate("REPORTS_VIEW_BATCH_SIZE_CHANGED");
            entries["DispenseStartAutofill"] = translate("REPORTS_VIEW_AUTOFILL_STARTED");
            entries["DispenseResumeAutofill"] = translate("REPORTS_VIEW_AUTOFILL_RESUMED");
            entries["FillCount"] = translate("REPORTS_VIEW_FILL_COUNT");
            entries["Calibration"] = translate("REPORTS_VIEW_FLOW_RATE_RECALIBRATION");
            entries["AutofillCalibration"] = translate("AUTOFILL_CALIBRATION");
            entries["DispenseCalibration"] = translate("REPORTS_VIEW_FLOW_RATE_RECALIBRATION");
            entries["IncludedInBatch"] = translate("CALIBRATION_INCLUDED_IN_BATCH");
            entries["RemovedFromBatch"] = translate("CALIBRATION_REMOVED_FROM_BATCH");
            entries["DispenseWeighCheck"] = translate("WEIGH_CHECK");
            entries["AutoRecalibration"] = translate("AUTO_RECALIBRATION");
            entries["WithinLimits"] = translate("REPORTS_VIEW_WITHIN_LIMITS");
            entries["DispenseFluidSample"] = translate("FLUID_SAMPLE");
            entries["DispenseFluidSampleInterrupted"] = translate("REPORTS_VIEW_FLUID_SAMPLE_INTERRUPTED");
            entries["PowerOn"] = translate("SYSTEM_POWER_WARNING_LINE1");
            entries["PowerLost"] = translate("REPORTS_POWER_LOST");
            entries["PowerRestored"] = translate("REPORTS_POWER_RESTORED");
            entries["RecipeChange"] = translate("REPORTS_VIEW_RECIPE_INGREDIENT_CHANGED");
            entries["FirstFillDelay"] = translate("FIRST_FILL_DELAY");
            entries["InterfillDelay"] = translate("BETWEEN_FILL_DELAY");
            entries["DispenseNote"] = translate("DISPENSE_NOTE");
            entries["Note"] = "";
            entries["TotalDispensed"] = translate("DISPENSED_TOTAL");
            entries["LogMemoryFull"] = translate("SYSTEM_MEMORY_FULL");
        }

        /// <summary>
        /// Each element of Events is expected to be an object whose first property holds the detail
        /// object, for example {"DispenseStart": {...}}. e.First picks that property, SelectMany
        /// yields its value, and OfType keeps the value only if it is an object. A missing
        /// "BatchReport.Events" token makes the whole chain null.
        /// </summary>
        private static void FormatAndTranslateEventValues(JToken report, Func<string, string> translate)
        {
            var events = report.SelectToken("BatchReport.Events")
                ?.Children().SelectMany(e => e.First).OfType<JObject>();
            if (events == null)
            {
                throw new MissingFieldException("Events missing");
            }

            foreach (var item in events)
            {
                foreach (var p in item.Properties())
                {
                    FormatAndTranslateEventValue(p, translate);
                }
            }
        }

        /// <summary>
        /// Velocity is checked first, so it is formatted as a whole number followed by the RPM
        /// label and never tested against the yes/no markers; a numeric 1499.6 becomes "1500 " plus
        /// the translated RPM text.
        /// </summary>
        private static void FormatAndTranslateEventValue(JProperty property, Func<string, string> translate)
        {
            if (property.Name == "Velocity")
            {
                property.Value = string.Format("{0:0} {1}", property.Value, translate("UNITS_RPM"));
                return;
            }

            // Matching ignores case, so "Yes" and "YES" both become the translated YES; any other
            // value, including a null value, is left unchanged.
            switch (((string)property.Value)?.ToLower())
            {
                case "yes":
                    property.Value = translate("YES");
                    return;
                case "no":
                    property.Value = translate("NO");
                    return;
                case "undefined":
                    property.Value = translate("NOT_APPLICABLE");
                    return;
            }
        }
    }
}
