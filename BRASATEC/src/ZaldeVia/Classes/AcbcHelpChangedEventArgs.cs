/*
 * Event data carrying one help identifier string, fixed at construction and exposed read-only to
 * handlers.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]   // pure DTO, no testable branches
    public class AcbcHelpChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The value is stored unchecked, so a null or empty helpId passes through.
        /// </summary>
        public AcbcHelpChangedEventArgs(string helpId) { HelpId = helpId; }
        public string HelpId { get; }
    }
}
