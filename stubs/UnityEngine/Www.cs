// Stand-in for the Unity engine: WWW (real HTTP GET / multipart POST started in the constructor) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<(string name, string value)> fields = new List<(string, string)>();
        internal readonly List<(string name, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value ?? ""));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            files.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        internal HttpContent Build()
        {
            string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
            var content = new MultipartFormDataContent(boundary);
            // Unity sends the boundary unquoted
            content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data; boundary=" + boundary);
            foreach (var f in fields)
            {
                var part = new ByteArrayContent(Encoding.UTF8.GetBytes(f.value));
                part.Headers.ContentType = MediaTypeHeaderValue.Parse("text/plain; charset=utf-8");
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = Quote(f.name) };
                content.Add(part);
            }
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.data);
                part.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mime);
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = Quote(f.name), FileName = Quote(f.fileName) };
                content.Add(part);
            }
            return content;
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\"", "'") + "\"";
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        volatile bool done;
        string err;
        byte[] body = new byte[0];

        public string url { get; }
        public bool isDone => done;
        public string error => done ? err : null;
        public byte[] bytes => done ? body : new byte[0];
        public string text => done ? Encoding.UTF8.GetString(body) : "";

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = Redirect(url ?? "");
            Engine.Log((form == null ? "WWW GET " : "WWW POST ") + this.url);
            _ = Run(form);
        }

        /// <summary>WWW_REDIRECT (e.g. http://127.0.0.1:8095) replaces scheme, host and port; path and query stay as given.</summary>
        internal static string Redirect(string url)
        {
            var target = Environment.GetEnvironmentVariable("WWW_REDIRECT");
            if (string.IsNullOrEmpty(target)) return url;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0) return url;
            int rest = url.IndexOfAny(new[] { '/', '?' }, scheme + 3);
            return target.TrimEnd('/') + (rest < 0 ? "/" : url.Substring(rest));
        }

        async Task Run(WWWForm form)
        {
            try
            {
                var uri = new Uri(url.Replace(" ", "%20"));
                // Unity's WWW has no timeout. This stub cancels the request after
                // EngineHost.WwwTimeoutSeconds, and error then reads "Request timeout".
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(EngineHost.WwwTimeoutSeconds));
                using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (form != null) request.Content = form.Build();
                using var response = await client.SendAsync(request, cts.Token).ConfigureAwait(false);
                body = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) { err = "Request timeout"; }
            catch (Exception e) { err = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message; }
            finally
            {
                done = true;
            }
        }
    }
}
