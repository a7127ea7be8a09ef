/*
 * Checks that assigning null XmlData to a library question keeps the XML it already held. The
 * library is rooted in a temp folder for this test, and Dispose deletes that folder only if it was
 * created.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BRASATEC.LighthouseStudio.Classes.Library;
using Xunit;

namespace Studio.Tests
{
    public class QuestionLibraryTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "library-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void AFailedSaveKeepsTheQuestionAlreadyInTheLibrary()
        {
            var question = new QuestionNode("Q1", new RootLibraryNode(_folder, "My Library"));
            question.XmlData = new XElement("question", "first");

            // Null here plays the failed save, and reading XmlData afterwards must still give the
            // element holding "first".
            question.XmlData = null;

            Assert.Equal("first", question.XmlData?.Value);
        }
    }
}
