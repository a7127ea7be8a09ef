/*
 * Data sources for accumulation, numbered 1 to 6. Each has a Description giving readable text
 * independent of the member name, such as CAPI for Capi.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum AccumulateDataSource
    {
        [Description("Web")]
        Web = 1,

        [Description("CAPI")]
        Capi = 2,

        [Description("Paper and Pencil")]
        PaperAndPencil = 3,

        [Description("Local Test")]
        LocalTest = 4,

        [Description("Admin Module Test Mode")]
        AdminModuleTestMode = 5,

        [Description("Data Generator")]
        DataGenerator = 6
    };
}
