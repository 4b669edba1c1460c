/*
 * Lists the kinds of file that can be requested through a file request.
 */
using NLog;

namespace NetTools.Model.Socket.Commands
{
    public enum FileRequestType
    {
        AuditLog,
        Backup,
        ErrorLog,
        ExportRecipes,
        ExportReport
    }
}
