/*
 * Contract for a discovery service that reports devices through DeviceFoundEvent.
 */
using System;

namespace NetTools.Model.Scanner.Hicp
{
    public interface IHicp
    {
        event EventHandler<HicpDeviceEventArgs> DeviceFoundEvent;

        void Start();
        void Scan();
    }
}
