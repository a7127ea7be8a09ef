using BRASATEC.ZaldeVia.Interfaces;
using System;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// For language file version portion of the project.
    /// </summary>
    public class Languages : IPersistProjectData
    {
        /// <summary>
        /// The current project study file format version.
        /// </summary>     
        private const int CurrentVersion = 1;  // Added Source abd Target

        /// <summary>
        /// Initializes a new instance of the <see cref="Languages"/> class.
        /// </summary>
        public Languages()
        {
            Target = string.Empty;
            Source = string.Empty;
        }

        #region Properties

        /// <summary>
        /// Gets or sets source language
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets target language
        /// </summary>
        public string Target { get; set; }

        #endregion

        #region Serialization

        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        /// <summary>
        /// Loads the file data into the class's fields.
        /// </summary>
        /// <param name="studyFile">The study file object.</param>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] dependencies)
        {
            // The version line comes first, so Save must keep writing it before the fields or
            // every later section of the study file shifts.
            int version = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> readFunc;

            bool shouldConvert = true;

            // Only the current version is accepted; any other number throws before the conversion
            // prompt is reached, so the cancel branch below cannot run today.
            if (version == CurrentVersion)
            {
                readFunc = ReadStudyFileCurrentVersion;
                shouldConvert = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Reads happen only after the version check, leaving Source and Target at their empty
            // defaults if loading throws.
            readFunc(studyFile);
        }

        /// <summary>
        /// Saves the class's fields to the study file object.
        /// </summary>
        /// <param name="studyFile">The study file object.</param>
        public void Save(StudyFile studyFile, params object[] dependencies)
        {
            // The order here must match ReadStudyFileCurrentVersion line for line: version,
            // source, then target.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Source);
            studyFile.Stream.WriteLine(Target);
        }

        /// <summary>
        /// Read the ASCII study file in the latest version.
        /// </summary>
        /// <param name="studyFile">The study file object.</param>
        private void ReadStudyFileCurrentVersion(StudyFile studyFile)
        {
            Source = studyFile.Stream.ReadLine();
            Target = studyFile.Stream.ReadLine();
        }
        #endregion Serialization
    }
}
