/*
 * Lists how omitted attribute levels are treated; each value carries a Description attribute with
 * display text, and NoLevelsOmitted is zero.
 */
using System.ComponentModel;

namespace BRASATEC.Data.Acbc.Abstractions
{
    public enum AcbcOmittedLevelOption
    {
        [Description("No Levels Omitted")]NoLevelsOmitted = 0,
        [Description("Missing at Random (Imputed from Population Information)")]LevelsOmitted = 1,
        [Description("Inferior to Included Levels")]WorstLevelsOmitted = 2,
        [Description("Unavailable (Zero Probability of Choice)")]NotAvailableOmitted = 3
    }
}
