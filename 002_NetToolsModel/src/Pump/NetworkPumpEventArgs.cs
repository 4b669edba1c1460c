/*
 * Event data pairing a NetworkPump with a success flag for handlers.
 */
using System;

namespace NetTools.Model.Pump
{
  public class NetworkPumpEventArgs : EventArgs
  {
    public NetworkPumpEventArgs( NetworkPump pump, bool success )
    {
      Pump = pump;
      Success = success;
    }

    public NetworkPump Pump { get; }

    public bool Success { get; }
  }
}
