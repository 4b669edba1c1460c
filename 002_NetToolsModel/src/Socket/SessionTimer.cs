/*
 * Wraps a System.Timers.Timer as a one-shot timer. Start attaches the handler and starts counting.
 * The first expiry detaches the handler, stops the timer and raises Elapsed with a null sender on
 * a thread pool thread. Callers that want a repeating timer, such as the session poll, call Start
 * again from their Elapsed handler.
 */
using System;
using System.Timers;

namespace NetTools.Model.Socket
{

    public class SessionTimer : ISessionTimer
    {
        private Timer _timer = new Timer();
        public event EventHandler Elapsed;

        public double Interval
        {
            get
            {
                return _timer.Interval;
            }
            set
            {
                _timer.Interval = value;
            }
        }

        public void Stop()
        {
            _timer.Elapsed -= _timer_Elapsed;
            _timer.Stop();
        }

        public void Start()
        {
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Elapsed -= _timer_Elapsed;
            _timer.Stop();
            Elapsed?.Invoke(null, EventArgs.Empty);
        }
    }
}
