/*
 * Loads a list of conjoint analysis models from a versioned legacy text stream into the reader
 * itself. Load reads a version number first; an older version needs the caller's consent to
 * convert, and only version 1 has a reader. That reader reads a count and then loads that many
 * models, each of the type fixed by the constructor's exercise type. Save always throws, so this
 * format is read-only.
 */
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using LighthouseStudio.Core.Abstractions;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The reader is itself the list, so loaded models are added to this instance.
    /// </summary>
    internal class LegacyAnalysisModelReader : List<IConjointAnalysisModel>, IPersistProjectData
    {
        readonly ILighthouseProject _lighthouseProject;
        readonly ExerciseType _exerciseType;

        const int CurrentFileVersion = 1;

        public LegacyAnalysisModelReader(ILighthouseProject lighthouseProject, ExerciseType exerciseType)
        {
            _lighthouseProject = lighthouseProject;
            _exerciseType = exerciseType;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();
            // A version below 1 throws ProjectConversionCanceledException when conversion is
            // declined. If conversion is accepted, it still reaches the switch below, which
            // accepts only version 1.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert()) throw new ProjectConversionCanceledException();

            // Selecting the loader before running it means an unsupported version throws
            // InvalidFileVersionException before the list is cleared.
            Action process = fileVersion switch
            {
                1 => Load01,
                _ => throw new InvalidFileVersionException(reader.Line)
            };

            process();

            void Load01()
            {
                // Clearing first makes a repeated Load replace the contents instead of appending
                // to them.
                Clear();

                var count = reader.ReadLineInt32();
                for (var i = 0; i < count; i++)
                {
                    // Every item in the stream gets the same model type, chosen by the
                    // constructor's exercise type.
                    IConjointAnalysisModel item = _exerciseType switch
                    {
                        ExerciseType.Aca => new AcaExerciseAnalysisModel(_lighthouseProject),
                        ExerciseType.Acbc => new AcbcExerciseAnalysisModel(_lighthouseProject),
                        ExerciseType.Cbc => new CbcExerciseAnalysisModel(_lighthouseProject),
                        ExerciseType.Cva => new CvaExerciseAnalysisModel(_lighthouseProject),
                        ExerciseType.MaxDiff => new MaxDiffExerciseAnalysisModel(_lighthouseProject),
                        _ => throw new NotImplementedException("unkonwn exercise type")
                    };

                    (item as IPersistProjectData)?.Load(reader, projectConversion, dependencies);

                    // The item is added even when it does not implement IPersistProjectData, in
                    // which case nothing was read into it.
                    Add(item);
                }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            throw new NotImplementedException("This method is deprecated");
        }
    }
}
