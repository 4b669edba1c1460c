/*
 * Creates one instance of each socket command for a Session to share. The poll command gets its
 * own new SessionTimer to time each reply, separate from the poll timer that is handed to the
 * Session.
 */
using NetTools.Model.Socket.Commands;

namespace NetTools.Model.Socket
{
    public class CommandFactory : ICommandFactory
    {
        public IPollCommand PollCommand { get; }
        public IAuditEventCommand AuditEventCommand { get; }
        public IPurgeAuditJournalCommand PurgeAuditJournalCommand { get; }
        public IRequestFileCommand RequestFileCommand { get; }
        public IRequestPumpInfoCommand RequestPumpInfoCommand { get; }
        public IResetAnybusCommand ResetAnybusCommand { get; }

        public CommandFactory()
        {
            PollCommand = new PollCommand(new SessionTimer());
            AuditEventCommand = new AuditEventCommand();
            PurgeAuditJournalCommand = new PurgeAuditJournalCommand();
            RequestFileCommand = new RequestFileCommand();
            RequestPumpInfoCommand = new RequestPumpInfoCommand();
            ResetAnybusCommand = new ResetAnybusCommand();
        }
    }
}
