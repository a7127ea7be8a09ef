/*
 * Bit-flag set of loop export layouts, with a helper that lists the set flags as labels joined by
 * semicolons.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class ELoopExportFileType
    {
        [Flags]
        public enum Enum
        {
            NONE = 0,
            ALL_ONE_LINE = 1 << 0,
            ONE_LINE_PER_LOOP = 1 << 1,
            ONE_LINE_PER_LOOP_WITH_COLUMN_SET = 1 << 2
        }

        public static string EnumToMaskedString(Enum enumValue)
        {
            var result = "";
            var delimiter = "";

            // Flags are tested in a fixed order, and the separator is added only after a first
            // label. For example, value 5 gives All-One-Line; Column-Sets, and NONE gives an empty
            // string.
            if (enumValue.HasFlag(Enum.ALL_ONE_LINE))
            {
                result += "All-One-Line";
                delimiter = "; ";
            }

            if (enumValue.HasFlag(Enum.ONE_LINE_PER_LOOP))
            {
                result += $"{delimiter}One-Line-Per-Loop-Item";
                delimiter = "; ";
            }

            if (enumValue.HasFlag(Enum.ONE_LINE_PER_LOOP_WITH_COLUMN_SET))
                result += $"{delimiter}Column-Sets";

            return result;
        }
    }
}
