using NetTools.Model.Audit;
using System;

namespace NetTools.Model.Socket.Commands
{
    public class PurgeAuditJournalCommand : IPurgeAuditJournalCommand
    {
        private const string Mnemonic = "PAJ";
        private const string CorrectResponse = ",1#";
        private bool _responseHandled;
        private Action<bool> _callback;

        private string _response = "";

        public string Request(Action<bool> callback)
        {
            _callback = callback;
            _response = "";
            _responseHandled = false;
            return $"$PAJ#";
        }

        public bool IsMnemnonic(string input)
        {
            return input == Mnemonic;
        }

        public bool Parse(char input)
        {
            _response += input;
            if (_response.Length < CorrectResponse.Length)
                return false;

            _responseHandled = true;

            _callback(_response == CorrectResponse);
            return _responseHandled;
        }
    }
}
