using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.Legacy
{
    /// <summary>
    /// Writes a legacy utility (.hbu) file, space separated with invariant numbers. The header is
    /// one line "attributes none(0/1) parameters interactions", one line of level counts, one line
    /// of attribute codings (0 excluded, 1 part-worth, 2 linear, 3 user-specified, 4 log-linear,
    /// 5 piecewise), one line "attribute1 attribute2" (1-based) per interaction and one label line
    /// per parameter. Each respondent then takes one line "respondent fit parameters" and one line
    /// of its utilities.
    /// </summary>
    public class LegacyUtilityFileWriter : IDisposable
    {
        public const string FileExtension = ".hbu";

        public const string HbuFileExtension = FileExtension;

        internal static readonly AttributeCodingMethod[] CodingsByCode =
        {
            AttributeCodingMethod.Excluded,
            AttributeCodingMethod.PartWorth,
            AttributeCodingMethod.Linear,
            AttributeCodingMethod.UserSpecified,
            AttributeCodingMethod.LogLinear,
            AttributeCodingMethod.Piecewise
        };

        private StreamWriter _writer;

        private LegacyUtilityFileWriter(string fileName)
        {
            _writer = new StreamWriter(fileName, false);
        }

        /// <summary>
        /// Creates the file, replacing any file of that name.
        /// </summary>
        public static LegacyUtilityFileWriter Create(string fileName)
        {
            return new LegacyUtilityFileWriter(fileName);
        }

        public void WriteHeader(IAttributeModel model, bool hasNone)
        {
            var interactions = Enumerable.Range(0, model.InteractionCount).Select(i =>
            {
                int a1 = 0, a2 = 0;
                model.GetInteraction(i, ref a1, ref a2);
                return new[] { a1, a2 };
            }).ToArray();
            WriteHeader(model.AttributeCount, Enumerable.Range(0, model.AttributeCount).Select(model.GetAttributeLevelCount).ToArray(),
                Enumerable.Range(0, model.AttributeCount).Select(model.GetAttributeCodingMethod).ToArray(), interactions, hasNone,
                EffectsCodingHelpers.GetExpandedVariableLabels(model, hasNone, false).ToArray());
        }

        /// <summary>
        /// Interactions are pairs of 0-based attribute indices.
        /// </summary>
        public void WriteHeader(int attributeCount, int[] levelCounts, AttributeCodingMethod[] codings, int[][] interactions, bool hasNone, string[] labels)
        {
            _writer.WriteLine(string.Join(" ", attributeCount, hasNone ? 1 : 0, labels.Length, interactions.Length));
            _writer.WriteLine(string.Join(" ", levelCounts));
            _writer.WriteLine(string.Join(" ", codings.Select(c => Array.IndexOf(CodingsByCode, (AttributeCodingMethod)(int)AttributeModel.ToModelCoding(c)))));
            foreach (var interaction in interactions)
            {
                _writer.WriteLine(string.Join(" ", interaction[0] + 1, interaction[1] + 1));
            }
            foreach (var label in labels)
            {
                _writer.WriteLine(label);
            }
        }

        public void WriteRespondent(int respondent, double fit, bool hasNone, double[] utilities)
        {
            _writer.WriteLine(string.Join(" ", respondent, fit.ToString("R", CultureInfo.InvariantCulture), utilities.Length));
            _writer.WriteLine(string.Join(" ", utilities.Select(u => u.ToString("R", CultureInfo.InvariantCulture))));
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
