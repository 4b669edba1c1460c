/*
 * Contract with one call that gets information for a given network pump.
 */
using NetTools.Model.Pump;

namespace NetTools.Model.PumpInfo
{
    public interface IPumpInfo
    {
        void Get(NetworkPump networkPump);
    }
}
