/*
 * Adds an optional typed payload to the base response, which is left out of JSON when null. The
 * message constructors defer to the base and mark failure.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRASATEC.Web.Shared.Response.Abstractions
{
    public class ApiResponse<TModel> : ApiResponse where TModel : class
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TModel Model { get; set; }

        public ApiResponse() { }

        /// <summary>
        /// Only this constructor sets Successful to true; a null model is still accepted and
        /// counted as success.
        /// </summary>
        public ApiResponse(TModel model)
        {
            Successful = true;
            Model = model;
        }

        public ApiResponse(string message)
            : base(message) { }

        public ApiResponse(string message, IDictionary<string, IList<string>> validationErrors)
            : base(message, validationErrors) { }
    }
}
