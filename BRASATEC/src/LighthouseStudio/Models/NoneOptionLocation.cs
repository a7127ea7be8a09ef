/*
 * Values are numbered from 1, so default(NoneOptionLocation), which is 0, names no member.
 */
namespace BRASATEC.LighthouseStudio.Models
{
    public enum NoneOptionLocation
    {
        BelowTask = 1,
        LastConcept = 2,
        OutsideConcept = 3
    }
}
