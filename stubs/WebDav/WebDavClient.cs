/*
 * Stand-in for the WebDav.Client package, which no registry serves: PROPFIND and GET over the
 * HttpClient it is given, with the multistatus answer parsed into resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace WebDav
{
    /// <summary>
    /// The library's WebDavResource also has properties such as Uri, ContentLength and ETag. This
    /// stub fills only DisplayName and IsCollection, which it reads from the first DAV prop element
    /// of each response.
    /// </summary>
    public class WebDavResource
    {
        public bool IsCollection { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class PropfindResponse
    {
        internal PropfindResponse(int statusCode, IReadOnlyCollection<WebDavResource> resources)
        {
            StatusCode = statusCode;
            Resources = resources;
        }

        public int StatusCode { get; }
        public IReadOnlyCollection<WebDavResource> Resources { get; }
    }

    public class WebDavStreamResponse
    {
        internal WebDavStreamResponse(int statusCode, Stream stream)
        {
            StatusCode = statusCode;
            Stream = stream;
        }

        public int StatusCode { get; }

        /// <summary>Null when the server refused the request.</summary>
        public Stream Stream { get; }
    }

    public class WebDavClient : IDisposable
    {
        private static readonly XNamespace Dav = "DAV:";
        private readonly HttpClient _httpClient;

        public WebDavClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<PropfindResponse> Propfind(string path)
        {
            var request = new HttpRequestMessage(new HttpMethod("PROPFIND"), path);
            request.Headers.Add("Depth", "1");
            using (var response = await _httpClient.SendAsync(request).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return new PropfindResponse((int)response.StatusCode, new List<WebDavResource>());
                }

                var multistatus = XDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                var resources = multistatus.Descendants(Dav + "response")
                    .Select(entry => entry.Descendants(Dav + "prop").FirstOrDefault())
                    .Where(prop => prop != null)
                    .Select(prop => new WebDavResource
                    {
                        DisplayName = (string)prop.Element(Dav + "displayname"),
                        IsCollection = prop.Element(Dav + "resourcetype")?.Element(Dav + "collection") != null
                    })
                    .ToList();
                return new PropfindResponse((int)response.StatusCode, resources);
            }
        }

        public async Task<WebDavStreamResponse> GetRawFile(string path)
        {
            var response = await _httpClient.GetAsync(path).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                response.Dispose();
                return new WebDavStreamResponse((int)response.StatusCode, null);
            }

            return new WebDavStreamResponse((int)response.StatusCode, await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
