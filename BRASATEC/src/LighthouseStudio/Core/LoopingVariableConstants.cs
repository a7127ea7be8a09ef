using System.Text.RegularExpressions;

namespace BRASATEC.LighthouseStudio.Core
{
    internal static class LoopingVariableConstants
    {
        /// <summary>
        /// This regex gets the base name and the looping offset and splits them into separate match values.
        /// Creates two groups (not including whole group) - Base Name and Loop offset (in that order)
        /// </summary>
        public static readonly Regex LoopingVariable = new Regex(@"^([a-z]\w*)(\.-?\d+[-\.0-9]*)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    }
}
