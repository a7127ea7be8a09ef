using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Readers.Conjoint.LegacyEffects
{
    /// <summary>
    /// Reads a legacy effects (.eff) file. The first non-blank line holds one code per attribute:
    /// 0 excluded, 1 part-worth, 2 linear, 3 user-specified, 4 log-linear, 5 piecewise. Each
    /// following line of two attribute numbers (1-based) adds an interaction. A last line with the
    /// single number 0 or 1 turns estimation of the none parameter off or on; without it the none
    /// parameter is estimated.
    /// </summary>
    public class LegacyEffectsFileReader
    {
        private static readonly AttributeCodingMethod[] CodingsByCode =
        {
            AttributeCodingMethod.Excluded,
            AttributeCodingMethod.PartWorth,
            AttributeCodingMethod.Linear,
            AttributeCodingMethod.UserSpecified,
            AttributeCodingMethod.LogLinear,
            AttributeCodingMethod.Piecewise
        };

        /// <summary>
        /// Reads the file at once.
        /// </summary>
        /// <param name="fileName">The file to be read in.</param>
        public LegacyEffectsFileReader(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException($"The file '{fileName}' could not be located.");
            }
            var lines = File.ReadAllLines(fileName).Where(l => !String.IsNullOrWhiteSpace(l)).Select(l => l.Tokenize()).ToArray();
            if (lines.Any(tokens => !Array.TrueForAll(tokens, s => s.IsInteger())))
            {
                throw new Exception("An effects file must hold integers only.");
            }
            var numbers = lines.Select(tokens => tokens.Select(s => Convert.ToInt32(s)).ToArray()).ToArray();
            if (numbers.Length == 0)
            {
                throw new Exception("An effects file must have a line of attribute codings.");
            }
            if (numbers[0].Any(code => code < 0 || code >= CodingsByCode.Length))
            {
                throw new Exception($"An attribute coding must be a number from 0 to {CodingsByCode.Length - 1}.");
            }
            Codings = numbers[0].Select(code => CodingsByCode[code]).ToArray();

            var interactions = new List<AttributeInteraction>();
            EstimateNone = true;
            for (var i = 1; i < numbers.Length; i++)
            {
                if (numbers[i].Length == 1 && i == numbers.Length - 1 && (numbers[i][0] == 0 || numbers[i][0] == 1))
                {
                    EstimateNone = numbers[i][0] == 1;
                }
                else if (numbers[i].Length == 2 && numbers[i].All(a => a >= 1 && a <= Codings.Length) && numbers[i][0] != numbers[i][1])
                {
                    interactions.Add(new AttributeInteraction(numbers[i][0] - 1, numbers[i][1] - 1));
                }
                else
                {
                    throw new Exception($"Line {i + 1} of an effects file must name two different attributes from 1 to {Codings.Length}.");
                }
            }
            Interactions = interactions.ToArray();
        }

        /// <summary>
        /// The coding of each attribute, in attribute order.
        /// </summary>
        public AttributeCodingMethod[] Codings { get; private set; }

        /// <summary>
        /// The interactions, with 0-based attribute indices.
        /// </summary>
        public AttributeInteraction[] Interactions { get; private set; }

        /// <summary>
        /// Whether the none parameter is estimated.
        /// </summary>
        public bool EstimateNone { get; private set; }
    }
}
