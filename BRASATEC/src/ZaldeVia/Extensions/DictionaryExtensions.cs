/*
 * Joins the pairs as key=value with &, in the dictionary's enumeration order, and returns the
 * UTF-8 bytes: a=1 and b=2 give a=1&b=2.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class DictionaryExtensions
    {
        public static byte[] MakePostData(this IDictionary<string, string> postData)
        {
            var postBody = string.Join("&", postData.Select(kv => kv.Key + "=" + kv.Value));
            return System.Text.Encoding.UTF8.GetBytes(postBody);
        }
    }
}
