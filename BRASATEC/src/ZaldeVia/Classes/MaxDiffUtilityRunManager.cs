/*
 * Stores utility providers by string key together with the key of the selected run.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffUtilityRunManager :
            Dictionary<string, IMaxDiffUtilityProvider>,
            IMaxDiffUtilityRunManager
    {
        public string SelectedUtilityRun { get; set; }
    }

}
