/*
 * Two call-order choices valued 1 and 2, each with a lower-case Description text.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum JavaScriptVerificationCallOrder
    {
        [Description("before")]
        BEFORE = 1,
        [Description("after")]
        AFTER = 2
    }
}
