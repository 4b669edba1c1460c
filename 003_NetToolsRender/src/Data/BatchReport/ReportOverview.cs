/*
 * Flattens a nested batch report into one flat JSON object, pulling each overview field from the
 * report with a JSONPath query and storing it under its own name, so callers can read users,
 * approval times, batch settings and firmware versions without knowing where they sit in the tree.
 */
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data.BatchReport
{
    public static class ReportOverview
    {
        public static JToken Create(JToken report)
        {
            // Declared dynamic so each property assignment below adds a named member to the
            // JObject.
            dynamic result = new JObject();
            // The ".." recursive descent finds the node at any depth under BatchReport;
            // SelectToken returns null when nothing matches and throws if more than one node
            // matches.
            result.ActiveUser = report.SelectToken("$.BatchReport..ActiveUser.UserName");
            result.ApprovalUser = report.SelectToken("$.BatchReport..BatchApproval.UserName");
            result.ApprovalTime = report.SelectToken("$.BatchReport..BatchApproval.Timestamp");
            result.SecondApprovalUser = report.SelectToken("$.BatchReport..BatchSecondApproval.UserName");
            result.SecondApprovalTime = report.SelectToken("$.BatchReport..BatchSecondApproval.Timestamp");
            result.BatchName = report.SelectToken("$.BatchReport..DispenseSettings.BatchName");
            result.BatchSize = report.SelectToken("$.BatchReport..DispenseSettings.BatchSize");
            // The six version fields, the report number and the start time all come from the same
            // DispenseStart node.
            result.MainBootVersion = report.SelectToken("$.BatchReport..DispenseStart.MainBootVersion");
            result.MainApplVersion = report.SelectToken("$.BatchReport..DispenseStart.MainApplVersion");
            result.HmiBootVersion = report.SelectToken("$.BatchReport..DispenseStart.HmiBootVersion");
            result.HmiApplVersion = report.SelectToken("$.BatchReport..DispenseStart.HmiApplVersion");
            result.IoBootVersion = report.SelectToken("$.BatchReport..DispenseStart.IoBootVersion");
            result.IoApplVersion = report.SelectToken("$.BatchReport..DispenseStart.IoApplVersion");
            result.ReportNumber = report.SelectToken("$.BatchReport..DispenseStart.ReportNumber");
            result.DispenseStart = report.SelectToken("$.BatchReport..DispenseStart.Timestamp");
            return result;
        }
    }
}
