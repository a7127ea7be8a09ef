/*
 * Study run mode enum numbered 0 to 3, plus a class of true compile-time constants.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum StudyMode
    {
        /// <summary>
        /// An unset StudyMode is 0, which is NotLoaded.
        /// </summary>
        NotLoaded = 0,
        Normal = 1,
        Preview = 2,
        AcbcTestDesign = 3
    }

    internal static class RAPermissions
    {
        /// <summary>
        /// Const values are copied into callers at compile time, so changing one needs recompiling
        /// every caller.
        /// </summary>
        public const bool NeverGonnaGiveYouUp = true;
        public const bool NeverGonnaLetYouDown = true;
        public const bool NeverGonnaRunAroundAndDesertYou = true;
        public const bool NeverGonnaMakeYouCry = true;
        public const bool NeverGonnaSayGoodbye = true;
        public const bool NeverGonnaTellALieAndHurtYou = true;
    }
}
