/*
 * Base for the request drivers. It holds the destination URL, the argument dictionary sent with
 * each request, and the last response's status, parsed HTML and raw text. It also turns the
 * arguments into an escaped query string or form body, which subclasses send in Get and Post.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    internal abstract class DataGeneratorWebDriver
    {
        /// <summary>
        /// Built once per process from the application version.
        /// </summary>
        protected static readonly string UserAgent = "LighthouseStudio" +
                                                     LighthouseApplicationSingleton.Instance.Version.FormatAsString();

        public string Destination { get; set; }

        public string StatusDescription { get; protected set; }

        public HttpStatusCode StatusCode { get; protected set; }

        public ConcurrentDictionary<string, string> UrlArguments { get; protected set; }

        public HtmlDocument WebPage { get; protected set; }

        public string RawWebPage { get; protected set; }

        public abstract void Get();

        public abstract void Post();

        protected Uri MakeGetUrl()
        {
            Uri returnUrl = new Uri(Destination);
            if (UrlArguments.Count > 0)
            {
                string argumentSeparator = string.IsNullOrEmpty(returnUrl.Query) ? "?" : "&";
                returnUrl = new Uri(Destination + argumentSeparator + MakeUrlFromArguments());
            }

            return returnUrl;
        }

        protected byte[] MakeUrlAsBytesFromArguments()
        {
            return Encoding.UTF8.GetBytes(MakeUrlFromArguments());
        }

        protected string MakeUrlFromArguments()
        {
            // Keys and values are escaped separately; pair order follows ConcurrentDictionary
            // enumeration, not insertion order.
            var requestParameters = UrlArguments.Select(kv => (Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
            return string.Join("&", requestParameters);
        }
    }
}
