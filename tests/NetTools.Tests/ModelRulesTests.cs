/*
 * Checks model rules by driving Session, PumpInfo and the parsers with small fakes; only the
 * Client test opens a real socket. LoopbackClient records each sent message, lets a test push
 * received text, and decides whether a connection succeeds. ManualTimer never raises Elapsed, so
 * nothing the session drives from its timer runs. ListWebDav hands ReportList a fixed list of
 * lines. The Session tests follow the order a session needs: Connect, then the requests, then the
 * replies fed through Receive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NetTools.Model.Pump;
using NetTools.Model.PumpInfo;
using NetTools.Model.Recipes;
using NetTools.Model.ReportList;
using NetTools.Model.Scanner.Hicp;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using Xunit;

namespace NetTools.Tests
{
    public class ModelRulesTests
    {
        private sealed class LoopbackClient : IClient
        {
            public event EventHandler<string> ClientReceiveEvent;
            public event EventHandler<bool> ClientConnectEvent;
            public readonly List<string> Sent = new List<string>();
            public bool Accepts = true;
            public bool Receiving;

            /// <summary>
            /// Connect always returns true. Whether the session counts as connected depends only on
            /// the Accepts value raised with the event, which the failed-connection test sets to
            /// false.
            /// </summary>
            public bool Connect(IPAddress ipAddress)
            {
                ClientConnectEvent?.Invoke(this, Accepts);
                return true;
            }

            public void StartReceiving() => Receiving = true;
            public bool Send(string data) { Sent.Add(data); return true; }
            public void Disconnect() { }
            /// <summary>
            /// Raises the receive event synchronously, so the session's handler has returned before
            /// the test goes on.
            /// </summary>
            public void Receive(string data) => ClientReceiveEvent?.Invoke(this, data);
        }

        private sealed class ManualTimer : ISessionTimer
        {
            public event EventHandler Elapsed;
            public double Interval { get; set; }
            public void Start() { }
            public void Stop() { }
        }

        private sealed class ListWebDav : IWebDav
        {
            public List<string> Lines;
            public bool GetUserRole() => true;
            public List<string> ReadFileAsList(string filename) => Lines;
            public string ReadFileAsString(string filename, bool encrypted = false) => "";
            public List<FileListDetails> Directory(string path) => new List<FileListDetails>();
            public string SendRequest(string path, NameValueCollection values = null) => "";
            public void Stop() { }
        }

        [Theory]
        [InlineData(1000)]
        [InlineData(1)]
        public void SessionListenerHandsResponsesToTheirCommands(int chunk)
        {
            var client = new LoopbackClient();
            var session = new Session(IPAddress.Loopback, client, new CommandFactory(), new ManualTimer());
            session.Connect();
            string info = null;
            bool? file = null, purge = null;
            var audit = new List<string>();
            session.SessionAuditLogItemEvent += (sender, e) =>
                audit.Add(e.AuditLogItem.Topic + ":" + string.Join(",", e.AuditLogItem.Items.Select(i => i.Key + "=" + i.Value)));
            session.RequestPumpInfo(text => info = text);
            session.RequestFile(ok => file = ok, Model.Socket.Commands.FileRequestType.ExportReport, 12);
            // Requests go out as $...# frames. A file request for ExportReport with index 12 is
            // expected as $RQF,4,12#.
            Assert.Equal(new[] { "$GPI#", "$RQF,4,12#" }, client.Sent);

            // The text before the first $, the unterminated $XYZ and the CRLF between frames must
            // all be dropped. Each of the three complete frames must reach its own callback or the
            // audit event.
            var input = "noise$GPI{\"Product name\":\"P\"}#$XYZ$RQF,1#$AUD:\"Login\":{User:admin,Time:10:00}#\r\n$AUD:\"Export\":{Type:3}#";
            // With chunk 1000 the whole input arrives in one call. With chunk 1 each character
            // arrives alone, so the session must join frames that are split across calls.
            for (var i = 0; i < input.Length; i += chunk)
            {
                client.Receive(input.Substring(i, Math.Min(chunk, input.Length - i)));
            }
            session.RequestPurgeAuditJournal(ok => purge = ok);
            // A purge reply carrying 0 is expected to report failure through the callback.
            client.Receive("$PAJ,0#");

            Assert.Equal("{\"Product name\":\"P\"}", info);
            Assert.True(file);
            Assert.False(purge);
            // The item Time:10:00 keeps its second colon in the value, so only the first colon may
            // separate key from value.
            Assert.Equal(new[] { "Login:User=admin,Time=10:00", "Export:Type=3" }, audit);
        }

        [Fact]
        public void SessionStartsNothingWhenTheConnectionFails()
        {
            var client = new LoopbackClient { Accepts = false };
            var session = new Session(IPAddress.Loopback, client, new CommandFactory(), new ManualTimer());
            // With Accepts false, the session must not start receiving, must refuse requests and
            // must send nothing.
            session.Connect();

            Assert.False(session.Connected);
            Assert.False(client.Receiving);
            Assert.False(session.RequestPumpInfo(text => { }));
            Assert.Empty(client.Sent);
        }

        [Fact]
        public void ClientReportsTheConnectionClosedByThePump()
        {
            var address = IPAddress.Parse("127.0.0.2");
            // A real listener on a loopback address. The server side is accepted and closed at
            // once, so the pump appears to hang up.
            var listener = new TcpListener(address, 7);
            listener.Start();
            var client = new Client();
            // A BlockingCollection lets the test wait, with a timeout, for connect events raised
            // on the client's own threads.
            var connectEvents = new BlockingCollection<bool>();
            var received = 0;
            client.ClientConnectEvent += (sender, connected) => connectEvents.Add(connected);
            client.ClientReceiveEvent += (sender, text) => received++;
            try
            {
                client.Connect(address);
                listener.AcceptTcpClient().Close();
                // The first event must report the connection as made, before receiving starts.
                Assert.True(connectEvents.TryTake(out var connected, 10000) && connected);
                client.StartReceiving();

                // Once receiving starts, the closed socket must be reported as a second event with
                // false, and no text may be raised as received.
                Assert.True(connectEvents.TryTake(out var stillConnected, 10000), "closed connection not reported");
                Assert.False(stillConnected);
                Assert.Equal(0, received);
            }
            finally
            {
                // The finally block releases the socket and port even when an assertion fails.
                client.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void PumpInfoSkipsAnswersItCannotRead()
        {
            var client = new LoopbackClient();
            var session = new Session(IPAddress.Loopback, client, new CommandFactory(), new ManualTimer());
            session.Connect();
            var pump = new NetworkPump { Session = session };
            var pumpInfo = new PumpInfo();
            // Each pass sends a fresh pump-info request and answers it. The empty answer and the
            // literal null must be skipped without an exception, and only the third answer sets
            // the serial number.
            foreach (var answer in new[] { "", "null", "{\"Product name\":\"P\",\"Product serial number\":\"SN-7\"}" })
            {
                pumpInfo.Get(pump);
                client.Receive("$GPI" + answer + "#");
            }

            Assert.Equal("SN-7", pump.Id.PumpSerialNumber);
        }

        [Fact]
        public void HicpDecoderReadsTheModuleDescription()
        {
            // The layout the decoder reads: 9 bytes, a 6-byte MAC address, 6 more bytes, then
            // fields that each start with the byte 1 and a length byte.
            var packet = new List<byte>(new byte[9]);
            packet.AddRange(new byte[] { 0x00, 0x30, 0x11, 0x0A, 0x0B, 0xFF });
            packet.AddRange(new byte[6]);
            void Field(params byte[] value) { packet.Add(1); packet.Add((byte)value.Length); packet.AddRange(value); }
            Field((byte)'2', (byte)'.', (byte)'1');
            // The name is 13 bytes, so Field writes 1, 13 and then the text.
            Field(System.Text.Encoding.UTF8.GetBytes("JalraRel PF7+"));
            packet.AddRange(new byte[9]);
            Field(5, 1, 168, 192);
            Field(0, 255, 255, 255);
            Field(1, 1, 168, 192);
            // An empty field is expected to leave Dns1 null rather than give an address.
            Field();
            Field(8, 8, 8, 8);
            // A single byte 1 in this position is expected to turn DHCP on.
            Field(1);
            Field((byte)'p', (byte)'1');

            var device = HicpDecoder.Decode(packet.ToArray());

            Assert.Equal("00-30-11-0A-0B-FF", device.MacAddress);
            Assert.Equal("2.1", device.Version);
            Assert.Equal("JalraRel PF7+", device.Name);
            Assert.Equal("192.168.1.5", device.IpAddress.ToString());
            Assert.Equal("255.255.255.0", device.NetMask.ToString());
            Assert.Null(device.Dns1);
            Assert.True(device.DhcpEnable);
            Assert.Equal("p1", device.Hostname);
            // Dropping the last 4 bytes removes the whole hostname field (1, 2, 'p', '1'), so the
            // decoder must give a null hostname instead of failing.
            Assert.Null(HicpDecoder.Decode(packet.Take(packet.Count - 4).ToArray()).Hostname);
        }

        [Fact]
        public void JsonRecipesKeepVersionsWithEachRecipe()
        {
            // The top-level Versions object is shared by all user recipes. Recipe B has no Volume,
            // and that must not stop it being read.
            var recipes = new JsonRecipes().Deserialise("{\"Versions\":{\"HMI\":\"2.0.0\"},\"UserRecipes\":[{\"Index\":3,\"Name\":\"A\",\"Volume\":1.5},{\"Index\":4,\"Name\":\"B\"}]}");

            Assert.Equal(new[] { 3, 4 }, recipes.Select(r => r.Index));
            Assert.Equal(1.5, recipes[0].Volume);
            // Each recipe's JsonData holds a copy of Versions next to the recipe's own entry,
            // which sits under the key Recipe.
            Assert.Equal("2.0.0", (string)recipes[1].JsonData["Versions"]["HMI"]);
            Assert.Equal("B", (string)recipes[1].JsonData["Recipe"]["Name"]);
            // A document without UserRecipes gives an empty list.
            Assert.Empty(new JsonRecipes().Deserialise("{}"));
        }

        [Fact]
        public void ReportListStopsAtAMalformedLine()
        {
            var webDav = new ListWebDav { Lines = new List<string> { "{\"index\":1,\"name\":\"A\"}", "{\"index\":2,\"name\":\"B\"}", "bad", "{\"index\":3,\"name\":\"C\"}" } };
            // Reading stops at the first line that is not JSON: A and B are kept, and C is lost
            // even though it is valid.
            Assert.Equal(new[] { "A", "B" }, new ReportList().Get(webDav).Select(r => r.Name));

            webDav.Lines = new List<string> { "bad" };
            Assert.Empty(new ReportList().Get(webDav));
            webDav.Lines = new List<string>();
            Assert.Empty(new ReportList().Get(webDav));
        }

        [Fact]
        public void CrypDecryptsThePumpsExports()
        {
            // A known encrypted export must decrypt to the expected JSON text.
            var encrypted = Convert.FromBase64String("CUSCwcR3XQLoQeRvEcvFiP5Pi7m2+l6vhVObN/sxUpg=");
            Assert.Equal("{\"UserRecipes\":[]}", Model.Cryp.Cryp.DecryptStreamAsText(new MemoryStream(encrypted)));
            // Sixteen zero bytes must fail with a CryptographicException or one of its subclasses,
            // not with garbage text.
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Model.Cryp.Cryp.DecryptStreamAsText(new MemoryStream(new byte[16])));
        }
    }
}
