/*
 * Writes a temporary pump data folder holding the pump configuration, recipes, one batch report
 * and one month of audit events. It then starts the stub pump process on that folder and waits for
 * its "ready" line. Next it builds one Model over the real scanner, renderers and sub-models,
 * scans, and blocks until the found event delivers a pump. Tests call LogIn next, which logs in
 * once per found pump unless asked again. Dispose undoes all of this in order: it stops the
 * session, disposes the Hicp, kills the process, waits for it to exit and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using NetTools.Model;
using NetTools.Model.Configure;
using NetTools.Model.Pump;
using NetTools.Model.ReportList;
using NetTools.Model.Scanner;
using NetTools.Model.Scanner.Hicp;
using NetTools.Render;
using NetTools.Render.Rendering;
using NetTools.Render.Translations;
using Xunit;

namespace NetTools.Tests
{
    /// <summary>
    /// Starts the pump stand-in on a data folder written here, and one Model over the real parts,
    /// pointed at it, as the program joins them.
    /// </summary>
    public sealed class PumpFixture : IDisposable
    {
        public const string AdminPassword = "admin-pass";
        public const string OperatorPassword = "op-pass";
        private readonly Process _pump;
        private readonly AutoResetEvent _found = new AutoResetEvent(false);
        private readonly Hicp _hicp;
        private NetworkPump _loggedIn;

        public PumpFixture()
        {
            // Fixes the UI culture of the constructing thread so culture-dependent output does not
            // follow the machine's setting.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            // The GUID gives each fixture its own folder, which Dispose deletes with everything in
            // it.
            DataFolder = Path.Combine(Path.GetTempPath(), "pump-" + Guid.NewGuid());
            WriteData(DataFolder);
            // Both paths are quoted so a temp path with spaces stays one argument; standard output
            // is redirected so the readiness line can be read below.
            _pump = Process.Start(new ProcessStartInfo("dotnet", $"\"{StandInPath()}\" \"{DataFolder}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Reads lines until one contains "ready". ReadLine returns null once the process has
            // closed its output, which throws instead of looping forever. There is no timeout, so
            // a process that neither prints nor exits blocks the constructor.
            while (!(_pump.StandardOutput.ReadLine() ?? throw new InvalidOperationException("Pump stand-in stopped")).Contains("ready"))
            {
            }

            Environment.SetEnvironmentVariable("NETTOOLS_HICP_ADDRESS", "127.0.0.1");
            var translations = new TranslationsCache(Path.Combine(Globals.AssetPath, Globals.TranslationsRoot), false);
            var pdf = new PdfRenderer(translations);
            var rtf = new RtfRenderer(translations);
            // Kept in a field so Dispose can release its sockets.
            _hicp = new Hicp();
            Model = new Model.Model(new Scanner(_hicp), new Model.PumpInfo.PumpInfo(), new ReportList(),
                new Model.Recipes.Recipes(pdf, rtf), new Model.Report.Report(pdf, rtf), new Model.Audit.Audit(pdf), new WebInterface());
            // Subscribed before Scan so a pump found straight away is not missed; failed results
            // are ignored and only a success stores the pump and signals the wait.
            Model.ModelNetworkPumpFoundEvent += (sender, e) =>
            {
                if (e.Success)
                {
                    Pump = e.Pump;
                    _found.Set();
                }
            };
            Model.Scan();
            WaitForPump();
        }

        public string DataFolder { get; }
        public Model.Model Model { get; }
        public NetworkPump Pump { get; private set; }
        /// <summary>
        /// Reads through the current Pump, so it is usable only after a pump has been found.
        /// </summary>
        public IPAddress Ip => Pump.IpInfo.IpAddress;

        public void WaitForPump()
        {
            // The AutoResetEvent clears itself when a wait succeeds, so a second call waits for a
            // new found event rather than returning at once.
            Assert.True(_found.WaitOne(TimeSpan.FromSeconds(30)), "no pump found");
        }

        /// <summary>
        /// Logs in once for each pump found, and waits for the pump information that login asks for.
        /// </summary>
        public void LogIn(bool again = false)
        {
            // Compares references, so a new pump object from a later found event forces a fresh
            // login even without again.
            if (_loggedIn == Pump && !again)
            {
                return;
            }

            // Cleared first so the loop below can tell when the information requested by login has
            // arrived.
            Pump.Id.PumpSerialNumber = null;
            Assert.True(Model.Login(Ip, "admin", AdminPassword));
            // Polls every 50 ms for up to 30 seconds; if time runs out it carries on without
            // failing, and the pump is still recorded as logged in.
            var until = DateTime.Now.AddSeconds(30);
            while (Pump.Id.PumpSerialNumber == null && DateTime.Now < until)
            {
                Thread.Sleep(50);
            }

            _loggedIn = Pump;
        }

        public static void WriteData(string folder)
        {
            Directory.CreateDirectory(Path.Combine(folder, "reports"));
            Directory.CreateDirectory(Path.Combine(folder, "audit"));
            // Two users are written with the fixture's passwords, and LogIn uses the administrator
            // one; the Info block includes the product serial number the pump reports.
            File.WriteAllText(Path.Combine(folder, "pump.json"), @"{
  ""Name"": ""JalraRel PF7+"", ""Version"": ""2.1.0"", ""Mac"": ""00-30-11-0A-0B-0C"", ""Hostname"": ""pump-one"",
  ""Netmask"": ""255.0.0.0"", ""Gateway"": ""127.0.0.1"", ""Dns1"": ""127.0.0.1"", ""Dns2"": ""127.0.0.1"", ""Dhcp"": false,
  ""Users"": [ { ""Name"": ""admin"", ""Password"": """ + AdminPassword + @""", ""Administrator"": true },
               { ""Name"": ""operator"", ""Password"": """ + OperatorPassword + @""", ""Administrator"": false } ],
  ""Info"": { ""Product name"": ""JalraRel PF7+"", ""Product serial number"": ""SN-1001"", ""Anybus serial number"": ""AB-77"",
    ""Anybus firmware version"": ""3.04"", ""HMI application firmware version"": ""2.1.0"", ""HMI bootloader firmware version"": ""1.0.2"",
    ""IO board application firmware version"": ""1.4.0"", ""IO board bootloader firmware version"": ""1.0.0"",
    ""Main board application firmware version"": ""1.9.1"", ""Main board bootloader firmware version"": ""1.0.1"" }
}");
            // The recipe list mixes valid and invalid entries and leaves gaps in the indexes.
            File.WriteAllText(Path.Combine(folder, "recipes.json"), @"{""Versions"":{""HMI"":""2.1.0""},""UserRecipes"":[
  {""Index"":4,""Valid"":true,""Name"":""Saline"",""Volume"":2500,""Density"":1.0,""Velocity"":300,""Acceleration"":150},
  {""Index"":5,""Valid"":false,""Name"":""Unused""},
  {""Index"":7,""Valid"":true,""Name"":""Buffer"",""Volume"":1000,""Velocity"":200}]}");
            // The approver list holds SHA-1 of SHA-1 of user name and password: carol with "second".
            File.WriteAllText(Path.Combine(folder, "reports", "12 Batch 42.json"), RenderTests.BatchReport.Replace(
                "{\"ActiveUser\"", "{\"BatchApproval\":{\"UserName\":\"admin\",\"Timestamp\":\"2024-03-01T10:40:00\"}},{\"ActiveUser\"")
                .TrimEnd('}') + ",\"AuthorisedUsers\":[{\"Name\":\"carol\",\"Password\":\"BC10EE951C9F97B1E23311EFF6C12A472832BA01\"}]}");
            // Uses the same audit JSON that RenderTests renders.
            File.WriteAllText(Path.Combine(folder, "audit", "Audit_2024-03.json"), RenderTests.Audit);
        }

        private static string StandInPath()
        {
            // Walks up from the test binaries until a folder containing stubs/PumpStandIn is
            // found, and throws once it passes the filesystem root.
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs", "PumpStandIn")))
            {
                folder = folder.Parent ?? throw new FileNotFoundException("stubs/PumpStandIn");
            }

            // Searches every build output under bin and takes the most recently written dll, so
            // the newest build wins when several configurations exist; First throws if none was
            // built.
            return Directory.GetFiles(Path.Combine(folder.FullName, "stubs", "PumpStandIn", "bin"), "PumpStandIn.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
        }

        public void Dispose()
        {
            // Sockets left open crash Mono while the test domain unloads.
            Pump.Session.Stop();
            _hicp.Dispose();
            _pump.Kill();
            // Waiting for exit comes before the delete so the process is gone before its data
            // folder is removed.
            _pump.WaitForExit();
            Directory.Delete(DataFolder, true);
        }
    }
}
