/*
 * Contract for discovering pumps on the network, either all of them or one by MAC address,
 * reported through DeviceFoundEvent.
 */
using System;
using NetTools.Model.Pump;

namespace NetTools.Model.Scanner
{
    public interface IScanner
    {
        event EventHandler<NetworkPumpEventArgs> DeviceFoundEvent;

        void DiscoverDevices();
        void DiscoverDevice(string macAddress);
    }
}
