/*
 * Holds two download settings for a study and stores them as a versioned block of lines in the
 * study file. Save always writes the current version number, then DownloadAll, then
 * AdminModuleURL. Load reads the version line first and picks the matching reader. For the older
 * layout it asks through ShouldConvert before reading anything else.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DownloadData
    {

        public bool DownloadAll { get; set; }
        public string AdminModuleURL { get; set; }

        /// <summary>
        /// Save writes this number, and Load accepts only this number or 1; any other number is
        /// rejected.
        /// </summary>
        private const int m_lCurrentVersion = 2;

        public DownloadData()
        {
            DownloadAll = true;
            AdminModuleURL = "";
        }

        public DownloadData Clone()
        {
            var clone = new DownloadData
            {
                DownloadAll = DownloadAll,
                AdminModuleURL = AdminModuleURL
            };
            return clone;
        }

        /// <summary>
        /// Throws for an unknown version, reporting the stream's current line. Throws
        /// StudyConversionCancelException if a version 1 file is not allowed to convert. In both
        /// cases nothing past the version line is read.
        /// </summary>
        public void Load(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            var lStudyFileVersion = oStudyFile.Stream.ReadLineInt32();
            // For each version of the file, 
            // read the data or convert to the current version and recurse
            System.Action<StudyFile> readAction = null;
            bool isConverted = true;
            switch (lStudyFileVersion)
            {
                case 1:
                    readAction = ReadStudyFileVersion1;
                    break;
                case m_lCurrentVersion:
                    readAction = ReadStudyFileCurrentVersion;
                    isConverted = false;
                    break;
                default:
                    throw new System.Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
            }

            // If the file is being converted, query the user if it is ok
            if (isConverted && !oStudyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Read the file now that conversion is verified
            if (readAction != null)
            {
                readAction(oStudyFile);
            }
        }

        /// <summary>
        /// The line order must match ReadStudyFileCurrentVersion exactly, because reading is
        /// positional.
        /// </summary>
        public void Save(StudyFile oStudyFile)
        {
            oStudyFile.Stream.WriteLine(m_lCurrentVersion);
            oStudyFile.Stream.WriteLine(DownloadAll);
            oStudyFile.Stream.WriteLine(AdminModuleURL);
        }


        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            DownloadAll = oStudyFile.Stream.ReadLineBoolean();
            AdminModuleURL = oStudyFile.Stream.ReadLine();
        }

        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            // Version 1 has an extra boolean line before DownloadAll; it is read only to move past
            // it.
            oStudyFile.Stream.ReadLineBoolean(); // AutoDetect
            DownloadAll = oStudyFile.Stream.ReadLineBoolean();
            AdminModuleURL = oStudyFile.Stream.ReadLine();
        }
    }



}
