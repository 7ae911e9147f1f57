// Stand-in for the phone's System.Net.HttpUtility and System.Net.WebClient. The phone's WebClient
// buffers the whole response before OpenReadCompleted, so the app may seek its stream; this one
// fetches with .NET's WebRequest (so a proxy setting reaches it), reads the whole answer and raises
// the event through the dispatcher. The projects drop .NET's own System.Net.WebClient assembly.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace System.Net
{
    public static class HttpUtility
    {
        public static string UrlEncode(string url) { return WebUtility.UrlEncode(url); }
        public static string UrlDecode(string url) { return WebUtility.UrlDecode(url); }
    }

    public class OpenReadCompletedEventArgs : EventArgs
    {
        internal OpenReadCompletedEventArgs(Stream result, Exception error) { Result = result; Error = error; }
        public Stream Result { get; private set; }
        public Exception Error { get; private set; }
    }

    public class WebClient
    {
        public WebClient() { Headers = new WebHeaderCollection(); }

        public WebHeaderCollection Headers { get; private set; }
        public event EventHandler<OpenReadCompletedEventArgs> OpenReadCompleted;

        public void OpenReadAsync(Uri address)
        {
            Interlocked.Increment(ref Dispatcher.Pending);
            Task.Run(() =>
            {
                MemoryStream result = null;
                Exception error = null;
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(address);
                    foreach (string key in Headers.AllKeys)
                        if (key == "Referer") request.Referer = Headers[key]; else request.Headers[key] = Headers[key];
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        result = new MemoryStream();
                        stream.CopyTo(result);
                        result.Position = 0;
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (OpenReadCompleted != null) OpenReadCompleted(this, new OpenReadCompletedEventArgs(result, error));
                    Interlocked.Decrement(ref Dispatcher.Pending);
                });
            });
        }
    }
}
