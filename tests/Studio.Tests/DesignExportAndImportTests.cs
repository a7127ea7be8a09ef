/*
 * Runs study round trips through files in a temporary folder, which is created for each test and
 * deleted in Dispose. A CVA design is written and read back by the internal design-file class,
 * then tested for efficiency. Three records are exported to Excel and read back with ClosedXML,
 * and a read-only earlier numbered output must stop the export. The filters form must open, and an
 * imported Word questionnaire must save and load again. Internal types are reached by reflection
 * from the assembly that holds Study.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Design.Cva.Designer.Legacy;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.WordImport;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace Studio.Tests
{
    public class DesignExportAndImportTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));

        public DesignExportAndImportTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        // The design file class is internal; its writer is the one the designer, import and preview use.
        [Fact]
        public void ACvaDesignReadBackFromItsFileTestsWithTheEfficiencyOfEachVersion()
        {
            var path = Path.Combine(_folder, "design.cvd");
            // Row v holds version v, and task t's two values sit in columns 2t and 2t + 1. For
            // example, version 1, task 4 gives 4 / 3 = 1 and 5 % 3 = 2. Within each group of three
            // tasks, (t + v) % 3 takes each of 0 to 2 once, so every version covers all nine
            // pairs.
            var design = new int[2, 9 * 2];
            for (int v = 0; v < 2; v++)
                for (int t = 0; t < 9; t++)
                {
                    design[v, 2 * t] = t / 3;
                    design[v, 2 * t + 1] = (t + v) % 3;
                }
            var type = typeof(Study).Assembly.GetType("BRASATEC.ZaldeVia.Classes.CvaDesignFile", true);
            var designFile = Activator.CreateInstance(type, true);
            // The arguments follow WriteFile's private parameter order. DesignOrigin is a nested
            // enum, so its value is built with Enum.ToObject.
            type.GetMethod("WriteFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(designFile, new object[]
            {
                path, "cva1", 1, Enum.ToObject(type.GetNestedType("DesignOrigin"), 1), (byte)1, 2, 9, 1, 2, design, "test design"
            });
            type.GetMethod("ReadDesignFile").Invoke(designFile, new object[] { path });
            var versions = (IList<CvaDesignVersion>)type.GetMethod("GetAllVersions").Invoke(designFile, null);

            var test = new CvaTestDesign(new AttributeTable(new[] { 3, 3 }));
            test.AddRange(versions);
            // No progress reporter is passed and the token cannot be cancelled. One efficiency
            // above zero is expected for each of the two versions.
            test.TestDesign(null, CancellationToken.None);

            Assert.Equal(2, test.Efficiencies.Count());
            Assert.All(test.Efficiencies, e => Assert.True(e > 0, e.ToString()));
        }

        [Fact]
        public void ThreeRecordsAreExportedToAnExcelFileAndReadBack()
        {
            var study = new Study { ExportManager = new ExportManager() };
            var symbols = new List<ExportSymbol>
            {
                new ExportSymbol { Name = "sys_RespNum", ExportType = ExportFieldType.Numeric },
                new ExportSymbol { Name = "Q1", ExportType = ExportFieldType.Numeric, NumDecimalPlaces = 0 },
                new ExportSymbol { Name = "Comment", ExportType = ExportFieldType.String },
            };
            var type = typeof(Study).Assembly.GetType("BRASATEC.ZaldeVia.Classes.ExcelExportFile", true);
            // Activator passes the study to the internal constructor. The export is then driven
            // through IExportFile and disposed after CloseFile.
            using (var export = (IExportFile)Activator.CreateInstance(type, study))
            {
                type.GetProperty("NumRespondents").SetValue(export, 3);
                // As the standard export sets it from a new export job, whose respondent numbering is empty.
                type.GetProperty("RespondentNumbering").SetValue(export, new ExportJob().RespondentNumbering);
                // The .txt name only sets the base. The output expected is ExportAll_1-1.xlsx in
                // the same folder.
                export.OpenFile(Path.Combine(_folder, "ExportAll.txt"));
                export.PrepForExport(symbols, null);
                // Each record reuses the same symbols, setting their Data before WriteRecord.
                // Record 2, for example, writes "2", "4" and "answer 2".
                for (int r = 1; r <= 3; r++)
                {
                    symbols[0].Data = r.ToString();
                    symbols[1].Data = (r * 2).ToString();
                    symbols[2].Data = "answer " + r;
                    export.WriteRecord(symbols);
                }
                export.CloseFile();
            }

            using (var workbook = new XLWorkbook(Path.Combine(_folder, "ExportAll_1-1.xlsx")))
            {
                var sheet = workbook.Worksheet(1);
                // The formatted cell texts of each row are joined with commas, so the first three
                // rows and columns are compared in one step.
                var rows = Enumerable.Range(1, 3).Select(r => string.Join(",", Enumerable.Range(1, 3).Select(c => sheet.Cell(r, c).GetFormattedString())));
                Assert.Equal(new[] { "1,2,answer 1", "2,4,answer 2", "3,6,answer 3" }, rows);
            }
        }

        // The numbered file is the one written, so it is the one checked: a read-only earlier output stops the export.
        [Fact]
        public void AnEarlierNumberedExcelOutputIsCheckedBeforeItIsOverwritten()
        {
            var earlier = Path.Combine(_folder, "ExportAll_1-1.xlsx");
            File.WriteAllText(earlier, "earlier export");
            File.SetAttributes(earlier, FileAttributes.ReadOnly);
            var study = new Study { ExportManager = new ExportManager() };
            var type = typeof(Study).Assembly.GetType("BRASATEC.ZaldeVia.Classes.ExcelExportFile", true);
            using (var export = (IExportFile)Activator.CreateInstance(type, study))
            {
                type.GetProperty("NumRespondents").SetValue(export, 3);
                type.GetProperty("RespondentNumbering").SetValue(export, new ExportJob().RespondentNumbering);
                export.OpenFile(Path.Combine(_folder, "ExportAll.txt"));
                var refused = Record.Exception(() => export.PrepForExport(new List<ExportSymbol> { new ExportSymbol { Name = "sys_RespNum", ExportType = ExportFieldType.Numeric } }, null));
                // The read-only flag is cleared before asserting. Directory.Delete in Dispose
                // would otherwise fail on the file, even after a failed assertion.
                File.SetAttributes(earlier, FileAttributes.Normal);
                // If nothing was thrown, refused is null and the null-conditional passes null.
                // Assert.Contains then fails instead of raising a NullReferenceException.
                Assert.Contains(earlier, refused?.Message);
            }
        }

        // The filters form's designer casts its sheets to ISupportInitialize, as the Spread's sheets implement it.
        [Fact]
        public void TheFiltersFormOpensWithItsFiltersSheet()
        {
            using (var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.FiltersForm())
            {
                Assert.NotEmpty(form.Controls);
            }
        }

        [Fact]
        public void AnImportedPageBreakIsSavedWithItsNameAndOpensAgain()
        {
            var document = Path.Combine(_folder, "questionnaire.docx");
            // The document holds three paragraphs, each one run of bracketed text. The using block
            // closes it before the importer reads it.
            using (var word = WordprocessingDocument.Create(document, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                word.AddMainDocumentPart().Document = new Document(new Body(
                    new[] { "[Start Survey]", "[Page Break]", "[End Survey]" }.Select(text => new Paragraph(new Run(new Text(text))))));
            }
            var study = new Study { QuestionManager = new QuestionManager(), NameManager = new NameManager() };
            var importer = new WordImporter(study);
            importer.ReadWordDocument(document);
            importer.CheckDocument();
            importer.WriteToStudy();

            var file = Path.Combine(_folder, "study.txt");
            using (var writer = new TextStreamWriter())
            {
                writer.CreateFile(file);
                // The study is passed under the key "ILighthouseProject". The same key carries the
                // new study on load.
                study.QuestionManager.Save(writer, new Dictionary<string, object> { { "ILighthouseProject", study } });
            }
            var opened = new Study { QuestionManager = new QuestionManager(), NameManager = new NameManager() };
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(file, () => false);
                opened.QuestionManager.Load(reader, new LighthouseProjectConversionManager(), new Dictionary<string, object> { { "ILighthouseProject", opened } });
            }

            // Only the page break is expected back as a named question. The start and end markers
            // add none.
            Assert.Equal(new[] { "PageBreak" }, ((QuestionManager)opened.QuestionManager).GetQuestionNames());
        }
    }
}
