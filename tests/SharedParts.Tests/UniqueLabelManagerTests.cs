/*
 * Tests UniqueLabelManager, which makes a label unique by appending the next free number. A free
 * label passes unchanged. A false second argument to Uniqueify leaves its result unrecorded. A
 * duplicate passed to AddRange with true throws an exception that names the duplicate.
 */
using System;
using BRASATEC.Shared.UniqueLabelManager;
using Xunit;

namespace SharedParts.Tests
{
    public class UniqueLabelManagerTests
    {
        [Fact]
        public void TakenLabelsGetTheNextFreeNumber()
        {
            var manager = new UniqueLabelManager(new[] { "My Scenario", "Analysis run 1", "Analysis run 2" });

            Assert.Equal("Other", manager.Uniqueify("Other"));
            // "My Scenario" is taken, so 2 is the first free number. That result is recorded, so
            // the next call gives 3.
            Assert.Equal("My Scenario 2", manager.Uniqueify("My Scenario"));
            Assert.Equal("My Scenario 3", manager.Uniqueify("My Scenario"));
            Assert.Equal("Analysis run 3", manager.Uniqueify("Analysis run 1", false));
            Assert.Equal("Analysis run 3", manager.Uniqueify("Analysis run 1"));
        }

        [Fact]
        public void SuffixFormatAndTrackedNumbersAreUsed()
        {
            // The suffix format "{0}" has no space, so the number is appended directly to the
            // label.
            var manager = new UniqueLabelManager(null, false, false, "{0}");
            manager.Add("user");
            Assert.Equal("user2", manager.Uniqueify("user"));

            var tracked = new UniqueLabelManager();
            // With true, the numbers 1 and 5 are tracked. The next label uses one past the
            // highest, 6, not the gap at 2.
            tracked.AddRange(new[] { "Run 1", "Run 5" }, true);
            Assert.Equal("Run 6", tracked.Uniqueify("Run 1"));
        }

        [Fact]
        public void ADuplicateNamesTheLabelAfterTheColon()
        {
            var manager = new UniqueLabelManager();

            var ex = Assert.Throws<InvalidOperationException>(() => manager.AddRange(new[] { "anna", "bob", "Anna" }, true));

            Assert.Contains("label already exists", ex.Message);
            // "Anna" clashes with "anna", so labels are compared without regard to case. The
            // message is expected to end with ": " followed by the label exactly as given.
            Assert.Equal("Anna", ex.Message.Substring(ex.Message.IndexOf(":", StringComparison.Ordinal) + 2));
        }
    }
}
