/*
 * An in-memory HttpContext that pairs one MemoryHttpRequest and one MemoryHttpResponse, both
 * created in the constructor and bound to this context. This lets ASP.NET Core middleware run with
 * no network server. Authentication and Abort throw NotImplementedException. Connection, Features
 * and WebSockets are get-only and never assigned, so they stay null.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Authentication;
using Microsoft.AspNetCore.Http.Features;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MemoryHttpContext : HttpContext, IDisposable
    {
        public MemoryHttpContext()
        {
            Request = new MemoryHttpRequest(this);
            Response = new MemoryHttpResponse(this);
        }

        /// <summary>
        /// Typed views of Request and Response for callers needing memory-specific members.
        /// </summary>
        public MemoryHttpRequest MemoryRequest
        {
            get { return (MemoryHttpRequest)Request; }
        }

        public MemoryHttpResponse MemoryResponse
        {
            get { return (MemoryHttpResponse)Response; }
        }

        public override AuthenticationManager Authentication
        {
            get { throw new NotImplementedException(); }
        }

        public override ConnectionInfo Connection { get; }

        public override IFeatureCollection Features { get; }

        public override IDictionary<object, object> Items { get; set; }

        public override HttpRequest Request { get; }

        public override CancellationToken RequestAborted { get; set; }

        public override IServiceProvider RequestServices { get; set; }

        public override HttpResponse Response { get; }

        public override ISession Session { get; set; }

        public override string TraceIdentifier { get; set; }

        public override ClaimsPrincipal User { get; set; }

        public override WebSocketManager WebSockets { get; }

        public override void Abort()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Disposes both bodies; the context cannot carry another request afterwards.
        /// </summary>
        public void Dispose()
        {
            Request.Body.Dispose();
            Response.Body.Dispose();
        }
    }
}
