using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Obfuscation;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class QuestionnaireWriterTests
    {
        // Under Mono most question types and the study's format settings cannot be made (they hold WPF colours), so
        // the questionnaire's page section of quota questions and a page break is written with the dictionary the
        // program's writer reads beside the program.
        [Fact]
        public void TheQuestionnairesPagesAreWrittenWithEveryKeyEncoded()
        {
            using (new QstWriter())
            {
            }
            var keys = ObfuscationDictionary.ReadFromFile(Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), "ObfuscationDictionary", "ObfuscationDictionary.json")).ObfuscationKeys;
            var questions = new QuestionManager { new QuotaQuestion { Name = "Quota1" }, new PageBreak { Name = "PageBreak1" }, new QuotaQuestion { Name = "Quota2" } };

            var text = questions.GetQstObject(null).GetText(keys);

            Assert.Contains($"$authlib{keys["::GlobalQuestNameLookup"]}{{\"Quota2\"}}=bless({{'{keys["name"]}'=>'Quota2',", text);
            var written = Regex.Matches(text, @"'(\w+)'=>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.NotEmpty(written);
            Assert.All(written, key => Assert.Contains(key, keys.Values));
        }
    }
}
