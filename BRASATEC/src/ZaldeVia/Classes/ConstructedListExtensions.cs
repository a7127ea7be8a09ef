using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes {
    internal static class ConstructedListExtensions {
        /// <summary>
        /// Determines whether this HashSet is currently tracking this constructed list, items found from places like {{ ConstructedList( respondent ) }}
        /// </summary>
        public static bool IsConstructedList( this HashSet<string> variables, string field ) {
            // A looping-variable form is reduced to its inner name when that name is tracked.
            // Otherwise the field is looked up as given.
            Match match = LoopingVariableConstants.LoopingVariable.Match( field );
            if ( match.Success && variables.Contains( match.Groups[1].Value ) ) {
                field = match.Groups[1].Value;
            }
            return variables.Contains( field );
        }
    }
}
