/*
 * Contract for a command that parses replies character by character and raises audit log items.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public interface IAuditEventCommand
    {
        event EventHandler<AuditLogItemEventArgs> AuditLogItemEvent;

        bool IsMnemonic(string input);
        bool Parse(char input);
    }
}
