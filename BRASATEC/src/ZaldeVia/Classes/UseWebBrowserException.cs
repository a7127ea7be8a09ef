using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exception carrying HTML that is to be shown in a web browser
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class UseWebBrowserException : Exception
    {
        #region - Constructors -
        /// <summary>
        /// message is the normal exception text; html is the content to be shown in a browser.
        /// </summary>
        public UseWebBrowserException(string message, string html)
            : base(message)
        {
            Html = html;
        }
        #endregion

        #region - Properties -
        public string Html { get; private set; }
        #endregion
    }
}
