/*
 * Splits the session's received text into commands. It waits for '$', reads the next three
 * characters as a mnemonic, asks the session for the matching parser and feeds it each following
 * character until the parser returns true. State is kept in fields, so a message split across
 * several receive events continues where the previous chunk stopped.
 */
namespace NetTools.Model.Socket
{
    public class SessionListener : ISessionListener
    {
        private readonly ISession _session;
        private State _state;
        private const char Start = '$';
        private const int MnemonicLength = 3;
        private ResponseHandler _responseHandler;

        private enum State
        {
            WaitingForStart,
            WaitingForMnemonic,
            HandlingResponse
        }

        private string _mnemonic = "";

        public SessionListener(ISession session)
        {
            _session = session;
            _session.SessionResponseEvent += OnSessionResponseEvent;
        }

        private void OnSessionResponseEvent(object sender, string e)
        {
            foreach (var c in e)
            {
                switch (_state)
                {
                    case State.WaitingForStart:
                        if (c == Start)
                        {
                            _state = State.WaitingForMnemonic;
                            _mnemonic = "";
                        }

                        break;

                    case State.WaitingForMnemonic:

                        _mnemonic += c;

                        // For example, with "$POL#", the characters P, O and L form the mnemonic
                        // POL, and the poll parser then receives '#', returns true, and the
                        // listener waits for '$' again.
                        if (_mnemonic.Length == MnemonicLength)
                        {
                            _responseHandler = _session.ResponseHandler(_mnemonic);
                            if (_responseHandler == null)
                            {
                                _state = State.WaitingForStart;
                                // Moves on to the next character; text up to the next '$' is
                                // ignored.
                                continue;
                            }

                            _state = State.HandlingResponse;
                        }
                        break;

                    case State.HandlingResponse:
                        // Every character goes to the parser until it returns true, including any
                        // '$', so a new message cannot start before the current command finishes.
                        if (_responseHandler(c))
                        {
                            _state = State.WaitingForStart;
                        }
                        break;
                }
            }
        }
    }
}
