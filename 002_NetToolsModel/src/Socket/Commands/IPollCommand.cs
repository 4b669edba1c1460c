/*
 * Declares a timed poll command that builds a request string and parses replies character by
 * character.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public interface IPollCommand
    {
        event EventHandler<bool> PollTimeoutEvent;

        void SetInterval(double pollTimerPeriodMs);
        void Stop();
        string Request();
        bool IsMnemonic(string input);
        bool Parse(char input);
    }
}
