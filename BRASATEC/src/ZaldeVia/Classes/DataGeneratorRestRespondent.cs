/*
 * Runs one simulated respondent through a survey over HTTP by handing each request to the driver
 * that Initialize picks: a RestWebDriver for a remote server, or a CgiWebDriver aimed at ciwweb.pl
 * on the local test server. GetNextPage calls whatever _loadPage points to. It starts as
 * InitialGetWebPage, which follows meta refresh pages with GET. Once a page with no refresh
 * arrives, it switches to AnswerQuestionPage, so every later call POSTs. After each successful
 * load the HTML is reparsed into CurrentPage as XML and the page-load handlers fire. The driver's
 * arguments are then reset to the page's hidden fields plus hid_loadtest_mode=1, and answers are
 * added on top of them. Initialize must run first, because every driver-backed member reads
 * _webHandler.
 */
using System;
using System.Linq;
using System.Net;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using System.Xml;
using System.Collections.Concurrent;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGeneratorRestRespondent : DataGeneratorRespondent
    {
        /// <summary>
        /// Changes at most once, from InitialGetWebPage to AnswerQuestionPage, when a loaded page
        /// carries no meta refresh.
        /// </summary>
        private Func<bool> _loadPage;
        /// <summary>
        /// Stays null until Initialize runs, so PostData, DataAnswers and NextUrl throw a
        /// NullReferenceException if used earlier.
        /// </summary>
        private DataGeneratorWebDriver _webHandler;

        public DataGeneratorRestRespondent()
        {
            _loadPage = InitialGetWebPage;
            CurrentPage = new XmlDocument();
        }

        /// <summary>
        /// Same dictionary as DataAnswers; anything written through either is sent with the next
        /// request.
        /// </summary>
        public ConcurrentDictionary<string, string> PostData
        {
            get { return _webHandler.UrlArguments; }
        }

        public void Initialize(ILighthouseProject lighthouseProject, bool isRemoteServer, string url, string documentRoot)
        {
            if (isRemoteServer)
            {
                _webHandler = new RestWebDriver
                {
                    Destination = url
                };
            }
            else
            {
                // The escaped study label and load-test flag are the first arguments sent to the
                // local CGI script.
                _webHandler = new CgiWebDriver(lighthouseProject, documentRoot)
                {
                    Destination = string.Format("http://localhost:{0}/cgi-bin/ciwweb.pl",
                        LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber),

                    UrlArguments =
                    {
                        ["hid_studyname"] = Uri.EscapeDataString(lighthouseProject.GetProjectLabel()),
                        ["hid_javascript"] = "1", 
                        ["hid_loadtest_mode"] = "1"
                    }
                };
            }
        }

        public override System.Collections.Generic.IDictionary<string, string> DataAnswers
        {
            get { return _webHandler.UrlArguments; }
        }

        public override string NextUrl
        {
            get { return _webHandler.Destination; }
            set { _webHandler.Destination = value; }
        }

        public override bool GetNextPage()
        {
            return _loadPage();
        }

        public override void InvalidatePage()
        {
            LoadHtmlAsXml();
            FireLoadPageHandlers();
        }

        public override void AddIdentifier(string key, string value)
        {
            // Overwrites an existing key, so the last value set for a name is the one sent.
            DataAnswers[key] = value;
        }

        public override void AddLinkVariable(string key, string value)
        {
            DataAnswers[key] = value;
        }

        /// <summary>
        /// Returns false and builds a message when there is any page or question error; only
        /// question errors are listed in the text, so page errors alone yield an empty list.
        /// </summary>
        public override bool HandleErrors(int ordinal, out string message)
        {
            message = null;
            if (PageErrors.Count > 0 || QuestionErrors.Count > 0)
            {
                string dataFieldString = string.Empty;
                if (DataFields.Any())
                {
                    // Names of the page's data fields, joined with "; ", identify where the
                    // respondent stopped.
                    dataFieldString = string.Join("; ", DataFields.Select(x => x.Element("name").Value));
                }

                string errorInfo = "    Errors - " + string.Join("; ", QuestionErrors);
                // With a RespondentNumber of 0, the message names the respondent by its start
                // ordinal instead of by number and page.
                if (RespondentNumber == 0)
                {
                    message = "The " + ordinal.ToOrdinalString() + " started respondent encountered an error:";
                    if (!string.IsNullOrEmpty(dataFieldString))
                    {
                        message += " " + dataFieldString;
                    }
                    message += Environment.NewLine + errorInfo;
                }
                else
                {
                    if (DataFields.Any())
                    {
                        message = string.Format(
                            "Respondent {0} stopped on page {1} ({2}) due to the following errors:{3}{4}",
                            RespondentNumber, PageNumber, dataFieldString, Environment.NewLine,
                            errorInfo
                        );
                    }
                    else
                    {
                        message = string.Format(
                            "Respondent {0} stopped on page {1} due to the following errors:{2}{3}",
                            RespondentNumber, PageNumber, Environment.NewLine, errorInfo
                        );
                    }
                }
                // Two trailing newlines leave a blank line between messages when several are
                // concatenated.
                message += Environment.NewLine + Environment.NewLine;
                return false;
            }
            return true;
        }

        private bool AnswerQuestionPage()
        {
            // Sends the current UrlArguments, which hold the hidden fields plus the answers added
            // since the last page, to Destination.
            _webHandler.Post();
            CurrentRawPage = _webHandler.RawWebPage;
            // On a non-OK status the arguments and CurrentPage keep their old contents; only
            // CurrentRawPage has changed.
            if (_webHandler.StatusCode == HttpStatusCode.OK)
            {
                LoadHtmlAsXml();
                FireLoadPageHandlers();

                // Cleared so the previous page's answers are not resent; only hidden fields with
                // both name and value attributes are carried, and TryAdd keeps the first of
                // duplicate names.
                _webHandler.UrlArguments.Clear();
                foreach (var element in HiddenFields)
                {
                    var nameAttribute = element.Attribute("name");
                    if (nameAttribute != null)
                    {
                        var valueAttribute = element.Attribute("value");
                        if (valueAttribute != null)
                        {
                            _webHandler.UrlArguments.TryAdd(nameAttribute.Value, valueAttribute.Value);
                        }
                    }
                }
                // Set after the copy, so it wins over any hidden field with the same name.
                _webHandler.UrlArguments["hid_loadtest_mode"] = "1";
                return true;
            }
            return false;
        }

        private bool InitialGetWebPage()
        {
            _webHandler.Get();
            CurrentRawPage = _webHandler.RawWebPage;
            if (_webHandler.StatusCode == HttpStatusCode.OK)
            {
                InvalidatePage();

                // A meta refresh means this page is a redirect, not a question page, so _loadPage
                // stays on the GET path.
                var refreshNode = _webHandler.WebPage.DocumentNode.SelectSingleNode(@"//meta[@http-equiv=""refresh""]");
                if (refreshNode != null)
                {
                    // Substring(6) drops the first six characters of content, e.g.
                    // "0;url=next?x=1" becomes "next?x=1", and the result is combined with the
                    // current URL by MakeUrl.
                    NextUrl = MakeUrl(new Uri(NextUrl), refreshNode.Attributes["content"].Value.Substring(6) + "&hid_loadtest_mode=1");
                }
                else
                {
                    NextUrl = new Uri(NextUrl).GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Path | UriComponents.StrongPort, UriFormat.Unescaped);
                    _loadPage = AnswerQuestionPage;

                    _webHandler.UrlArguments.Clear();
                    foreach (var element in HiddenFields)
                    {
                        var nameAttribute = element.Attribute("name");
                        if (nameAttribute != null)
                        {
                            var valueAttribute = element.Attribute("value");
                            if (valueAttribute != null)
                            {
                                _webHandler.UrlArguments.TryAdd(nameAttribute.Value, valueAttribute.Value);
                            }
                        }
                    }
                    _webHandler.UrlArguments["hid_loadtest_mode"] = "1";
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the driver's HtmlDocument to memory and parses the text as an XmlDocument; this
        /// only succeeds when the driver emits well-formed XML, as RestWebDriver sets it to.
        /// </summary>
        private void LoadHtmlAsXml()
        {
            var stream = new System.IO.MemoryStream();
            var memw = new System.IO.StreamWriter(stream);
            _webHandler.WebPage.Save(memw);
            // Rewinds so the reader starts at the beginning of what Save wrote.
            stream.Position = 0L;

            var memreader = new System.IO.StreamReader(stream);
            var buffer = memreader.ReadToEnd();
            try
            {
                CurrentPage.LoadXml(buffer);
            }
            catch (XmlException exception)
            {
                // Reports the raw page and the converted text, then rethrows so GetNextPage or
                // InvalidatePage fails instead of keeping a stale CurrentPage.
                HandleHtmlToXmlError(exception, _webHandler.RawWebPage, buffer);
                throw;
            }
        }
    }
}
