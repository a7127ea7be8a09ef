using System;
using System.Linq;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using LegacyCodingMethod = BRASATEC.Data.Conjoint.AttributeCodingMethod;

namespace BRASATEC.Files.Writers.Conjoint.LegacyHbu
{
    /// <summary>
    /// Writes a legacy utility (.hbu) file for an attribute model of this generation, through the
    /// file writer of the older data layer (<see cref="BRASATEC.Data.Legacy.LegacyUtilityFileWriter"/>),
    /// which holds the file format. Utilities are one value per level in the expanded layout (main
    /// effects, interactions, none last).
    /// </summary>
    public class LegacyUtilityFileWriter : IDisposable
    {
        private BRASATEC.Data.Legacy.LegacyUtilityFileWriter _writer;

        /// <summary>
        /// Creates the file, replacing any file of that name.
        /// </summary>
        public LegacyUtilityFileWriter(string fileName)
        {
            _writer = BRASATEC.Data.Legacy.LegacyUtilityFileWriter.Create(fileName);
        }

        public void WriteHeader(IAttributeModel model, bool hasNone)
        {
            // Both generations number the part-worth to excluded codings alike (0 to 5).
            _writer.WriteHeader(model.Count,
                model.Select(attribute => attribute.Count).ToArray(),
                Enumerable.Range(0, model.Count).Select(a => (LegacyCodingMethod)(int)model.AttributeCodingMethods[a]).ToArray(),
                model.Interactions.Select(interaction => new[] { interaction.Attribute1, interaction.Attribute2 }).ToArray(),
                hasNone,
                model.GetExpandedVariableLabels(hasNone, false).ToArray());
        }

        /// <summary>
        /// The header by counts, codings and labels; null interactions means none.
        /// </summary>
        public void WriteHeader(int attributeCount, int[] levelCounts, AttributeCodingMethod[] codings, int[][] interactions, bool hasNone, string[] labels)
        {
            _writer.WriteHeader(attributeCount, levelCounts, codings.Select(coding => (LegacyCodingMethod)(int)coding).ToArray(), interactions ?? new int[0][], hasNone, labels);
        }

        public void WriteRespondent(int respondent, double fit, bool hasNone, double[] utilities)
        {
            _writer.WriteRespondent(respondent, fit, hasNone, utilities);
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            _writer?.Dispose();
            _writer = null;
        }
    }
}
