/*
 * Describes the JSON body shared by API replies: the success flag, an optional message and
 * optional per-key validation errors. Transport details such as status code, stream, content
 * headers, method and URL are marked JsonIgnore, so they travel only on the object and never
 * appear in JSON.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BRASATEC.Web.Shared.Response.Abstractions
{
    public class ApiResponse
    {
        /// <summary>
        /// Filled in by the client after the call, from the HTTP response rather than from the
        /// body.
        /// </summary>
        [JsonIgnore]
        public int StatusCode { get; set; }

        [JsonIgnore] public Stream ResponseStream { get; set; }
        [JsonIgnore] public string ContentDisposition { get; set; }
        [JsonIgnore] public string ContentType { get; set; }
        [JsonIgnore] public string RequestMethod { get; set; }
        [JsonIgnore] public string RequestedUrl { get; set; }

        public bool Successful { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, IList<string>> ValidationErrors { get; set; }

        public ApiResponse() { }

        /// <summary>
        /// A response built from a message alone is a failure; the parameterless constructor also
        /// leaves Successful false by default.
        /// </summary>
        public ApiResponse(string message)
        {
            Message = message;
            Successful = false;
        }

        public ApiResponse(string message, IDictionary<string, IList<string>> validationErrors)
            : this(message)
        {
            ValidationErrors = validationErrors;
        }
    }
}
