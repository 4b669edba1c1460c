/*
 * Contract for listing, reading and exporting a pump's audit files to PDF; the list comes through
 * AuditRequestEvent rather than as a return value.
 */
using System;
using System.Net;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;

namespace NetTools.Model.Audit
{
    public interface IAudit
    {
        event EventHandler<AuditListTaskEventArgs> AuditRequestEvent;

        bool GetFileList(ISession session, IWebDav webDav);
        void PopulateAuditFile(AuditFile file, IPAddress ip);
        void SaveAsPdf(AuditFile file, string serialNumber, string filename, string username);
    }
}
