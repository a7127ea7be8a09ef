/*
 * Field types numbered 1 to 4, so zero, the unset default, names none of them.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum ExportFieldType
    {
        Numeric = 1,
        String = 2,
        DateTime = 3,
        ListItem = 4
    };
}
