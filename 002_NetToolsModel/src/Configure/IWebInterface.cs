using NetTools.Model.Pump;
using NetTools.Model.WebDav;

namespace NetTools.Model.Configure
{
    /// <summary>
    /// The pump's web API.
    /// </summary>
    public interface IWebInterface
    {
        void SetNetworkSettings(IWebDav webDav, IpInfo settings);
    }
}
