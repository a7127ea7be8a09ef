using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    internal static class LoopingVariableConstants
    {
        /// <summary>Regex for matching something that appears to be a looping variable</summary>
        public static readonly Regex LoopingVariable = new Regex(@"^([a-z]\w*)(\.-?\d+[-\.0-9]*)$",
                                                                 RegexOptions.IgnoreCase);
    }
}
