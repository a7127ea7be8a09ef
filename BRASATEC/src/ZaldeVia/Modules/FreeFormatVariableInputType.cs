/*
 * Input types returned by IFreeFormatVariable.VariableType. Undefined at zero has no Description,
 * and every other Description begins with an HTML element or input type name such as select,
 * textarea, text or radio.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum FreeFormatVariableInputType
    {
        Undefined   = 0,
        [Description("select (Dropdown)")]
        COMBO       = 1,
        [Description("textarea")]
        TEXT_AREA   = 2,
        [Description("text (Text Box)")]
        TEXT        = 3,
        [Description("text (Numeric)")]
        NUMERIC     = 4,
        [Description("checkbox")]
        CHECK_BOX   = 5,
        [Description("radio")]
        RADIO       = 6,
        [Description("hidden")]
        Hidden      = 7
    };
}
