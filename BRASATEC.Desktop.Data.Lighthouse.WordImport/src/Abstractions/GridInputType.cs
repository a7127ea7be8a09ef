/*
 * Lists the input control a grid question uses; Undefined is zero.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum GridInputType
    {
        Undefined = 0,
        RadioButton = 1,
        Checkbox = 2,
        Numeric = 3,
        OpenEnd = 4,
    }
}
