/*
 * Single exception type for failed account-server and identity calls. The code that throws it
 * fills in the optional raw body, HTTP status and request URI. The status is nullable because
 * timeouts and transport failures produce no response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace PrideNex
{
    [Serializable]
    public class PrideNexException : Exception
    {
        public string RawJson { get; set; }

        public HttpStatusCode? HttpStatusCode { get; set; }
        public string RequestUri { get; set; }

        public PrideNexException()
        { }

        public PrideNexException(string message) : base(message)
        { }

        public PrideNexException(string message, Exception inner) : base(message, inner)
        { }

        protected PrideNexException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
