/*
 * Maps ExportJobType values to display labels, to and from the integer indexes used in version 1
 * and 2 project streams, and to a conjoint grouping. ExportJob's legacy loader uses
 * FromLegacyIndex.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    public static class ExportJobTypeExtensions
    {
        /// <summary>
        /// With details, the file extensions follow the name in parentheses: Aca gives "ACA  (.aca,
        /// .acd)" with details and "ACA " without. Both MaxDiff kinds share the name "MaxDiff " and
        /// differ only in their extensions.
        /// </summary>
        public static string ToDetailsString(this ExportJobType type, bool includeDetails = false) =>
            type switch
            {
                ExportJobType.Aca => "ACA " + (includeDetails ? " (.aca, .acd)" : ""),
                ExportJobType.Acbc => "ACBC " + (includeDetails ? " (.cho, .att)" : ""),
                ExportJobType.Cbc => "CBC " + (includeDetails ? " (.csv, .cho/.chs, .att)" : ""),
                ExportJobType.Loop => "Loop " + (includeDetails ? " (.csv)" : ""),
                ExportJobType.MaxDiffCho => "MaxDiff " + (includeDetails ? " (.cho, .att)" : ""),
                ExportJobType.MaxDiffCsv => "MaxDiff " + (includeDetails ? " (.csv)" : ""),
                ExportJobType.OpenEnd => "Open-end " + (includeDetails ? " (.txt)" : ""),
                ExportJobType.RawData => "Raw-Data " + (includeDetails ? " (.csv, .xls, .xlsx, .sav, .tab/lay)" : ""),
                _ => throw new NotImplementedException(),
            };

        /// <summary>
        /// Inverse of FromLegacyIndex for indexes 0–6. MaxDiffCsv has no legacy index and throws,
        /// as does any value not listed.
        /// </summary>
        public static int ToLegacyIndex(this ExportJobType type) =>
            type switch
            {
                ExportJobType.Aca => 0,
                ExportJobType.Acbc => 1,
                ExportJobType.Cbc => 2,
                ExportJobType.Loop => 3,
                ExportJobType.MaxDiffCho => 4,
                ExportJobType.MaxDiffCsv => throw new NotImplementedException(),
                ExportJobType.OpenEnd => 5,
                ExportJobType.RawData => 6,
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Any index outside 0–6 throws NotImplementedException, which ends a version 1 or 2 load.
        /// </summary>
        public static ExportJobType FromLegacyIndex(int index) =>
            index switch
            {
                0 => ExportJobType.Aca,
                1 => ExportJobType.Acbc,
                2 => ExportJobType.Cbc,
                3 => ExportJobType.Loop,
                4 => ExportJobType.MaxDiffCho,
                5 => ExportJobType.OpenEnd,
                6 => ExportJobType.RawData,
                _ => throw new NotImplementedException()
            };
        
        /// <summary>
        /// Checks the type against the five kinds listed; Loop, OpenEnd and RawData are not among
        /// them.
        /// </summary>
        public static bool IsConjoint(this ExportJobType type) => 
            type.IsOneOf(ExportJobType.Aca, ExportJobType.Acbc, ExportJobType.Cbc, ExportJobType.MaxDiffCho, ExportJobType.MaxDiffCsv);
    }
}
