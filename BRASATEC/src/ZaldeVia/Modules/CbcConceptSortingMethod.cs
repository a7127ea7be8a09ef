/*
 * Concept sorting options numbered 0 to 2, with SORT_NONE as the zero default.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum CbcConceptSortingMethod
    {
        SORT_NONE = 0, SORT_RANDOM = 1, SORT_FIXED = 2
    };
}
