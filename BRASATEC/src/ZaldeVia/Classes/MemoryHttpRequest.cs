/*
 * A minimal HttpRequest backed by a MemoryStream body and empty header and cookie collections, for
 * passing a settable request to ASP.NET Core code in memory. Properties are plain auto-properties
 * with no link between them: setting Path or Host leaves QueryString and Query untouched. Form,
 * Query and ContentType stay null until assigned. ReadFormAsync throws NotImplementedException,
 * and HasFormContentType is always false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Primitives;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Internal;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MemoryHttpRequest : HttpRequest, IDisposable
    {
        public MemoryHttpRequest(HttpContext httpContext)
        {
            HttpContext = httpContext;
            Body = new MemoryStream();
            Headers = new HeaderDictionary(new Dictionary<string, StringValues>());
            Cookies = new RequestCookieCollection(new Dictionary<string, string>());
        }

        /// <summary>
        /// Throws InvalidCastException if Body has been replaced with a stream that is not a
        /// MemoryStream.
        /// </summary>
        public MemoryStream BodyMemoryStream
        {
            get { return (MemoryStream)Body; }
        }

        public override Stream Body { get; set; }

        public override long? ContentLength { get; set; }

        public override string ContentType { get; set; }

        public override IRequestCookieCollection Cookies { get; set; }

        public override IFormCollection Form { get; set; }

        public override bool HasFormContentType { get; }

        /// <summary>
        /// Get-only, assigned once in the constructor.
        /// </summary>
        public override IHeaderDictionary Headers { get; }

        public override HostString Host { get; set; }

        public override HttpContext HttpContext { get; }

        public override bool IsHttps { get; set; }

        public override string Method { get; set; }

        public override PathString Path { get; set; }

        public override PathString PathBase { get; set; }

        public override string Protocol { get; set; }

        public override IQueryCollection Query { get; set; }

        public override QueryString QueryString { get; set; }

        public override string Scheme { get; set; }

        public override Task<IFormCollection> ReadFormAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Disposes only the body stream.
        /// </summary>
        public void Dispose()
        {
            Body.Dispose();
        }
    }
}
