/*
 * Supplies the command objects a session uses, one property per command, such as the file request
 * that RequestFileCommand implements.
 */
using NetTools.Model.Socket.Commands;

namespace NetTools.Model.Socket
{
    public interface ICommandFactory
    {
        IPollCommand PollCommand { get; }
        IAuditEventCommand AuditEventCommand { get; }
        IPurgeAuditJournalCommand PurgeAuditJournalCommand { get; }
        IRequestFileCommand RequestFileCommand { get; }
        IRequestPumpInfoCommand RequestPumpInfoCommand { get; }
        IResetAnybusCommand ResetAnybusCommand { get; }
    }
}
