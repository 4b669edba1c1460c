/*
 * Turns each device reported by the HICP layer into a NetworkPump and raises DeviceFoundEvent.
 * During a targeted search, only the device with the requested MAC is reported, and only once.
 */
using System;
using System.Resources;
using NetTools.Model.Pump;
using NetTools.Model.Resources;
using NetTools.Model.Scanner.Hicp;

namespace NetTools.Model.Scanner
{
    public class Scanner : IScanner
    {
        private readonly IHicp _hicp;

        /// <summary>
        /// An empty value means every device is reported. Otherwise only the matching MAC is
        /// reported, after which the value resets so later scans report everything again.
        /// </summary>
        private string _macAddressToFind = "";

        public event EventHandler<NetworkPumpEventArgs> DeviceFoundEvent;

        public Scanner(IHicp hicp)
        {
            _hicp = hicp;

            _hicp.DeviceFoundEvent += OnHicpDeviceFound;
            _hicp.Start();
        }

        /// <summary>
        /// The nested initializers without new set properties on the Id and IpInfo objects that
        /// NetworkPump already holds. They do not create new objects.
        /// </summary>
        private void OnHicpDeviceFound(object sender, HicpDeviceEventArgs e)
        {
            var device = e.HicpDevice;
            var evt = new NetworkPumpEventArgs(new NetworkPump()
            {
                Id =
                {
                    Name = device.Name
                },
                IpInfo =
                {
                    MacAddress = device.MacAddress,
                    IpAddress = device.IpAddress,
                    Netmask = device.NetMask,
                    Gateway = device.Gateway,
                    Dns1 = device.Dns1,
                    Dns2 = device.Dns2,
                    Hostname = device.Hostname,
                    DhcpEnable = device.DhcpEnable
                }

            }, true);

            if (_macAddressToFind == "")
            {
                DeviceFoundEvent?.Invoke(this, evt);
            }
            else
            {
                if (_macAddressToFind == device.MacAddress)
                {
                    _macAddressToFind = "";
                    DeviceFoundEvent?.Invoke(this, evt);
                }
            }
        }

        public void DiscoverDevices()
        {
            _macAddressToFind = "";
            _hicp.Scan();
        }

        /// <summary>
        /// The MAC is compared as an exact string, so it must use the decoder's hyphenated
        /// uppercase format.
        /// </summary>
        public void DiscoverDevice(string macAddress)
        {
            _macAddressToFind = macAddress;
            _hicp.Scan();
        }
    }
}
