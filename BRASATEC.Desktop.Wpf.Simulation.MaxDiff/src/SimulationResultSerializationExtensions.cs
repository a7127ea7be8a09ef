/*
 * Converts a MaxDiff simulation result to and from protobuf-net "Serializable" mirror types, and
 * from there to and from a byte array. Serialize maps the result down through per-segment shares,
 * individual shares, TURF run results (portfolios and stepwise rows) and Shapley results, then
 * writes one length-prefixed message. Deserialize reads that message back and rebuilds the result
 * through its Add methods, one part at a time. Null values inside the segment dictionaries pass
 * through as null. On the way back, null collections are skipped or replaced with empty ones. Only
 * Serialize and Deserialize are public; every mapping method is private and reached only through
 * them.
 */
using System;
using ProtoBuf;
using System.IO;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    // Extensions needed for the conversion back and forth to serializable objects
    internal static class SimulationResultSerializationExtensions
    {

        #region MaxDiffIndividualShareInfo

        /// <summary>
        /// Copies the ID, segment membership and shares field for field. There is no reverse method
        /// here: ToSimulationResult passes these same fields straight to AddIndividual.
        /// </summary>
        static SerializableMaxDiffIndividualShareInfo ToSerializableIndividualShareInfo(this MaxDiffIndividualShareInfo individualShareInfo)
        {

            SerializableMaxDiffIndividualShareInfo persistingTable = new SerializableMaxDiffIndividualShareInfo()
            {
                ID = individualShareInfo.ID,
                SegmentMembership = individualShareInfo.SegmentMembership,
                Shares = individualShareInfo.Shares
            };

            return persistingTable;

        }

        #endregion


        #region MaxDiffSimulationShareInfo

        /// <summary>
        /// Flattens the (weight, shares) pairs in Individuals into two parallel lists in the same
        /// order, so Weights[i] and Shares[i] describe the same individual. Each shares array is
        /// wrapped in a SerializableDoubleArray, so the list holds one message per individual.
        /// </summary>
        static SerializableMaxDiffSimulationShareInfo ToSerializableSimulationShareInfo(this MaxDiffSimulationShareInfo source)
        {
            var loadingTable = new SerializableMaxDiffSimulationShareInfo()
            {
                OptionCount = source.OptionCount,
                ComputeStandardErrors = source.ComputeStandardErrors,
                Weights = source.Individuals.Select(x => x.weight).ToList(),
                Shares = source.Individuals.Select(x => new SerializableDoubleArray() { Values = x.shares }).ToList()
            };

            return loadingTable;
        }

        /// <summary>
        /// Rebuilds the share info by pairing the parallel lists index by index, with Weights.Count
        /// driving the loop. For example, Weights [0.5, 1.5] and Shares [a, b] give Add(a, 0.5) and
        /// then Add(b, 1.5). The option count and the standard-error flag go to the constructor
        /// before any individual is added.
        /// </summary>
        static MaxDiffSimulationShareInfo ToSimulationShareInfo(this SerializableMaxDiffSimulationShareInfo source)
        {
            var target = new MaxDiffSimulationShareInfo(source.OptionCount, source.ComputeStandardErrors);
            // If either list came back null, for instance because it was empty when written, the
            // result keeps no individuals rather than pairing a list with a missing partner.
            if (source.Weights != null && source.Shares != null)
            {
                for (int i = 0; i < source.Weights.Count; i++)
                {
                    target.Add(source.Shares[i].Values, source.Weights[i]);
                }
            }

            return target;
        }

        #endregion


        #region MaxDiffTurfPortfolio

        /// <summary>
        /// The portfolio is enumerated with ToList to capture its items. Each respondent's (reach,
        /// frequency) tuple becomes a small message under the same key.
        /// </summary>
        static SerializableMaxDiffTurfPortfolio ToSerializableMaxDiffTurfPortfolio(this MaxDiffTurfPortfolio source)
        {
            //TURF today stores these in a couple of fields that are not compatible with
            //the serializer (IEnumerables & Tuples), so we're storing copies in match-named "Serializable" Lists

            return new SerializableMaxDiffTurfPortfolio()
            {
                PortfolioItems = source.ToList(),
                TotalReach = source.TotalReach,
                AveragePercentReached = source.AveragePercentReached,
                TotalFrequency = source.TotalFrequency,
                AverageFrequency = source.AverageFrequency,
                SwapsDone = source.SwapsDone,
                IndividualResults = source.IndividualResults.ToDictionary(k => k.Key, v => new SerializableMaxDiffTurfRespondentPortfolioResult() { Reach = v.Value.reach, Frequency = v.Value.frequency })
            };
        }

        /// <summary>
        /// The constructor takes SwapsDone last, unlike the order of the serializable fields. A
        /// portfolio that had no individual results comes back with a null dictionary, which
        /// EmptyIfNull turns into an empty one.
        /// </summary>
        static MaxDiffTurfPortfolio ToMaxDiffTurfPortfolio(this SerializableMaxDiffTurfPortfolio source)
        {
            //TURF serializable versions exist for Tuple & Enumerable properties that the serializer doesn't support, so we're mapping
            //Serializable versions back to TURF properties here

            return new MaxDiffTurfPortfolio(
                source.PortfolioItems,
                source.TotalReach,
                source.AveragePercentReached,
                source.TotalFrequency,
                source.AverageFrequency,
                EmptyIfNull(source.IndividualResults).ToDictionary(k => k.Key, v => (Reach: v.Value.Reach, Frequency: v.Value.Frequency)),
                source.SwapsDone
            );
        }

        // Empty collections are not written by the serializer and come back as null.
        private static IEnumerable<T> EmptyIfNull<T>(IEnumerable<T> items)
        {
            return items ?? Enumerable.Empty<T>();
        }

        static SerializableMaxDiffTurfStepwiseReportRow ToSerializableMaxDiffTurfStepwiseReportRow(this MaxDiffTurfStepwiseReportRow source)
        {
            return new SerializableMaxDiffTurfStepwiseReportRow()
            {
                Description = source.Description,
                NumPortfoliosSearched = source.NumPortfoliosSearched
            };
        }

        /// <summary>
        /// Rebuilds a stepwise row from the only two values that were stored, the description and
        /// the number of portfolios searched.
        /// </summary>
        static MaxDiffTurfStepwiseReportRow ToMaxDiffTurfStepwiseReportRow(this SerializableMaxDiffTurfStepwiseReportRow source)
        {
            return new MaxDiffTurfStepwiseReportRow(source.Description, source.NumPortfoliosSearched);
        }

        /// <summary>
        /// Read-only run result used as the target when a serialized TURF run is rebuilt. The
        /// constructor swaps null lists for empty ones, so callers can iterate Portfolios and
        /// StepwiseReport after a round trip in which empty lists came back as null.
        /// </summary>
        private class MaxDiffTurfRunResult : IMaxDiffTurfRunResult
        {

            public MaxDiffTurfRunResult(string label, int respondentCount, double sumWeights, double effectiveSampleSize, IList<MaxDiffTurfPortfolio> portfolios, IList<MaxDiffTurfStepwiseReportRow> stepwiseReport)
            {
                Label = label;
                RespondentCount = respondentCount;
                SumWeights = sumWeights;
                EffectiveSampleSize = effectiveSampleSize;
                Portfolios = portfolios ?? new List<MaxDiffTurfPortfolio>();
                StepwiseReport = stepwiseReport ?? new List<MaxDiffTurfStepwiseReportRow>();
            }

            public string Label { get; }

            public int RespondentCount { get; }

            public double SumWeights { get; }

            public double EffectiveSampleSize { get; }

            public IList<MaxDiffTurfPortfolio> Portfolios { get; }

            public IList<MaxDiffTurfStepwiseReportRow> StepwiseReport { get; }

        }

        /// <summary>
        /// A null Portfolios or StepwiseReport stays null through the null-conditional calls.
        /// Otherwise every element is converted in order.
        /// </summary>
        static SerializableMaxDiffTurfRunResult ToSerializableMaxDiffTurfRunResult(this IMaxDiffTurfRunResult source)
        {
            return new SerializableMaxDiffTurfRunResult()
            {
                Label = source.Label,
                RespondentCount = source.RespondentCount,
                SumWeights = source.SumWeights,
                EffectiveSampleSize = source.EffectiveSampleSize,
                Portfolios = source.Portfolios?.Select(p => p.ToSerializableMaxDiffTurfPortfolio()).ToList(),
                StepwiseReport = source.StepwiseReport?.Select(r => r.ToSerializableMaxDiffTurfStepwiseReportRow()).ToList()
            };
        }

        /// <summary>
        /// Inverse of the method above. Lists that are null here become empty lists in the
        /// MaxDiffTurfRunResult constructor.
        /// </summary>
        static MaxDiffTurfRunResult ToMaxDiffTurfRunResultl(this SerializableMaxDiffTurfRunResult source)
        {
            return new MaxDiffTurfRunResult(
                source.Label,
                source.RespondentCount,
                source.SumWeights,
                source.EffectiveSampleSize,
                source.Portfolios?.Select(p => p.ToMaxDiffTurfPortfolio()).ToList(),
                source.StepwiseReport?.Select(r => r.ToMaxDiffTurfStepwiseReportRow()).ToList()
            );
        }

        #endregion

        #region MaxDiffShapleyResult

        /// <summary>
        /// Contributions and Reach are each wrapped in a SerializableDoubleArray, mirroring how
        /// per-individual shares are stored.
        /// </summary>
        static SerializableMaxDiffShapleyResult ToSerializableShapleyResult(this MaxDiffShapleyResult source)
        {

            var result = new SerializableMaxDiffShapleyResult()
            {
                RespondentCount = source.RespondentCount,
                SumWeights = source.SumWeights,
                EffectiveSampleSize = source.EffectiveSampleSize,
                Contributions = new SerializableDoubleArray() { Values = source.Contributions },
                Reach = new SerializableDoubleArray() { Values = source.Reach },
            };

            return result;
        }

        /// <summary>
        /// Unwraps the two arrays and copies the sample figures back onto a new result.
        /// </summary>
        static MaxDiffShapleyResult ToShapleyResult(this SerializableMaxDiffShapleyResult source)
        {
            MaxDiffShapleyResult result = new MaxDiffShapleyResult()
            {
                RespondentCount = source.RespondentCount,
                SumWeights = source.SumWeights,
                EffectiveSampleSize = source.EffectiveSampleSize,
                Contributions = source.Contributions.Values,
                Reach = source.Reach.Values,
            };

            return result;
        }

        #endregion




        /// <summary>
        /// Builds the top-level message. Status, error message, warnings and segment labels are set
        /// first, then the four segment-keyed dictionaries are filled in.
        /// </summary>
        static SerializableMaxDiffSimulationResult ToSerializableSimulationResult(this MaxDiffSimulationResult source)
        {
            var result = new SerializableMaxDiffSimulationResult()
            {
                ResultStatus = source.ResultStatus,
                ErrorMessage = source.ErrorMessage,
                Warnings = source.Warnings.AsArray(),
                SegmentLabels = source.SegmentLabels.AsArray()
            };

            // Keys are kept as they are, and a null value converts to a null entry through ?.
            // instead of being dropped.
            result.SharesBySegment = source.SharesBySegment.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToSerializableSimulationShareInfo());
            result.IndividualResults = source.IndividualResults.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToSerializableIndividualShareInfo());
            // TURF and Shapley results may be missing altogether; in that case the dictionary
            // stays null rather than empty.
            result.TurfResultsBySegment = source.TurfResultsBySegment?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToSerializableMaxDiffTurfRunResult());
            result.ShapleyResultsBySegment = source.ShapleyResultsBySegment?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToSerializableShapleyResult());
            return result;
        }

        /// <summary>
        /// The constructor receives status, error message and segment labels. Warnings, shares,
        /// individuals, TURF runs and Shapley results are then added back in that order. Each block
        /// is guarded with ?.Any() ?? false because an empty collection comes back from the
        /// serializer as null.
        /// </summary>
        static MaxDiffSimulationResult ToSimulationResult(this SerializableMaxDiffSimulationResult source)
        {
            var result = new MaxDiffSimulationResult(source.ResultStatus, source.ErrorMessage, source.SegmentLabels);

            if (source.Warnings?.Any() ?? false)
            {
                foreach (var warning in source.Warnings)
                {
                    result.AddWarning(warning);
                }
            }

            if (source.SharesBySegment?.Any() ?? false)
            {
                foreach (var kvp in source.SharesBySegment)
                {
                    result.AddShares(kvp.Key, kvp.Value?.ToSimulationShareInfo());
                }
            }

            if (source.IndividualResults?.Any() ?? false)
            {
                foreach (var kvp in source.IndividualResults)
                {
                    // Individuals are rebuilt from their stored fields directly rather than
                    // through a conversion method.
                    result.AddIndividual(kvp.Key, kvp.Value.SegmentMembership, kvp.Value.Shares);
                }
            }

            if (source.TurfResultsBySegment?.Any() ?? false)
            {
                foreach (var kvp in source.TurfResultsBySegment)
                {
                    // Only the run result is passed on; the dictionary key is not given to
                    // AddTurfRunResult.
                    result.AddTurfRunResult(kvp.Value?.ToMaxDiffTurfRunResultl());
                }
            }

            if (source.ShapleyResultsBySegment?.Any() ?? false)
            {
                foreach (var kvp in source.ShapleyResultsBySegment)
                {
                    result.AddShapleyResult(kvp.Key, kvp.Value?.ToShapleyResult());
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the message with a Base128 (varint) length prefix in front of it. Deserialize
        /// reads with the same prefix style, and the two must stay matched for a round trip to
        /// work.
        /// </summary>
        public static byte[] Serialize(this MaxDiffSimulationResult source)
        {
            byte[] data;
            using (var stream = new MemoryStream())
            {
                Serializer.SerializeWithLengthPrefix(stream, source.ToSerializableSimulationResult(), PrefixStyle.Base128);
                // The bytes are taken out of the stream before the using block disposes it.
                data = stream.ToArray();
            }
            return data;
        }

        /// <summary>
        /// Reads a buffer produced by Serialize: one length-prefixed
        /// SerializableMaxDiffSimulationResult, converted back into the domain result.
        /// </summary>
        public static MaxDiffSimulationResult Deserialize(this byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                // Makes sure reading starts at the length prefix at the start of the buffer.
                stream.Seek(0, SeekOrigin.Begin);
                return Serializer.DeserializeWithLengthPrefix<SerializableMaxDiffSimulationResult>(stream, PrefixStyle.Base128).ToSimulationResult();
            }
        }

    }
}
