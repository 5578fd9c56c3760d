/*
 * Starts the test site in a separate server process once for the whole test run, blocks until that
 * process reports it is serving, and then sends HTTP requests to it on a fixed local port. Every
 * response must be 200 OK, so a failing page fails the test at the request itself. Test classes
 * share one instance through the "host" collection fixture, and Dispose stops the process at the
 * end of the run. HiddenFields turns a fetched page into the form a postback needs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace AutoSuggest.Tests
{
    /// <summary>
    /// Serves tests/site through serve.sh (fastcgi-mono-server4 behind nginx, with the built
    /// AutoSuggest.dll) for the whole run, and reaches its pages over HTTP.
    /// </summary>
    public sealed class Host : IDisposable
    {
        const int Port = 8190;
        readonly Process server;
        readonly HttpClient client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + Port + "/"), Timeout = TimeSpan.FromMinutes(2) };

        public Host()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test output directory until a folder holds serve.sh; at the
            // filesystem root the path becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "serve.sh")))
                root = Path.GetDirectoryName(root);
            server = Process.Start(new ProcessStartInfo("bash", "serve.sh tests/site " + Port) { WorkingDirectory = root, RedirectStandardOutput = true });
            string line;
            // Standard output is redirected, so this loop reads it until a line starts with
            // "Serving"; null means the process closed its output first.
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("Serving")) { }
            if (line == null)
                throw new InvalidOperationException("serve.sh stopped before serving tests/site");
        }

        public void Dispose()
        {
            // Signals the process through the external kill command, then waits up to 30 seconds
            // for it to exit.
            Process.Start("kill", server.Id.ToString()).WaitForExit();
            server.WaitForExit(30000);
        }

        /// <summary>
        /// With no form this is a GET, otherwise a POST with a url-encoded body; async adds the
        /// header that ASP.NET AJAX uses to request a partial (delta) response.
        /// </summary>
        public HttpResponseMessage Send(string path, IDictionary<string, string> form = null, bool async = false)
        {
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, path);
            if (form != null)
                request.Content = new FormUrlEncodedContent(form);
            if (async)
                request.Headers.Add("X-MicrosoftAjax", "Delta=true");
            HttpResponseMessage response = client.Send(request);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response;
        }

        /// <summary>
        /// Blocks on .Result, so callers get the body synchronously.
        /// </summary>
        public string Get(string path) => Send(path).Content.ReadAsStringAsync().Result;

        public string Post(string path, IDictionary<string, string> form, bool async = false) => Send(path, form, async).Content.ReadAsStringAsync().Result;

        /// <summary>The hidden fields of a page, as a browser would post them back.</summary>
        public static Dictionary<string, string> HiddenFields(string html)
        {
            var fields = new Dictionary<string, string>();
            // The pattern only matches attributes in the exact order type, name, id, value; values
            // are HTML-decoded so they post back as the raw text, and a repeated name keeps its
            // last value.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return fields;
        }
    }

    /// <summary>
    /// xUnit creates a single Host for every class marked [Collection("host")] and disposes it
    /// after they all finish.
    /// </summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<Host> { }
}
