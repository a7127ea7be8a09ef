/*
 * BelowTask is 1, LastConcept 2 and OutsideConcept implicitly 3; zero matches none.
 */
namespace BRASATEC.LighthouseStudio.Models
{
    public enum CbcNoneOptionLocation
    {
        BelowTask = 1,
        LastConcept = 2,
        OutsideConcept
    }
}
