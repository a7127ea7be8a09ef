/*
 * A minimal HttpResponse that collects written output in a MemoryStream so it can be read back as
 * text after a handler runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using System.Text;
using Microsoft.Extensions.Primitives;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MemoryHttpResponse : HttpResponse, IDisposable
    {
        private bool _hasStarted;

        public MemoryHttpResponse(HttpContext httpContext)
        {
            HttpContext = httpContext;
            Body = new MemoryStream();
            Headers = new HeaderDictionary(new Dictionary<string, StringValues>());
        }

        public MemoryStream BodyMemoryStream
        {
            get { return (MemoryStream)Body; }
        }

        /// <summary>
        /// ToArray copies every byte whatever the position, so the result is the full body; the
        /// rewind leaves the stream positioned at its start.
        /// </summary>
        public string GetBodyResult()
        {
            Body.Position = 0L;
            return Encoding.UTF8.GetString(BodyMemoryStream.ToArray());
        }

        public override Stream Body { get; set; }

        public override long? ContentLength { get; set; }

        public override string ContentType { get; set; }

        /// <summary>
        /// Never assigned, so it is null.
        /// </summary>
        public override IResponseCookies Cookies { get; }

        public override bool HasStarted
        {
            get { return _hasStarted; }
        }

        public override IHeaderDictionary Headers { get; }

        public override HttpContext HttpContext { get; }

        public override int StatusCode { get; set; }

        /// <summary>
        /// Completion callbacks are dropped and never run.
        /// </summary>
        public override void OnCompleted(Func<object, Task> callback, object state)
        {
        }

        /// <summary>
        /// The callback is neither stored nor run; registering one only sets HasStarted.
        /// </summary>
        public override void OnStarting(Func<object, Task> callback, object state)
        {
            _hasStarted = true;
        }

        public override void Redirect(string location, bool permanent)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            Body.Dispose();
        }
    }
}
