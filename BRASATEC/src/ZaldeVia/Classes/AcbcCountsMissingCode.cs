/*
 * Zero is valued 1, so names and numbers differ; the others follow as 2, 3 and 4.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum AcbcCountsMissingCode
    {
        Zero = 1,
        Missing,
        Unacceptable,
        Acceptable
    }
}
