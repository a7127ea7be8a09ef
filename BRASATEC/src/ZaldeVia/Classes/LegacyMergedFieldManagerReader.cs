/*
 * Reads the merged-field section of an older project format into a SurveyAccessManager, then
 * registers every loaded field name with the project's name manager. The constructor installs a
 * new, empty MergedFieldList and PrintSettings on the manager, so an instance must be created
 * before Load is called, and creating one discards whatever the manager held before. Load reads a
 * version number and, for version 1, hands the same reader first to the list and then to the print
 * settings, which is the order the stream stores them in.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LegacyMergedFieldManagerReader : IPersistProjectData
    {
        private readonly SurveyAccessManager _surveyAccessManager;
        private const int CurrentFileVersion = 1;

        public LegacyMergedFieldManagerReader(
            SurveyAccessManager surveyAccessManager)
        {
            _surveyAccessManager = surveyAccessManager;
            _surveyAccessManager.MergedFields = new MergedFieldList();
            _surveyAccessManager.MergedFieldPS = new PrintSettings();
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // An older version is read only after the reader's ShouldConvert agrees, and declining
            // cancels the whole project load. Any version other than 1, including a newer one,
            // reaches the default branch and throws.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 1:
                    load_1();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            void load_1()
            {
                // The dependencies must hold the project under the "ILighthouseProject" key, and
                // the cast requires that value to implement ILighthouseProject.
                var ildInstance = (ILighthouseProject)dependencies["ILighthouseProject"];

                _surveyAccessManager.MergedFields.Load(reader, projectConversion, dependencies);
                _surveyAccessManager.MergedFieldPS.Load(reader, projectConversion, dependencies);

                // MergedField names are cleared before the loaded names are re-registered, so
                // names left from an earlier load cannot clash with them.
                ildInstance.NameManager.RemoveAllOfType(NameType.MergedField);

                foreach (var mergedField in _surveyAccessManager.MergedFields)
                {
                    string error;
                    if (!ildInstance.NameManager.TryAdd(
                        mergedField.Name, NameType.MergedField,
                        out error))
                    {
                        // Stops at the first rejected name; names added before it stay registered.
                        throw new Exception($"The merged field name '{mergedField.Name}' is invalid for the following reason: \n\n{error}");
                    }
                }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
            => throw new NotImplementedException();
    }
}
