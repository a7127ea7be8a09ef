/*
 * Reads the link-variable section of an older project format into a SurveyAccessManager, then
 * registers each loaded variable name with the project's name manager. The constructor replaces
 * the manager's LinkVariables and LinkVariablePS with new, empty objects, so an instance must be
 * built before Load is called, and building one drops the previous contents. For version 1, Load
 * reads the variable list and then its print settings from the same reader, in stream order. The
 * names then go to the project's NameManager, which may reject a name and stop the load.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LegacyPassInFieldManagerReader : IPersistProjectData
    {
        private readonly SurveyAccessManager _surveyAccessManager;
        private const int CurrentFileVersion = 1;

        public LegacyPassInFieldManagerReader(
            SurveyAccessManager surveyAccessManager)
        {
            _surveyAccessManager = surveyAccessManager;
            _surveyAccessManager.LinkVariables =
                new LinkVariableList();
            _surveyAccessManager.LinkVariablePS = new PrintSettings();
        }

        public void Load(TextStreamReader reader,
            IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // ShouldConvert is consulted only for versions below 1; a refusal cancels the project
            // load. Any version other than 1 reaches the default branch and throws
            // InvalidFileVersionException.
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

                _surveyAccessManager.LinkVariables.Load(reader,
                    projectConversion,
                    dependencies);
                _surveyAccessManager.LinkVariablePS.Load(reader,
                    projectConversion,
                    dependencies);

                // LinkVariable names are cleared first so that names from a prior load do not
                // collide with the ones added below.
                ildInstance.NameManager.RemoveAllOfType(
                    NameType.LinkVariable);

                foreach (var linkVariable in
                    _surveyAccessManager.LinkVariables)
                {
                    string error;
                    if (!ildInstance.NameManager.TryAdd(
                        linkVariable.Name,
                        NameType.LinkVariable, out error))
                    {
                        // Throws on the first name TryAdd rejects, with its reason; names
                        // registered before it are kept.
                        throw new Exception(
                            $"The link variable name '{linkVariable.Name}' is invalid for the following reason: \n\n{error}");
                    }
                }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            throw new NotImplementedException();
        }
    }
}
