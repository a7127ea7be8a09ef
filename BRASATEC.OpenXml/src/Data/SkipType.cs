/*
 * Skip timing kinds; PreSkip is the default, being the first member.
 */
namespace BRASATEC.OpenXml.Data
{
    public enum SkipType
    {
        PreSkip,

        PostSkip,
    }
}
