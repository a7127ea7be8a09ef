/*
 * Extends the exercise info with the ids and generation type that a design file's header records.
 */
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Files.Design.Binary.MaxDiff
{
    public class DesignFileInfo : MaxDiffExerciseInfo
    {
        public int ExerciseId { get; set; }
        public int DesignId { get; set; }
        public DesignGenerationType DesignType { get; set; }
    }
}
