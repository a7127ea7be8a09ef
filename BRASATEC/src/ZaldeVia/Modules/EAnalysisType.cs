/*
 * Exercise families for analysis, wrapped in a static class so callers write EAnalysisType.Enum;
 * UNDEFINED is 0, the default.
 */
using System;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAnalysisType
    {
        public enum Enum
        {
            UNDEFINED,
            MAXDIFF,
            ACA,
            CVA,
            ACBC,
            CBC
        }
    }
}
