/*
 * Lists the controls for a selection question; Undefined is zero.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum SelectInputType
    {
        Undefined = 0,
        RadioButton = 1,
        Checkbox = 2,
        Dropdown = 3
    }
}
