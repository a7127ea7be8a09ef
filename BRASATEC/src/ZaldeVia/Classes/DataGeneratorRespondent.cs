/*
 * Reads a loaded survey page, held as an XmlDocument in CurrentPage, and exposes what the data
 * generator needs from it. Derived classes fetch pages, fill CurrentPage and CurrentRawPage, and
 * answer questions through the abstract members. Each property runs XPath queries against
 * CurrentPage on every access, so CurrentPage must be set before any of them is read, and the
 * results reflect whichever page is loaded at that moment. Page metadata comes from hidden inputs
 * and from HTML comments beginning with LoadTestMode:, which are parsed as XML fragments. Derived
 * classes call FireLoadPageHandlers to notify subscribers and HandleHtmlToXmlError to turn page
 * conversion failures into DataGeneratorLogicException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    public abstract class DataGeneratorRespondent : IDataGeneratorRespondent
    {
        public delegate void LoadPage(DataGeneratorRespondent respondent);

        public event LoadPage LoadPageHandler;

        public abstract string NextUrl { get; set; }
        public XmlDocument CurrentPage { get; protected set; }
        public string CurrentRawPage { get; protected set; }
        /// <summary>
        /// Parsed LoadTestMode fragments except those whose root element is sysglobal; enumerating
        /// them throws DataGeneratorSurveyClosedException when a fragment marks the survey closed.
        /// </summary>
        public List<XElement> DataFields => SelectComments().Where(n => n.Name != "sysglobal").ToList();

        /// <summary>
        /// Detached copies of the hidden inputs; editing these elements does not change
        /// CurrentPage.
        /// </summary>
        public IEnumerable<XElement> HiddenFields => SelectNodes("//input[@type=\"hidden\"]").ToList();

        /// <summary>
        /// Matches the class attribute exactly, so a div whose classes differ in order or include
        /// extras is not collected.
        /// </summary>
        public List<string> QuestionErrors =>
            SelectNodes("//div[@class=\"question_errors error_messages\"]").Select(n => n.Value.Trim()).ToList();

        public List<string> PageErrors =>
            SelectNodes("//div[@class=\"page_error error_messages\"]").Select(n => n.Value.Trim()).ToList();

        /// <summary>
        /// True when any data field has a type child equal to terminate, or when the page has no
        /// submit div at all.
        /// </summary>
        public bool Finished => DataFields.Exists(x =>
                                {
                                    var element = x.Element("type");
                                    return element != null && element.Value == "terminate";
                                })
                                || CurrentPage.SelectSingleNode("//div[@class=\"submit_div\"]") == null;

        /// <summary>
        /// Requires a form posting to one of the two script names and no error marker matched by
        /// RxSawtoothError anywhere in the page XML.
        /// </summary>
        public bool CanGetNextPage => CurrentPage.SelectSingleNode("//form[contains(@action, \"ciwweb.pl\") or contains(@action, \"ciwweb.exe\")]") != null && !RxSawtoothError.IsMatch(CurrentPage.OuterXml);

        public int RespondentNumber
        {
            get
            {
                var node = CurrentPage.SelectSingleNode("//input[@type=\"hidden\" and @name=\"hid_respnum\"]");
                // Only the part before the first comma is parsed, so a value of 17,x gives 17; a
                // missing input gives 0 and a non-numeric first part throws FormatException.
                return node == null ? 0 : int.Parse(node.Attributes.GetNamedItem("value").Value.Split(',')[0]);
            }
        }

        public IEnumerable<XElement> IdentifierFields =>
            SelectNodes("//div[contains(concat(' ', @class, ' '), ' password ')]//input[@type=\"text\" or @type=\"password\"]").ToList();

        public int PageNumber
        {
            get
            {
                var node = CurrentPage.SelectSingleNode("//input[@type=\"hidden\" and @name=\"hid_pagenum\"]");
                // A missing input gives 0; the value must be a plain integer or int.Parse throws.
                return node == null ? 0 : int.Parse(node.Attributes.GetNamedItem("value").Value);
            }
        }

        public int NumQuests
        {
            get
            {
                var lstElements = SelectComments().ToList();
                // With no LoadTestMode fragments the count is 0; otherwise the first fragment with
                // a sysglobal child supplies numquests, and First throws InvalidOperationException
                // if none has one.
                return lstElements.Count == 0 ? 0 : (int)lstElements.First(x => x.Element("sysglobal") != null).Element("numquests");
            }
        }

        public abstract IDictionary<string, string> DataAnswers { get; }

        /// <summary>
        ///     Gets the simulator loops section
        /// </summary>
        public Dictionary<string, int> Loops
        {
            get
            {
                var node = CurrentPage.SelectSingleNode("//input[@type=\"hidden\" and @name=\"hid_loops\"]");
                // Returns null rather than an empty dictionary when the page has no hid_loops
                // input.
                if (node == null)
                    return null;
                var xLoops = XElement.Parse(node.OuterXml);
                // Semicolons separate name,count pairs, so L1,3;L2,0 yields {L1: 3, L2: 0}; a
                // repeated name makes ToDictionary throw, and a pair without a comma throws
                // IndexOutOfRangeException.
                return xLoops.Attribute("value").Value.Split(';').Select(strLoopData => strLoopData.Split(','))
                    .ToDictionary(parts => parts[0], parts => int.Parse(parts[1]));
            }
        }

        public readonly Dictionary<string, string> ReportingInfo = new Dictionary<string, string>();

        public string SawtoothError
        {
            get
            {
                // The match is greedy under Singleline, so group 2 runs to the last </div> in the
                // page; a newline goes after each <div> before StripHtml, and the details are
                // placed on a line indented by eight spaces under the heading.
                var match = Regex.Match(CurrentPage.OuterXml, @"<div[^>]*>(Sawtooth Error # \d+)</div>(.*)</div>",
                    RegexOptions.Singleline);
                if (match.Success)
                {
                    return $"{match.Groups[1].Value}\r\n        {match.Groups[2].Value.Replace("<div>", "<div>\n").StripHtml(true)}\r\n";
                }
                return null;
            }
        }

        /// <summary>
        /// Resolves a key by id first, then by name: one match returns true, several name matches
        /// pass only when all are radio inputs, any other duplicates throw
        /// DataGeneratorLogicException listing the elements, and no match returns false.
        /// </summary>
        public bool ElementExistsProperlyInPage(string strKey)
        {
            // Case-insensitive test that a node is an input whose type attribute is radio; a node
            // without attributes or a type is rejected.
            bool IsRadioInputNode(XmlNode x)
            {
                if (string.Compare(x.Name, "input", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return false;
                }

                var attributes = x.Attributes;
                if (attributes == null)
                {
                    return false;
                }

                var typeAttribute = attributes.GetNamedItem("type");
                if (typeAttribute == null)
                {
                    return false;
                }
                return string.Compare(typeAttribute.Value, "radio", StringComparison.OrdinalIgnoreCase) == 0;
            }

            // The key is placed inside double quotes in the XPath, so it must not itself contain a
            // double quote.
            var oDuplicates = CurrentPage.SelectNodes("//*[@id=\"" + strKey + "\"]");

            // if none were found, return false
            if (oDuplicates == null)
                return false;

            // if matches were found, check for duplicates
            if (oDuplicates.Count > 1)
            {
                var strDuplicates = string.Format("{0} html elements contain the same id '{1}':        \r\n",
                    oDuplicates.Count, strKey);
                // Each listed element is indented to the width of the header line, while the
                // name-duplicate message below uses a fixed eight spaces.
                var iIndent = strDuplicates.Length;
                foreach (XmlNode node in oDuplicates)
                {
                    strDuplicates += new string(' ', iIndent);
                    strDuplicates += node.OuterXml;
                    strDuplicates += "\r\n";
                }
                throw new DataGeneratorLogicException(strDuplicates);
            }
            // An id match settles the lookup; names are consulted only when no element has the id.
            if (oDuplicates.Count == 1) //If it has an 'id' and is in the page, then it properly exists in the page
                return true;

            oDuplicates = CurrentPage.SelectNodes("//*[@name=\"" + strKey + "\"]");
            // now there might be names that can satisfy the logic; if none were found return false
            if (oDuplicates == null || oDuplicates.Count == 0)
                return false;

            if (oDuplicates.Count > 1)
            {
                // Several elements sharing a name are normal for a radio group, so they pass only
                // if every one is a radio input.
                if (oDuplicates.Cast<XmlNode>().All(IsRadioInputNode))
                {
                    return true;
                }
                else
                {
                    var strDuplicates = string.Format("{0} html elements contain the same name '{1}':        \r\n", oDuplicates.Count, strKey);
                    foreach (XmlNode node in oDuplicates)
                    {
                        strDuplicates += new string(' ', 8);
                        strDuplicates += node.OuterXml;
                        strDuplicates += "\r\n";
                    }
                    throw new DataGeneratorLogicException(strDuplicates);
                }
            }
            else
            {
                return oDuplicates.Count == 1;
            }
        }

        public abstract bool GetNextPage();

        public abstract void InvalidatePage();

        public abstract void AddIdentifier(string strKey, string strValue);
        public abstract void AddLinkVariable(string strKey, string strValue);

        /// <summary>
        ///     Handle any errors, and any attempts at error recovery.
        /// </summary>
        /// <param name="ith">
        ///     used for error recovery to see how many times the error has occurred on the current question or page.
        /// </param>
        /// <returns>
        ///     true if we recovered from the error
        ///     false if we couldn't recover from the error.
        /// </returns>
        public abstract bool HandleErrors(int ith, out string strMessage);

        /// <summary>
        /// Used by CanGetNextPage to spot an error page; as an instance field, each respondent
        /// builds its own.
        /// </summary>
        protected readonly Regex RxSawtoothError = new Regex(@"Sawtooth Error # \d+");

        protected IEnumerable<XElement> SelectNodes(string xpath)
        {
            // Each matched node is reparsed from its OuterXml into a detached XElement, lazily, so
            // callers materialize with ToList and changes to the copies never reach CurrentPage.
            var nodeList = CurrentPage.SelectNodes(xpath);
            return nodeList == null
                ? new List<XElement>()
                : nodeList.Cast<XmlNode>().Select(n => XElement.Parse(n.OuterXml));
        }

        protected IEnumerable<XElement> SelectComments()
        {
            // Parsing is deferred, so the closed-survey exception is raised by whichever caller
            // enumerates the result.
            var nodeList = CurrentPage.SelectNodes("//comment()");
            return nodeList == null
                ? new List<XElement>()
                : nodeList.Cast<XmlComment>().Where(n => n.Value.StartsWith("LoadTestMode:")).Select(LoadTestModeToXElement);
        }

        protected static XElement LoadTestModeToXElement(XmlComment oNode)
        {
            // 13 is the length of the LoadTestMode: prefix, leaving the XML fragment; a malformed
            // fragment makes XElement.Parse throw.
            var element = XElement.Parse(oNode.Value.Substring(13));
            // A direct closed child ends the run by throwing DataGeneratorSurveyClosedException.
            if (element.Element("closed") != null)
                throw new DataGeneratorSurveyClosedException();

            return element;
        }

        protected static string MakeUrl(Uri url, string strNewPath)
        {
            var strPrefix = url.Scheme + "://" + url.Authority;
            // Dropping the last segment turns the page URL into its directory, e.g. /a/b/page.pl
            // becomes /a/b/.
            url = new Uri(strPrefix + string.Join("", url.Segments.Take(url.Segments.Length - 1)));
            foreach (var strPart in strNewPath.Split('/'))
            {
                if (strPart == "..")
                {
                    // A .. at the root leaves only the scheme and authority instead of failing.
                    if (url.Segments.Length != 0)
                    {
                        url = new Uri(strPrefix +
                                      string.Join("", url.Segments.Take(url.Segments.Length - 1)));
                    }
                }
                else if (strPart != "")
                {
                    // Empty parts, as from a leading or doubled slash, are skipped, and a slash is
                    // added only when the URL does not already end with one.
                    url = !url.ToString().EndsWith("/") ? new Uri(url + "/" + strPart) : new Uri(url + strPart);
                }
            }
            return url.ToString();
        }

        protected void FireLoadPageHandlers()
        {
            // With no subscribers, a page load does nothing here.
            LoadPageHandler?.Invoke(this);
        }

        protected static void HandleHtmlToXmlError(Exception ex, string rawWebPage, string xmlPage)
        {
            // Page and respondent numbers are read from the raw HTML by regex because the XML
            // conversion failed; the respondent pattern takes the digits before the first comma.
            var pagenumMatch = Regex.Match(rawWebPage, @"\<input.*?name=""hid_pagenum"".*?value=""(\d+)""[^>]*\>");

            var respnumMatch = Regex.Match(rawWebPage, @"\<input.*?name=""hid_respnum"".*?value=""(\d+),[^""]*""[^>]*\>");


            // A root-level failure means the page text is not XML at all, so the message names
            // only the page and respondent.
            if (ex.Message.Contains("Data at the root level is invalid."))
            {
                throw new DataGeneratorLogicException("Data generation encountered an error on page " +
                                                      pagenumMatch.Groups[1].Value + " for respondent " + respnumMatch.Groups[1].Value +
                                                      ".");
            }


            var largrp = Regex.Match(ex.Message, @"Line (?<line>\d+), position (?<position>\d+).");
            // Without a line and position in the message, the method returns without throwing,
            // leaving the caller to handle the original exception.
            if (!largrp.Success)
                return;

            var stringReader = new StringReader(xmlPage);
            var line = int.Parse(largrp.Groups["line"].Value);
            var position = int.Parse(largrp.Groups["position"].Value);
            for (var i = 0; i < line - 1; i++)
                stringReader.ReadLine();
            var textLine = stringReader.ReadLine();
            textLine = textLine + "\r\n" + new string(' ', position) + "^";
            throw new DataGeneratorLogicException(string.Format("Data generation encountered an error on page {0} for respondent {1}.  The error was found on line {2}, position {3} of the html page:\r\n{4}", pagenumMatch.Groups[1].Value, respnumMatch.Groups[1].Value, line, position, textLine));
        }
    }
}
