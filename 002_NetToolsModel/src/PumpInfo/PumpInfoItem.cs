/*
 * Holds the pump information reply as ten string properties that Json.NET binds to the reply's key
 * names, which contain spaces. Deserialise converts a JToken that has already been parsed. If
 * conversion throws, it logs the error and returns an item with every property null, which callers
 * can detect through a null Name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace NetTools.Model.PumpInfo
{
    public class PumpInfoItem
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #region Public Properties

        /// <summary>
        /// These key strings define the wire format, so renaming a property changes nothing on the
        /// wire, but editing a key string does.
        /// </summary>
        [JsonProperty("Product name")]
        public string Name { get; set; }

        [JsonProperty("Product serial number")]
        public string PumpSerialNumber { get; set; }

        [JsonProperty("Anybus serial number")]
        public string AnybusSerialNumber { get; set; }

        [JsonProperty("Anybus firmware version")]
        public string AnybusFirmwareVersion { get; set; }

        [JsonProperty("HMI application firmware version")]
        public string HmiApplicationVersion { get; set; }

        [JsonProperty("HMI bootloader firmware version")]
        public string HmiBootloaderVersion { get; set; }

        [JsonProperty("IO board application firmware version")]
        public string IoBoardApplicationVersion { get; set; }

        [JsonProperty("IO board bootloader firmware version")]
        public string IoBoardBootloaderVersion { get; set; }

        [JsonProperty("Main board application firmware version")]
        public string MainBoardApplicationVersion { get; set; }

        [JsonProperty("Main board bootloader firmware version")]
        public string MainBoardBootloaderVersion { get; set; }

        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Keys missing from the token leave their properties null, and under Json.NET's default
        /// settings any keys without a matching attribute are ignored.
        /// </summary>
        internal static PumpInfoItem Deserialise(JToken json)
        {
            try
            {
                return json.ToObject<PumpInfoItem>();
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Deserialise));
                return new PumpInfoItem();
            }
        }

        #endregion Internal Methods
    }
}
