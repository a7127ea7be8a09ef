using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    // The program's dialog service (which Load shows a refusal in) names WPF's Window, which Mono has not: the
    // malformed file is checked at the schema step, whose messages Load would show.
    public class XliffLanguageFileTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N") + ".xlf");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void ASavedTranslationIsReadBackThroughTheSchemas()
        {
            var saved = new XliffLanguageFile { StudyName = "study", SourceLanguage = "en", TargetLanguage = "de" };
            saved.AddTranslationUnit("Q1_Question", "How old are you?");
            Assert.True(saved.Save(_file));

            var read = new CheckedXliffLanguageFile { TargetLanguage = "de" };
            Assert.True(read.Load(_file));
            read.FinalizeTranslationUnits();

            Assert.Equal("en", read.SourceLanguage);
            Assert.Equal(new[] { "How old are you?", "" }, read.GetTranslationUnit("Q1_Question"));
            Assert.Equal("", read.ValidationMessages);
        }

        [Fact]
        public void ATranslationWithoutItsBodyFailsTheSchema()
        {
            var document = XDocument.Parse("<xliff version=\"1.2\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\">" +
                "<file datatype=\"html\" original=\"study.brasatec\" source-language=\"en\"><trans-unit id=\"Q1_Question\"><source>How old are you?</source></trans-unit></file></xliff>");

            new CheckedXliffLanguageFile().Validate(_file, document, out var errorMessage);

            Assert.Contains("'trans-unit'", errorMessage);
            Assert.Contains("body", errorMessage);
        }

        // A new study with a list of four items, exported as the languages form exports it (its file dialog and
        // messages go through the WPF dialog service, so the export step is called behind them) and read back by the
        // import report form. Under Mono no question can hold its texts (they hold a WPF colour); the list's display
        // texts use the same constructor default as the question texts.
        [Fact]
        public void AListsDisplayTextsAreExportedAndATranslatedItemIsImportedAndReopened()
        {
            var list = new PredefinedList("Colours");
            foreach (var colour in new[] { "Red", "Green", "Blue", "Yellow" })
            {
                list.Add(new ListItem { DisplayText = colour, FriendlyLabel = colour.ToLower() });
            }
            var lists = new ListManager { list };
            var study = new Study { ListManager = lists };
            var exported = new XliffLanguageFile { StudyName = "study", SourceLanguage = "en", TargetLanguage = "de" };
            typeof(LanguagesForm).GetMethod("AddTranslatableTexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { exported, study });
            Assert.True(exported.Save(_file));

            XNamespace xliff = "urn:oasis:names:tc:xliff:document:1.2";
            var document = XDocument.Load(_file);
            Assert.Equal(new[] { "Red", "Green", "Blue", "Yellow" }, document.Descendants(xliff + "source").Select(s => s.Value));
            document.Descendants(xliff + "target").ElementAt(2).Value = "Blau";
            document.Save(_file);
            using (var form = new ImportLanguageReportForm())
            {
                form.Initialize(study, _file);
                // The form is not shown, so the import resumes on the thread pool rather than on a message loop.
                SynchronizationContext.SetSynchronizationContext(null);
                ((Task)typeof(ImportLanguageReportForm).GetMethod("RunImportAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { CancellationToken.None })).Wait();
            }

            var dependencies = new Dictionary<string, object> { { "ILighthouseProject", new Study { NameManager = new NameManager() } } };
            using (var writer = new TextStreamWriter())
            {
                writer.CreateFile(_file);
                lists.Save(writer, dependencies);
            }
            var reopened = new ListManager();
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(_file, () => false);
                reopened.Load(reader, new LighthouseProjectConversionManager(), dependencies);
            }
            Assert.Equal(new[] { "Red", "Green", "Blau", "Yellow" }, ((PredefinedList)reopened[0]).Select(item => item.DisplayText));
        }

        private sealed class CheckedXliffLanguageFile : XliffLanguageFile
        {
            public string ValidationMessages { get; private set; }

            public bool Validate(string fileName, XDocument document, out string errorMessage) => ValidateDocument(fileName, document, out errorMessage);

            protected override bool ValidateDocument(string fileName, XDocument document, out string errorMessage)
            {
                var valid = base.ValidateDocument(fileName, document, out errorMessage);
                ValidationMessages = errorMessage;
                return valid;
            }
        }
    }
}
