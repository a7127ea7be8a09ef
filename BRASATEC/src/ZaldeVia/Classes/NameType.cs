/*
 * Lists the kinds of named items. Each member carries a DescriptionAttribute with a spaced display
 * label, and member order sets the underlying values, from PageBreak as 0 to Loop as 11.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Classes
{
    public enum NameType
    {
        [Description("Page Break")] PageBreak,
        [Description("Question")] Question,
        [Description("List")] List,
        [Description("Quota Cell")] QuotaCell,
        [Description("Exercise")] Exercise,
        [Description("Respondent Identifier")] RespondentIdentifier,
        [Description("Merged Field")] MergedField,
        [Description("Link Variable")] LinkVariable,
        [Description("Filter")] Filter,
        [Description("Custom Segment")] CustomSegment,
        [Description("Recode Map")] RecodeMap,
        [Description("Loop")] Loop
    }
}
