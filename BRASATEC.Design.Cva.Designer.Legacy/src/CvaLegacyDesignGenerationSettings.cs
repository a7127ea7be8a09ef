/*
 * Mutable inputs read by CvaLegacyDesigner. It lowers TaskPoolSize and VersionPoolSize in place
 * when fewer tasks or versions are possible.
 */
using BRASATEC.Data.Cva.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    public class CvaLegacyDesignGenerationSettings
    {
        public int VersionCount { get; set; }
        public int TaskCount { get; set; }
        public CvaTaskType TaskType { get; set; }
        public int VersionPoolSize { get; set; }
        public int TaskPoolSize { get; set; }
        public bool ThrowOutObvious { get; set; }
        /// <summary>
        /// Zero makes the designer seed from the clock.
        /// </summary>
        public int RandomSeed { get; set; }

        public CvaLegacyProhibition[] Prohibitions { get; set; }
        public CvaLegacyGroupProhibition[] GroupProhibitions { get; set; }
    }
}
