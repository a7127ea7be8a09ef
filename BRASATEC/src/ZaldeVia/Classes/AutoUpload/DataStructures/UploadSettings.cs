/*
 * Data holder for a study name, a local source directory and a remote subdirectory string.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class UploadSettings
    {
        public string StudyName { get; set; }
        public string SourceDirectory { get; set; }
        public string RemoteSubDirectory { get; set; }
    }
}
