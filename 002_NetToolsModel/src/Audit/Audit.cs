/*
 * Fetches a pump's audit file list and file contents over WebDAV and renders a chosen file to PDF.
 * GetFileList stores the pump's WebDAV client under its IP, then asks the session for the audit
 * log. When the callback arrives, the Audit folder's non-directory entries become AuditFile
 * objects and are raised in AuditRequestEvent; on failure the list is empty. PopulateAuditFile
 * later reads one file's text through the same stored client. SaveAsPdf passes that content
 * through JsonUtility.Parse to the renderer, so the content must be populated first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NetTools.Common.Utility;
using NetTools.Model.Socket;
using NetTools.Model.Socket.Commands;
using NetTools.Model.WebDav;
using NetTools.Render.Rendering;

namespace NetTools.Model.Audit
{
    /**
     * The pump exports its audit log into the Audit folder of its WebDAV share.
     */
    public class Audit : IAudit
    {
        public event EventHandler<AuditListTaskEventArgs> AuditRequestEvent;

        private readonly IPdfRenderer _pdf;
        /// <summary>
        /// Holds one WebDAV client per pump IP; a later GetFileList for the same IP replaces the
        /// earlier client.
        /// </summary>
        private readonly Dictionary<IPAddress, IWebDav> _webDavs = new Dictionary<IPAddress, IWebDav>();
        private const string AuditFolder = "Audit";

        public Audit(IPdfRenderer pdf)
        {
            _pdf = pdf;
        }

        public bool GetFileList(ISession session, IWebDav webDav)
        {
            var ip = session.IpAddress;
            _webDavs[ip] = webDav;
            return session.RequestFile(success => OnRequestFileCommand(ip, success), FileRequestType.AuditLog, 0);
        }

        private void OnRequestFileCommand(IPAddress ip, bool success)
        {
            var files = new List<AuditFile>();
            if (success)
            {
                files = _webDavs[ip].Directory(AuditFolder)
                    .Where(entry => !entry.IsDirectory)
                    .Select(entry => new AuditFile(entry.Name))
                    .ToList();
            }

            AuditRequestEvent?.Invoke(this, new AuditListTaskEventArgs(ip, files));
        }

        public void PopulateAuditFile(AuditFile file, IPAddress ip)
        {
            // Without an earlier GetFileList for this IP, the file is left unchanged.
            if (_webDavs.TryGetValue(ip, out var webDav))
            {
                file.Content = webDav.ReadFileAsString($"{AuditFolder}/{file.Name}");
            }
        }

        public void SaveAsPdf(AuditFile file, string serialNumber, string filename, string username)
        {
            _pdf.SetUsername(username);
            _pdf.RenderAudit(JsonUtility.Parse(file.Content), serialNumber, filename);
        }
    }
}
