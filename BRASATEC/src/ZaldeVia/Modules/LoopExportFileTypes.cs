/*
 * Bit flags naming loop export layouts; each member owns one bit, so selections combine,
 * ALL_ONE_LINE | ONE_LINE_PER_LOOP giving 3, and None is 0.
 */
using System;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    [Flags]
    public enum LoopExportFileTypes
    {
        [Description("")]
        None = 0,
        [Description("All One Line")]
        ALL_ONE_LINE = 1 << 0,
        [Description("One Line Per Loop Item")]
        ONE_LINE_PER_LOOP = 1 << 1,
        [Description("Column-Sets")]
        ONE_LINE_PER_LOOP_WITH_COLUMN_SET = 1 << 2,
    }
}
