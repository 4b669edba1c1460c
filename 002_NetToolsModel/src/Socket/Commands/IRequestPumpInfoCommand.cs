/*
 * Declares a pump-info request taking a string callback, with per-character reply parsing.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public interface IRequestPumpInfoCommand
    {
        string Request(Action<string> callback);
        bool IsMnemonic(string input);
        bool Parse(char input);
    }
}
