/*
 * Runs the conjoint simulator on two fixed respondents, using hand-written helpers, and checks the
 * shares it returns as well as one refusal. UtilityProvider hands out utilities by respondent ID,
 * and LogitShares turns each respondent's option totals into logit shares in AdjustShares. The
 * expected numbers are the plain mean of those per-respondent shares. Model() and Exercise share
 * LevelValues, so option prices are read against the same levels 10, 20 and 30 that the linear
 * coding uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace ConjointSimulation.Tests
{
    public class SimulatorTests
    {
        // brand: part-worth, levels 1, 2, 3; price: linear, levels 10, 20, 30 (coded centred on 20)
        private static readonly double[][] LevelValues = { new[] { 1.0, 2.0, 3.0 }, new[] { 10.0, 20.0, 30.0 } };

        [Fact]
        public async Task ShareOfPreferenceAveragesEachRespondentsLogitShares()
        {
            var utilities = new Dictionary<string, double[]>
            {
                ["1"] = new[] { 0.5, 0.0, -0.5, -0.1 },
                ["2"] = new[] { -0.2, 0.4, -0.2, -0.05 },
            };
            var simulator = new Simulator(new Exercise(), new UtilityProvider(Model(), utilities), new Configuration());

            // option B's price 25 lies between levels: coded 25 - 20 = 5
            // respondent 1 totals 1.5, -0.5, -1.5; respondent 2 totals 0.3, 0.15, -0.7
            var output = await simulator.SimulateAsync(new[] { new[] { 1.0, 10.0 }, new[] { 2.0, 25.0 }, new[] { 3.0, 30.0 } },
                false, 1.0, new LogitShares(), null, null, false, null, null, CancellationToken.None);

            Assert.Equal(OperationResultStatus.Success, output.ResultStatus);
            var shares = Assert.Single(output.SharesBySegment).Value.Shares;
            // Respondent 1's shares are exp(1.5), exp(-0.5) and exp(-1.5) over their sum, about
            // 0.8438, 0.1142 and 0.0420; respondent 2's are about 0.4487, 0.3862 and 0.1651. Their
            // means give 0.64625, 0.25020 and 0.10354, checked to five decimals.
            Assert.Equal(0.64625473, shares[0], 5);
            Assert.Equal(0.25020377, shares[1], 5);
            Assert.Equal(0.10354150, shares[2], 5);
        }

        [Fact]
        public async Task ExtrapolatingAnAttributeWithAnInteractionIsAnError()
        {
            var model = Model();
            model.Interactions.Add(new AttributeInteraction(0, 1));
            var utilities = new Dictionary<string, double[]> { ["1"] = new[] { 0.5, 0.0, -0.5, -0.1, 0, 0, 0 } };
            var simulator = new Simulator(new Exercise(), new UtilityProvider(model, utilities), new Configuration());

            // A price of 40 lies above the highest price level, 30, so option A needs
            // extrapolation. LogitShares allows extrapolation, so the refusal comes from the
            // interaction involving the price attribute.
            var output = await simulator.SimulateAsync(new[] { new[] { 1.0, 40.0 }, new[] { 2.0, 20.0 } },
                false, 1.0, new LogitShares(), null, null, false, null, null, CancellationToken.None);

            Assert.Equal(OperationResultStatus.Error, output.ResultStatus);
            Assert.Equal("Extrapolation for attributes with interactions is not permitted.", output.ErrorMessage);
        }

        private static AttributeModel Model() =>
            new AttributeModel(new[] { 3, 3 }, levelValues: LevelValues, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear });

        /// <summary>
        /// Share of preference: exp(exponent * total) over the sum across options.
        /// </summary>
        private class LogitShares : ISimulationMethod
        {
            /// <summary>
            /// Stays 0 until Initialize runs, and an exponent of 0 would give every option the same
            /// share.
            /// </summary>
            private double _exponent;

            public SimulationMethod Type => SimulationMethod.ShareOfPreference;
            public bool AllowsExtrapolation() => true;
            public bool AllowsExponent() => true;

            public void Initialize(double[][] options, double[][] codedOptions, int respondentCount, double exponent, bool individualResults)
            {
                _exponent = exponent;
            }

            /// <summary>
            /// On entry, shares holds each option's total utility for this respondent, and it is
            /// replaced by exp(exponent × total) over the sum. With exponent 1 the totals 1.5, -0.5
            /// and -1.5 become about 0.844, 0.114 and 0.042. The weight is not used.
            /// </summary>
            public void AdjustShares(string respondentId, double weight, ref double[] shares, CancellationToken cancellationToken)
            {
                var exp = shares.Select(u => Math.Exp(_exponent * u)).ToArray();
                var sum = exp.Sum();
                shares = exp.Select(e => e / sum).ToArray();
            }

            /// <summary>
            /// Leaves the buckets exactly as the simulator built them.
            /// </summary>
            public void FinalProcessing(ref SimulationShareInfo[] buckets, ref Dictionary<string, object> info)
            {
            }
        }

        private class UtilityProvider : IConjointUtilityProvider
        {
            private readonly Dictionary<string, double[]> _utilities;

            public UtilityProvider(IAttributeModel model, Dictionary<string, double[]> utilities)
            {
                Model = model;
                _utilities = utilities;
            }

            public IAttributeModel Model { get; }
            public bool ContainsNoneParameter => false;
            public UtilityType UtilityType => UtilityType.Aggregate;
            public int RespondentCount => _utilities.Count;
            /// <summary>
            /// Taken from the first respondent's record, so First throws if the dictionary is
            /// empty.
            /// </summary>
            public int UtilityCount => _utilities.First().Value.Length;

            public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) =>
                Task.FromResult<IEnumerable<string>>(_utilities.Keys.ToArray());

            public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken) =>
                Task.FromResult(new UtilityRecord { ID = id, Utilities = _utilities[id] });
        }

        private class Exercise : IConjointExerciseSimulationInfo
        {
            public string ExerciseLabel { get; set; } = "CBC";
            /// <summary>
            /// Two attributes of three levels each, with the same LevelValues as the model, so the
            /// exercise and the model agree on the levels.
            /// </summary>
            public IAttributeTable AttributeInfo { get; set; } = new AttributeTable(new[] { 3, 3 }, levelValues: LevelValues);
            public bool NoneParameter { get; set; }
            public ConditionalPriceInfo ReadOnlyConditionalPriceInfo { get; } = new ConditionalPriceInfo();
            public ConditionalPriceInfo ConditionalPriceInfo { get; } = new ConditionalPriceInfo();
            public IPricingInfo PricingInfo { get; } = new PricingInfo();
            public IDesignConstraintInfo ReadOnlyDesignConstraintInfo { get; } = new DesignConstraintInfo();
            public IDesignConstraintInfo DesignConstraintInfo { get; } = new DesignConstraintInfo();
            public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; } = new HoldoutTaskInfo();
            public IHoldoutTaskInfo HoldoutTaskInfo { get; } = new HoldoutTaskInfo();
            public IConjointUtilityRunManager UtilityManager { get; set; }
            public IList<IConjointScenario> Scenarios { get; set; } = new List<IConjointScenario>();
            public IDictionary<string, string> AdditionalSettings { get; } = new Dictionary<string, string>();
        }

        private class Configuration : ISimulatorConfiguration
        {
            public int MaxDegreeOfParallelism => 2;
        }
    }
}
