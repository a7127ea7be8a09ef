/*
 * Passed with the MaxDiff type to IProvidePaperAndPencilData.Initialize. Undefined is the zero
 * default.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum CvaPaperAndPencilResponseType
    {
        Undefined       = 0,
        Rating          = 1,
        CardNumbers     = 2
    }
}
