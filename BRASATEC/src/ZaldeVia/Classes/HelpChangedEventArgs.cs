using System;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Provides data for the HelpChanged event and HelpChanged event handlers.
    /// </summary>
    public class HelpChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the alternative help ID.
        /// </summary>
        /// <value>The alternative help ID.</value>
        public string HelpId
        {
            get { return m_strHelpId; }
        }

        /// <summary>
        /// Defaults to an empty string, but the constructor overwrites it with whatever is passed,
        /// null included.
        /// </summary>
        private readonly string m_strHelpId = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpChangedEventArgs"/> class.
        /// </summary>
        /// <param name="strHelpId">The alternative help ID.</param>
        public HelpChangedEventArgs(string strHelpId)
        {
            m_strHelpId = strHelpId;
        }
    }
}
