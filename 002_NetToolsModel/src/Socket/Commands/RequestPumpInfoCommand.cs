/*
 * Builds the request "$GPI#" and collects the reply up to the first '#', then hands that text,
 * without the '#', to the callback given to Request. Request clears the buffer and replaces the
 * callback, so only the latest request gets the reply.
 */
namespace NetTools.Model.Socket.Commands
{
    public class RequestPumpInfoCommand : IRequestPumpInfoCommand
    {
        private const string Mnemonic = "GPI";

        private System.Action<string> _callback;
        private string _response = "";

        public bool IsMnemonic(string input)
        {
            return input == Mnemonic;
        }

        public string Request(System.Action<string> callback)
        {
            _callback = callback;
            _response = "";
            return $"${Mnemonic}#";
        }

        public bool Parse(char c)
        {
            if (c !='#')
            {
                _response += c;
                return false;
            }

            _callback(_response);

            return true;
        }
    }

}
