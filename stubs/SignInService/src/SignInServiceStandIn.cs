// Stand-in for the account (sign-in) and licence web service. It is not the real server: it
// answers every request on this machine with 403 Forbidden, so that no sign-in, token, user info
// or licence request ever succeeds and the program runs unlicensed (demo mode).
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace SignInService
{
    public sealed class SignInServiceStandIn : IDisposable
    {
        private const string RefusalJson =
            "{\"error\":\"access_denied\",\"Message\":\"This sign-in service stand-in refuses every request.\"}";

        private readonly HttpListener _listener = new HttpListener();
        private int _requestCount;

        /// <param name="prefix">Address to listen on, e.g. "http://localhost:5180/".</param>
        public SignInServiceStandIn(string prefix)
        {
            Prefix = prefix;
            _listener.Prefixes.Add(prefix);
        }

        public string Prefix { get; }

        /// <summary>
        /// Number of requests refused so far.
        /// </summary>
        public int RequestCount => _requestCount;

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void OnRequest(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(asyncResult);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                // The listener was closed.
                return;
            }

            Interlocked.Increment(ref _requestCount);
            Console.WriteLine($"{DateTime.Now} refused {context.Request.HttpMethod} {context.Request.Url}");

            var body = Encoding.UTF8.GetBytes(RefusalJson);
            context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
