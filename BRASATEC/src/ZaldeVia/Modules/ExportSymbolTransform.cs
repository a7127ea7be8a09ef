/*
 * Symbol mapping cardinalities numbered 0 to 2. OneToOne is the zero default and displays as
 * One-to-One.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum ExportSymbolTransform
    {
        [Description("One-to-One")] OneToOne = 0,
        [Description("One-to-Many")] OneToMany = 1,
        [Description("Many-to-One")] ManyToOne = 2
    };
}
