/*
 * Builds legacy MaxDiff score settings from a text stream whose lines follow a fixed order: one
 * discarded integer, five scalar values, then a constraint list. The private constructor leaves
 * Read as the only way to create an instance, and it supplies the empty constraint list that Read
 * later fills.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Settings for generating legacy MaxDiff individual-level scores.
    /// </summary>
    internal class MaxDiffLegacyScoresSettings
    {
        private MaxDiffLegacyScoresSettings()
        {
            Constraints = new IntegerTupleList();
        }

        public static MaxDiffLegacyScoresSettings Read(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // This integer is read and dropped; it must still be consumed so the next values line
            // up.
            reader.ReadLineInt32();

            // Initializer assignments run top to bottom, so their order must match the stream's
            // line order.
            var settings = new MaxDiffLegacyScoresSettings
            {
                PriorVariance = reader.ReadLineDouble(),
                BurnInIterations = reader.ReadLineInt32(),
                SavedDraws = reader.ReadLineInt32(),
                PriorDegreesOfFreedom = reader.ReadLineInt32(),
                RandomSeed = reader.ReadLineInt32(),
            };

            // Constraints come last in the stream, after the five scalar lines.
            settings.Constraints.Load(reader, projectConversion, dependencies);

            return settings;
        }

        public int BurnInIterations { get; private set; }

        public int SavedDraws { get; private set; }

        public int RandomSeed { get; private set; }

        public int PriorDegreesOfFreedom { get; private set; }

        public double PriorVariance { get; private set; }

        public IntegerTupleList Constraints { get; private set; }
    }
}
