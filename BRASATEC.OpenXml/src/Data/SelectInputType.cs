/*
 * Input styles for select questions; Undefined is the default value.
 */
namespace BRASATEC.OpenXml.Data
{
    public enum SelectInputType
    {
        Undefined,
        RadioButton,
        Checkbox,
        Dropdown,
    }
}
