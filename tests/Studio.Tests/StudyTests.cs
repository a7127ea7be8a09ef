/*
 * Tests several parts of a Study. It saves a question manager through a text stream and loads it
 * back, and it runs the design-file check for an on-the-fly MaxDiff exercise with an empty list
 * name. It round-trips a custom question's numeric field through the assembly's shared JSON
 * options, checks that a missing study file is refused, and checks the unlicensed limit on data
 * fields. Each test gets a unique temporary file path, which Dispose deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Threading.Tasks;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
using Xunit;

namespace Studio.Tests
{
    public class StudyTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose() => File.Delete(_file);

        // Under Mono only the page break can be made: every other question type (and the study's
        // FormatSettings) holds a WPF colour.
        [Fact]
        public void AQuestionIsSavedWithTheQuestionnaireAndFoundAgainOnOpen()
        {
            var study = new Study { QuestionManager = new QuestionManager(), NameManager = new NameManager() };
            ((QuestionManager)study.QuestionManager).Add(new PageBreak { Name = "PageBreak1" });
            // Saving and loading both receive the study under the key ILighthouseProject, in the
            // same dependency dictionary.
            var dependencies = new Dictionary<string, object> { { "ILighthouseProject", study } };
            using (var writer = new TextStreamWriter())
            {
                writer.CreateFile(_file);
                study.QuestionManager.Save(writer, dependencies);
            }

            var opened = new QuestionManager();
            using (var reader = new TextStreamReader())
            {
                reader.OpenFile(_file, () => false);
                opened.Load(reader, new LighthouseProjectConversionManager(), dependencies);
            }

            Assert.Equal(new[] { "PageBreak1" }, opened.GetQuestionNames());
            Assert.IsType<PageBreak>(opened[0]);
        }

        // Made without its constructor, whose texts hold a WPF colour that Mono cannot load.
        [Fact]
        public void AMaxDiffExerciseWhoseListWasDeletedNeedsNoDesignFileForAnOnTheFlyDesign()
        {
            var exercise = (MaxDiffExercise)FormatterServices.GetUninitializedObject(typeof(MaxDiffExercise));
            exercise.ListName = "";
            exercise.DesignParams = new MaxDiffDesignParams { GenerationType = MaxDiffDesignGenerationType.OnTheFly };
            var study = new Study { ListManager = new ListManager(), CbcManager = new CbcManager(), CvaManager = new CvaManager(), MaxDiffManager = new MaxDiffManager(), QuestionManager = new QuestionManager() };
            ((MaxDiffManager)study.MaxDiffManager).Add(exercise);
            var errors = new ErrorQueryResultList();

            // The error list is passed by ref; if it is still empty afterwards, the exercise
            // raised no missing-design-file error.
            study.CheckDesignFileExists(ref errors);

            Assert.Empty(errors);
        }

        // A custom question saves its fields as JSON with the options its converters are registered in.
        [Fact]
        public void ACustomQuestionsDecimalFieldIsSavedAndReadWithAFractionalOrEmptyBound()
        {
            // GetType returns null for a missing or renamed type name, and the chained GetProperty
            // call would then throw before any serialising.
            var options = (JsonSerializerOptions)typeof(CustomQuestion).Assembly.GetType("LighthouseStudio.Core.Classes.JsonConverters.JsonSerializerSingleton").GetProperty("Options").GetValue(null);
            var field = new FreeFormatVariableNumeric { Name = "Q1_price", AllowDecimals = true, MinValue = "0.5", MaxValue = "" };

            // The field is serialised and read back as the interface type, then cast to the
            // concrete type. The cast succeeds only if that type survives the round trip along
            // with its bounds.
            var read = (FreeFormatVariableNumeric)JsonSerializer.Deserialize<IFreeFormatVariable>(JsonSerializer.Serialize<IFreeFormatVariable>(field, options), options);

            Assert.Equal(("0.5", ""), (read.MinValue, read.MaxValue));
        }

        [Fact]
        public void AMissingStudyFileIsNotOpened()
        {
            // xUnit makes a new instance for each test, so this _file has not been created.
            // OpenExisting therefore meets a missing file, and its message must name the path.
            var exception = Assert.Throws<Exception>(() => new Study().OpenExisting(_file));

            Assert.Contains(_file, exception.Message);
        }

        [Fact]
        public async Task WithNoLicenceNoMoreThanFiftyDataFieldsCanBeAdded()
        {
            using (var licensing = new BRASATEC.Desktop.Licensing.LicenseManager.Licensing())
            {
                var licenseManager = new LicenseManager(licensing, licensing.Events);
                await licenseManager.UpdateLicensesAsync();
                var study = new Study { QuestionManager = new QuestionManager() };

                Assert.False(licensing.IsUserSignedIn);
                // With no user signed in, adding 50 data fields to an empty question manager is
                // allowed and 51 is not, which puts the limit at 50.
                Assert.True(licenseManager.AllowAddQuestions(study, 50));
                Assert.False(licenseManager.AllowAddQuestions(study, 51));
            }
        }
    }
}
