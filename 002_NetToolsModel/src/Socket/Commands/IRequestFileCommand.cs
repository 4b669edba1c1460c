/*
 * Declares a file request selected by type and index, taking a bool callback.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public interface IRequestFileCommand
    {     
        string Request(Action<bool> callback, FileRequestType type, int index);
        bool IsMnemonic(string input);
        bool Parse(char input);
    }
}
