/*
 * Contract for a socket session to one pump. The session connects and sends requests whose replies
 * come back through callbacks. It raises connect, disconnect, response and audit item events.
 */
using System;
using System.Net;
using NetTools.Model.Socket.Commands;

namespace NetTools.Model.Socket
{
    public interface ISession
    {
        event EventHandler<bool> SessionConnectEvent;
        event EventHandler<bool> SessionDisconnectEvent;
        event EventHandler<string> SessionResponseEvent;
        event EventHandler<AuditLogItemEventArgs> SessionAuditLogItemEvent;

        string Username { get; set; }
        IPAddress IpAddress { get; }

        bool Connect();
        void Stop();
        bool RequestFile(Action<bool> callback, FileRequestType type, int index);
        bool RequestPurgeAuditJournal(Action<bool> callback);
        bool RequestPumpInfo(Action<string> callback);
        bool ResetAnybus();
        /// <summary>
        /// Looks up the character parser for the command with this mnemonic, such as RQF.
        /// </summary>
        ResponseHandler ResponseHandler(string mnemonic);
    }
}
