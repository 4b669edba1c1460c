/*
 * Fetches a pump's recipes and renders single recipes as PDF or RTF. Request stores the session
 * and WebDav connection and asks the pump to export its recipes. When the session calls back,
 * Recipes.pf7 is read over WebDav, tabs become commas, JsonRecipes parses the text and the items
 * are raised through RecipesRequestEvent. Because the session and connection are held in fields,
 * one request should finish before the next starts on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NetTools.Common.Utility;
using NetTools.Model.Socket;
using NetTools.Model.Socket.Commands;
using NetTools.Model.WebDav;
using NetTools.Render.Rendering;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Recipes
{
    public class Recipes : IRecipes
    {
        /// <summary>
        /// Raised on every outcome of a request; after a failure or an empty file, RecipeItems is
        /// the empty list, the same as for a pump with no recipes.
        /// </summary>
        public event EventHandler<RecipesRequestEventArgs> RecipesRequestEvent;
        private readonly IPdfRenderer _pdf;
        private readonly IRtfRenderer _rtf;
        private ISession _session;
        private IWebDav _webDav;
        private const string RecipesFileName = "Recipes.pf7";

        public Recipes(IPdfRenderer pdf, IRtfRenderer rtf)
        {
            _pdf = pdf;
            _rtf = rtf;
            _session = null;
            _webDav = null;
        }

        /// <summary>
        /// Returns only whether the request was sent; the recipes arrive later through the callback
        /// and the event. The fields are set before RequestFile because the callback reads them.
        /// </summary>
        public bool Request(ISession session, IWebDav webDav)
        {
            _session = session;
            _webDav = webDav;
            return session.RequestFile(OnRequestFileCommand, FileRequestType.ExportRecipes, 0);
        }

        private void OnRequestFileCommand(bool success)
        {
            // Built first so that every path raises the event with the pump's address, taken from
            // the stored session.
            var requestEventArgs = new RecipesRequestEventArgs(_session.IpAddress);
            if (!success)
            {
                RecipesRequestEvent?.Invoke(this, requestEventArgs);
                _session = null;
                return;
            }

            string file = _webDav.ReadFileAsString(RecipesFileName, true);
            // An empty read is reported like a failure, with no items.
            if (file.Length == 0)
            {
                RecipesRequestEvent?.Invoke(this, requestEventArgs);
                return;
            }

            // Convert tabs to commas
            file = file.Replace('\t', ',');

            JsonRecipes jsonRecipes = new JsonRecipes();

            requestEventArgs.RecipeItems = jsonRecipes.Deserialise(file);
            RecipesRequestEvent?.Invoke(this, requestEventArgs);
            // Cleared after listeners have run, so the instance keeps no reference to the pump's
            // connection.
            _session = null;
            _webDav = null;
        }

        /// <summary>
        /// Builds display pairs in a fixed order, one for each recipe field except Index, Valid and
        /// JsonData. Doubles use the invariant culture, so a volume of 2.5 always reads "2.5",
        /// while integers use the default format; string fields pass through as they are and may be
        /// null.
        /// </summary>
        public List<KeyValuePair<string, string>> Ingredients(RecipeItem recipe)
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Name", recipe.Name),
                new KeyValuePair<string, string>("Volume", recipe.Volume.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("Density", recipe.Density.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("TubeSize", recipe.TubeSize),
                new KeyValuePair<string, string>("Velocity", recipe.Velocity.ToString()),
                new KeyValuePair<string, string>("Acceleration", recipe.Acceleration.ToString()),
                new KeyValuePair<string, string>("Deceleration", recipe.Deceleration.ToString()),
                new KeyValuePair<string, string>("AntiDrip", recipe.AntiDrip.ToString()),
                new KeyValuePair<string, string>("MultiFillType", recipe.MultiFillType),
                new KeyValuePair<string, string>("StartDelay", recipe.StartDelay.ToString()),
                new KeyValuePair<string, string>("EndDelay", recipe.EndDelay.ToString()),
                new KeyValuePair<string, string>("VialWeight", recipe.VialWeight.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("VialWeightToleranceType", recipe.VialWeightToleranceType),
                new KeyValuePair<string, string>("VialWeightTolerance", recipe.VialWeightTolerance.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("FillLimitsIndicatorUpperLimitType", recipe.FillLimitsIndicatorUpperLimitType),
                new KeyValuePair<string, string>("FillLimitsIndicatorUpperLimit", recipe.FillLimitsIndicatorUpperLimit.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("FillLimitsIndicatorLowerLimitType", recipe.FillLimitsIndicatorLowerLimitType),
                new KeyValuePair<string, string>("FillLimitsIndicatorLowerLimit", recipe.FillLimitsIndicatorLowerLimit.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("AutoRecalibrationUpperLimitType", recipe.AutoRecalibrationUpperLimitType),
                new KeyValuePair<string, string>("AutoRecalibrationUpperLimit", recipe.AutoRecalibrationUpperLimit.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("AutoRecalibrationLowerLimitType", recipe.AutoRecalibrationLowerLimitType),
                new KeyValuePair<string, string>("AutoRecalibrationLowerLimit", recipe.AutoRecalibrationLowerLimit.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("RecalibrationReminder", recipe.RecalibrationReminder.ToString()),
                new KeyValuePair<string, string>("RecalibrationPause", recipe.RecalibrationPause.ToString()),
                new KeyValuePair<string, string>("RecalibrationReminderUnits", recipe.RecalibrationReminderUnits),
                new KeyValuePair<string, string>("RecalibrationPauseUnits", recipe.RecalibrationPauseUnits),
                new KeyValuePair<string, string>("CalibrationUnits", recipe.CalibrationUnits)
            };
        }

        /// <summary>
        /// Sets the user name on the shared renderer first, so the render call that follows uses
        /// it.
        /// </summary>
        public void SaveAsPdf(JToken recipe, string filename, string username)
        {
            _pdf.SetUsername(username);
            _pdf.RenderRecipe(recipe, filename);
        }

        /// <summary>
        /// Returns the RTF text instead of writing a file; the parameter named report holds a
        /// recipe token.
        /// </summary>
        public string RenderAsRtf(JToken report, string username)
        {
            _rtf.SetUsername(username);
            return _rtf.RenderRecipe(report);
        }
    }
}
