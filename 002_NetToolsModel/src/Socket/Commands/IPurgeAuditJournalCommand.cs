/*
 * Declares a purge request taking a bool callback, with per-character reply parsing.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public interface IPurgeAuditJournalCommand
    {
        string Request(Action<bool> callback);
        bool IsMnemonic(string input);
        bool Parse(char input);
    }
}
