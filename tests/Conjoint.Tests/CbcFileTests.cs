/*
 * Tests the readers and writers of choice data files, and the constraint algorithm. It covers
 * single CSV and dual CSV choice files, design files, legacy constraint files, legacy .cho and
 * .chs choice files, the online simulator layout XML and legacy attribute files. Each file test
 * writes its input lines with TempFiles.Write, or takes an output path from TempFiles.Path, inside
 * a using block. Readers parse numbers in the invariant culture unless a test passes another
 * culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Files.Readers.Cbc;
using BRASATEC.Files.Readers.Cbc.Design;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using BRASATEC.Files.Writers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Conjoint.LegacyAtt;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using Xunit;

namespace Conjoint.Tests
{
    public class CbcFileTests
    {
        /// <summary>
        /// The invariant culture reads '.' as the decimal point, whatever the culture of the
        /// machine.
        /// </summary>
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        [Fact]
        public void SingleCsvFileGivesOneRespondentPerId()
        {
            using (var files = new TempFiles())
            {
                // Rows run by respondent, task and concept, and a Response of 1 marks the chosen
                // concept.
                var file = files.Write("choices.csv",
                    "Resp,Task,Concept,Brand,Price,Response",
                    "r1,1,1,1,2,0", "r1,1,2,2,1,1",
                    "r1,2,1,2,2,1", "r1,2,2,1,1,0",
                    "r2,1,1,1,1,1", "r2,1,2,2,2,0");

                using (var reader = new CsvChoiceFile(file, Culture))
                {
                    // Each call returns the next respondent id with all of its tasks; the call
                    // after the last respondent returns null.
                    var first = reader.ReadNextRespondent();
                    var second = reader.ReadNextRespondent();

                    Assert.Equal("r1", first.ID);
                    Assert.Equal(2, first.TaskCount);
                    // Concepts[1] is the second concept of r1's first task: Brand 2, Price 1.
                    Assert.Equal(new double[] { 2, 1 }, first.Tasks[0].Concepts[1]);
                    Assert.Equal(new double[] { 0, 1 }, first.Tasks[0].Responses);
                    Assert.Equal("r2", second.ID);
                    Assert.Null(reader.ReadNextRespondent());
                }
            }
        }

        [Fact]
        public void SingleCsvFileReadsTheFirstRespondentAgainAfterSeekToBegin()
        {
            using (var files = new TempFiles())
            {
                var file = files.Write("choices.csv",
                    "Resp,Task,Concept,Brand,Price,Response",
                    "r1,1,1,1,2,0", "r1,1,2,2,1,1",
                    "r2,1,1,1,1,1", "r2,1,2,2,2,0");

                using (var reader = new CsvChoiceFile(file, Culture))
                {
                    // Reading r1 first leaves the reader at r2, so the rewind has something to
                    // undo.
                    reader.ReadNextRespondent();
                    reader.SeekToBegin();
                    var first = reader.ReadNextRespondent();

                    Assert.Equal("r1", first.ID);
                    Assert.Equal(new double[] { 0, 1 }, first.Tasks[0].Responses);
                    Assert.Equal("r2", reader.ReadNextRespondent().ID);
                }
            }
        }

        [Fact]
        public void SingleCsvRowWithoutAttributesIsReportedWithItsLine()
        {
            using (var files = new TempFiles())
            {
                // The second data row has four values against five header columns, one too few.
                var file = files.Write("choices.csv", "Resp,Task,Concept,Brand,Response", "r1,1,1,1,0", "r1,1,2,1");

                using (var reader = new CsvChoiceFile(file, Culture))
                {
                    // Assert.Throws needs the exact type, so the reader throws a plain Exception
                    // rather than a subclass.
                    var e = Assert.Throws<Exception>(() => reader.ReadNextRespondent());
                    Assert.Contains("not enough tokens", e.Message);
                }
            }
        }

        [Fact]
        public void DesignFileGivesTheVersionsWithTheirTasks()
        {
            using (var files = new TempFiles())
            {
                // There are two versions, each with one task of two concepts.
                var file = files.Write("design.csv",
                    "Version,Task,Concept,Brand,Price",
                    "1,1,1,1,2", "1,1,2,2,1",
                    "2,1,1,2,2", "2,1,2,1,1");

                using (var design = new CbcDesignFile(file, Culture))
                {
                    Assert.True(design.ReadNextVersion(out var first));
                    Assert.True(design.ReadNextVersion(out var second));
                    // A third call returns false at the end of the file.
                    Assert.False(design.ReadNextVersion(out _));

                    // The labels are the header columns that follow Version, Task and Concept.
                    Assert.Equal(new[] { "Brand", "Price" }, design.AttributeLabels);
                    Assert.Equal(1, first.Version);
                    Assert.Equal(2, second[0].ConceptCount);
                    // second[0][0] is the first concept of version 2's only task.
                    Assert.Equal(new double[] { 2, 2 }, second[0][0]);
                }
            }
        }

        [Fact]
        public void DualCsvFilesJoinResponsesToTheRespondentsVersion()
        {
            using (var files = new TempFiles())
            {
                var design = files.Write("design.csv",
                    "Version,Task,Concept,Brand,Price",
                    "1,1,1,1,2", "1,1,2,2,1", "1,2,1,2,2", "1,2,2,1,1");
                // In PerTask mode each T value is the 1-based chosen concept: T1 = 2 gives (0, 1)
                // and T2 = 1 gives (1, 0).
                var responses = files.Write("responses.csv", "Resp,Version,T1,T2", "r1,1,2,1");

                using (var reader = new DualCsvChoiceFile(design, responses, CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.NotPresent, Culture))
                {
                    var respondent = reader.ReadNextRespondent();

                    Assert.Equal("r1", respondent.ID);
                    Assert.Equal(new double[] { 0, 1 }, respondent.Tasks[0].Responses);
                    Assert.Equal(new double[] { 1, 0 }, respondent.Tasks[1].Responses);
                    // The concepts come from version 1 of the design file, the version named on
                    // the response row.
                    Assert.Equal(new double[] { 2, 1 }, respondent.Tasks[0].Concepts[1]);
                }
            }
        }

        [Fact]
        public void DualCsvResponsesAreReadInTheFilesCulture()
        {
            using (var files = new TempFiles())
            {
                var design = files.Write("design.csv",
                    "Version;Task;Concept;Brand", "1;1;1;1", "1;1;2;2");
                // Fields are separated by ';' and ',' is the decimal mark, so with de-DE the value
                // "2,5" reads as 2.5.
                var responses = files.Write("responses.csv", "Resp;Version;C1;C2", "r1;1;2,5;7,5");

                // In PerConcept mode there is one value per concept, kept as given rather than
                // turned into a chosen index.
                using (var reader = new DualCsvChoiceFile(design, responses, CbcChoiceTaskResponseType.PerConcept, CbcChoiceTaskNoneOption.NotPresent, CultureInfo.GetCultureInfo("de-DE")))
                {
                    Assert.Equal(new double[] { 2.5, 7.5 }, reader.ReadNextRespondent().Tasks[0].Responses);
                }
            }
        }

        [Fact]
        public void DualCsvRespondentNeedsOneResponsePerTask()
        {
            using (var files = new TempFiles())
            {
                var design = files.Write("design.csv",
                    "Version,Task,Concept,Brand", "1,1,1,1", "1,1,2,2", "1,2,1,2", "1,2,2,1");
                // The design has two tasks, but the response row gives only T1.
                var responses = files.Write("responses.csv", "Resp,Version,T1", "r1,1,2");

                using (var reader = new DualCsvChoiceFile(design, responses, CbcChoiceTaskResponseType.PerTask, CbcChoiceTaskNoneOption.NotPresent, Culture))
                {
                    var e = Assert.Throws<Exception>(() => reader.ReadNextRespondent());
                    Assert.Contains("should be equal to the number of tasks", e.Message);
                }
            }
        }

        [Fact]
        public void CopyWithoutNoneDropsTheNoneRowWhereverItStands()
        {
            // The all-zero first concept is the none option; the copy drops it together with its
            // response.
            var task = CbcChoiceTask.Create(new ConjointTask { Concepts = new[] { new double[] { 0, 0 }, new double[] { 1, 2 }, new double[] { 2, 1 } } }, new double[] { 0, 0, 1 });

            var copy = task.CopyWithoutNone();

            Assert.Equal(new[] { new double[] { 1, 2 }, new double[] { 2, 1 } }, copy.Concepts);
            Assert.Equal(new double[] { 0, 1 }, copy.Responses);
        }

        [Fact]
        public void ConstraintFileGivesLevelAndLinearZeroConstraints()
        {
            using (var files = new TempFiles())
            {
                // The blank line is skipped. "1 2 3" becomes a level constraint on attribute 1,
                // levels 2 and 3, and the third line becomes a linear zero constraint on attribute
                // 4 with the LessThan comparator.
                var file = files.Write("constraints.con", "1 2 3", "", "4 -1 0");

                var constraints = new LegacyConstraintFileReader(file).Constraints;

                var level = Assert.IsType<CbcLevelConstraint>(constraints[0]);
                Assert.Equal((1, 2, 3), (level.Attribute, level.Level1, level.Level2));
                var linear = Assert.IsType<CbcLinearZeroConstraint>(constraints[1]);
                Assert.Equal(4, linear.Attribute);
                Assert.Equal(CbcConstraintComparator.LessThan, linear.Comparator);
            }
        }

        [Fact]
        public void ConstraintFileLineMustHoldThreeIntegers()
        {
            using (var files = new TempFiles())
            {
                // 2.5 is not an integer, so the constructor itself throws while reading the file.
                var file = files.Write("constraints.con", "1 2 3", "1 2.5 3");

                var e = Assert.Throws<Exception>(() => new LegacyConstraintFileReader(file));
                Assert.Contains("3 integers", e.Message);
            }
        }

        [Fact]
        public void ConstraintAlgorithmTiesAViolatedLevelOrder()
        {
            // One part-worth attribute of 3 levels, effects coded as two parameters; level 1 is
            // below level 2 until constrained.
            var model = new AttributeModel(new[] { 3 }, codings: new[] { AttributeCodingMethod.PartWorth });
            // The constraint uses 1-based numbers: attribute 1, level 1 against level 2, with 2
            // parameters.
            var algorithm = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(new[] { new CbcLevelConstraint(1, 1, 2) }, VariableCodingMethod.CategoricalEffects, model, 2);

            // Unconstrained, level 1 (-0.5) is below level 2 (0.2).
            var constrained = algorithm.Constrain(new[] { -0.5, 0.2 });

            Assert.True(constrained[0] > constrained[1]);
            // Tying keeps the pair's sum, so the third level (minus the sum) is untouched.
            Assert.Equal(-0.3, constrained[0] + constrained[1], 10);
        }

        [Fact]
        public void ConstraintAlgorithmHoldsALevelOrderAtEachLevelOfAnInteractingAttribute()
        {
            // Two 2-level part-worth attributes and their interaction, effects coded as main 1,
            // main 2 and one interaction parameter; at level 1 of the first attribute the second
            // attribute's level 1 (0.1 - 0.5) is below its level 2 (-0.1 + 0.5).
            var model = new AttributeModel(new[] { 2, 2 }, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.PartWorth });
            model.Interactions.Add(new AttributeInteraction(0, 1));
            // The constraint is on attribute 2 (1-based); the 3 parameters are main 1, main 2 and
            // the interaction.
            var algorithm = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(new[] { new CbcLevelConstraint(2, 1, 2) }, VariableCodingMethod.CategoricalEffects, model, 3);

            var u = algorithm.Constrain(new[] { 0, 0.1, -0.5 });

            // At level 1 of attribute 1 the interaction enters with sign +1, so attribute 2's
            // levels are u1 + u2 and -u1 - u2; main 1 cancels out of the comparison.
            Assert.True(u[1] + u[2] > -u[1] - u[2]);
            // At level 2 of attribute 1 the interaction sign flips, giving u1 - u2 and -u1 + u2.
            Assert.True(u[1] - u[2] > -u[1] + u[2]);
        }

        [Fact]
        public void ConstraintAlgorithmSignsALinearAttributeInteractingWithATwoLevelAttribute()
        {
            // Linear main -0.3, part-worth main 0.5, interaction -0.1: the linear value is -0.4 at
            // the first level of the partner and -0.2 at its second (implicit) level.
            var model = new AttributeModel(new[] { 3, 2 }, codings: new[] { AttributeCodingMethod.Linear, AttributeCodingMethod.PartWorth });
            model.Interactions.Add(new AttributeInteraction(0, 1));
            // A LessThan linear zero constraint on attribute 1, the linear attribute.
            var algorithm = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(new[] { new CbcLinearZeroConstraint(1, CbcConstraintComparator.LessThan) }, VariableCodingMethod.CategoricalEffects, model, 3);

            // The expected result zeroes the linear main effect and the interaction, and leaves
            // the part-worth main effect at 0.5.
            Assert.Equal(new[] { 0, 0.5, 0 }, algorithm.Constrain(new[] { -0.3, 0.5, -0.1 }));
        }

        private static CbcRespondent Respondent()
        {
            // The respondent chooses the second concept, with a response time of 7 for the writer
            // to store.
            var task = CbcChoiceTask.Create(new ConjointTask { Concepts = new[] { new double[] { 1, 2 }, new double[] { 2, 1 } } }, new double[] { 0, 1 });
            task.ResponseTime = 7;
            return CbcRespondent.Create("11", new[] { task });
        }

        [Fact]
        public void ChoFileHoldsHeaderConceptsAndChoice()
        {
            using (var files = new TempFiles())
            {
                var file = files.Path("data.cho");
                using (var writer = new LegacyChoiceFileWriter(file, CbcChoiceTaskNoneOption.NotPresent))
                {
                    writer.AddRespondent(Respondent());
                }

                // After the header come the concept lines "1 2" and "2 1"; the last line holds the
                // chosen concept (2) and the response time (7).
                Assert.Equal(new[] { "11 0 2 1 0", "2 1", "1 2", "2 1", "2 7" }, File.ReadAllLines(file));
            }
        }

        [Fact]
        public void ChoFileWithDualResponseNoneReadsBackAsWritten()
        {
            using (var files = new TempFiles())
            {
                var file = files.Path("data.cho");
                var written = Respondent();
                // Sets the dual-response fields, which a file written with the DualResponse option
                // carries.
                written.Tasks[0].DualResponseChoice = CbcDualNoneResponse.WouldNotChoose;
                written.Tasks[0].DualResponseTime = 3;
                using (var writer = new LegacyChoiceFileWriter(file, CbcChoiceTaskNoneOption.DualResponse))
                {
                    writer.AddRespondent(written);
                }

                // Open takes no none option, and NoneOption is then asserted as the one the file
                // was written with.
                using (var reader = LegacyChoiceFileReader.Open(file))
                {
                    var read = reader.ReadNextRespondent();

                    Assert.Equal(CbcChoiceTaskNoneOption.DualResponse, reader.NoneOption);
                    Assert.Equal("11", read.ID);
                    Assert.Equal(new double[] { 2, 1 }, read.Tasks[0].Concepts[1]);
                    Assert.Equal(new double[] { 0, 1 }, read.Tasks[0].Responses);
                    Assert.Equal((7, CbcDualNoneResponse.WouldNotChoose, 3), (read.Tasks[0].ResponseTime, read.Tasks[0].DualResponseChoice, read.Tasks[0].DualResponseTime));
                    Assert.Null(reader.ReadNextRespondent());
                }
            }
        }

        [Fact]
        public void ChsFileRefusesDualResponseNone()
        {
            using (var files = new TempFiles())
            using (var writer = new LegacyChoiceFileWriter(files.Path("data.chs"), CbcChoiceTaskNoneOption.DualResponse))
            {
                // Writing a respondent to a .chs path fails under DualResponse, though the .cho
                // file above accepts that option.
                Assert.Throws<Exception>(() => writer.AddRespondent(Respondent()));
            }
        }

        private static AttributeModel Model()
        {
            // Brand is part-worth and Price is linear, so the layout gives Brand one column per
            // level and Price a single column.
            var model = new AttributeModel(new[] { 2, 2 }, codings: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear });
            model[0].Label = "Brand";
            model[1].Label = "Price";
            return model;
        }

        [Fact]
        public void OnlineSimulatorLayoutGivesColumnsPerLevelOrPerLinearAttribute()
        {
            using (var files = new TempFiles())
            {
                var file = files.Path("layout.xml");
                // "Age" is the single demographic that takes a column before the attribute
                // columns.
                OnlineSimulatorLayoutFileWriter.Create(file, "tests", "Run", "Resp", "Fit", new[] { "Age" }, Model(), false);

                var attributes = XDocument.Load(file).Descendants("attribute").ToList();
                Assert.Equal(new[] { "partworth", "linear" }, attributes.Select(a => (string)a.Attribute("coding")));
                // Respondent, fit and one demographic come first, so the part-worth levels take
                // columns 4 and 5 and the linear price column 6.
                Assert.Equal(new[] { "4", "5" }, attributes[0].Elements("level").Select(l => (string)l.Attribute("column")));
                Assert.Equal("6", (string)attributes[1].Attribute("column"));
            }
        }

        [Fact]
        public void LegacyAttributeFileListsLevelsThenTheAttributeSection()
        {
            using (var files = new TempFiles())
            {
                var file = files.Path("study.att");
                var table = new AttributeTable(new[] { 2, 1 });
                // Only the first attribute gets a rank order.
                table[0].RankOrder = AttributeRankOrder.WorstToBest;

                LegacyAttributeFileWriter.Create(file, table);

                var lines = File.ReadAllLines(file);
                // The table has attributes of 2 and 1 levels, and only the first 14 lines of the
                // file are compared.
                Assert.Equal(new[] { "/+Level 1", "", "Level 2", "", "", "Level 1", "", "", "/@", "2", "2 Attribute 1", "1  2", "1 Attribute 2", "1" }, lines.Take(14));
            }
        }
    }
}
