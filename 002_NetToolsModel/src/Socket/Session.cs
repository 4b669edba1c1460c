/*
 * Runs one connection to a device. It opens the client, routes received text through a
 * SessionListener to the command whose mnemonic starts each reply, and keeps the link alive with a
 * periodic poll. Connect waits for one connect result; on success, OnClientConnect starts
 * receiving and starts the poll timer, and each expiry sends a poll and restarts the timer. A late
 * poll reply raises SessionDisconnectEvent and calls Stop. Requests go out only while Connected is
 * true, and each command holds just the callback of its latest request.
 */
using NetTools.Model.Socket.Commands;
using System;
using System.Net;

namespace NetTools.Model.Socket
{
    public class SessionLoginEventArgs : EventArgs
    {
        public SessionLoginEventArgs(bool success, IPAddress ip)
        {
            Success = success;
            Ip = ip;
        }

        public bool Success { get; }
        public IPAddress Ip { get; }
    }

    public class Session : ISession
    {
        private readonly IClient _client;
        private readonly ICommandFactory _commandFactory;
        private readonly ISessionTimer _pollTimer;
        private ISessionListener _sessionListener;
        private IPollCommand _pollCommand;
        private readonly IAuditEventCommand _auditEventCommand;
        private readonly IRequestFileCommand _requestFileCommand;
        private readonly IPurgeAuditJournalCommand _purgeAuditJournalCommand;
        private readonly IRequestPumpInfoCommand _requestPumpInfoCommand;
        private readonly IResetAnybusCommand _resetAnybusCommand;
        /// <summary>
        /// Used both as the gap between polls and, less 10 ms, as the timeout for a poll reply.
        /// </summary>
        private const double PollTimerPeriodMs = 10000.0;

        #region Public Events

        public event EventHandler<bool> SessionConnectEvent;

        public event EventHandler<bool> SessionDisconnectEvent;

        public event EventHandler<string> SessionResponseEvent;

        public event EventHandler<AuditLogItemEventArgs> SessionAuditLogItemEvent;

        #endregion Public Events

        #region Public Properties

        public string Username { get; set; }
        public IPAddress IpAddress { get; private set; }
        public bool Connected { get; private set; }
        public bool LoggedIn { get; private set; }

        #endregion Public Properties

        #region Public C'tors

        public Session(IPAddress ipAddress, IClient client, ICommandFactory commandFactory, ISessionTimer sessionTimer)
        {
            IpAddress = ipAddress;
            _client = client;
            _commandFactory = commandFactory;
            _pollTimer = sessionTimer;
            Connected = false;
            // The listener subscribes to SessionResponseEvent and calls ResponseHandler only when
            // text arrives, so the command fields below are set by the time it needs them.
            _sessionListener = new SessionListener(this);
            _pollCommand = _commandFactory.PollCommand;
            _auditEventCommand = commandFactory.AuditEventCommand;
            _auditEventCommand.AuditLogItemEvent += AuditEventCommand_AuditLogItemEvent;
            _requestFileCommand = commandFactory.RequestFileCommand;
            _purgeAuditJournalCommand = commandFactory.PurgeAuditJournalCommand;
            _requestPumpInfoCommand = commandFactory.RequestPumpInfoCommand;
            _resetAnybusCommand = commandFactory.ResetAnybusCommand;
        }

        #endregion Public C'tors

        #region Public Methods

        public bool Connect()
        {
            // Removed again in OnClientConnect, so each Connect handles exactly one connect
            // result. A disconnect raised later by the receive loop is not seen here, and a lost
            // link surfaces as a poll timeout.
            _client.ClientConnectEvent += OnClientConnect;
            return _client.Connect(IpAddress);
        }

        private void OnClientConnect(object sender, bool e)
        {
            _client.ClientConnectEvent -= OnClientConnect;
            Connected = e;
            SessionConnectEvent?.Invoke(this, e);
            // On failure nothing else is set up, and Connect can be called again.
            if (!e)
                return;

            _client.ClientReceiveEvent += OnClientReceive;
            _client.StartReceiving();

            // Must precede the first poll, because Request starts the response timer with the
            // interval set here: 10000 - 10 = 9990 ms.
            _pollCommand.SetInterval(PollTimerPeriodMs);
            _pollCommand.PollTimeoutEvent += _pollCommand_PollTimeoutEvent;

            _pollTimer.Elapsed += _pollTimer_Elapsed;
            _pollTimer.Interval = PollTimerPeriodMs;
            _pollTimer.Start();
        }

        /// <summary>
        /// Runs on the poll command's timer thread. After Stop, Connected is false, so later
        /// requests return false.
        /// </summary>
        private void _pollCommand_PollTimeoutEvent(object sender, bool e)
        {
            SessionDisconnectEvent?.Invoke(this, true);
            Stop();
        }

        /// <summary>
        /// SessionTimer stops itself before raising Elapsed, so restarting it here repeats the poll
        /// every 10000 ms, each with its own response timer started by Request.
        /// </summary>
        private void _pollTimer_Elapsed(object sender, EventArgs e)
        {
            _client.Send(_pollCommand.Request());
            _pollTimer.Start();
        }

        /// <summary>
        /// Runs on the client's receive thread, so the listener, the command parsers and their
        /// callbacks all run there too.
        /// </summary>
        private void OnClientReceive(object sender, string e)
        {
            SessionResponseEvent?.Invoke(this, e);
        }

        public void Stop()
        {
            _pollTimer.Stop();
            _pollCommand.Stop();
            _client.Disconnect();
            Connected = false;
        }

        /// <summary>
        /// Returns true once the request is handed to the client, whatever the client's own Send
        /// returns.
        /// </summary>
        private bool Send(string request)
        {
            if (!Connected)
                return false;

            _client.Send(request);
            return true;
        }

        public bool RequestFile(Action<bool> callback, FileRequestType type, int index)
        {
            return Send(_requestFileCommand.Request(callback, type, index));
        }

        public bool RequestPurgeAuditJournal(Action<bool> callback)
        {
            return Send(_purgeAuditJournalCommand.Request(callback));
        }

        public bool RequestPumpInfo(Action<string> callback)
        {
            return Send(_requestPumpInfoCommand.Request(callback));
        }

        public bool ResetAnybus()
        {
            return Send(_resetAnybusCommand.Request());
        }

        private void AuditEventCommand_AuditLogItemEvent(object sender, AuditLogItemEventArgs e)
        {
            // Forwarded with a null sender.
            SessionAuditLogItemEvent?.Invoke(null, e);
        }

        #endregion Public Methods

        #region Session Listener

        /// <summary>
        /// SessionListener calls this with each three-character mnemonic, and a null result makes
        /// it skip ahead to the next '$'. No branch matches the reset command's mnemonic, so a
        /// reply starting with RSA is skipped as well.
        /// </summary>
        public ResponseHandler ResponseHandler(string mnemonic)
        {
            if (_pollCommand.IsMnemonic(mnemonic))
            {
                return _pollCommand.Parse;
            }
            else if (_auditEventCommand.IsMnemonic(mnemonic))
            {
                return _auditEventCommand.Parse;
            }
            else if (_requestFileCommand.IsMnemonic(mnemonic))
            {
                return _requestFileCommand.Parse;
            }
            else if (_purgeAuditJournalCommand.IsMnemonic(mnemonic))
            {
                return _purgeAuditJournalCommand.Parse;
            }
            if (_requestPumpInfoCommand.IsMnemonic(mnemonic))
            {
                return _requestPumpInfoCommand.Parse;
            }

            return null;
        }

        #endregion Session Listener
    }
}
