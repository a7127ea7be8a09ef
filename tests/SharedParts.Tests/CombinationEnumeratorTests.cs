/*
 * Checks both inputs that CombinationEnumerator<int>.Create accepts. Value arrays give every pick
 * of one value per array, with the last position changing fastest. Counts give every index tuple
 * below them.
 */
using System.Linq;
using BRASATEC.Shared.CombinationEnumerator;
using Xunit;

namespace SharedParts.Tests
{
    public class CombinationEnumeratorTests
    {
        [Fact]
        public void GroupCountsArePairedWithEveryReplication()
        {
            var combinations = CombinationEnumerator<int>.Create(new[] { new[] { 2, 3 }, new[] { 1, 2 } }).GetCombinations().ToList();

            Assert.Equal(new[] { new[] { 2, 1 }, new[] { 2, 2 }, new[] { 3, 1 }, new[] { 3, 2 } }, combinations);
        }

        [Fact]
        public void LevelCountsGiveEveryLevelIndexAssignment()
        {
            var combinations = CombinationEnumerator<int>.Create(new[] { 3, 2 }).GetCombinations().ToList();

            Assert.Equal(6, combinations.Count);
            Assert.Equal(new[] { 0, 0 }, combinations.First());
            Assert.Equal(new[] { 2, 1 }, combinations.Last());
            // A zero count leaves its position with no index to take, so the whole enumeration is
            // empty.
            Assert.Empty(CombinationEnumerator<int>.Create(new[] { 3, 0 }).GetCombinations());
        }
    }
}
