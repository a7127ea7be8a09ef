/*
 * Tests of the bucket counter, which tallies, over every task of every respondent, how often each
 * concept position is chosen. Position 0 of the count arrays is kept for the none option and
 * concepts start at position 1, except in dual-response mode, where the arrays are indexed by
 * concept alone. The Task helper builds tasks whose concepts are never all zero, so a test marks a
 * concept as the none concept by overwriting it with a single 0.
 */
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.BucketCounter;
using BRASATEC.Data.Cbc.Abstractions;
using Xunit;

namespace CbcEstimation.Tests
{
    public class BucketCounterTests
    {
        /// <summary>
        /// Concept c is coded c + 1, and the chosen concept gets response 1 while the others get 0;
        /// the dual-response answer defaults to Missing.
        /// </summary>
        private static CbcChoiceTask Task(int chosen, int concepts = 3, CbcDualNoneResponse dual = CbcDualNoneResponse.Missing) => new CbcChoiceTask
        {
            Concepts = Enumerable.Range(0, concepts).Select(c => new double[] { c + 1 }).ToArray(),
            Responses = Enumerable.Range(0, concepts).Select(c => c == chosen ? 1d : 0d).ToArray(),
            DualResponseChoice = dual
        };

        [Fact]
        public void CountsHowOftenEachConceptIsChosen()
        {
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.NotPresent, null);
            // Trace: the chosen indexes are 1, 1, 0 and then 1, 2, so index 1 is chosen 3 times
            // and indexes 0 and 2 once each. Shifted one position up behind the none bucket, this
            // gives {0, 1, 3, 1}.
            counter.Tally(CbcRespondent.Create("1", new[] { Task(1), Task(1), Task(0) }));
            counter.Tally(CbcRespondent.Create("2", new[] { Task(1), Task(2) }));

            // Bucket 0 is the none bucket, concepts follow from bucket 1.
            Assert.Equal(new double[] { 0, 1, 3, 1 }, counter.ConceptChosen);
            Assert.Contains("Total number of choices", counter.Report);
        }

        [Fact]
        public void RemovedNoneIsNotCountedAsAConcept()
        {
            // With RemoveNone, the zero-coded third concept is dropped, leaving two concepts; the
            // choice of index 1 lands in position 2 of a three-position array.
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.Present, null, CbcBuildRespondentOptions.RemoveNone);
            var task = Task(1);
            task.Concepts[2] = new double[] { 0 };
            counter.Tally(CbcRespondent.Create("1", new[] { task }));

            Assert.Equal(new double[] { 0, 0, 1 }, counter.ConceptChosen);
        }

        [Fact]
        public void PresentNoneCountsATaskWithoutANoneConcept()
        {
            // A Present none setting with no zero-coded concept still keeps position 0 for the
            // none option, so the choice of index 2 counts in position 3.
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.Present, null);
            counter.Tally(CbcRespondent.Create("1", new[] { Task(2) }));

            Assert.Equal(new double[] { 0, 0, 0, 1 }, counter.ConceptChosen);
        }

        [Fact]
        public void PresentNoneCountsBestWorstOfATaskWithoutANoneConcept()
        {
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.BestWorst, CbcChoiceTaskNoneOption.Present, null);
            var task = Task(2);
            // A response of -1 marks the worst concept: the best is index 2 (position 3) and the
            // worst is index 0 (position 1).
            task.Responses[0] = -1;
            counter.Tally(CbcRespondent.Create("1", new[] { task }));

            Assert.Equal(new double[] { 0, 0, 0, 1 }, counter.ConceptChosenBest);
            Assert.Equal(new double[] { 0, 1, 0, 0 }, counter.ConceptChosenWorst);
        }

        [Fact]
        public void PresentNoneCountsBestWorstOfConceptsAfterTheNoneLikeSingleChoices()
        {
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.BestWorst, CbcChoiceTaskNoneOption.Present, null);
            var task = Task(2);
            // Index 0 is now the none concept, so it takes the none position and the array shrinks
            // to three. The other concepts keep their index as position: best index 2 lands in
            // position 2, and worst index 1 in position 1.
            task.Concepts[0] = new double[] { 0 };
            task.Responses[1] = -1;
            counter.Tally(CbcRespondent.Create("1", new[] { task }));

            Assert.Equal(new double[] { 0, 0, 1 }, counter.ConceptChosenBest);
            Assert.Equal(new double[] { 0, 1, 0 }, counter.ConceptChosenWorst);
        }

        [Fact]
        public void DualResponseCountsTheChosenConceptByFollowUpAnswer()
        {
            // In dual-response mode the arrays are indexed by concept with no none position.
            // Trace: concept 0 is chosen twice, once with WouldChoose and once with
            // WouldNotChoose, and concept 1 once with WouldChoose. Totals are the sum per concept,
            // {2, 1, 0}.
            var counter = new CbcBucketCounter(CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.DualResponse, null);
            counter.Tally(CbcRespondent.Create("1", new[]
            {
                Task(0, dual: CbcDualNoneResponse.WouldChoose),
                Task(0, dual: CbcDualNoneResponse.WouldNotChoose),
                Task(1, dual: CbcDualNoneResponse.WouldChoose)
            }));

            Assert.Equal(new[] { 1, 1, 0 }, counter.DualResponseWouldChoose);
            Assert.Equal(new[] { 1, 0, 0 }, counter.DualResponseWouldNotChoose);
            Assert.Equal(new[] { 2, 1, 0 }, counter.DualResponseTotal);
        }
    }
}
