/*
 * Tallies how often each concept position is chosen, for discrete and best-worst responses, with
 * no none, an explicit none concept, or the none removed. In every case the count arrays keep slot
 * 0 for the none and put concept positions from slot 1 on, so slot 0 stays zero whenever no none
 * is chosen.
 */
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using Xunit;

namespace LegacyCbc.Tests
{
    public class CountsTests
    {
        /// <summary>
        /// Each task has weight 1, as the whole-number counts below expect.
        /// </summary>
        private static ChoiceTask Task(double[,] concepts, params double[] responses) =>
            new ChoiceTask { Concepts = concepts, Responses = responses, TaskWeight = 1 };

        [Fact]
        public void Tally_CountsChoicesByConceptPosition()
        {
            var counter = BucketCounter.Create(ChoiceTaskResponseType.Discrete, ChoiceTaskNoneOption.None, null);
            counter.Tally(CBCRespondent.Create("1", new[]
            {
                Task(new double[,] { { 1, 2 }, { 2, 1 }, { 3, 1 } }, 0, 1, 0),
                Task(new double[,] { { 2, 2 }, { 1, 1 }, { 3, 2 } }, 0, 1, 0),
                Task(new double[,] { { 3, 1 }, { 1, 2 }, { 2, 2 } }, 1, 0, 0)
            }));

            // Concept 2 is chosen in tasks 1 and 2 and concept 1 in task 3, which gives 2 in slot
            // 2 and 1 in slot 1; concept 3 is never chosen.
            Assert.Equal(new[] { 0.0, 1.0, 2.0, 0.0 }, counter.ConceptChosen);
        }

        [Fact]
        public void Tally_WithExplicitNone_CountsTheNoneConceptFirst()
        {
            var counter = BucketCounter.Create(ChoiceTaskResponseType.Discrete, ChoiceTaskNoneOption.Explicit, null);
            counter.Tally(CBCRespondent.Create("1", new[]
            {
                Task(new double[,] { { 1, 2 }, { 2, 1 }, { 0, 0 } }, 0, 0, 1),
                Task(new double[,] { { 2, 2 }, { 1, 1 }, { 0, 0 } }, 1, 0, 0)
            }));

            // The all-zero third concept is the none, and choosing it in task 1 counts in slot 0;
            // concept 1, chosen in task 2, counts in slot 1.
            Assert.Equal(new[] { 1.0, 1.0, 0.0 }, counter.ConceptChosen);
        }

        [Fact]
        public void Tally_WithExplicitNone_CountsATaskWithoutANoneConcept()
        {
            var counter = BucketCounter.Create(ChoiceTaskResponseType.Discrete, ChoiceTaskNoneOption.Explicit, null);
            counter.Tally(CBCRespondent.Create("1", new[]
            {
                Task(new double[,] { { 1, 2 }, { 2, 1 }, { 3, 1 } }, 0, 0, 1)
            }));

            // With no all-zero concept the task still counts: concept 3 goes to slot 3 and slot 0
            // stays at zero.
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 1.0 }, counter.ConceptChosen);
        }

        [Fact]
        public void Tally_WithExplicitNone_CountsBestWorstOfATaskWithoutANoneConcept()
        {
            var counter = BucketCounter.Create(ChoiceTaskResponseType.BestWorst, ChoiceTaskNoneOption.Explicit, null);
            counter.Tally(CBCRespondent.Create("1", new[]
            {
                Task(new double[,] { { 1, 2 }, { 2, 1 }, { 3, 1 } }, -1, 0, 1)
            }));

            // Response 1 marks the best (concept 3) and -1 marks the worst (concept 1), and each
            // is counted in its own array.
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 1.0 }, counter.ConceptChosenBest);
            Assert.Equal(new[] { 0.0, 1.0, 0.0, 0.0 }, counter.ConceptChosenWorst);
        }

        [Fact]
        public void Tally_WithTheNoneRemoved_LeavesTheNoneConceptOut()
        {
            var counter = BucketCounter.Create(ChoiceTaskResponseType.Discrete, ChoiceTaskNoneOption.Explicit, null, BuildRespondentOptions.RemoveNoneOption);
            counter.Tally(CBCRespondent.Create("1", new[]
            {
                Task(new double[,] { { 1, 2 }, { 2, 1 }, { 0, 0 } }, 0, 1, 0),
                Task(new double[,] { { 2, 2 }, { 1, 1 }, { 0, 0 } }, 1, 0, 0)
            }));

            // The none concept is left out, so only concepts 2 and 1, chosen once each, are
            // counted.
            Assert.Equal(new[] { 0.0, 1.0, 1.0 }, counter.ConceptChosen);
        }
    }
}
