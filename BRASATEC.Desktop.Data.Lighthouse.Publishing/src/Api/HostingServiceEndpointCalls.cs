/*
 * Posts form data to a hosting service's request_projects.php over HTTPS and returns the body
 * text. Success or failure comes back as a bool, and output always holds either the body or an
 * error message. Every exception is caught and turned into a message, so callers only need to
 * check the return value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [ExcludeFromCodeCoverage]
    public static class HostingServiceEndpointCalls
    {
        public static bool QueryHostedSurveys(string url, byte[] postData, out string output)
        {
            HttpWebResponse? resp = null;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create("https://" + url + "/request_projects.php");
                req.Method = "POST";
                req.AllowAutoRedirect = true;
                req.Proxy = WebRequest.DefaultWebProxy;
                // A new container on each call keeps cookies set during redirects for this request
                // only, so no session carries over between calls.
                req.CookieContainer = new CookieContainer();

                // If we got request data, write it to the stream and set the request headers.
                if (postData is { Length: > 0 })
                {
                    req.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength has to be set before GetRequestStream opens the body for
                    // writing.
                    req.ContentLength = postData.Length;
                    using (var reqStream = req.GetRequestStream())
                    {
                        reqStream.Write(postData, 0, postData.Length);
                    }
                }

                // Send the request.
                resp = (HttpWebResponse)req.GetResponse();

                // If we're not successful, report the status.
                if (resp.StatusCode != HttpStatusCode.OK)
                {
                    // For a non-200 success code, gives text such as "204 No Content".
                    output = string.Format("{0} {1}", (int)resp.StatusCode, resp.StatusDescription);
                    return false;
                }

                // Handle the response
                var stream = resp.GetResponseStream();
                if (stream == null)
                {
                    output = "The remote server returned an invalid response.";
                    return false;
                }

                // Disposing the reader also closes the response stream.
                using var sr = new StreamReader(stream);
                output = sr.ReadToEnd();
                return true;
            }
            catch (InvalidCastException)
            {
                // Reached if WebRequest.Create returns a request type other than HttpWebRequest.
                output = "Not a valid URL.";
                return false;
            }
            catch (Exception ex)
            {
                output = ex.Message;
                return false;
            }
            finally
            {
                // Runs on every path, including exceptions thrown after the response arrived, so
                // the connection is released.
                resp?.Close();
            }
        }
    }
}
