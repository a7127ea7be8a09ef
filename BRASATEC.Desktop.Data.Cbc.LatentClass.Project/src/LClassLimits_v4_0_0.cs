/*
 * Fixed upper bounds held as constants on an abstract class, so they are read by type name without
 * an instance.
 */
namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public abstract class LClassLimits_v4_0_0
    {
        public const int MaxAttributes = 1000;
        public const int MaxLevelsPerAtt = 1000;
        public const int MaxVariables = 1000;
        public const int MaxTasks = 1000;
        public const int MaxConceptsPerTask = 1000;
        public const int MaxGroups = 100;
        /// <summary>
        /// The respondent and group caps are far below the structural caps of 1000.
        /// </summary>
        public const int MaxLabRespondents = 250;
        public const int MaxDemoRespondents = 50;
        public const int MaxDemoGroups = 3;
    }
}
