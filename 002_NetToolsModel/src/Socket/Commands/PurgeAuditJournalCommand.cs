/*
 * Builds the request "$PAJ#" and reports success through a callback once a three-character reply
 * has been read. Parse collects characters until the reply is as long as ",1#", then passes
 * whether it matched exactly; for example, ",0#" gives false.
 */
using NetTools.Model.Audit;
using System;

namespace NetTools.Model.Socket.Commands
{
    public class PurgeAuditJournalCommand : IPurgeAuditJournalCommand
    {
        private const string Mnemonic = "PAJ";
        private const string CorrectResponse = ",1#";
        private Action<bool> _callback;

        private string _response = "";

        public string Request(Action<bool> callback)
        {
            _callback = callback;
            _response = "";
            return $"${Mnemonic}#";
        }

        public bool IsMnemonic(string input)
        {
            return input == Mnemonic;
        }

        public bool Parse(char input)
        {
            _response += input;
            if (_response.Length < CorrectResponse.Length)
                return false;

            _callback(_response == CorrectResponse);
            return true;
        }
    }
}
