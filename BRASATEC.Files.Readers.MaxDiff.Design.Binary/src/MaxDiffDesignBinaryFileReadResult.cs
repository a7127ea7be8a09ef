/*
 * Holds what one read of a binary design file produced: the parsed header and the design rebuilt
 * from the file's body.
 */
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Files.MaxDiff.Design.Abstractions;

namespace BRASATEC.Files.Readers.MaxDiff.Design.Binary
{
    public class MaxDiffDesignBinaryFileReadResult
    {
        public HeaderInfo HeaderInfo { get; set; }
        public MaxDiffDesign Designs { get; set; }
    }
}
