/*
 * Carries the audit files found on the pump at Ip; List is empty when the file request failed.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace NetTools.Model.Audit
{
    public class AuditListTaskEventArgs : EventArgs
    {
        public AuditListTaskEventArgs(IPAddress ip, List<AuditFile> list)
        {
            Ip = ip;
            List = list;
        }

        public IPAddress Ip { get; }
        public List<AuditFile> List { get; }
    }
}
