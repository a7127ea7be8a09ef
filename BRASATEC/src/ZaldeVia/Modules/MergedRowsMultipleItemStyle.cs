/*
 * Three item styles numbered from 0; LineBreak's Description text is None, while the others use
 * lower-case words.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum MergedRowsMultipleItemStyle
    {
        [Description("None")]
        LineBreak = 0,

        [Description("bullets")]
        Bullets,

        [Description("numbers")]
        Numbered,

    }
}
