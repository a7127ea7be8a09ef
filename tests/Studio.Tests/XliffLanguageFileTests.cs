using System;
using System.IO;
using System.Xml.Linq;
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
