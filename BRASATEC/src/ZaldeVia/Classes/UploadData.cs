using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    public class UploadData
    {
        #region Serialization

        /// <summary>
        /// The current study file format version.
        /// </summary>
        private const int CurrentVersion = 1;        // Added Remote Path

        /// <summary>
        /// Gets or sets the input of the upload configuration
        /// </summary>
        public string SelectedConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the remote path
        /// </summary>
        public string RemotePath { get; set; }

        /// <summary>
        /// Creates a copy of the upload data
        /// </summary>
        /// <returns>A copy of the class</returns>
        public UploadData Clone()
        {
            return new UploadData() { SelectedConfiguration = this.SelectedConfiguration, RemotePath = this.RemotePath };
        }

        /// <summary>
        /// Constructor for resetting variables
        /// </summary>
        public UploadData()
        {
            this.SelectedConfiguration = "";
            this.RemotePath = "";
        }
        /// <summary>
        /// Loads the file data into the class's fields.
        /// </summary>
        /// <param name="oStudyFile">The study file object.</param>
        public void Load(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Same layout rule as Save: one version line, then the configuration, then the remote
            // path.
            int iVersion = oStudyFile.Stream.ReadLineInt32();

            Action<StudyFile> readFunc;

            bool bShouldConvert = true;           

            // Any version other than the current one throws, so the conversion check below only
            // matters once an older reader is added.
            if (iVersion == CurrentVersion)
            {
                readFunc = ReadStudyFileCurrentVersion;
                bShouldConvert = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
            }

            if (bShouldConvert && !oStudyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readFunc(oStudyFile);
        }

        /// <summary>
        /// Saves the class's fields to the study file object.
        /// </summary>
        /// <param name="oStudyFile">The study file object.</param>
        public void Save(StudyFile oStudyFile)
        {
            // Each value is written on its own line and read back in the same order; reordering
            // these breaks existing files.
            oStudyFile.Stream.WriteLine(CurrentVersion);
            oStudyFile.Stream.WriteLine(this.SelectedConfiguration);
            oStudyFile.Stream.WriteLine(this.RemotePath);
        }

        /// <summary>
        /// Read the ASCII study file in the latest version.
        /// </summary>
        /// <param name="oStudyFile">The study file object.</param>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            // A line is read for each field even when empty, because Save always writes both.
            this.SelectedConfiguration = oStudyFile.Stream.ReadLine();

            this.RemotePath = oStudyFile.Stream.ReadLine();
        }

        #endregion Serialization
    }
}
