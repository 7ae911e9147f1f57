// Replacement of the two web services the app calls, reached through http_proxy on 127.0.0.1:
// the courier API (http://api.kuaidi100.com/api), answered from a parcels file, and the speech
// service (http://www.translate.google.com/translate_tts), answered by espeak-ng. The API hosts
// arrive in the requests' Host header, which HttpListener matches only with a wildcard prefix.
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Services
{
    public static class Server
    {
        /// <summary>Arguments: the port, and the parcels file.</summary>
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("services listening on port " + args[0] + ", parcels from " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string parcelsFile)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Answer(context, parcelsFile));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string parcelsFile)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            byte[] body;
            if (context.Request.Url.AbsolutePath == "/translate_tts")
            {
                body = Speech(query["tl"], query["q"]);
                context.Response.ContentType = "audio/wav";
            }
            else
            {
                body = Encoding.UTF8.GetBytes(Track(parcelsFile, query["com"], query["nu"]).ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The parcels file holds one tracking row a line, tab-separated: company code, number,
        /// state, time, context. A parcel's state is that of its newest row.
        /// </summary>
        public static XElement Track(string parcelsFile, string com, string nu)
        {
            var rows = File.ReadAllLines(parcelsFile).Select(l => l.Split('\t'))
                .Where(f => f.Length == 5 && f[0] == com && f[1] == nu)
                .OrderByDescending(f => DateTime.Parse(f[3], CultureInfo.InvariantCulture)).ToList();
            if (rows.Count == 0)
                return new XElement("xml", new XElement("message", "没有查到单号" + nu + "的物流信息"), new XElement("status", 0));
            return new XElement("xml", new XElement("message", "ok"), new XElement("status", 1), new XElement("state", rows[0][2]),
                rows.Select(f => new XElement("data", new XElement("time", f[3]), new XElement("context", f[4]))));
        }

        /// <summary>The text spoken by espeak-ng, as WAV bytes: voice cmn for zh-*, else the language given.</summary>
        private static byte[] Speech(string language, string text)
        {
            var start = new ProcessStartInfo("espeak-ng") { RedirectStandardOutput = true };
            start.ArgumentList.Add("-v");
            start.ArgumentList.Add(language.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? "cmn" : language);
            start.ArgumentList.Add("--stdout");
            start.ArgumentList.Add(text);
            using (Process espeak = Process.Start(start))
            using (var wav = new MemoryStream())
            {
                espeak.StandardOutput.BaseStream.CopyTo(wav);
                espeak.WaitForExit();
                return wav.ToArray();
            }
        }
    }
}
