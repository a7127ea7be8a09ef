/*
 * Three statuses numbered from 0, so Normal is the default for an unset field.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum MultiEditValueStatus
    {
        Normal,
        Undefined,
        Modified,
    }
}
