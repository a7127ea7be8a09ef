/*
 * Holds the fixed header fields of a MaxDiff design file. The writer fills it from a
 * DesignFileInfo through the second constructor, and the reader fills it field by field through
 * the parameterless one.
 */
namespace BRASATEC.Files.Design.Binary.MaxDiff
{
    public class HeaderInfo
    {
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
            // Decides whether each item code is stored as one byte or as a two-byte short; exactly
            // 256 items still counts as fitting.
            FitsInByte = NumItems <= 256;
        }

        public int ExerciseId { get; set; }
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
