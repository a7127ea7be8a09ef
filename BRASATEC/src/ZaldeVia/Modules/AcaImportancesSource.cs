/*
 * Sources for importances, with Undefined at zero, so an unset value of this type reads as
 * Undefined.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum AcaImportancesSource
    {
        Undefined = 0,
        GroupMeans = 1,
        Equal = 2,
        Script = 3
    }
}
