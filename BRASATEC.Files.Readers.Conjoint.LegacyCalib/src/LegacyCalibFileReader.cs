using BRASATEC.Data.Legacy;

namespace BRASATEC.Files.Readers.Conjoint.LegacyCalib
{
    /// <summary>
    /// The legacy calibration (.cal) file, read by <see cref="LegacyCalibFile"/> of the older data
    /// layer; this generation's callers take its file names from here.
    /// </summary>
    public static class LegacyCalibFileReader
    {
        public const string FileExtension = LegacyCalibFile.FileExtension;

        public const string FileFilter = LegacyCalibFile.FileFilter;
    }
}
