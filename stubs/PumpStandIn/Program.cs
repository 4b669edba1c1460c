/*
 * Stand-in for the pump, a device: it serves on 127.0.0.1 what NetTools asks of a pump, from the
 * files of a data folder. Start it as root (ports 7 and 443):  PumpStandIn <data folder>
 *   pump.json     identity, network settings, users ({Name, Password, Administrator}) and the pump
 *                 information the session answers $GPI# with (Info, keyed as PumpInfoItem reads it)
 *   recipes.json  the recipes ({Versions, UserRecipes}), exported encrypted as Recipes.pf7
 *   reports/      one batch report a file, named "<index> <name>.json"
 *   audit/        the audit files, exported into the share's Audit folder
 *   webdav/       made here: the WebDAV share, holding reportlist.txt and the exports
 * It answers HICP's MODULE SCAN on UDP 3250, the session protocol on TCP 7 ($POL, $GPI, $RQF file
 * requests, $PAJ, $RSA, and $AUD events for a login or an export), WebDAV (PROPFIND, GET) under
 * /application/ on HTTPS 4443, and the web API on HTTPS 443, with Basic authentication against the
 * pump's users and a self-signed certificate made at start.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace PumpStandIn;

public static class Program
{
    private static readonly IPAddress Loopback = IPAddress.Loopback;
    private static readonly object Lock = new();
    private static readonly List<NetworkStream> Sessions = new();
    private static readonly HashSet<string> CsrfTokens = new();
    private static string _data;
    private static string _share;
    private static JsonObject _pendingNetwork;

    public static void Main(string[] args)
    {
        _data = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
        _share = Path.Combine(_data, "webdav");
        Directory.CreateDirectory(_share);
        WriteReportList();

        new Thread(ServeHicp) { IsBackground = true }.Start();
        var listener = new TcpListener(Loopback, 7);
        listener.Start();
        new Thread(() => AcceptSessions(listener)) { IsBackground = true }.Start();

        var builder = WebApplication.CreateSlimBuilder();
        var certificate = MakeCertificate();
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            kestrel.Listen(Loopback, 4443, o => o.UseHttps(certificate));
            kestrel.Listen(Loopback, 443, o => o.UseHttps(certificate));
        });
        var app = builder.Build();
        app.Run(context => context.Connection.LocalPort == 4443 ? ServeWebDav(context) : ServeWebApi(context));
        app.StartAsync().GetAwaiter().GetResult();
        Console.WriteLine("Pump stand-in ready");
        app.WaitForShutdownAsync().GetAwaiter().GetResult();
    }

    private static JsonObject Pump() => JsonNode.Parse(File.ReadAllText(Path.Combine(_data, "pump.json"))).AsObject();

    // HICP: a MODULE SCAN gets the module's description, in fields of a type byte, a length byte and the value.
    private static void ServeHicp()
    {
        using var udp = new UdpClient(new IPEndPoint(Loopback, 3250));
        while (true)
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            var request = udp.Receive(ref sender);
            if (Encoding.ASCII.GetString(request) != "MODULE SCAN")
            {
                continue;
            }

            var pump = Pump();
            var packet = new List<byte>(new byte[9]);
            packet.AddRange(((string)pump["Mac"]).Split('-').Select(b => Convert.ToByte(b, 16)));
            packet.AddRange(new byte[6]);
            AddField(packet, Encoding.UTF8.GetBytes((string)pump["Version"]));
            AddField(packet, Encoding.UTF8.GetBytes((string)pump["Name"]));
            packet.AddRange(new byte[9]);
            foreach (var address in new[] { Loopback.ToString(), (string)pump["Netmask"], (string)pump["Gateway"], (string)pump["Dns1"], (string)pump["Dns2"] })
            {
                // An address left empty in the networking settings goes out as an empty field.
                AddField(packet, address == "" ? Array.Empty<byte>() : IPAddress.Parse(address).GetAddressBytes().Reverse().ToArray());
            }
            AddField(packet, new[] { (byte)((bool)pump["Dhcp"] ? 1 : 0) });
            AddField(packet, Encoding.UTF8.GetBytes((string)pump["Hostname"]));
            udp.Send(packet.ToArray(), packet.Count, sender);
        }
    }

    private static void AddField(List<byte> packet, byte[] value)
    {
        packet.Add(1);
        packet.Add((byte)value.Length);
        packet.AddRange(value);
    }

    private static void AcceptSessions(TcpListener listener)
    {
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => ServeSession(client)) { IsBackground = true }.Start();
        }
    }

    // The session protocol: $XXX<arguments># from the program, answered in the same form.
    private static void ServeSession(TcpClient client)
    {
        var stream = client.GetStream();
        lock (Lock) Sessions.Add(stream);
        try
        {
            var command = new StringBuilder();
            var buffer = new byte[1024];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                foreach (var c in Encoding.ASCII.GetString(buffer, 0, read))
                {
                    if (c == '$') command.Clear();
                    else if (c == '#') Answer(stream, command.ToString());
                    else command.Append(c);
                }
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            lock (Lock) Sessions.Remove(stream);
            client.Dispose();
        }
    }

    private static void Answer(NetworkStream stream, string command)
    {
        var mnemonic = command.Length >= 3 ? command.Substring(0, 3) : command;
        var arguments = command.Substring(mnemonic.Length).Split(',', StringSplitOptions.RemoveEmptyEntries);
        switch (mnemonic)
        {
            case "POL":
                Send(stream, "$POL#");
                break;
            case "GPI":
                Send(stream, $"$GPI{Pump()["Info"].ToJsonString()}#");
                break;
            case "RQF":
                var type = int.Parse(arguments[0]);
                var exported = Export(type, int.Parse(arguments[1]));
                Send(stream, $"$RQF,{(exported ? 1 : 0)}#");
                if (exported)
                {
                    AuditEvent("Export", $"Type:{type},Index:{arguments[1]}");
                }
                break;
            case "PAJ":
                foreach (var folder in new[] { Path.Combine(_data, "audit"), Path.Combine(_share, "Audit") })
                {
                    if (Directory.Exists(folder)) Directory.Delete(folder, true);
                }
                Send(stream, "$PAJ,1#");
                break;
            case "RSA":
                ApplyPendingNetworkSettings();
                break;
        }
    }

    private static void Send(NetworkStream stream, string text)
    {
        var bytes = Encoding.ASCII.GetBytes(text);
        lock (stream) stream.Write(bytes, 0, bytes.Length);
    }

    private static void AuditEvent(string topic, string items)
    {
        var text = $"$AUD:\"{topic}\":{{{items},Time:{DateTime.Now:yyyy-MM-ddTHH:mm:ss}}}#";
        NetworkStream[] sessions;
        lock (Lock) sessions = Sessions.ToArray();
        foreach (var session in sessions)
        {
            try { Send(session, text); } catch (IOException) { }
        }
    }

    // File request types, in the order of the program's FileRequestType.
    private const int AuditLog = 0, ExportRecipes = 3, ExportReport = 4;

    private static bool Export(int type, int index)
    {
        switch (type)
        {
            case ExportRecipes:
                var recipes = Path.Combine(_data, "recipes.json");
                if (!File.Exists(recipes)) return false;
                File.WriteAllBytes(Path.Combine(_share, "Recipes.pf7"), Encrypt(File.ReadAllText(recipes)));
                return true;
            case ExportReport:
                var report = ReportFiles().FirstOrDefault(r => r.Index == index);
                if (report.Path == null) return false;
                File.Copy(report.Path, Path.Combine(_share, "Report.pf7"), true);
                return true;
            case AuditLog:
                var target = Path.Combine(_share, "Audit");
                if (Directory.Exists(target)) Directory.Delete(target, true);
                Directory.CreateDirectory(target);
                var source = Path.Combine(_data, "audit");
                foreach (var file in Directory.Exists(source) ? Directory.GetFiles(source) : Array.Empty<string>())
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
                }
                return true;
            default:
                return false;
        }
    }

    private static byte[] Encrypt(string text)
    {
        using var aes = Aes.Create();
        using var encryptor = aes.CreateEncryptor(NetTools.Model.Cryp.Cryp.Key, NetTools.Model.Cryp.Cryp.IV);
        var plain = Encoding.UTF8.GetBytes(text);
        return encryptor.TransformFinalBlock(plain, 0, plain.Length);
    }

    private static IEnumerable<(int Index, string Name, string Path)> ReportFiles()
    {
        var folder = Path.Combine(_data, "reports");
        if (!Directory.Exists(folder)) yield break;
        foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(file);
            var space = name.IndexOf(' ');
            if (space > 0 && int.TryParse(name.Substring(0, space), out var index))
            {
                yield return (index, name.Substring(space + 1), file);
            }
        }
    }

    private static void WriteReportList()
    {
        var lines = ReportFiles().Select(r => new JsonObject { ["index"] = r.Index, ["name"] = r.Name }.ToJsonString());
        File.WriteAllText(Path.Combine(_share, "reportlist.txt"), string.Concat(lines.Select(l => l + "\r\n")));
    }

    private static void ApplyPendingNetworkSettings()
    {
        lock (Lock)
        {
            if (_pendingNetwork == null) return;
            var pump = Pump();
            foreach (var (key, value) in _pendingNetwork)
            {
                pump[key] = value?.DeepClone();
            }
            File.WriteAllText(Path.Combine(_data, "pump.json"), pump.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            _pendingNetwork = null;
        }
    }

    private static JsonObject User(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        // Only the exact prefix "Basic " is accepted, although HTTP treats authentication scheme
        // names as case-insensitive.
        if (!header.StartsWith("Basic ")) return null;
        var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
        return Pump()["Users"].AsArray().Select(u => u.AsObject())
            .FirstOrDefault(u => (string)u["Name"] == pair[0] && pair.Length == 2 && (string)u["Password"] == pair[1]);
    }

    private static Task Challenge(HttpContext context)
    {
        context.Response.StatusCode = 401;
        context.Response.Headers.WWWAuthenticate = "Basic realm=\"pump\"";
        return Task.CompletedTask;
    }

    private static async Task ServeWebDav(HttpContext context)
    {
        if (User(context) == null)
        {
            await Challenge(context);
            return;
        }

        var path = Uri.UnescapeDataString(context.Request.Path.Value ?? "");
        if (!path.StartsWith("/application/") && path != "/application")
        {
            context.Response.StatusCode = 404;
            return;
        }

        var relative = path.Substring("/application".Length).Trim('/');
        var local = Path.GetFullPath(Path.Combine(_share, relative));
        if (!local.StartsWith(_share))
        {
            context.Response.StatusCode = 403;
            return;
        }

        // The Depth header is not read, so a folder always comes back with its direct children, as
        // for Depth 1. A WebDAV server answers Depth 0 with the folder alone and treats a missing
        // Depth header as infinity.
        if (context.Request.Method == "PROPFIND")
        {
            var entries = new List<string>();
            if (Directory.Exists(local))
            {
                entries.Add(local);
                entries.AddRange(Directory.GetFileSystemEntries(local).OrderBy(e => e));
            }
            else if (File.Exists(local))
            {
                entries.Add(local);
            }
            else
            {
                context.Response.StatusCode = 404;
                return;
            }

            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><D:multistatus xmlns:D=\"DAV:\">");
            foreach (var entry in entries)
            {
                var isFolder = Directory.Exists(entry);
                var href = "/application/" + string.Join("/", Path.GetRelativePath(_share, entry).Split('/').Where(s => s != ".").Select(Uri.EscapeDataString));
                var name = entry == _share ? "application" : Path.GetFileName(entry);
                xml.Append($"<D:response><D:href>{href}</D:href><D:propstat><D:prop><D:displayname>{System.Security.SecurityElement.Escape(name)}</D:displayname>")
                   .Append(isFolder ? "<D:resourcetype><D:collection/></D:resourcetype>" : $"<D:resourcetype/><D:getcontentlength>{new FileInfo(entry).Length}</D:getcontentlength>")
                   .Append("</D:prop><D:status>HTTP/1.1 200 OK</D:status></D:propstat></D:response>");
            }
            xml.Append("</D:multistatus>");
            context.Response.StatusCode = 207;
            context.Response.ContentType = "application/xml; charset=utf-8";
            await context.Response.WriteAsync(xml.ToString());
            return;
        }

        if (context.Request.Method == "GET" && File.Exists(local))
        {
            await context.Response.Body.WriteAsync(await File.ReadAllBytesAsync(local));
            return;
        }

        context.Response.StatusCode = 404;
    }

    private static async Task ServeWebApi(HttpContext context)
    {
        var user = User(context);
        if (user == null)
        {
            await Challenge(context);
            return;
        }

        switch (context.Request.Path.Value)
        {
            case "/api/security/status/accounts.json":
                AuditEvent("Login", $"User:{user["Name"]}");
                if ((bool?)user["Administrator"] != true)
                {
                    context.Response.StatusCode = 403;
                    return;
                }
                await context.Response.WriteAsync(new JsonObject { ["user"] = (string)user["Name"], ["role"] = "Administrator" }.ToJsonString());
                return;
            case "/api/network/settings.json":
                var query = context.Request.Query;
                string csrf = query["csrf"];
                lock (Lock)
                {
                    if (csrf == null || !CsrfTokens.Contains(csrf))
                    {
                        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                        CsrfTokens.Add(token);
                        context.Response.Cookies.Append("csrf", token);
                        return;
                    }

                    _pendingNetwork = new JsonObject
                    {
                        ["Hostname"] = (string)query["hostname"],
                        ["Dhcp"] = query["dhcp"] == "1",
                        ["Netmask"] = (string)query["netmask"],
                        ["Gateway"] = (string)query["gateway"],
                        ["Dns1"] = (string)query["dns1"],
                        ["Dns2"] = (string)query["dns2"]
                    };
                }
                await context.Response.WriteAsync("{\"result\":\"pending\"}");
                return;
            default:
                context.Response.StatusCode = 404;
                return;
        }
    }

    private static X509Certificate2 MakeCertificate()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }
}
