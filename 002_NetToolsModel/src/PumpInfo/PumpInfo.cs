/*
 * Requests the pump's identity and firmware details through the pump's session and copies them
 * into the NetworkPump passed to Get. Get stores the pump in a field and passes
 * OnSessionRequestPumpInfoEvent as the callback, so the reply is applied later to whichever pump
 * the most recent Get stored. The reply string is parsed as JSON into a PumpInfoItem, and a blank
 * product name leaves the pump unchanged.
 */
using Newtonsoft.Json.Linq;
using NetTools.Model.Pump;
using NLog;
using System;

namespace NetTools.Model.PumpInfo
{
    public class PumpInfo : IPumpInfo
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by Get and read when the reply arrives; replies that arrive after a second Get
        /// update the pump stored by that later call.
        /// </summary>
        private NetworkPump _networkPump;

        #region Public Methods

        public void Get(NetworkPump networkPump)
        {
            _networkPump = networkPump;
            networkPump.Session.RequestPumpInfo(OnSessionRequestPumpInfoEvent);
        }
        #endregion Public Methods

        #region Private Methods

        private void OnSessionRequestPumpInfoEvent(string response)
        {
            try
            {
                var pumpInfo = PumpInfoItem.Deserialise(JToken.Parse(response));

                // Deserialise returns an empty item when conversion fails, so this one check
                // covers both a failed conversion and a reply with no product name.
                if(string.IsNullOrWhiteSpace(pumpInfo.Name))
                    return;

                _networkPump.Id.PumpSerialNumber = pumpInfo.PumpSerialNumber;
                _networkPump.Id.AnybusSerialNumber = pumpInfo.AnybusSerialNumber;
                _networkPump.Versions.HmiApplication = pumpInfo.HmiApplicationVersion;
                _networkPump.Versions.HmiBootloader = pumpInfo.HmiBootloaderVersion;
                _networkPump.Versions.MainBoardApplication = pumpInfo.MainBoardApplicationVersion;
                _networkPump.Versions.MainBoardBootloader = pumpInfo.MainBoardBootloaderVersion;
                _networkPump.Versions.IoBoardApplication = pumpInfo.IoBoardApplicationVersion;
                _networkPump.Versions.IoBoardBootloader = pumpInfo.IoBoardBootloaderVersion;
                _networkPump.Versions.Anybus = pumpInfo.AnybusFirmwareVersion;
            }
            catch (Exception e)
            {
                // A reply that is not valid JSON throws in JToken.Parse and ends up here, where it
                // is logged under the name of Get.
                Log.Error(e, nameof(Get));
            }
        }

        #endregion Private Methods
    }
}
