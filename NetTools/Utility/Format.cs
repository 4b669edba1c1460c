/*
 * Appends a pump's display name to a title after a dash; the PumpNode overload passes its Pump to
 * the NetworkPump overload.
 */
using NetTools.Model.Pump;
using NetTools.Pump;

namespace NetTools.Utility
{
    public static class Format
    {
        public static string TitleWithPumpName(string title, PumpNode pump)
        {
            return TitleWithPumpName(title, pump.Pump);
        }

        public static string TitleWithPumpName(string title, NetworkPump pump)
        {
            // For example, title "Settings" and display name "P1" give "Settings - P1".
            return $"{title} - {pump.DisplayName}";
        }
    }
}
