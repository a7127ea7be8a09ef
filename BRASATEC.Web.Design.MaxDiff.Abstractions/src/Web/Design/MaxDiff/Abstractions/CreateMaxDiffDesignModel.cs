/*
 * Plain data shapes for a MaxDiff design request and its result. A create request pairs exercise
 * settings with generation settings, while a preview request carries items and set sizes directly.
 * The result nests versions, and each version holds tasks that list item numbers. The types hold
 * no logic and share no state.
 */
using System.Collections.Generic;

namespace Web.Design.MaxDiff.Abstractions
{
    public class CreateMaxDiffDesignModel
    {
        public ExercisePropertiesModel ExerciseProperties { get; set; }

        public GenerationPropertiesModel GenerationProperties { get; set; }
    }

    public class CreateMaxDiffPreviewDesignModel
    {
        public IList<int> Items { get; set; }

        public int SetCount { get; set; }

        public int ItemsPerSet { get; set; }
    }

    public class ExercisePropertiesModel
    {
        public IList<int> IncludedItems { get; set; }

        public int SetCount { get; set; }

        public int ItemsPerSet { get; set; }

        /// <summary>
        /// Starts as an empty list, so a model built without prohibitions still yields an
        /// enumerable, whereas IncludedItems and Weights stay null until set.
        /// </summary>
        public IEnumerable<ProhibitionModel> Prohibitions { get; set; } = new List<ProhibitionModel>();

        public bool UseNaturalOrder { get; set; }

        public IList<double> Weights { get; set; }
    }

    public class GenerationPropertiesModel
    {
        public int VersionCount { get; set; }

        public int IterationCount { get; set; }

        public int RandomSeed { get; set; }

        public int MaxDegreeOfParallelism { get; set; } = -1;

        public double? MaxDesignTimeInSeconds { get; set; }

        public bool PermitIndeterminate { get; set; }
    }

    public class MaxDiffDesignModel
    {
        public DesignVersionModel[] Versions { get; set; }

        public int SelectedIteration { get; set; }
    }

    public class DesignVersionModel
    {
        public MaxDiffTaskModel[] Tasks { get; set; }
    }

    public class MaxDiffTaskModel
    {
        public int[] Items { get; set; }
    }

    public class ProhibitionModel
    {
        public int Item1 { get; set; }

        public int Item2 { get; set; }
    }
}
