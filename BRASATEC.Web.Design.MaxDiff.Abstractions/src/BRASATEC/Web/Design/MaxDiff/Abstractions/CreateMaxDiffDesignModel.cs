/*
 * Carries two settings objects, exercise and generation properties, with no logic; both are null
 * until assigned.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class CreateMaxDiffDesignModel
    {
        public ExercisePropertiesModel ExerciseProperties { get; set; }

        public GenerationPropertiesModel GenerationProperties { get; set; }
    }
}
