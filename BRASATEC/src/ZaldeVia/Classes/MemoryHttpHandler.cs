/*
 * Runs the Perl CGI middleware against one reusable in-memory context instead of a socket. The
 * constructor fixes a POST request with the application's user agent and builds the middleware for
 * a document root. Each Invoke rewrites the request's target and body, then runs the middleware on
 * a thread-pool task. StatusCode and WebPage read the last response, so they are only meaningful
 * after the returned task completes. Calls must not overlap, because every Invoke shares the same
 * context.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.LocalServer.Perl.Middleware;
using BRASATEC.ZaldeVia.Modules;
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MemoryHttpHandler : IDisposable
    {
        private readonly MemoryHttpContext _context;
        private readonly PerlCgiMiddleware _perlCgiMiddleware;

        public MemoryHttpHandler(ILighthouseProject lighthouseProject, string documentRoot = null)
        {
            if (documentRoot == null)
            {
                // Without an explicit root, the project's local test folder is served.
                documentRoot = lighthouseProject.GetLocalTestFolder(UploadType.LocalTest, PreviewType.Undefined);
            }
            _context = new MemoryHttpContext();
            _context.Request.Method = "POST";
            _context.Request.Headers["User-Agent"] =
                "LighthouseStudio" + LighthouseApplicationSingleton.Instance.Version.FormatAsString();

            _perlCgiMiddleware = new PerlCgiMiddleware(null,
                        documentRoot,
                        LighthouseApplicationSingleton.Instance.GetPerlInterpreterFolder(),
                        string.Format("http://localhost:{0}", LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber));
        }

        public Task Invoke(string updateUrl, Dictionary<string, string> postData)
        {
            var uri = new Uri(updateUrl);
            // Only scheme, host and path are copied, so any query string in updateUrl is not
            // passed on.
            _context.MemoryRequest.Scheme = uri.Scheme;
            _context.MemoryRequest.Host = new HostString(uri.Host, uri.Port);
            _context.MemoryRequest.Path = new PathString(uri.LocalPath);
            // Both bodies are truncated so bytes from the previous exchange do not leak into this
            // one.
            _context.Response.Body.SetLength(0);
            _context.Request.Body.SetLength(0);
            byte[] bytes = postData.MakePostData();
            _context.Request.Body.Write(bytes, 0, bytes.Length);
            // The length is taken after writing, then the body is rewound so the middleware reads
            // from the start.
            _context.Request.Headers["Content-Length"] = _context.Request.Body.Length.ToString();
            _context.Request.Body.Position = 0L;
            return Task.Run(() =>
            {
                return _perlCgiMiddleware.Invoke(_context);
            });
        }

        public HttpStatusCode StatusCode { get { return (HttpStatusCode)_context.Response.StatusCode; } }

        /// <summary>
        /// Decodes the whole response body as UTF-8 text.
        /// </summary>
        public string WebPage { get { return _context.MemoryResponse.GetBodyResult(); } }

        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
