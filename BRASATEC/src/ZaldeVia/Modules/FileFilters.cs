namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Refer to http://msdn.microsoft.com/en-us/library/system.windows.forms.filedialog.filter.aspx for
    /// formatting examples.
    /// </summary>
    public static class FileFilters
    {
        #region Constants
        /// <summary>
        /// All files filter.
        /// </summary>
        public const string STR_FILE_FILTER_ALL = "All Files (*.*)|*.*";
        /// <summary>
        /// HTML files Filter.
        /// </summary>
        public const string STR_FILE_FILTER_HTML = "HTML Files (*.html; *.htm)|*.html;*.htm";
        /// <summary>
        /// PDF files Filter.
        /// </summary>
        public const string STR_FILE_FILTER_PDF = "PDF Files (*.pdf)|*.pdf";
        /// <summary>
        /// Text Files Filter.
        /// </summary>
        public const string STR_FILE_FILTER_TEXT = "Text Files (*.txt)|*.txt";
        /// <summary>
        /// CSV Filter.
        /// </summary>
        [System.Obsolete("Refactor to CsvFileInfo.FileFilter")]
        public const string STR_FILE_FILTER_CSV = "Comma-separated values (*.csv)|*.csv";
        /// <summary>
        /// SPSS(.sav) Files filter.
        /// </summary>
        public const string STR_FILE_FILTER_SPSS = "SPSS (*.sav)|*.sav";
        /// <summary>
        /// Graphics Files Filter.
        /// </summary>
        public const string STR_FILE_FILTER_GRAPHICS = "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg";

        /// <summary>
        /// BRASATEC Web Designer's .brasatec files filter.
        /// </summary>
        public const string STR_FILE_FILTER_ZALDEVIA = "Lighthouse Studio Study Files (*.brasatec)|*.brasatec";

        /// <summary>
        /// All the types of filters available when saving translations.
        /// </summary>
        public const string STR_FILE_FILTER_SAVE_TRANSLATION = "Excel Workbook (*.xlsx)|*.xlsx|Xliff Files (*.xlf;*.xliff)|*.xlf;*.xliff|CSV (Comma Delimited) (*.csv)|*.csv";

        /// <summary>
        /// Filter for opening a translation workbook
        /// </summary>
        public const string STR_FILE_FILTER_OPEN_TRANSLATION = "Translation Files (*.xlsx;*.xlf;*.xliff;*.csv)|*.xlsx;*.xlf;*.xliff;*.csv|Excel Workbook (*.xlsx)|*.xlsx|Xliff Files (*.xlf;*.xliff)|*.xlf;*.xliff|CSV (Comma Delimited) (*.csv)|*.csv";

        /// <summary>
        /// CSS files filter.
        /// </summary>
        public const string STR_FILE_FILTER_CSS = "CSS Files (*.css)|*.css";

        /// <summary>
        /// Word documents filter.
        /// </summary>
        public const string STR_FILE_FILTER_WORD = "Word Documents (*.docx)|*.docx";
        #endregion

        #region Utilities

        /// <summary>
        /// Parses a filter string and returns a string array of its extensions.
        /// </summary>
        /// <param name="strFilter">Filter string.</param>
        /// <returns>Extensions list.</returns>
        internal static string[] GetExtensions(string strFilter)
        {
            // The filter must contain at least one '|'; only the patterns of the first
            // description/pattern pair are read, and any later pairs are ignored.
            string[] strTokens = strFilter.Split(new char[] { '|' });
            strTokens = strTokens[1].Split(new char[] { ';' });
            for (int i = strTokens.GetLowerBound(0); i <= strTokens.GetUpperBound(0); i++)
            {
                // The +1-1 keeps the dot, so "*.html" gives ".html"; a pattern without a dot is
                // returned whole.
                strTokens[i] = strTokens[i].Substring(strTokens[i].LastIndexOf(".") + 1 - 1);

            }
            return strTokens;
        }

        /// <summary>
        /// Returns the first extension of a filter string, which should be the
        /// main or default extension for the filter.
        /// </summary>
        /// <param name="strFilter">Filter string.</param>
        /// <returns>Extension.</returns>
        internal static string GetPrimaryExtension(string strFilter)
        {
            // For a filter with several patterns this returns the first one, e.g. ".html" for the
            // HTML filter.
            return GetExtensions(strFilter)[0];
        }

        /// <summary>
        /// Builds a filter string.
        /// </summary>
        /// <param name="avntArgs">Filter parts, joined with '|'.</param>
        /// <returns>filter.</returns>
        internal static string BuildFilter(params string[] avntArgs)
        {
            System.Text.StringBuilder osbFilter = new System.Text.StringBuilder();

            // An empty argument list gives an empty string; the parts are joined with '|' and
            // nothing is added at either end.
            for (int i = 0; i <= avntArgs.GetUpperBound(0); i++)
            {
                if (i > 0)
                    osbFilter.Append("|");
                osbFilter.Append(avntArgs[i]);
            }

            return osbFilter.ToString();
        }

        /// <summary>
        /// Remove the extension from a file name.
        /// </summary>
        internal static string RemoveExtension(string strFile)
        {
            string strResult = strFile;
            // lPos is the 1-based position of the last dot, and 0 when there is no dot.
            int lPos = strFile.LastIndexOf(".") + 1;
            if (lPos > 0)
            {
                // A dot that comes before the last backslash belongs to a folder name, so in that
                // case the name is returned unchanged.
                if (strFile.LastIndexOf("\\") + 1 < lPos)
                {
                    // Example: "C:\\a.b\\file.txt" gives "C:\\a.b\\file"; "C:\\a.b\\file" is
                    // returned unchanged.
                    strResult = strFile.Substring(0, lPos - 1);
                }
            }
            return strResult;
        }
        #endregion
    }
}
