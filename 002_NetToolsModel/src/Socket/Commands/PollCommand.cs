/*
 * Builds the keep-alive poll request "$POL#" and times the reply. Request starts the response
 * timer, and Parse stops it once the reply is exactly "#". If the timer expires first, the handler
 * detaches itself, stops the timer and raises PollTimeoutEvent.
 */
using System;

namespace NetTools.Model.Socket.Commands
{
    public class PollCommand : IPollCommand
    {
        private const string Mnemonic = "POL";
        private const string CorrectResponse = "#";
        private string _response = "";
        public event EventHandler<bool> PollTimeoutEvent;

        public void SetInterval(double pollTimerPeriodMs)
        {
            //make the response timer less than the poll timer
            _responseTimer.Interval = pollTimerPeriodMs - 10.0;
        }

        private readonly ISessionTimer _responseTimer;

        public PollCommand(ISessionTimer timer)
        {
            _responseTimer = timer;
        }

        public void Stop()
        {
            _responseTimer.Elapsed -= _responseTimer_Elapsed;
            _responseTimer.Stop();
        }

        public bool IsMnemonic(string input)
        {
            return input == Mnemonic;
        }

        public string Request()
        {
            _response = "";

            _responseTimer.Elapsed += _responseTimer_Elapsed;
            _responseTimer.Start();
            return $"${Mnemonic}#";
        }

        private void _responseTimer_Elapsed(object sender, EventArgs e)
        {
            _responseTimer.Elapsed -= _responseTimer_Elapsed;
            _responseTimer.Stop();
            // Raised on the timer's thread with a null sender; Session treats it as a lost
            // connection.
            PollTimeoutEvent?.Invoke(null, true);
        }

        public bool Parse(char input)
        {
            _response += input;
            // The whole reply since Request is compared, so once any other character arrives this
            // stays false until the next Request, and the timer eventually fires.
            if (_response != CorrectResponse)
                return false;

            _responseTimer.Elapsed -= _responseTimer_Elapsed;
            _responseTimer.Stop();
            return true;
        }
    }
}
