/*
 * Two fit models valued 1 and 2, with display text; zero is unnamed.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Classes
{
    public enum AcaHbFitModel
    {
        [Description("Pairs")] Pairs = 1,

        [Description("Pairs and Priors")]
        PairsAndPriors = 2
    }
}
