/*
 * Label side with Undefined at zero. Left and Right carry lowercase Description text, left and
 * right.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum CvaInputLabelPosition
    {
        [Description("")]       Undefined   = 0,
        [Description("left")]   Left        = 1,
        [Description("right")]  Right       = 2
    }
}
