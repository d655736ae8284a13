// Stand-in for the Unity engine: WWW performs its request through HttpClient, or hands it to an
// in-process handler (the ad-server stand-in) when one is set; offline fails every request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public static HttpMessageHandler handler;
        public static bool offline;
        static readonly HttpClient network = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);

        public WWW(string url) : this(url, null, null) { }

        // The request completes here: simulated time does not pass while it runs.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (offline) throw new HttpRequestException("Cannot resolve destination host");
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (h.Key == "Content-Type") request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                var client = handler == null ? network : new HttpClient(handler, false);
                var response = client.Send(request);
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        // A PNG gives its own size; anything else gives Unity's 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        // Releases the download; its bytes are gone after it.
        public void Dispose() => bytes = new byte[0];

        int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }

    public class WWWForm
    {
        public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => files[fieldName] = contents;
    }
}
