/*
 * Event data carrying one decoded HicpDevice to DeviceFoundEvent listeners.
 */
using System;

namespace NetTools.Model.Scanner.Hicp
{
    public class HicpDeviceEventArgs : EventArgs
   {
      public HicpDeviceEventArgs(HicpDevice hicpDevice)
      {
         HicpDevice = hicpDevice;
      }

      public HicpDevice HicpDevice { get; }
   }
}
