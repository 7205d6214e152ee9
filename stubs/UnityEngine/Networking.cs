// Stand-in for the engine's web requests: a plain replacement, not the engine. It makes a real
// HTTP GET. When the environment variable WEB_REQUEST_BASE_URL is set, the request goes to that
// base URL with the request's own path and query. It holds nothing native, so Dispose has
// nothing to release.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        private string _url;
        public Result result { get; private set; } = Result.InProgress;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { _url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Uri target = new Uri(_url);
            string baseUrl = Environment.GetEnvironmentVariable("WEB_REQUEST_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl)) target = new Uri(new Uri(baseUrl), target.PathAndQuery);
            return new UnityWebRequestAsyncOperation { Task = Task.Run(() => Fetch(target)) };
        }

        private async Task Fetch(Uri target)
        {
            try
            {
                using HttpResponseMessage response = await Client.GetAsync(target);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
