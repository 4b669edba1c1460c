/*
 * Timer contract a session uses, raising Elapsed with a settable Interval.
 */
using System;

namespace NetTools.Model.Socket
{
    public interface ISessionTimer
    {
        event EventHandler Elapsed;

        double Interval { get; set; }
        void Start();
        void Stop();
    }
}
