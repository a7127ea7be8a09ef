/*
 * Analysis types, named by exercise type and method; every member except UNDEFINED carries a
 * Description identical to its name.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum AnalysisSettingsEnum
    {
        /// <summary>
        /// UNDEFINED has no Description and is 0, the default value.
        /// </summary>
        UNDEFINED,
        [Description("MAXDIFF_HB")]
        MAXDIFF_HB,
        [Description("MAXDIFF_COUNTS")]
        MAXDIFF_COUNTS,
        [Description("ACA_HB")]
        ACA_HB,
        [Description("ACA_ACD")]
        ACA_ACD,
        [Description("ACA_OLS")]
        ACA_OLS,
        [Description("ACBC_CHO")]
        ACBC_CHO,
        [Description("ACBC_HB")]
        ACBC_HB,
        [Description("ACBC_MONOREG")]
        ACBC_MONOREG,
        [Description("ACBC_NONE_THRESHOLD")]
        ACBC_NONE_THRESHOLD,
        [Description("ACBC_COUNTS_REPORT")]
        ACBC_COUNTS_REPORT,
        [Description("CVA_HB")]
        CVA_HB,
        [Description("CVA_OLS")]
        CVA_OLS,
        [Description("CVA_MONOREG")]
        CVA_MONOREG,
        [Description("CBC_COUNTS")]
        CBC_COUNTS,
        [Description("CBC_LOGIT")]
        CBC_LOGIT,
        [Description("CBC_LATENTCLASS")]
        CBC_LATENTCLASS,
        [Description("CBC_HB")]
        CBC_HB,
        /// <summary>
        /// Not grouped with the other MaxDiff members: MAXDIFF_LOGIT is 18 and MAXDIFF_LATENTCLASS
        /// is 19, after CBC_HB at 17, so adding members mid-list would shift these values.
        /// </summary>
        [Description("MAXDIFF_LOGIT")]
        MAXDIFF_LOGIT,
        [Description("MAXDIFF_LATENTCLASS")]
        MAXDIFF_LATENTCLASS,
        /// <summary>
        /// The two interaction-search members close the list at 20 and 21.
        /// </summary>
        [Description("ACBC_INTERACTION_SEARCH")]
        ACBC_INTERACTION_SEARCH,
        [Description("CBC_INTERACTION_SEARCH")]
        CBC_INTERACTION_SEARCH
    }
}
