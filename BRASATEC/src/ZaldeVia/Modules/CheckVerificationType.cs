/*
 * UNDEFINED is 0, NONE 1 and RANGE 2, so an unset value differs from an explicit NONE.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum CheckVerificationType { UNDEFINED, NONE, RANGE };
}
