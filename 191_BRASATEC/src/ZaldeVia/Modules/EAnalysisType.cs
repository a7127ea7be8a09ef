using System;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Nests the enum so it is written EAnalysisType.Enum.
    /// </summary>
    public static class EAnalysisType
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is 0, the default.
            /// </summary>
            UNDEFINED,
            MAXDIFF,
            ACA,
            CVA,
            ACBC,
            CBC
        }
    }
}
