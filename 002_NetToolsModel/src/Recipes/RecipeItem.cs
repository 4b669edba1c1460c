/*
 * Flat model of one pump recipe, filled by JsonRecipes through Newtonsoft deserialisation, which
 * matches JSON field names to these property names. Ingredients in Recipes turns the fields into
 * name and value pairs.
 */
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Recipes
{
    public class RecipeItem
    {
        public int Index { get; set; }
        public bool Valid { get; set; }

        public string Name { get; set; }
        public double Volume { get; set; }
        public string TubeSize { get; set; }
        public int Velocity { get; set; }
        public int Acceleration { get; set; }
        public int Deceleration { get; set; }
        public int AntiDrip { get; set; }
        public string MultiFillType { get; set; }
        public int StartDelay { get; set; }
        public int EndDelay { get; set; }
        public double Density { get; set; }
        public double VialWeight { get; set; }

        public string VialWeightToleranceType { get; set; }
        public double VialWeightTolerance { get; set; }

        public string FillLimitsIndicatorUpperLimitType { get; set; }
        public double FillLimitsIndicatorUpperLimit { get; set; }

        public string FillLimitsIndicatorLowerLimitType { get; set; }
        public double FillLimitsIndicatorLowerLimit { get; set; }

        public string AutoRecalibrationUpperLimitType { get; set; }
        public double AutoRecalibrationUpperLimit { get; set; }

        public string AutoRecalibrationLowerLimitType { get; set; }
        public double AutoRecalibrationLowerLimit { get; set; }

        public int RecalibrationReminder { get; set; }
        public int RecalibrationPause { get; set; }
        public string RecalibrationReminderUnits { get; set; }
        public string RecalibrationPauseUnits { get; set; }

        public string CalibrationUnits { get; set; }

        /// <summary>
        /// Not read from the recipe entry. JsonRecipes sets it afterwards to an object holding the
        /// file's Versions block and the raw entry, so the untouched source JSON travels with the
        /// typed fields.
        /// </summary>
        public JToken JsonData { get; set; }
    }
}
