/*
 * Builds a plain-text report in memory and writes it to one UTF-8 file at the end. StartPrint
 * stores the target path and fills the header buffer with the study name and the current date and
 * time. Every content call then appends to the body buffer, and Header1 also adds an uppercased
 * entry to the table-of-contents buffer. EndPrint writes header, then the index if ShowIndex is
 * set, then the body. The buffers are never cleared, so StartPrint must come first, and a second
 * StartPrint adds a second header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    // ReSharper disable InconsistentNaming
    public class PrintToText : IPrintToFile
    {
        public class DefaultOptionalValue
        {
            /// <summary>
            /// Empty-string default for the optional parameter of WriteLine(string).
            /// </summary>
            public const string IPrintToFile_WriteLine_strText = "";
        }

        public string Extension { get; } = ".txt";
        /// <summary>
        /// Uses the "description|pattern" format of file dialog filters.
        /// </summary>
        public string Filter { get; } = "Text Files (*.txt)|*.txt";
        public string ShellOperation { get; } = "Edit|Open";
        public bool RemoveHtml { get; set; }
        /// <summary>
        /// Defaults to true in the constructor, so the table of contents is written unless a caller
        /// turns it off before EndPrint.
        /// </summary>
        public bool ShowIndex { get; set; }

        private readonly StringBuilder m_strHeader;
        private readonly StringBuilder m_strIndex;
        private readonly StringBuilder m_strBody;
        /// <summary>
        /// Stays empty until StartPrint sets it, and EndPrint creates the file at this path.
        /// </summary>
        private string m_strFile = "";

        /// <summary>
        /// Column width for every rule line: the long rule is 80 characters, the half rule 40, and
        /// the third rules 27.
        /// </summary>
        private const int m_lLineSize = 80;
        /// <summary>
        /// FormatText collapses any longer run of line breaks down to this many.
        /// </summary>
        private const int m_lMaxBlankLines = 2;

        // ---------------------------------------------------------------------
        public PrintToText()
        {
            RemoveHtml = false;
            ShowIndex = true;

            m_strHeader = new StringBuilder();
            m_strIndex = new StringBuilder();
            // The title is placed here once, so Header1 entries are listed beneath it.
            m_strIndex.Append("\r\nTABLE OF CONTENTS:\r\n\r\n");
            m_strBody = new StringBuilder();
        }
        // ---------------------------------------------------------------------
        public void EndPrint()
        {
            Utf8File oFile;

            oFile = new Utf8File();
            oFile.Create(m_strFile, true);

            oFile.Write(m_strHeader.ToString());
            // The index is gathered whether or not it is shown; this flag only decides whether it
            // is written.
            if (ShowIndex)
            {
                oFile.Write(m_strIndex.ToString());
            }
            oFile.Write(m_strBody.ToString());
            oFile.Close();
        }
        // ---------------------------------------------------------------------
        public void ErrorText(string strText)
        {
            // Wraps the text in braces and uppercases it, with no line break and no HTML
            // stripping.
            m_strBody.Append("{" + strText.ToUpper() + "}");
        }
        // ---------------------------------------------------------------------
        public void Header1(string strText)
        {
            // Only level-1 headers go into the table of contents.
            AddIndexItem(strText);
            // Two line breaks set the header apart from earlier text, and LongLine already ends in
            // a line break, so the text sits between two full-width rules.
            m_strBody.Append(
                                Environment.NewLine +
                                Environment.NewLine +
                                LongLine() +
                                strText.ToUpper() +
                                Environment.NewLine +
                                LongLine()
                            );
        }
        // ---------------------------------------------------------------------
        public void Header2(string strText)
        {
            m_strBody.Append(
                                Environment.NewLine +
                                HalfLine() +
                                strText +
                                Environment.NewLine +
                                HalfLine()
                            );
        }
        // ---------------------------------------------------------------------
        public void Header3(string strText)
        {
            m_strBody.Append(
                                Environment.NewLine +
                                ThirdLine() +
                                strText +
                                Environment.NewLine +
                                ThirdLine()
                            );
        }
        // ---------------------------------------------------------------------
        public void Label1(string strText)
        {
            m_strBody.Append(Environment.NewLine + "[" + strText + "]:" + Environment.NewLine);
        }
        // ---------------------------------------------------------------------
        public void Label2(string strText)
        {
            // An empty label adds nothing, not a lone ": ".
            if (strText != "")
            {
                strText = strText + ": ";
            }

            m_strBody.Append(strText);
        }
        // ---------------------------------------------------------------------
        public void NewLine()
        {
            m_strBody.Append(Environment.NewLine);
        }
        // ---------------------------------------------------------------------
        public void NumberedList(List<string> colStrItems)
        {
            StringBuilder strListing = new StringBuilder();

            int lItemNumber = 1;
            foreach (string strItem in colStrItems)
            {
                // Numbering starts at 1, and each CRLF inside an item gains a tab, so continuation
                // lines line up under the item text after the number's tab.
                strListing.Append(
                    lItemNumber + "\t" +
                    FormatText(strItem.Replace("\r\n", "\r\n\t")) +
                    System.Environment.NewLine
                    );
                lItemNumber++;
            }

            m_strBody.Append(Environment.NewLine + strListing);
        }
        // ---------------------------------------------------------------------
        public void SeparatorWithText(string strText)
        {
            // Leaves room for the two angle brackets, e.g. "abc" gives 80 - 3 - 2 = 75 dashes.
            // Text longer than 78 characters makes this negative, and new string then throws.
            int lDashes = m_lLineSize - strText.Length - 2;
            
            int lLeft = lDashes / 2;

            int lRight = lLeft;
            // An odd count puts the extra dash on the right: 75 gives 37 left and 38 right, so the
            // line is exactly 80 characters.
            if ((lDashes & 1) == 1)
            {
                lRight++;
            }

            m_strBody.Append(
                                new string('-', lLeft) +
                                "<" + strText.ToUpper() + ">" +
                                new string('-', lRight)
                            );
        }
        // ---------------------------------------------------------------------
        public void ShortSeparator()
        {
            m_strBody.Append(ThirdDash());
        }
        // ---------------------------------------------------------------------
        public void BRASATECScript(string strText)
        {
            // Appended verbatim, without FormatText.
            m_strBody.Append(strText);
        }
        // ---------------------------------------------------------------------
        public void StartPrint(string strFile, string strStudyName)
        {
            m_strFile = strFile;
            // The header is built here, so the date is the time printing started, not the time the
            // file was written.
            BeginHeader(strStudyName);
        }
        // ---------------------------------------------------------------------
        public void TabbedErrorText(string strText)
        {
            // Indents continuation lines to match the leading tab; unlike TabbedText, it skips
            // FormatText.
            strText = strText.Replace("\r\n", "\r\n\t");

            m_strBody.Append(
                                "\t" + "{" +  strText.ToUpper() + "}" +
                                Environment.NewLine
                            );
        }
        // ---------------------------------------------------------------------
        public void TabbedText(string strText)
        {
            //when we getting a 
            // multi line string like when we pass vartext, 
            //this fixes the non indent issue.
            strText = strText.Replace("\r\n", "\r\n\t");

            // The tab is inserted before FormatText runs, so with RemoveHtml a collapsed run of
            // blank lines can still leave the tab in front of the next line.
            m_strBody.Append(
                                "\t" + FormatText(strText) +
                                Environment.NewLine
                            );
        }
        // ---------------------------------------------------------------------
        public void WriteLine(string strText = DefaultOptionalValue.IPrintToFile_WriteLine_strText)
        {
            m_strBody.Append(
                                FormatText(strText) +
                                Environment.NewLine
                            );
        }
        // ---------------------------------------------------------------------
        public void WriteLine()
        {
            // A call with no argument binds to this overload rather than the optional-parameter
            // one, and it passes the empty string explicitly.
            WriteLine("");
        }
        // ---------------------------------------------------------------------
        public void WriteTab()
        {
            m_strBody.Append("\t");
        }
        // ---------------------------------------------------------------------
        public void WriteText(string strText)
        {
            m_strBody.Append(
                                FormatText(strText)
                            );
        }
        // ---------------------------------------------------------------------
        private void AddIndexItem(string strText)
        {
            m_strIndex.Append(
                                "\t* " + strText.ToUpper() +
                                Environment.NewLine
                             );
        }
        // ---------------------------------------------------------------------
        private string LongLine()
        {
            return new string('=', m_lLineSize) + Environment.NewLine;
        }
        // ---------------------------------------------------------------------
        private string HalfLine()
        {
            // 80 * 0.5 = 40 equals signs.
            return new string('=', Convert.ToInt32(m_lLineSize * 0.5)) +
                    Environment.NewLine;
        }
        // ---------------------------------------------------------------------
        private string ThirdLine()
        {
            // 80 * 0.3333 = 26.664, which Convert.ToInt32 rounds to 27.
            return new string('=', Convert.ToInt32(m_lLineSize * 0.3333)) +
                    Environment.NewLine;
        }
        // ---------------------------------------------------------------------
        private string ThirdDash()
        {
            return new string('-', Convert.ToInt32(m_lLineSize * 0.3333)) +
                    Environment.NewLine;
        }
        // ---------------------------------------------------------------------
        private string FormatText(string strText)
        {
            // With RemoveHtml off, the text is returned unchanged.
            if (RemoveHtml)
            {
                strText = strText.StripHtml();

                // remove extra whitespace
                string pattern = @"(\s*\r\n){" + m_lMaxBlankLines.ToString() + @",}";
                // The replacement is "\r\n\r\n", so the example above becomes "a\r\n\r\nb",
                // keeping at most one blank line between text.
                string replacement = string.Join("", Enumerable.Repeat("\r\n", m_lMaxBlankLines));
                strText = System.Text.RegularExpressions.Regex.Replace(strText, pattern, replacement, System.Text.RegularExpressions.RegexOptions.Singleline);
            }
            return strText;
        }
        // ---------------------------------------------------------------------
        private void BeginHeader(string strStudyName)
        {
            m_strHeader.Append(
                                    LongLine() +
                                    "Study Name: " +
                                    strStudyName +
                                    Environment.NewLine
                              );

            DateTime oDateTime = DateTime.Now;

            m_strHeader.Append("Date: ");
            // "D" and "T" give the long date and long time of the current culture, e.g. the date,
            // a dash, then the time on one line.
            m_strHeader.Append(oDateTime.ToString("D") + " - ");
            m_strHeader.Append(oDateTime.ToString("T"));
            m_strHeader.Append(Environment.NewLine + LongLine());
        }
        // ---------------------------------------------------------------------
    }
}
