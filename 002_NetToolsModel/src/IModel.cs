/*
 * Facade the UI uses for pumps identified by IP. It covers scanning, login and device info, and
 * fetching recipes, reports and audit files. It also renders results to PDF or RTF and configures
 * networking. Some requests return only a bool, and their data arrives later through the matching
 * event.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NetTools.Model.Audit;
using NetTools.Model.Configure;
using NetTools.Model.Pump;
using Newtonsoft.Json.Linq;

namespace NetTools.Model
{
    public interface IModel
    {
        event EventHandler<NetworkPumpEventArgs> ModelNetworkPumpFoundEvent;
        event EventHandler<ModelLoginEventArgs> ModelLoginEvent;
        event EventHandler<string> ModelAuditEvent;
        event EventHandler<ReportDownloadEventArgs> ReportDownloadEvent;
        event EventHandler<RecipesDownloadEventArgs> RecipesDownloadEvent;
        event EventHandler<bool> AuditDownloadEvent;

        void Scan();
        void Rescan(NetworkPump pump);
        List<KeyValuePair<string, string>> GetDeviceInfo(IPAddress ip);
        bool Login(IPAddress ip, string username, string password);
        /// <summary>
        /// ReportView passes this user name to PDF export, while its on-screen render uses the pump
        /// node's user.
        /// </summary>
        string GetLoginUsername();
        void RequestPumpInfo(NetworkPump pump);
        bool RefreshRecipeList(IPAddress ip);
        List<KeyValuePair<string, string>> GetRecipe(IPAddress ip, int recipeIndex);
        JToken GetRecipeJson(IPAddress ip, int recipeIndex);
        void SaveRecipeAsPdf(JToken recipe, string filename, string username);
        string RenderRecipeAsRtf(JToken content, string username);
        /// <summary>
        /// A name's position in this list is the reportIndex that GetReport takes, because
        /// ReportsNode numbers its children this way.
        /// </summary>
        List<string> RefreshReportList(IPAddress ip);
        /// <summary>
        /// The report content arrives through ReportDownloadEvent. ReportNode matches that event by
        /// pump IP and report name, and undoes its subscription when this returns false.
        /// </summary>
        bool GetReport(IPAddress ip, int reportIndex);
        void SaveReportAsPdf(JToken content, string filename, string username);
        string RenderReportAsRtf(JToken content, string username);
        bool RefreshAuditFileList(IPAddress ip);
        List<string> GetAuditFileList(IPAddress ip);
        AuditFile GetAuditFile(IPAddress ip, int fileIndex);
        void SaveAuditAsPdf(IPAddress ip, int auditFileIndex, string filename, string username);
        ConfigureNetworkingResult ConfigureNetworking(IPAddress ip, IpInfo settings);
    }
}
