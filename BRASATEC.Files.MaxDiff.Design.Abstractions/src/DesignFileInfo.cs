/*
 * Extends the inherited exercise info with an exercise identifier, a design number and how the
 * design was produced.
 */
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Files.MaxDiff.Design.Abstractions
{
    public class DesignFileInfo:MaxDiffExerciseInfo
    {
        public string ExerciseId { get; set; }
        public int DesignId { get; set; }
        public DesignGenerationType DesignType { get; set; }

    }
}
