using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Readers.Conjoint.LegacyVal
{
    /// <summary>
    /// Reads a legacy level values (.val) file: for each attribute, one line with its label and
    /// one line with the values of its levels, separated by spaces or tabs. Blank lines are
    /// skipped.
    /// </summary>
    public class LegacyLevelValuesFileReader
    {
        /// <summary>
        /// Reads the file at once.
        /// </summary>
        /// <param name="fileName">The file to be read in.</param>
        public LegacyLevelValuesFileReader(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException($"The file '{fileName}' could not be located.");
            }
            var lines = File.ReadAllLines(fileName).Where(l => !String.IsNullOrWhiteSpace(l)).ToArray();
            if (lines.Length % 2 != 0)
            {
                throw new Exception("A values file must have a line of level values after each attribute label.");
            }
            var labels = new List<string>();
            var values = new List<double[]>();
            for (var i = 0; i < lines.Length; i += 2)
            {
                labels.Add(lines[i].Trim());
                var tokens = lines[i + 1].Tokenize();
                if (!tokens.All(t => double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                {
                    throw new Exception($"The level values of attribute {i / 2 + 1} must be numbers.");
                }
                values.Add(tokens.Select(t => double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray());
            }
            AttributeLabels = labels.ToArray();
            LevelValues = values.ToArray();
        }

        /// <summary>
        /// The attribute labels, in file order.
        /// </summary>
        public string[] AttributeLabels { get; private set; }

        /// <summary>
        /// The level values of each attribute, indexed like <see cref="AttributeLabels"/>.
        /// </summary>
        public double[][] LevelValues { get; private set; }
    }
}
