/*
 * Holds a flat header that summarises one design. The full constructor copies the identifiers and
 * design type from a DesignFileInfo, takes its item and set counts from the inherited members, and
 * adds version numbers supplied by the caller.
 */
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Files.MaxDiff.Design.Abstractions
{
    public class HeaderInfo
    {
        /// <summary>
        /// Leaves every property at its default so callers can set them one by one.
        /// </summary>
        public HeaderInfo() { }

        public HeaderInfo(DesignFileInfo designFileInfo, int numVersions, int designerVersion)
        {
            ExerciseId = designFileInfo.ExerciseId;
            DesignId = designFileInfo.DesignId;
            NumItems = designFileInfo.IncludedItems.Count;
            NumVersions = numVersions;
            NumSetsPerResp = designFileInfo.SetCount;
            NumItemsPerSet = designFileInfo.ItemsPerSet;
            DesignType = designFileInfo.DesignType;
            DesignerVersion = designerVersion;
            // True only for at most 256 items: 256 items gives true, 257 gives false.
            FitsInByte = NumItems <= 256;
        }

        public string ExerciseId { get; set; }
        public int DesignId { get; set; }
        public int NumItems { get; set; }
        public int NumVersions { get; set; }
        public int NumSetsPerResp { get; set; }
        public int NumItemsPerSet { get; set; }
        public int DesignerVersion { get; set; }
        public DesignGenerationType DesignType { get; set; }
        public bool FitsInByte { get; set; }
    }
}
