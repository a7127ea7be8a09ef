/*
 * URL-encodes each key and value, joins the pairs with '&' and adds a leading '?'; e.g. email "a
 * b" gives "?email=a+b", and an empty dictionary gives "?".
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace PrideNex.Extensions
{
    public static class IDictionaryExtensions
    {
        public static string ToQueryString(this IDictionary<string, string> collection)
        {
            var parameters = collection
                .Select(kvp => $"{WebUtility.UrlEncode(kvp.Key)}={WebUtility.UrlEncode(kvp.Value)}");

            return $"?{string.Join("&", parameters)}";
        }
    }
}
