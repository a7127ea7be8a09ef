/*
 * Names three input kinds with explicit values 1 to 3, so the default value 0 matches no member.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    [System.Obsolete("This is a catch all that only uses subsets in different places. Refactor to specific enums for each use case.")]
    public enum InputType
    {
        NUMERIC = 1,
        RADIO = 2,
        COMBO = 3
    }
}
