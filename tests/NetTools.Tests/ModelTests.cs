/*
 * Runs each Model operation against the pump served by PumpFixture, which xUnit creates once and
 * shares between all tests of this class. Most tests log in through the fixture, start a Model
 * call and then wait for its result. Await subscribes to a Model event before the call starts, and
 * Poll rereads a value until it matches. Pump, session and data folder are shared, so a change one
 * test makes stays for later tests: the purge test rewrites the data folder, and the networking
 * test leaves the new hostname in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using NetTools.Configure;
using NetTools.Model;
using NetTools.Model.Pump;
using NetTools.Model.Resources;
using PdfSharp.Pdf.IO;
using Xunit;

namespace NetTools.Tests
{
    /// <summary>
    /// Every model job, through Model against the pump stand-in.
    /// </summary>
    public class ModelTests : IClassFixture<PumpFixture>
    {
        /// <summary>
        /// Bounds every wait in Poll and Await at 30 seconds.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        private readonly PumpFixture _pump;

        public ModelTests(PumpFixture pump)
        {
            _pump = pump;
        }

        private Model.Model Model => _pump.Model;

        [Fact]
        public void PumpIsDiscoveredAndConnected()
        {
            Assert.Equal("JalraRel PF7+", _pump.Pump.Id.Name);
            Assert.Equal("00-30-11-0A-0B-0C", _pump.Pump.IpInfo.MacAddress);
            Assert.Equal("127.0.0.1", _pump.Ip.ToString());
            Assert.Equal("255.0.0.0", _pump.Pump.IpInfo.Netmask.ToString());
            Assert.True(((Model.Socket.Session)_pump.Pump.Session).Connected);

            // A reply that cannot be read, here an address of three bytes, leaves discovery listening.
            var reply = new byte[39];
            reply[35] = 3;
            // The reply goes to UDP port 3250 on the first IPv4 address of an interface that is up
            // and not loopback. First throws if there is no such address, which fails the test.
            var listening = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses).First(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            using (var udp = new UdpClient())
            {
                udp.Send(reply, reply.Length, new IPEndPoint(listening.Address, 3250));
            }
            // After the unreadable reply, a new scan must still find the pump and leave its
            // session connected.
            Model.Scan();
            _pump.WaitForPump();
            Assert.True(((Model.Socket.Session)_pump.Pump.Session).Connected);
        }

        [Fact]
        public void LoginChecksThePassword()
        {
            Assert.False(Model.Login(_pump.Ip, "admin", "wrong"));
            // After the refused password, a real login must set the username both in the model and
            // on the pump's session.
            _pump.LogIn(again: true);
            Assert.Equal("admin", Model.GetLoginUsername());
            Assert.Equal("admin", _pump.Pump.Session.Username);
        }

        [Fact]
        public void DeviceInformationComesAfterLogin()
        {
            _pump.LogIn();
            // Device information arrives some time after login, so it is reread every 100 ms until
            // the serial number SN-1001 appears.
            var info = Poll(() => Model.GetDeviceInfo(_pump.Ip), i => i.Any(e => e.Value == "SN-1001"));
            Assert.Contains(info, e => e.Key == ModelResource.DeviceInfo_HostName && e.Value == _pump.Pump.IpInfo.Hostname);
            Assert.Contains(info, e => e.Key == ModelResource.DeviceInfo_MainBoardAppVersion && e.Value == "1.9.1");
            Assert.Contains(info, e => e.Key == ModelResource.DeviceInfo_AnybusSerialNumber && e.Value == "AB-77");
        }

        [Fact]
        public void RecipesAreListedAndRead()
        {
            _pump.LogIn();
            // RefreshRecipeList must itself return true, and the recipe list then arrives through
            // the event.
            var downloaded = Await<RecipesDownloadEventArgs>(h => Model.RecipesDownloadEvent += h, h => Model.RecipesDownloadEvent -= h,
                () => Assert.True(Model.RefreshRecipeList(_pump.Ip)));

            Assert.Equal(new[] { "Saline", "Buffer" }, downloaded.RecipeList.Select(r => r.Value));
            // Keys are the pump's recipe indexes 4 and 7, not list positions, so GetRecipe and
            // GetRecipeJson take those indexes.
            Assert.Equal(new[] { 4, 7 }, downloaded.RecipeList.Select(r => r.Key));
            var ingredients = Model.GetRecipe(_pump.Ip, 4);
            Assert.Contains(ingredients, i => i.Key == "Volume" && i.Value == "2500");
            Assert.Contains(ingredients, i => i.Key == "Velocity" && i.Value == "300");
            var json = Model.GetRecipeJson(_pump.Ip, 7);
            Assert.Equal("Buffer", (string)json["Recipe"]["Name"]);
            Assert.Equal("2.1.0", (string)json["Versions"]["HMI"]);
            Assert.Contains("Recipe Name: Buffer", Model.RenderRecipeAsRtf(json, "admin"));
        }

        [Fact]
        public void ReportsAreListedAndRead()
        {
            _pump.LogIn();
            // The report list comes back directly. GetReport takes position 0 in it, while the
            // downloaded item carries the pump's index 12.
            Assert.Equal(new[] { "Batch 42" }, Model.RefreshReportList(_pump.Ip));
            var downloaded = Await<ReportDownloadEventArgs>(h => Model.ReportDownloadEvent += h, h => Model.ReportDownloadEvent -= h,
                () => Assert.True(Model.GetReport(_pump.Ip, 0)));

            Assert.True(downloaded.Success);
            Assert.Equal(12, downloaded.ReportItem.Index);
            Assert.Equal("admin", downloaded.ReportItem.ApprovalUsername);
            Assert.Contains("Batch Number: 42 (Lot A)", Model.RenderReportAsRtf(downloaded.ReportItem.Content, "admin"));
        }

        [Fact]
        public void SecondApprovalNeedsAnotherAuthorisedUser()
        {
            _pump.LogIn();
            Model.RefreshReportList(_pump.Ip);
            var report = Await<ReportDownloadEventArgs>(h => Model.ReportDownloadEvent += h, h => Model.ReportDownloadEvent -= h,
                () => Model.GetReport(_pump.Ip, 0)).ReportItem;

            // Second approval is checked in order. The user who gave the first approval is
            // refused, a wrong password fails, a different valid user succeeds and is recorded,
            // and any further attempt is refused.
            Assert.Equal(SecondApprovalResult.OriginalApprovalUserCannotApproveAgain, report.PerformSecondApproval("admin", "second"));
            Assert.Equal(SecondApprovalResult.CredentialsFailed, report.PerformSecondApproval("carol", "wrong"));
            Assert.Equal(SecondApprovalResult.Success, report.PerformSecondApproval("carol", "second"));
            Assert.Equal("carol", report.SecondApprovalUsername);
            Assert.Equal(SecondApprovalResult.AlreadyHasSecondApproval, report.PerformSecondApproval("carol", "second"));
        }

        [Fact]
        public void AuditFilesAreListedReadAndSavedAsPdf()
        {
            _pump.LogIn();
            // The audit refresh event carries a bool, which must be true.
            Assert.True(Await<bool>(h => Model.AuditDownloadEvent += h, h => Model.AuditDownloadEvent -= h,
                () => Assert.True(Model.RefreshAuditFileList(_pump.Ip))));

            Assert.Equal(new[] { "Audit_2024-03.json" }, Model.GetAuditFileList(_pump.Ip));
            Assert.Contains("UserLogin", Model.GetAuditFile(_pump.Ip, 0).Content);
            // The PDF is written into the fixture's data folder and reopened in Import mode to
            // read its metadata. The title comes from the serial number, and the author from the
            // user passed in.
            var pdf = Path.Combine(_pump.DataFolder, "audit.pdf");
            Model.SaveAuditAsPdf(_pump.Ip, 0, pdf, "admin");
            var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            Assert.Equal("Pump Serial Number: SN-1001", document.Info.Title);
            Assert.Equal("admin", document.Info.Author);
        }

        [Fact]
        public void AuditJournalIsPurged()
        {
            _pump.LogIn();
            var purged = new ManualResetEventSlim();
            var result = false;
            // The purge is requested on the session directly. Its callback stores the result and
            // releases the wait, because it may run on another thread.
            Assert.True(_pump.Pump.Session.RequestPurgeAuditJournal(success => { result = success; purged.Set(); }));
            Assert.True(purged.Wait(Timeout));
            Assert.True(result);

            Await<bool>(h => Model.AuditDownloadEvent += h, h => Model.AuditDownloadEvent -= h, () => Model.RefreshAuditFileList(_pump.Ip));
            Assert.Empty(Model.GetAuditFileList(_pump.Ip));
            // The data folder is written again after the purge, because other tests share it and
            // expect Audit_2024-03.json to be listed.
            PumpFixture.WriteData(_pump.DataFolder);
        }

        [Fact]
        public void LiveAuditEventsReachTheModel()
        {
            _pump.LogIn();
            // Other audit events may arrive first, so the filter waits for the one whose text
            // contains the Type:3 item line. The text is a topic line followed by tab-indented
            // items, each ending in CRLF.
            var text = Await<string>(h => Model.ModelAuditEvent += h, h => Model.ModelAuditEvent -= h,
                () => Model.RefreshRecipeList(_pump.Ip), e => e.Contains("\tType:3\r\n"));
            Assert.StartsWith("Export\r\n", text);
            Assert.Contains("\tType:3\r\n", text);
        }

        [Fact]
        public void NetworkingChangesTheHostnameAndRefusesBadOnes()
        {
            _pump.LogIn();
            // The dialog lets static settings be entered while DHCP is off.
            using (var dialog = new ConfigureNetworkingDialog(Model, _pump.Pump))
            {
                // The dialog is shown for the pump's current settings. The MAC address field must
                // stay read-only.
                dialog.Show();
                Assert.True(dialog.Controls.Find("ipAddress", true)[0].Enabled);
                Assert.True(dialog.Controls.Find("rDhcpOn", true)[0].Enabled);
                Assert.False(dialog.Controls.Find("macAddress", true)[0].Enabled);
            }

            var settings = _pump.Pump.IpInfo;
            // This name is 16 characters long and is refused for its length. pump_two is then
            // refused for its underscore.
            settings.Hostname = "sixteen-chars-xx";
            var tooLong = Model.ConfigureNetworking(_pump.Ip, settings);
            Assert.False(tooLong.Success);
            Assert.Equal(ModelResource.NetworkingConfig_InvalidHostNameLength, tooLong.Message);
            settings.Hostname = "pump_two";
            Assert.Equal(ModelResource.NetworkingConfig_InvalidHostNameCharacters, Model.ConfigureNetworking(_pump.Ip, settings).Message);

            settings.Hostname = "pump-two";
            settings.Gateway = null;
            // With a valid name and no gateway the change succeeds. A rescan is needed before the
            // pump's settings show the new hostname and the gateway as null.
            Assert.True(Model.ConfigureNetworking(_pump.Ip, settings).Success);
            Model.Rescan(_pump.Pump);
            _pump.WaitForPump();
            Assert.Equal("pump-two", _pump.Pump.IpInfo.Hostname);
            Assert.Contains(Model.GetDeviceInfo(_pump.Ip), e => e.Key == ModelResource.DeviceInfo_GatewayAddress && e.Value == null);
        }

        /// <summary>
        /// Reads once, then every 100 ms until done holds or Timeout passes. The final assertion
        /// fails the test if the value never matched, and otherwise the last value read is
        /// returned.
        /// </summary>
        private static T Poll<T>(Func<T> read, Func<T, bool> done)
        {
            var until = DateTime.Now + Timeout;
            var value = read();
            while (!done(value) && DateTime.Now < until)
            {
                Thread.Sleep(100);
                value = read();
            }

            Assert.True(done(value));
            return value;
        }

        /// <summary>
        /// The handler keeps only events that pass wanted, or every event when wanted is null.
        /// Subscribing before start catches an event raised during start itself, and unsubscribing
        /// in finally keeps a failed test from leaving a handler on the shared Model.
        /// </summary>
        private static T Await<T>(Action<EventHandler<T>> subscribe, Action<EventHandler<T>> unsubscribe, Action start, Func<T, bool> wanted = null)
        {
            var raised = new ManualResetEventSlim();
            var value = default(T);
            EventHandler<T> handler = (sender, e) =>
            {
                if (wanted == null || wanted(e))
                {
                    value = e;
                    raised.Set();
                }
            };
            subscribe(handler);
            try
            {
                start();
                Assert.True(raised.Wait(Timeout), "event not raised");
                return value;
            }
            finally
            {
                unsubscribe(handler);
            }
        }
    }
}
