/*
 * Sends requests to a remote server with HttpWebRequest. One cookie value is carried from each
 * response to the next request. Each response is parsed into WebPage with XML output turned on.
 * Get appends UrlArguments to the query string, while Post sends them as a form-urlencoded body.
 * Both store the status, the parsed document and the raw HTML for the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Concurrent;
using HtmlAgilityPack;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class RestWebDriver : DataGeneratorWebDriver
    {
        /// <summary>
        /// Holds the first Set-Cookie value of the latest response that had one, resent whole as
        /// the Cookie header on every later request.
        /// </summary>
        private string _csrfCookie;

        public RestWebDriver()
        {
            WebPage = new HtmlDocument
            {
                OptionOutputAsXml = true
            };

            UrlArguments = new ConcurrentDictionary<string, string>();
            Destination = string.Empty;

            StatusDescription = string.Empty;

            _csrfCookie = String.Empty;
        }

        public override void Get()
        {
            var webUrl = MakeGetUrl();
            var webRequest = (HttpWebRequest)WebRequest.Create(webUrl);

            AddCsrfCookie(webRequest);

            // Only non-loopback addresses go through the default proxy.
            if (!webUrl.IsLoopback)
            {
                webRequest.AllowAutoRedirect = true;
                webRequest.Proxy = WebRequest.DefaultWebProxy;
            }
            webRequest.Method = "GET";
            webRequest.UserAgent = UserAgent;

            // HttpWebRequest.GetResponse throws WebException on error statuses, so the properties
            // below are updated only when a response is returned.
            using (var response = (HttpWebResponse)webRequest.GetResponse())
            {
                GetCsrfCookie(response);

                StatusCode = response.StatusCode;
                StatusDescription = response.StatusDescription;
                WebPage.Load(response.GetResponseStream());
                RawWebPage = WebPage.DocumentNode.OuterHtml;
            }
        }

        public override void Post()
        {
            var webUrl = new Uri(Destination);
            var webRequest = (HttpWebRequest)WebRequest.Create(webUrl);

            AddCsrfCookie(webRequest);

            if (!webUrl.IsLoopback)
            {
                webRequest.AllowAutoRedirect = true;
                webRequest.Proxy = WebRequest.DefaultWebProxy;
            }
            webRequest.Method = "POST";
            webRequest.UserAgent = UserAgent;

            // With no arguments the POST is sent without a body.
            if (UrlArguments.Count > 0)
            {
                // Convert to bytes because POST data needs to be in bytes
                var data = MakeUrlAsBytesFromArguments();
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = data.Length;
                using (var rw = webRequest.GetRequestStream())
                {
                    rw.Write(data, 0, data.Length);
                }
            }

            using (var response = (HttpWebResponse)(webRequest.GetResponse()))
            {
                GetCsrfCookie(response);
                
                StatusCode = response.StatusCode;
                StatusDescription = response.StatusDescription;
                WebPage.Load(response.GetResponseStream());
                RawWebPage = WebPage.DocumentNode.OuterHtml;

                response.Close();
            }
        }

        private void GetCsrfCookie(HttpWebResponse response)
        {
            var cookies = response.Headers.GetValues("Set-Cookie");
            if (cookies != null)
            {
                // Only the first value is kept; any further cookies in the same response are
                // ignored.
                _csrfCookie = cookies[0];
            }
        }

        private void AddCsrfCookie(HttpWebRequest request)
        {
            // Overwrites any Cookie header; before the first cookie arrives it sends an empty
            // value.
            request.Headers["Cookie"] = _csrfCookie;
        }
    }
}
