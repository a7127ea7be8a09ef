/*
 * Holds shared message text saying that a file must contain data.
 */
namespace BRASATEC.Files.Readers.Core
{
    public static class FileReaderMessages
    {
        public static readonly string FileMustHaveData = $"The file must contain data";
    }
}
