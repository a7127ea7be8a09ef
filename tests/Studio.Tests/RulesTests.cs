/*
 * Covers several rule and attribute settings. An ACBC constructed attribute's coding is saved and
 * loaded through a temp file of this test. It also checks the survey-script type written for a
 * worst-to-best ranking and a legacy MaxDiff scaling conversion reached through an internal
 * repository. The last two tests cover copying ACBC counts settings and moving ACA importance
 * indices down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Xunit;

namespace Studio.Tests
{
    public class RulesTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void AnAcbcConstructedAttributeKeepsItsCodingThroughSaveAndLoad()
        {
            // Both properties are saved, but only Coding is checked after the load.
            var attribute = new AcbcConstructedConjointAttribute { AttributeListIndex = 2, Coding = AttributeCodingMethod.Linear };
            var dependencies = new Dictionary<string, object>();
            using (var writer = new TextStreamWriter())
            {
                writer.CreateFile(_file);
                attribute.Save(writer, dependencies);
            }

            var loaded = new AcbcConstructedConjointAttribute();
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(_file, () => false);
                loaded.Load(reader, new LighthouseProjectConversionManager(), dependencies);
            }

            Assert.Equal(AttributeCodingMethod.Linear, loaded.Coding);
        }

        [Fact]
        public void AWorstToBestRankingIsWrittenToTheSurveyScriptAsLegacyOne()
        {
            var attribute = new AttributeBase { DisplayText = "Size", APrioriRanking = AttributeRankOrder.WorstToBest };

            // Both arguments are null, and the item named "type" must be written as "1" for
            // WorstToBest.
            var script = (QstObject)attribute.GetQstObject(null, null);

            Assert.Equal("1", script.GetItem("type").GetText(null));
        }

        // The analysis repository is internal; the version 400 upgrade reaches it through this interface.
        [Fact]
        public void ALegacyUnanchoredMaxDiffRescalingOfZeroIsProbabilityScaled()
        {
            var type = typeof(Study).Assembly.GetType("BRASATEC.ZaldeVia.Data.AnalysisRepository", true);
            // The repository is built by reflection with two null constructor arguments and is
            // used only through the conversion interface.
            var converter = (IConvertLegacyAnalysisDatabaseFields)Activator.CreateInstance(type, new object[] { null, null });

            // Legacy value 0 must map to the pair ScalingMethod and ProbabilityScaled.
            Assert.Equal(new KeyValuePair<string, string>("ScalingMethod", "ProbabilityScaled"), converter.ConvertMaxDiffScaling(0));
        }

        [Fact]
        public void AcbcCountsSettingsCopiedToTheClipboardPasteBack()
        {
            var copied = new AcbcCountsSettings { IncludeByo = true, ByoPartiallyMissingLevels = AcbcCountsMissingCode.Zero, TournamentEntirelyMissingAttributes = AcbcCountsMissingCode.Acceptable };
            var pasted = new AcbcCountsSettings();

            // The copy goes through GetElement and SetElement, as a copy and paste does, so all
            // three settings must arrive in a new object.
            pasted.SetElement(copied.GetElement());

            Assert.True(pasted.IncludeByo);
            Assert.Equal(AcbcCountsMissingCode.Zero, pasted.ByoPartiallyMissingLevels);
            Assert.Equal(AcbcCountsMissingCode.Acceptable, pasted.TournamentEntirelyMissingAttributes);
        }

        [Fact]
        public void AnAcaAnchorWithoutImportanceTextMovedDownTakesItsNeighboursText()
        {
            // Only index 1 holds text. Moving index 0 down trades places with index 1, so the text
            // ends up at key 0 and key 1 is left with no entry.
            var importances = new AcaImportancesDictionary { { 1, "Second" } };

            importances.HandleMoveIndicesDown(new[] { 0 });

            Assert.Equal(new[] { new KeyValuePair<int, string>(0, "Second") }, importances);
        }
    }
}
