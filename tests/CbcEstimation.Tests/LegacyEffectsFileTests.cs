/*
 * Writes a four-line effects file to a temporary path, reads it back and checks the attribute
 * codings, the single interaction and the None flag, deleting the file even when an assertion
 * fails.
 */
using System.IO;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Files.Readers.Conjoint.LegacyEffects;
using Xunit;

namespace CbcEstimation.Tests
{
    public class LegacyEffectsFileTests
    {
        [Fact]
        public void ReadsCodingsInteractionsAndTheNoneSetting()
        {
            var file = Path.GetTempFileName();
            try
            {
                // Codes 1, 2 and 0 are expected as part-worth, linear and excluded; after the
                // blank line, the one-based pair "1 2" comes back as the zero-based pair (0, 1),
                // and "0" turns None estimation off.
                File.WriteAllLines(file, new[] { "1 2 0", "", "1 2", "0" });

                var reader = new LegacyEffectsFileReader(file);

                Assert.Equal(new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded }, reader.Codings);
                var interaction = Assert.Single(reader.Interactions);
                Assert.Equal((0, 1), (interaction.Attribute1, interaction.Attribute2));
                Assert.False(reader.EstimateNone);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
