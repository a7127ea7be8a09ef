using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;


namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Wraps the system clipboard using a custom XML format plus an optional plain-text copy of the
    /// same data.
    /// </summary>
    public class SawtoothClipboardData : ISawtoothClipboardData
    {
        private const string ClipboardFormat = "SawtoothClipboardData";
        private const string SourceStudyKey = "sourceStudy";

        public SawtoothClipboardData(string fileName = null)
        {
            Text = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                // With no file name Xml stays null, so SourceStudy and SetClipboardData without an
                // argument need Xml set first.
                Xml = new XElement(ClipboardFormat, new XElement(SourceStudyKey, fileName));
            }
        }
        /// <summary>
        /// converts text into IFriendlyDisplayable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IEnumerable<T> TextAsIFriendlyDisplayables<T>() where T : IFriendlyDisplayable, new()
        {
            foreach (var line in TextAsList())
            {
                // A line with exactly one tab is read as display text and friendly label; any
                // other tab count keeps the whole line as display text.
                var fields = line.Split('\t');
                if (fields.Length == 2)
                {
                    yield return new T {DisplayText = fields[0], FriendlyLabel = fields[1]};
                    continue;
                }
                yield return new T {DisplayText = line};
            }
        }

        public string SourceStudy
        {
            // Throws if the XML holds no sourceStudy element or if Xml is null.
            get { return Xml.Descendants(SourceStudyKey).First().Value; }
        }

        public string Text { get; set; }

        public XElement Xml { get; private set; }

        public void GetClipboardData()
        {
            try
            {
                // Any failure here, including a null data object, resets both Xml and Text to
                // empty values.
                var data = (DataObject) Clipboard.GetDataObject();
                if (data.GetDataPresent(ClipboardFormat))
                {
                    var xml = Clipboard.GetData(ClipboardFormat).ToString();
                    Xml = XElement.Parse(xml);
                }

                if (data.ContainsText())
                {
                    Text = data.GetText();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Clears both values so no partial read is left behind after a failure.
                Xml = null;
                Text = string.Empty;
            }
        }

        public bool SetClipboardData(XElement xmlToSet = null)
        {
            try
            {
                // A null argument reuses the current Xml, which then must not be null.
                Xml = xmlToSet ?? Xml;
                var data = new DataObject();
                data.SetData(Xml.Name.ToString(), Xml.ToString());
                // Text is only offered as Unicode text when non-empty, so pasting into other
                // programs gets only what was set.
                if (Text != "")
                {
                    data.SetData(DataFormats.UnicodeText, Text);
                }

                Clipboard.SetDataObject(data);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// splits the clipboard text into a list of trimmed, non-empty items
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> TextAsList()
        {
            // Blank lines vanish because both CR and LF are separators with empties removed, so
            // "a\r\n\r\nb" gives two items.
            var unsplitText = Text.Trim();
            var splitItems = unsplitText.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

            var items = splitItems;

            //strips off bullet glyph prefixes added by the ACTIPRO TextBox
            StripGlyphsFromItems(@"(?:\W|o)");
            //strips off these numeral prefixes like "1. " or "2. " added by the ACTIPRO TextBox
            StripGlyphsFromItems(@"\d+\.");

            //OK, here we have to work with excel/word clipboard formatting
            //the incredibly irritating problem is when you cut anything in EXCEL it has a format which is text with TABS instead of new lines
            // which is split above. We want to detect it and effectively rebuild the structure by splitting on tabs.  The downside to this is that
            // we cant put multi-line strings onto the clipboard.
            if (items.Length == 1)
            {
                // A single line with tabs, such as a copied spreadsheet row, is split into cells
                // instead; items cannot contain line breaks.
                items = items[0].Split(new[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);
            }
        
          
            return items.Select(s => s.Trim()).Where(s => s != string.Empty);

            // Strips a prefix and tab only when every item has one; if any item lacks it, all
            // items stay unchanged.
            void StripGlyphsFromItems(string strip)
            {
                bool altered = true;
                var strippedItems = new string[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    // Captures whatever follows the prefix, optional whitespace, a tab and more
                    // whitespace.
                    var match = Regex.Match(items[i], "^" + strip + @"\s*\t\s*(.*)$");

                    if (match.Success)
                    {
                        strippedItems[i] = match.Groups[1].Value;
                    }
                    else
                    {
                        altered = false;
                        break;
                    }
                }

                if (altered)
                {
                    items = strippedItems;
                }
            }
        }

        /// <summary>
        /// With createRoot the data starts with an empty XML root, to which callers add their
        /// elements before SetClipboardData.
        /// </summary>
        public SawtoothClipboardData(bool createRoot) : this()
        {
            if (createRoot)
            {
                Xml = new XElement(ClipboardFormat);
            }
        }
    }
}
