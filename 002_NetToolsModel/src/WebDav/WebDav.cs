/*
 * Reads files and directory listings from the device over HTTPS WebDAV and sends query requests to
 * its web API, all through one HttpClient carrying the given user's credentials and cookies.
 * WebDAV paths are relative to the base address on port 4443 under application/. GetUserRole and
 * SendRequest build absolute URLs on the default HTTPS port instead. Asynchronous calls run on the
 * thread pool and are waited on, so every public method blocks. Most failures are logged and
 * become empty results; SendRequest and the status request in GetUserRole can throw.
 */
using NetTools.Model.Cryp;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using WebDav;

namespace NetTools.Model.WebDav
{
    public class WebDav : IWebDav, IDisposable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private const string ApplicationPath = "application/";
        private readonly IPAddress _ipAddress;
        private readonly WebDavClient _webDavClient;
        private readonly HttpClientHandler _httpClientHandler;
        private readonly HttpClient _httpClient;
        private bool disposedValue;

        /// <summary>
        /// Set by GetUserRole to whether the account status request returned a success status.
        /// </summary>
        public bool Administrator { get; private set; }

        public WebDav(IPAddress ipAddress, string username, string password)
        {
            _ipAddress = ipAddress;

            _httpClientHandler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual,
                SslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12,
                ServerCertificateCustomValidationCallback =
            (httpRequestMessage, cert, cetChain, policyErrors) =>
            {
                return true;
            },
                Credentials = new NetworkCredential(username, password),
            };

            // The base address ends in '/', so a relative path such as "logs" resolves to
            // /application/logs, whereas a path starting with '/' resolves from the server root.
            _httpClient = new HttpClient(_httpClientHandler)
            {
                BaseAddress = new Uri($"https://{ipAddress}:4443/{ApplicationPath}"),
            };

            _webDavClient = new WebDavClient(_httpClient);
        }

        public bool GetUserRole()
        {
            // An empty listing of the application folder, whether from an empty folder or a failed
            // request, counts as failure, and the role is then not checked.
            if (Directory("").Count == 0)
                return false;

            var url = $"https://{_ipAddress}/api/security/status/accounts.json";

            var result = Task.Run(() =>
            {
                return _httpClient.GetAsync(url).GetAwaiter().GetResult();
            });

            // A success status marks the user as administrator and any other status clears the
            // flag; if the request itself fails, Result throws.
            Administrator = result.Result.IsSuccessStatusCode;
            return true;
        }

        public List<string> ReadFileAsList(string filename)
        {
            var lines = new List<string>();

            try
            {
                var file = GetFile(filename);
                if (file is null)
                    return new List<string>();

                using (var reader = new StreamReader(file))
                {
                    // Lines are split on CRLF only and empty lines are dropped, so a file that
                    // uses bare LF comes back as a single line.
                    lines.AddRange(reader.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(ReadFileAsList));
                return new List<string>();
            }

            return lines;
        }

        public string ReadFileAsString(string filename, bool encrypted = false)
        {
            try
            {
                var file = GetFile(filename);
                if (file is null)
                    return "";

                if (encrypted)
                    return Cryp.Cryp.DecryptStreamAsText(file);

                using (var reader = new StreamReader(file))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(ReadFileAsString));
                return "";
            }
        }

        /// <summary>
        /// Waiting on a thread pool task keeps the wait off any synchronization context the caller
        /// has. A null return, from any exception, becomes an empty result in both readers.
        /// </summary>
        private Stream GetFile(string filename)
        {
            try
            {
                var t = Task.Run(() =>
                {
                    return _webDavClient.GetRawFile(filename).GetAwaiter().GetResult();
                });

                return t.Result.Stream;
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(GetFile));
                return null;
            }
        }

        public List<FileListDetails> Directory(string dirpath)
        {
            var dirs = new List<FileListDetails>();

            try
            {
                dirs = GetDir(dirpath);
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Directory));
            }

            return dirs;
        }

        private List<FileListDetails> GetDir(string path)
        {
            var fileListDetails = new List<FileListDetails>();
            // Keeps only the last path segment, for example "logs/2" gives "2", and "" gives "".
            var parentDir = System.IO.Path.GetFileName(path);

            try
            {
                var folders = Task.Run(() =>
                {
                    return _webDavClient.Propfind(path).GetAwaiter().GetResult();
                }).Result;

                // FullPath is the path, a '/', and the display name; for example "logs" and
                // "a.txt" give "logs/a.txt".
                foreach (var item in folders.Resources)
                    fileListDetails.Add(new FileListDetails
                    {
                        IsDirectory = item.IsCollection,
                        Dir = parentDir,
                        FullPath = path + "/" + item.DisplayName,
                        Name = item.DisplayName,
                    });
            }
            catch (Exception e)
            {
                // Request errors end here with the entries gathered so far; Directory's catch
                // handles exceptions thrown outside this try, such as from Path.GetFileName.
                Log.Error(e, nameof(GetDir));
            }

            return fileListDetails;
        }

        public string SendRequest(string path, System.Collections.Specialized.NameValueCollection values = null)
        {
            var request = $"https://{_ipAddress}{path}";

            // This response is discarded; the request is made so that the csrf cookie is in the
            // handler's cookie container when the next line reads it. Without that cookie, the
            // lookup yields null and reading Value throws.
            _ = _httpClient.GetAsync(request).Result;
            var csrf = _httpClientHandler.CookieContainer.GetCookies(new Uri(request))["csrf"].Value; //get the csrf token from the cookie
            if (values == null)
                values = new System.Collections.Specialized.NameValueCollection();
            // This adds to the caller's collection, so the token remains in it afterwards, and
            // reusing the collection adds another csrf value each time.
            values.Add("csrf", csrf); //add it to the query

            request += ToQueryString(values);
            var result = _httpClient.GetByteArrayAsync(request).Result;
            return Encoding.UTF8.GetString(result, 0, result.Length);
        }

        private string ToQueryString(System.Collections.Specialized.NameValueCollection nvc)
        {
            if (nvc == null)
                return "";

            // A key with several values produces one pair per value, all escaped; for example a=1,
            // a=2 and csrf=t give "?a=1&a=2&csrf=t". An empty collection yields just "?".
            var sb = new StringBuilder("?");

            bool first = true;

            foreach (string key in nvc.AllKeys)
            {
                foreach (string value in nvc.GetValues(key))
                {
                    if (!first)
                    {
                        sb.Append("&");
                    }

                    sb.AppendFormat("{0}={1}", Uri.EscapeDataString(key), Uri.EscapeDataString(value));

                    first = false;
                }
            }

            return sb.ToString();
        }

        public void Stop()
        {
            Dispose();
        }

        /// <summary>
        /// Only the WebDAV client is disposed; Stop and Dispose both come here, and later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _webDavClient.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
