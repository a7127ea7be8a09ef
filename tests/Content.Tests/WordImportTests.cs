/*
 * Writes small Word documents with the OpenXML SDK, imports them with DocxReader, and checks the
 * questionnaire model and alerts that result. Bracketed lines mark the survey, each question, its
 * type and code blocks; plain paragraphs become question text, and numbered paragraphs become
 * answers. Each test overwrites the same questionnaire.docx in a temp folder, which the class
 * deletes in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Core;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace Content.Tests
{
    public class WordImportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "content-tests-" + Guid.NewGuid().ToString("N"));

        public WordImportTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private static Paragraph Text(string text) => new Paragraph(new Run(new Text(text)));

        /// <summary>
        /// Marks the paragraph as a list item at level 0 of numbering 1. The document has no
        /// numbering part, so only the presence of numbering properties reaches the reader.
        /// </summary>
        private static Paragraph ListItem(string text) => new Paragraph(
            new ParagraphProperties(new NumberingProperties(new NumberingLevelReference { Val = 0 }, new NumberingId { Val = 1 })),
            new Run(new Text(text)));

        private string WriteDocx(params Paragraph[] paragraphs)
        {
            var path = Path.Combine(_dir, "questionnaire.docx");
            using (var document = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                // Only the main document part is added; disposing the document at the end of the
                // using block writes the package to disk before the path is returned.
                document.AddMainDocumentPart().Document = new Document(new Body(paragraphs));
            }
            return path;
        }

        [Fact]
        public void ImportedQuestionnaireHoldsItsQuestionsAndAnswers()
        {
            var path = WriteDocx(
                Text("[Start Survey]"),
                Text("[Question: Fruit]"),
                Text("[Type: Select]"),
                Text("Which fruit do you like best?"),
                ListItem("Apple"),
                ListItem("Banana"),
                Text("[Question: Age]"),
                Text("[Type: Numeric]"),
                Text("How old are you?"),
                Text("[End Survey]"));

            var (questionnaire, alerts) = new DocxReader().Read(path);
            // ToImportModel turns the reader's questionnaire into the import schema, where Survey
            // holds the questions in document order.
            var model = questionnaire.ToImportModel();

            // Alerts of other types may appear; only errors fail the test.
            Assert.DoesNotContain(alerts, a => a.Type == ErrorQueryResultType.Error);
            var select = Assert.IsType<SelectQuestionImportModel>(model.Survey[0]);
            Assert.Equal("Fruit", select.Name);
            Assert.Equal("Which fruit do you like best?", select.Header1);
            // The two numbered paragraphs after the question text become the list items, in order.
            Assert.Equal(new[] { "Apple", "Banana" }, Assert.IsType<PredefinedQListImportModel>(select.List).Items.Select(i => i.Text));
            Assert.Equal("Age", Assert.IsType<NumericQuestionImportModel>(model.Survey[1]).Name);
        }

        [Fact]
        public void ListItemWithoutANumberingIdIsStillAnAnswer()
        {
            var path = WriteDocx(
                Text("[Start Survey]"),
                Text("[Question: Fruit]"),
                Text("[Type: Select]"),
                Text("Which fruit do you like best?"),
                new Paragraph(new ParagraphProperties(new NumberingProperties(new NumberingLevelReference { Val = 0 })), new Run(new Text("Apple"))),
                Text("[End Survey]"));

            var (questionnaire, alerts) = new DocxReader().Read(path);

            Assert.DoesNotContain(alerts, a => a.Type == ErrorQueryResultType.Error);
            var select = Assert.IsType<SelectQuestionImportModel>(questionnaire.ToImportModel().Survey[0]);
            Assert.Equal(new[] { "Apple" }, Assert.IsType<PredefinedQListImportModel>(select.List).Items.Select(i => i.Text));
        }

        [Fact]
        public void CodeLinesAreTakenWithoutParagraphTags()
        {
            var path = WriteDocx(
                Text("[Start Survey]"),
                Text("[Question: Age]"),
                Text("[Type: Numeric]"),
                Text("[Code]"),
                Text("var a = 1;"),
                Text("var b = 2;"),
                Text("[End Code]"),
                Text("[End Survey]"));

            var (questionnaire, alerts) = new DocxReader().Read(path);

            var numeric = Assert.IsType<NumericQuestionImportModel>(questionnaire.ToImportModel().Survey[0]);
            Assert.Contains("var a = 1;", numeric.Header1);
            // Lines between [Code] and [End Code] land in the question's Header1 without <p> tags.
            Assert.DoesNotContain("<p>", numeric.Header1);
        }

        [Fact]
        public void QuestionWithoutATypeGivesTheReadersAlert()
        {
            var path = WriteDocx(
                Text("[Start Survey]"),
                Text("[Question: Age]"),
                Text("How old are you?"),
                Text("[End Survey]"));

            var (questionnaire, alerts) = new DocxReader().Read(path);

            var alert = Assert.Single(alerts);
            Assert.Equal(ErrorQueryResultType.Error, alert.Type);
            Assert.Equal("Question 'Age' has no question type.", alert.Message);
            // The question lacking a type is reported once as an error and left out, so no items
            // remain.
            Assert.Empty(questionnaire.Items);
        }
    }
}
