// Plain stand-in for the kit's ad server and the outside network, in process: the WWW stand-in
// hands it every request once set as WWW.handler. Serves the connectivity check, the ad lists and
// remote config from ads.json and config.json, prints posted impressions and clicks, and answers
// the images named in the data with blank PNGs.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Stubs
{
    public class AdServer : HttpMessageHandler
    {
        readonly string host;
        readonly string ads = Data.Read("AdServer/ads.json");
        readonly string pictures = Data.Read("Facebook/graph.json");

        public AdServer(string baseUrl) { host = new Uri(baseUrl).Host; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) => Task.FromResult(Send(request, token));

        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken token)
        {
            var url = request.RequestUri;
            string path = url.AbsolutePath;
            if (url.Host == "www.google.com") return Answer("<html></html>", "text/html");
            if (ads.Contains("\"" + url.OriginalString + "\"") || pictures.Contains("\"" + url.OriginalString + "\""))
            {
                var size = Regex.Match(path, @"(\d+)x(\d+)");
                var png = size.Success ? new Texture2D(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value)) : new Texture2D(128, 128);
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(png.EncodeToPNG()) };
            }
            if (url.Host == host && request.Method == HttpMethod.Get && Regex.IsMatch(path, @"^/api/v2/apps/[^/]+/configs$"))
                return Answer(Data.Read("AdServer/config.json"));
            if (url.Host == host && request.Method == HttpMethod.Get && Regex.IsMatch(path, @"^/api/v2/apps/[^/]+/ads$"))
            {
                var query = System.Web.HttpUtility.ParseQueryString(url.Query);
                int count = int.Parse(query["itemCount"] ?? "10"), type = int.Parse(query["type"] ?? "0");
                var items = JsonNode.Parse(ads)["items"].AsArray().Where(i => (int)i["type"] == type).Take(count).Select(i => i.DeepClone());
                return Answer(new JsonObject { ["result"] = new JsonArray(items.ToArray()) }.ToJsonString());
            }
            var action = Regex.Match(path, @"^/api/v2/apps/[^/]+/ads/(impression|click)$");
            if (url.Host == host && request.Method == HttpMethod.Post && action.Success)
            {
                var body = request.Content?.ReadAsStringAsync().Result;
                Console.WriteLine("[adserver] " + action.Groups[1].Value + " " + body + " pn=" + Header(request, "pn") + " d=" + Header(request, "d"));
                return Answer("{\"status\":\"ok\"}");
            }
            return new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("Not Found") };
        }

        static string Header(HttpRequestMessage request, string name) => request.Headers.TryGetValues(name, out var v) ? string.Join(",", v) : "";

        static HttpResponseMessage Answer(string text, string type = "application/json")
            => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(text, Encoding.UTF8, type) };
    }
}
