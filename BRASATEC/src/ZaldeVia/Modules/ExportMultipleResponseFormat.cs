/*
 * Ways to export multiple-response answers. Undefined at zero displays as None, and the other
 * Description texts tell whether items spread one per column or share one column.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum ExportMultipleResponseFormat
    {
        [Description("None")]                           Undefined           = 0,
        [Description("Item Numbers (one per column)")]  ITEM_NUMBERS        = 1,
        [Description("Checked / Unchecked (one per column)")] CHECKED_UNCHECKED   = 2,
        [Description("Item Numbers (one column)")]      ITEM_NUMBERS_ONE_COLUMN = 3
    };
}
