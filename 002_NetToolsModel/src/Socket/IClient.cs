/*
 * Contract for a socket connection to one pump address; received text and connection changes are
 * raised as events.
 */
using System;
using System.Net;

namespace NetTools.Model.Socket
{
    public interface IClient
    {
        event EventHandler<string> ClientReceiveEvent;
        event EventHandler<bool> ClientConnectEvent;

        bool Connect(IPAddress ipAddress);
        void StartReceiving();
        bool Send(string data);
        void Disconnect();
    }
}
