/*
 * Builds small choice designs with the legacy designer and checks their shape and their
 * prohibition. CreateDesign fixes every input except the generation method, so both tests see the
 * same attribute table, counts and prohibited pair, and each test checks only the design that
 * CreateDesign returns.
 */
using System;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Design.Cbc.Designer.Legacy;
using Xunit;

namespace Conjoint.Tests
{
    public class DesignTests
    {
        /// <summary>
        /// Two versions of four tasks of two concepts over attributes of 3 and 2 levels, with the
        /// second level of both attributes (0-based level 1) prohibited together.
        /// </summary>
        private static ConjointDesign CreateDesign(CbcDesignGenerationMethod method)
        {
            var prohibition = new CbcLegacyProhibition();
            // Pairs use 0-based attribute and level indices, so the forbidden concept is level 1
            // of attribute 0 together with level 1 of attribute 1, the case both tests search for
            // with c[0] == 1 && c[1] == 1.
            prohibition.SetData(2, 1, new[] { new AttributeLevelPair { Attribute = 0, Level = 1 }, new AttributeLevelPair { Attribute = 1, Level = 1 } });
            var settings = new CbcLegacyDesignGenerationSettings
            {
                GenerationMethod = method,
                VersionCount = 2,
                TaskCount = 4,
                ConceptsPerTask = 2,
                Prohibitions = new[] { prohibition },
                GroupProhibitions = Array.Empty<CbcLegacyGroupProhibition>()
            };
            return new CbcLegacyDesigner(new AttributeTable(new[] { 3, 2 }), settings).CreateDesign(null, CancellationToken.None);
        }

        [Fact]
        public void DesignHasTheAskedShapeAndNoProhibitedConcept()
        {
            var design = CreateDesign(CbcDesignGenerationMethod.Shortcut);

            // Versions are numbered from 1, and 2 versions of 4 tasks of 2 concepts give 2 × 4 × 2
            // = 16 concepts.
            Assert.Equal(new[] { 1, 2 }, design.Select(v => v.Version));
            Assert.All(design, v => Assert.Equal(4, v.TaskCount));
            var concepts = design.SelectMany(v => v).SelectMany(t => t.Concepts).ToList();
            Assert.Equal(16, concepts.Count);
            Assert.DoesNotContain(concepts, c => c[0] == 1 && c[1] == 1);
        }

        [Fact]
        public void CompleteEnumerationRepeatsNoLevelWithinATaskAndBalancesLevels()
        {
            var design = CreateDesign(CbcDesignGenerationMethod.CompleteEnumeration);

            var tasks = design.SelectMany(v => v).ToList();
            // Each task has exactly two concepts, so comparing concept 0 with concept 1 on both
            // attributes covers every pair within a task.
            Assert.All(tasks, t => Assert.NotEqual(t[0][0], t[1][0]));
            Assert.All(tasks, t => Assert.NotEqual(t[0][1], t[1][1]));
            var secondAttribute = tasks.SelectMany(t => t.Concepts).Select(c => c[1]).ToList();
            // The second attribute has two levels, so equal counts of 0 and 1 mean each level
            // appears equally often across the whole design.
            Assert.Equal(secondAttribute.Count(l => l == 0), secondAttribute.Count(l => l == 1));
            Assert.DoesNotContain(tasks.SelectMany(t => t.Concepts), c => c[0] == 1 && c[1] == 1);
        }
    }
}
