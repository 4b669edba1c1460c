/*
 * Turns pump discovery results into a list of connected pumps and gives the UI a per-IP front end
 * for login, device info, recipes, reports, audit files and network settings. Discovery events add
 * a pump and open a session. The pump is announced only after the session connects, and it is
 * dropped again on failure, disconnect or rescan. Login must run before the recipe, report and
 * audit calls, because it attaches the WebDav client those calls hand to their collaborators.
 * Recipe, report and audit-list downloads finish later, through events that store the results on
 * the pump and then raise this class's own events.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Resources;
using System.Threading.Tasks;
using NetTools.Model.Audit;
using NetTools.Model.Configure;
using NetTools.Model.Pump;
using NetTools.Model.PumpInfo;
using NetTools.Model.Recipes;
using NetTools.Model.Report;
using NetTools.Model.ReportList;
using NetTools.Model.Resources;
using NetTools.Model.Scanner;
using NetTools.Model.Socket;
using NetTools.Model.Socket.Commands;
using NetTools.Model.WebDav;


namespace NetTools.Model
{
    /// <summary>
    /// Raised by Login after every attempt, whether it succeeded or failed, with the IP of the pump
    /// that was tried.
    /// </summary>
    public class ModelLoginEventArgs : EventArgs
    {
        public ModelLoginEventArgs(IPAddress ip, bool success)
        {
            Ip = ip;
            Success = success;
        }

        public IPAddress Ip { get; }

        public bool Success { get; }
    }

    /// <summary>
    /// When a completed report download names a pump that is no longer listed, ReportItem is null
    /// and Success is false.
    /// </summary>
    public class ReportDownloadEventArgs : EventArgs
    {
        public ReportDownloadEventArgs(IPAddress ip, ReportItem reportItem, bool success)
        {
            Ip = ip;
            ReportItem = reportItem;
            Success = success;
        }

        public IPAddress Ip { get; }

        public ReportItem ReportItem { get; }

        public bool Success { get; }
    }

    public class Model : IModel
    {
        private readonly IScanner _scanner;
        private readonly IPumpInfo _pumpInfo;
        private readonly IReportList _reportList;
        private readonly IRecipes _recipes;
        private readonly IReport _report;
        private readonly IAudit _audit;
        private readonly IWebInterface _webInterface;

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Pumps admitted by OnScannerDeviceFound, which allows at most one entry per IP because
        /// nearly every lookup here matches on IP address. Entries are removed on connect failure,
        /// on disconnect and in Rescan, and Scan clears the whole list.
        /// </summary>
        private readonly List<NetworkPump> _networkPumps;
        public event EventHandler<NetworkPumpEventArgs> ModelNetworkPumpFoundEvent;
        public event EventHandler<ModelLoginEventArgs> ModelLoginEvent;
        public event EventHandler<string> ModelAuditEvent;
        public event EventHandler<ReportDownloadEventArgs> ReportDownloadEvent;
        public event EventHandler<RecipesDownloadEventArgs> RecipesDownloadEvent;
        public event EventHandler<bool> AuditDownloadEvent;

        /// <summary>
        /// A single value shared by all pumps. Login resets it to empty at the start of every
        /// attempt, so a failed attempt also clears the previous user.
        /// </summary>
        private string _loginUsername = "";

        /// <summary>
        /// Subscribes to the scanner, recipes, report and audit events so that their asynchronous
        /// results come back through this class. The pumpInfo, reportList and webInterface
        /// collaborators are only called directly.
        /// </summary>
        public Model(IScanner scanner, 
            IPumpInfo pumpInfo, 
            IReportList reportList,
            IRecipes recipes,
            IReport report,
            IAudit audit,
            IWebInterface webInterface)
        {
            _networkPumps = new List<NetworkPump>();
            _scanner = scanner;
            _scanner.DeviceFoundEvent += OnScannerDeviceFound;

            _pumpInfo = pumpInfo;

            _recipes = recipes;
            _recipes.RecipesRequestEvent += OnRecipesRequestEvent;

            _reportList = reportList;

            _report = report;
            _report.ReportRequestEvent += OnReportRequestEvent;

            _audit = audit;
            _audit.AuditRequestEvent += this.OnAuditRequestEvent;

            _webInterface = webInterface;
        }

        /// <summary>
        /// Stops each existing session before clearing the list. Pumps come back only when
        /// discovery raises events that pass OnScannerDeviceFound.
        /// </summary>
        public void Scan()
        {
            Log.Info("Scan");

            foreach (var np in _networkPumps)
            {
                if (np.Session != null)
                {
                    np.Session.Stop();
                }
            }

            _networkPumps.Clear();
            _scanner.DiscoverDevices();
        }

        /// <summary>
        /// Finds the pump by object equality, not by IP, and stops its session and WebDav. It
        /// raises the found event with false so listeners drop the pump, then removes it. After
        /// blocking the calling thread for five seconds, it asks the scanner for that MAC only, so
        /// only this device can re-enter.
        /// </summary>
        public void Rescan(NetworkPump pump)
        {
            Log.Info("Rescan for mac {mac}", pump.IpInfo.MacAddress);
            
            var i = _networkPumps.FindIndex(a => Equals(a, pump));
            if (i == -1)
            {
                return;
            }

            var p = _networkPumps[i];
            p.Session.Stop();
            p.WebDav.Stop();
            var evt = new NetworkPumpEventArgs(p, false);

            ModelNetworkPumpFoundEvent?.Invoke(this, evt);

            _networkPumps.RemoveAt(i);

            Task.Delay(5000).Wait();
            _scanner.DiscoverDevice(pump.IpInfo.MacAddress);
        }

        private void OnScannerDeviceFound(object sender, NetworkPumpEventArgs e)
        {
            Log.Info("OnScannerDeviceFound ip {$ip}, hostname {hostname}", e.Pump.IpInfo.IpAddress, e.Pump.IpInfo.Hostname);

            if (e.Pump.Id.Name != "JalraRel PF7+")
            {
                Log.Info("OnScannerDeviceFound ignored name {name}", e.Pump.Id.Name);
                return;
            }

            if (e.Pump.IpInfo.IpAddress.Equals(IPAddress.Any))
            {
                Log.Info("OnScannerDeviceFound ignored null ip {$ip}", e.Pump.IpInfo.IpAddress);
                return;
            }

            var exists = _networkPumps.Any(p => Equals(e.Pump.IpInfo.IpAddress, p.IpInfo.IpAddress));
            if (exists)
            {
                Log.Info("OnScannerDeviceFound ignored existing ip {$ip}", e.Pump.IpInfo.IpAddress);
                return;
            }

            // The pump must be in the list before Connect, because the connect handler looks it up
            // by IP and silently returns if it is missing.
            _networkPumps.Add(e.Pump);

            e.Pump.Session = new Session(e.Pump.IpInfo.IpAddress, new Client(), new CommandFactory(), new SessionTimer());
            e.Pump.Session.SessionConnectEvent += OnSessionConnectEvent;
            e.Pump.Session.SessionDisconnectEvent += OnSessionDisconnectEvent;
            e.Pump.Session.Connect();
        }

        /// <summary>
        /// Unsubscribes itself, so only the first connect result of each session is handled. On
        /// success it announces the pump. On failure it only removes the pump, with no event,
        /// because listeners were never told about it.
        /// </summary>
        private void OnSessionConnectEvent(object sender, bool e)
        {
            var session = (Session)sender;
            session.SessionConnectEvent -= OnSessionConnectEvent;

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, session.IpAddress));
            if (i == -1)
            {
                return;
            }

            if (e)
            {
                Log.Info("OnSessionConnectEvent connected {$ip}", session.IpAddress);
                var evt = new NetworkPumpEventArgs(_networkPumps[i], true);
                ModelNetworkPumpFoundEvent?.Invoke(this, evt);
                return;
            }

            Log.Info("OnSessionConnectEvent connection failed {$ip}", session.IpAddress);
            _networkPumps.RemoveAt(i);
        }

        /// <summary>
        /// Unsubscribes itself, announces the removal with false and drops the pump. The bool
        /// argument is not used.
        /// </summary>
        private void OnSessionDisconnectEvent(object sender, bool e)
        {
            var session = (Session)sender;
            session.SessionDisconnectEvent -= OnSessionDisconnectEvent;

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, session.IpAddress));
            if (i == -1)
            {
                return;
            }

            Log.Info("OnSessionDisconnectEvent disconnected {$ip}", session.IpAddress);

            var evt = new NetworkPumpEventArgs(_networkPumps[i], false);
            ModelNetworkPumpFoundEvent?.Invoke(this, evt);

            _networkPumps.RemoveAt(i);
        }

        /// <summary>
        /// Builds ordered label/value pairs, with labels from ModelResource. A missing netmask or
        /// gateway gives a null value through the ?. operator. The index must already be valid.
        /// </summary>
        private List<KeyValuePair<string, string>> GetDeviceInfo(int index)
        {
            var retval = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_Name, _networkPumps[index].Id.Name),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_PumpSerialNumber, _networkPumps[index].Id.PumpSerialNumber),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_MacAddress, _networkPumps[index].IpInfo.MacAddress),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_IpAddress, _networkPumps[index].IpInfo.IpAddress.ToString()),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_HostName, _networkPumps[index].IpInfo.Hostname),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_SubnetAddress, _networkPumps[index].IpInfo.Netmask?.ToString()),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_GatewayAddress, _networkPumps[index].IpInfo.Gateway?.ToString()),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_HmiAppVersion, _networkPumps[index].Versions.HmiApplication),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_HmiBootVersion, _networkPumps[index].Versions.HmiBootloader),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_MainBoardAppVersion, _networkPumps[index].Versions.MainBoardApplication),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_MainBoardBootVersion, _networkPumps[index].Versions.MainBoardBootloader),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_IoBoardAppVersion, _networkPumps[index].Versions.IoBoardApplication),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_IoBoardBootVersion, _networkPumps[index].Versions.IoBoardBootloader),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_AnybusSerialNumber, _networkPumps[index].Id.AnybusSerialNumber),
                new KeyValuePair<string, string>(ModelResource.DeviceInfo_AnybusVersion, _networkPumps[index].Versions.Anybus)
            };
            Log.Info("GetDeviceInfo {deviceinfo}", retval);
            return retval;
        }

        /// <summary>
        /// Returns an empty list when no listed pump has this IP.
        /// </summary>
        public List<KeyValuePair<string, string>> GetDeviceInfo(IPAddress ip)
        {
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return new List<KeyValuePair<string, string>>();
            }

            return GetDeviceInfo(i);
        }

        /// <summary>
        /// The new WebDav client is stored on the pump even when GetUserRole fails, so the pump
        /// keeps the last credentials that were tried. Only on success are the username recorded,
        /// pump info requested and the audit log handler attached. The login event is raised either
        /// way.
        /// </summary>
        public bool Login(IPAddress ip, string username, string password)
        {
            _loginUsername = "";
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return false;
            }

            var pump = _networkPumps[i];
            var webDav = new WebDav.WebDav(pump.IpInfo.IpAddress, username, password);
            pump.WebDav = webDav;
            var success = webDav.GetUserRole();
            if (success)
            {
                _loginUsername = username;
                pump.Session.Username = username;
                RequestPumpInfo(pump);
                // Removing and then adding keeps exactly one subscription across repeated logins.
                // Removing a handler that is not attached does nothing.
                _networkPumps[i].Session.SessionAuditLogItemEvent -= this.OnAuditLogItemEvent;
                _networkPumps[i].Session.SessionAuditLogItemEvent += this.OnAuditLogItemEvent;
            }

            Log.Info("Login ip {$ip}, user {username}, success {success}", ip, username, success);

            ModelLoginEvent?.Invoke(this, new ModelLoginEventArgs(pump.IpInfo.IpAddress, success));
            return success;
        }

        public string GetLoginUsername()
        {
            return _loginUsername;
        }
        public void RequestPumpInfo(NetworkPump pump)
        {
            _pumpInfo.Get(pump);
        }

        /// <summary>
        /// Returns false only when the IP is unknown; otherwise it returns the result of starting
        /// the request. The recipes arrive later through OnRecipesRequestEvent.
        /// </summary>
        public bool RefreshRecipeList(IPAddress ip)
        {
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return false;
            }

            Log.Info("RefreshRecipeList {$ip}", ip);
            return _recipes.Request(_networkPumps[i].Session, _networkPumps[i].WebDav);
        }

        /// <summary>
        /// Replaces the pump's recipe list with the downloaded items, emptying the old list object
        /// first. It then raises RecipesDownloadEvent with (Index, Name) pairs for valid recipes
        /// only. For example, items (1,"A",valid) and (2,"B",invalid) give [(1,"A")]. Nothing is
        /// raised if the pump is gone.
        /// </summary>
        private void OnRecipesRequestEvent(object sender, RecipesRequestEventArgs e)
        {
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, e.Ip));
            if (i == -1)
            {
                return;
            }

            Log.Info("OnRecipesRequestEvent {$ip}", e.Ip);

            _networkPumps[i].Recipes.Clear();
            _networkPumps[i].Recipes = e.RecipeItems;
            var recipeNames = new List<KeyValuePair<int, string>>();

            foreach (var recipe in _networkPumps[i].Recipes)
            {
                if (recipe.Valid)
                {
                    Log.Info("OnRecipesRequestEvent add recipe {name}", recipe.Name);
                    recipeNames.Add(new KeyValuePair<int, string>(recipe.Index, recipe.Name));
                }
            }

            var evt = new RecipesDownloadEventArgs(e.Ip, recipeNames);
            RecipesDownloadEvent?.Invoke(this, evt);
        }

        /// <summary>
        /// recipeIndex is the recipe's own Index, as sent in RecipesDownloadEvent, not its position
        /// in the list. An unknown pump or recipe yields an empty list.
        /// </summary>
        public List<KeyValuePair<string, string>> GetRecipe(IPAddress ip, int recipeIndex)
        {
            Log.Info("GetRecipe ip {$ip}, index {index}", ip, recipeIndex);
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return new List<KeyValuePair<string, string>>();
            }

            var recipeIndexForDevice = _networkPumps[i].Recipes.FindIndex(a => a.Index == recipeIndex);
            if (recipeIndexForDevice == -1)
            {
                return new List<KeyValuePair<string, string>>();
            }

            var recipe = _networkPumps[i].Recipes[recipeIndexForDevice];
            return _recipes.Ingredients(recipe);
        }

        /// <summary>
        /// Returns null if either the pump or a recipe with that Index is missing.
        /// </summary>
        public JToken GetRecipeJson(IPAddress ip, int recipeIndex)
        {
            Log.Info("GetRecipeJson ip {$ip}, index {index}", ip, recipeIndex);
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return null;
            }

            return _networkPumps[i].Recipes.FirstOrDefault(r => r.Index == recipeIndex)?.JsonData;
        }

        public void SaveRecipeAsPdf(JToken recipe, string filename, string username)
        {
            Log.Info("SaveRecipeAsPdf {args}", new { username = username, filename = filename });
            _recipes.SaveAsPdf(recipe, filename, username);
        }

        public string RenderRecipeAsRtf(JToken content, string username)
        {
            Log.Info("RenderRecipeAsRtf user: {user}", username);
            return _recipes.RenderAsRtf(content, username);
        }

        /// <summary>
        /// Runs synchronously: it rebuilds the pump's report list and returns the names in the same
        /// order. A name's position in the result is therefore the reportIndex that GetReport
        /// expects. An unknown IP returns an empty list.
        /// </summary>
        public List<string> RefreshReportList(IPAddress ip)
        {
            Log.Info("RefreshReportList ip {$ip}", ip);
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i != -1)
            {
                RequestReportList(_networkPumps[i]);
                return GetReportList(_networkPumps[i]);
            }
            return new List<string>();
        }

        private List<string> GetReportList(NetworkPump pump)
        {
            var reportNames = new List<string>();
            foreach (var report in pump.Reports)
            {
                reportNames.Add(report.Name);
            }
            return reportNames;
        }

        /// <summary>
        /// Clears the reports first, which also throws away any content already downloaded. It then
        /// rebuilds them from the listing fetched through the pump's WebDav client, which Login
        /// sets.
        /// </summary>
        private void RequestReportList(NetworkPump pump)
        {
            Log.Info("RequestReportList ip {$ip}", pump.IpInfo.IpAddress);
            pump.Reports.Clear();

            var reportListItems = _reportList.Get(pump.WebDav);
            foreach (var reportListItem in reportListItems)
            {
                Log.Info("RequestReportList add report index {index} name {name}", reportListItem.Index, reportListItem.Name);
                var reportItem = new ReportItem(reportListItem.Name, reportListItem.Index);
                pump.Reports.Add(reportItem);
            }
        }

        /// <summary>
        /// reportIndex is a position in Reports, while reportIndexForDevice is the pump's own Index
        /// for that report. With Reports [("x",7)], GetReport(ip,0) passes 0 and 7 to the request.
        /// Content that is not cached yet is downloaded asynchronously and announced later by
        /// OnReportRequestEvent. Cached content is announced at once.
        /// </summary>
        public bool GetReport(IPAddress ip, int reportIndex)
        {
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return false;
            }

            var reportIndexForDevice = _networkPumps[i].Reports[reportIndex].Index;

            if (!_networkPumps[i].Reports[reportIndex].Content.HasValues)
            {
                return _report.Request(_networkPumps[i].Session, _networkPumps[i].WebDav, reportIndex, reportIndexForDevice);
            }

            Log.Info("GetReport ip {$ip}, index {index}", ip, reportIndexForDevice);

            var evt = new ReportDownloadEventArgs(ip, _networkPumps[i].Reports[reportIndex], true);
            ReportDownloadEvent?.Invoke(this, evt);
            return true;
        }

        /// <summary>
        /// Stores the downloaded content on the report at e.DeviceReportIndex, so that later
        /// GetReport calls are served from cache, and raises success. If the pump is no longer
        /// listed, it raises failure with a null item.
        /// </summary>
        private void OnReportRequestEvent(object sender, ReportRequestEventArgs e)
        {
            Log.Info("OnReportRequestEvent ip {$ip}", e.Ip);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, e.Ip));
            if (i == -1)
            {
                ReportDownloadEvent?.Invoke(this, new ReportDownloadEventArgs(e.Ip, null, false));
                return;
            }

            var report = _networkPumps[i].Reports[e.DeviceReportIndex];
            report.Content = e.ReportContent;
            var evt = new ReportDownloadEventArgs(e.Ip, report, true);
            ReportDownloadEvent?.Invoke(this, evt);
        }

        public void SaveReportAsPdf(JToken content, string filename, string username)
        {
            Log.Info("SaveReportAsPdf {args}", new { username = username, filename = filename });
            _report.SaveAsPdf(content, filename, username);
        }

        public string RenderReportAsRtf(JToken content, string username)
        {
            Log.Info("RenderReportAsRtf user: {user}", username);
            return _report.RenderAsRtf(content, username);
        }

        /// <summary>
        /// Clears the cached audit files before starting the request, because OnAuditRequestEvent
        /// only appends to the list.
        /// </summary>
        public bool RefreshAuditFileList(IPAddress ip)
        {
            Log.Info("RefreshAuditFileList ip {$ip}", ip);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return false;
            }

            _networkPumps[i].AuditFiles.Clear();
            return _audit.GetFileList(_networkPumps[i].Session, _networkPumps[i].WebDav);
        }

        /// <summary>
        /// Appends the listed files and raises AuditDownloadEvent with a null sender. The value is
        /// true when the pump was found and false when it was not.
        /// </summary>
        private void OnAuditRequestEvent(object sender, AuditListTaskEventArgs e)
        {
            Log.Info("OnAuditRequestEvent ip {$ip}", e.Ip);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, e.Ip));
            if (i != -1)
            {
                foreach (var file in e.List)
                {
                    _networkPumps[i].AuditFiles.Add(file);
                }
                AuditDownloadEvent?.Invoke(null, true);
            }
            else
            {
                AuditDownloadEvent?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Names come back in list order, so a name's position is the fileIndex used by
        /// GetAuditFile and SaveAuditAsPdf.
        /// </summary>
        public List<string> GetAuditFileList(IPAddress ip)
        {
            Log.Info("GetAuditFileList ip {$ip}", ip);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return new List<string>();
            }

            var list = new List<string>();
            foreach (var file in _networkPumps[i].AuditFiles)
            {
                list.Add(file.Name);
            }

            return list;
        }

        /// <summary>
        /// Loads the content on first use, when it is empty. Later calls reuse it until
        /// RefreshAuditFileList clears the list.
        /// </summary>
        private AuditFile GetAuditFile(int deviceIndex, int fileIndex)
        {
            var networkPump = _networkPumps[deviceIndex];
            var auditFile = networkPump.AuditFiles[fileIndex];
            if (auditFile.Content.Length == 0)
            {
                var ip = networkPump.IpInfo.IpAddress;
                _audit.PopulateAuditFile(auditFile, ip);
            }

            return auditFile;
        }

        /// <summary>
        /// Returns null when the IP is unknown.
        /// </summary>
        public AuditFile GetAuditFile(IPAddress ip, int fileIndex)
        {
            Log.Info("GetAuditFile ip {$ip} index {index}", ip, fileIndex);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return null;
            }

            return GetAuditFile(i, fileIndex);
        }

        /// <summary>
        /// Formats a live audit entry as the topic line followed by tab-indented key:value lines,
        /// each ending in CRLF. For example, topic "T" with item a=1 gives "T\r\n\ta:1\r\n". Only
        /// pumps that passed Login have this handler attached.
        /// </summary>
        private void OnAuditLogItemEvent(object sender, AuditLogItemEventArgs e)
        {
            var txt = e.AuditLogItem.Topic + "\r\n";
            foreach (var item in e.AuditLogItem.Items)
            {
                txt += "\t" + item.Key + ":" + item.Value + "\r\n";
            }
            ModelAuditEvent?.Invoke(this, txt);
        }

        /// <summary>
        /// Loads the file's content if needed and passes the pump serial number to the PDF writer.
        /// Does nothing if the IP is unknown.
        /// </summary>
        public void SaveAuditAsPdf(IPAddress ip, int auditFileIndex, string filename, string username)
        {
            Log.Info("SaveAuditAsPdf {args}", new { ip = ip.ToString(), auditFileIndex = auditFileIndex, username = username, filename = filename });
            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return;
            }

            var file = GetAuditFile(i, auditFileIndex);
            _audit.SaveAsPdf(file, _networkPumps[i].Id.PumpSerialNumber, filename, username);
        }

        /// <summary>
        /// An unknown IP gives a failure result with an empty message. Otherwise a new
        /// NetworkingConfig applies the settings to the matched pump.
        /// </summary>
        public ConfigureNetworkingResult ConfigureNetworking(IPAddress ip, IpInfo settings)
        {
            Log.Info("ConfigureNetworking ip {$ip}, new host name: {hostname}", ip, settings.Hostname);

            var i = _networkPumps.FindIndex(a => Equals(a.IpInfo.IpAddress, ip));
            if (i == -1)
            {
                return new ConfigureNetworkingResult(false, "");
            }

            var config = new NetworkingConfig(_webInterface);
            return config.Apply(_networkPumps[i], settings);
        }
    }
}
