/*
 * Reports whether a design file may be invalidated and returns its path. All three path parameters
 * are optional.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISupportExerciseDesignFiles
    {
        bool AllowInvalidateDesignFile();
        string GetDesignFilePath(bool getOriginal = false, string projectFolder = null, string projectLabel = null);
    }
}
