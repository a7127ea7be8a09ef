/*
 * Holds the request header name that carries the requested API version.
 */
namespace BRASATEC.Web.Shared.Response.Abstractions
{
    public class HeaderNames
    {
        public const string ApiVersion = "Api-Version";
    }
}
