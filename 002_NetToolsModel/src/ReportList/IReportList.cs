/*
 * Contract that reads a pump's report list items through its WebDAV client.
 */
using System.Collections.Generic;
using NetTools.Model.WebDav;

namespace NetTools.Model.ReportList
{
    public interface IReportList
    {
        List<ReportListItem> Get(IWebDav webDav);
    }
}
