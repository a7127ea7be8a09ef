/*
 * Holds the anchoring choices for a MaxDiff export: two flags and a list of direct-logic strings,
 * which start off and empty.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffAnchorSettings
    {
        public MaxDiffAnchorSettings()
        {
            UseIndirect = false;
            UseDirectLogic = false;
            DirectLogic = new List<string>();
        }

        public bool UseIndirect { get; set; }

        public bool UseDirectLogic { get; set; }

        public List<string> DirectLogic { get; set; }
    }
}
