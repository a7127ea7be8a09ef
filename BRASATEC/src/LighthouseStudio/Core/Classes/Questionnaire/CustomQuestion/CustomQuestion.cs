/*
 * Represents a free-format survey question whose body runs JavaScript loaded from a local script
 * library, with survey and UI settings kept as raw JSON. In a project file it is written as a
 * version number, the whole object as one JSON text block, then QuestionPS; loading reads version
 * 3 the same way and reads version 1 field by field. The clipboard carries the same JSON inside a
 * small XML element, and both the version-3 load and paste go through ConsumeJson to copy values
 * onto the existing instance. Two helpers move script files between a source or export folder and
 * the local script library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.JsonConverters;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using QstString = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstString;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion
{
    public class CustomQuestion : FreeFormatQuestion
    {
        private const string DefaultScriptVersion = "0";
        protected const string ClipboardXmlCurrentVersion = "2";
        public const string ClipboardXmlElementName = "customQuestion";
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Starts as a parsed JSON null value. GetQstObject converts its text as embedded script
        /// for the survey output.
        /// </summary>
        public JsonElement SurveySettings = JsonSerializer.Deserialize<JsonElement>("null");
        public JsonElement UISettings = JsonSerializer.Deserialize<JsonElement>("null");
        /// <summary>
        /// Path, relative to LocalScriptLibraryPath, of a JSON array of file names; GetImportPaths
        /// resolves those names against this file's folder.
        /// </summary>
        public string ImportsJsonPath = "./local-lib/select-question/imports.0.json";
        public string JSCode = "BRASATEC_Load({rootPath: 'select-question',entryPath: './app.0.js',}).then(({createQuestion}) => {\tcreateQuestion(messageQueues);});";
        public List<string> ScriptList = new List<string>();

        public CustomQuestion() { }

        /// <summary>
        /// Each variable's FreeFormatQuestion is pointed back at this question before it is added.
        /// </summary>
        public void SetVariableList(List<IFreeFormatVariable> list)
        {
            VariableList.Clear();
            foreach (var variable in list)
            {
                variable.FreeFormatQuestion = this;
                VariableList.Add(variable);
            }
        }

        public override IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            // Relies on the base returning a QstItemDictionary; the cast throws otherwise.
            QstItemDictionary qstItemDictionary = (QstItemDictionary)base.GetQstObject(lighthouseProject);

            // The settings text passes through the project's authoring symbol table and
            // configuration before it is stored as a string entry.
            qstItemDictionary.Add("survey_settings", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(SurveySettings.ToString(), lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            return qstItemDictionary;
        }

        public override QuestionType QuestionType { get => QuestionType.Custom; set => throw new NotSupportedException(); }

        public override IQuestion Clone()
        {
            CustomQuestion BRASATECQuestion = new()
            {
                CallJavaScript = this.CallJavaScript,
                FooterText = this.FooterText.Clone(),
                Header1Text = this.Header1Text.Clone(),
                Header2Text = this.Header2Text.Clone(),
                HtmlHead = this.HtmlHead,
                JavaScript = this.JavaScript,
                JavaScriptCallOrder = this.JavaScriptCallOrder,
                Name = this.Name,
                UserHTML = this.UserHTML,
                Skips = this.SkipList.Clone(),
                QuestionPS = this.QuestionPS.Clone(),
                UISettings = UISettings,
                SurveySettings = SurveySettings,
                ImportsJsonPath = ImportsJsonPath,
                JSCode = JSCode
            };

            // Variables are cloned one by one and inserted at matching positions, so their order
            // is kept.
            for (int i = 0; i < VariableList.Count; i++)
            {
                BRASATECQuestion.InsertVariable(i, VariableList[i].Clone());
            }
            return BRASATECQuestion;
        }

        public string ElementName => ClipboardXmlElementName;

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Load reads these three parts in this same order; a change on one side needs the same
            // change on the other and a new CurrentFileVersion.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteTextBlock(JsonSerializer.Serialize(this, JsonSerializerSingleton.Options));
            QuestionPS.Save(writer, dependencies);
        }

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();

            // Older files load only if ShouldConvert agrees; otherwise the whole load is
            // cancelled.
            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // Only versions 1 and 3 have readers. Any other value, 2 included, throws
            // InvalidFileVersionException while the switch is evaluated, before anything else is
            // read.
            Action consumeAction = fileVersion switch
            {
                1 => () =>
                {
                    CallJavaScript = reader.ReadLineBoolean();
                    JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);
                    FooterText.Load(reader, projectConversion, dependencies);
                    SkipList.Load(reader, projectConversion, dependencies);
                    HtmlHead = reader.ReadTextBlock();
                    JavaScript = reader.ReadTextBlock();
                    Name = reader.ReadLine();
                    UserHTML = reader.ReadTextBlock();
                    SurveySettings = JsonSerializer.Deserialize<JsonElement>(reader.ReadTextBlock());
                    UISettings = JsonSerializer.Deserialize<JsonElement>(reader.ReadTextBlock());
                    VariableList = new FreeFormatVariableList();
                    // Each variable is stored as its input-type number followed by its own data;
                    // the type creates an empty variable, which then loads itself.
                    var variableCount = reader.ReadLineInt32();
                    for (var i = 0; i < variableCount; i++)
                    {
                        var variableType = (FreeFormatVariableInputType)reader.ReadLineInt32();
                        InsertVariable(i, variableType.ToVariable());
                        ((IPersistProjectData)VariableList[i]).Load(reader, projectConversion, dependencies);
                    }
                    QuestionPS.Load(reader, projectConversion, dependencies);
                },
                3 => () =>
                {
                    // Same order Save writes: the JSON block, then QuestionPS.
                    ConsumeJson(reader.ReadTextBlock());
                    QuestionPS.Load(reader, projectConversion, dependencies);
                },
                _ => throw new InvalidFileVersionException(reader.Line),
            };
            consumeAction();
        }

        public override XElement GetElement()
        {
            // Clipboard shape: a customQuestion element with version 2 whose data child holds the
            // serialized JSON.
            return new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion),
                                                         new XElement("data", JsonSerializer.Serialize(this, JsonSerializerSingleton.Options)));
        }

        public override void SetElement(XElement xml)
        {
            // A different element name or version is ignored, leaving this question unchanged.
            if (xml.Name != ClipboardXmlElementName) return;
            if (xml.Attribute("version").Value != ClipboardXmlCurrentVersion) return;
            string json = xml.Element("data").Value;
            ConsumeJson(json);
        }

        /// <summary>
        /// Copies whichever of these four folders exist under srcPath into the same-named folders
        /// of the local script library; missing ones are skipped.
        /// </summary>
        public static void ImportToLocalScriptLibrary(string srcPath)
        {
            var libMap = new string[]
            {
                "local-lib",
                "shared-lib",
                "system",
                "graphics",
            };
            foreach (var lib in libMap)
            {
                if (Directory.Exists(Path.Combine(srcPath, lib)))
                {
                    PathHelpers.CopyFolder(Path.Combine(srcPath, lib), Path.Combine(LocalWebServerFactory.LocalScriptLibraryPath, lib), true);
                }
            }
        }

        public void ExportFromLocalScriptLibrary(string targetDirectory)
        {
            var files = GetImportPaths();
            if (files is null)
            {
                return;
            }

            // The imports file itself is exported along with the files it lists.
            files.Add(ImportsJsonPath);

            foreach (var file in files)
            {
                var targetPath = Path.Combine(targetDirectory, file);
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                // File.Copy without its overwrite flag throws if the target already exists.
                File.Copy(Path.Combine(LocalWebServerFactory.LocalScriptLibraryPath, file), targetPath);
            }
        }

        private List<string> GetImportPaths()
        {
            if (string.IsNullOrEmpty(ImportsJsonPath) || string.IsNullOrWhiteSpace(ImportsJsonPath))
            {
                return null;
            }

            var callList = Path.Combine(LocalWebServerFactory.LocalScriptLibraryPath, ImportsJsonPath);
            var callListFolder = Path.GetDirectoryName(ImportsJsonPath);

            if (!File.Exists(callList)) { return null; }

            var fileContents = File.ReadAllText(callList);

            // With the default ImportsJsonPath, an entry app.0.js resolves to app.0.js inside
            // ./local-lib/select-question, relative to the library root.
            return JsonSerializer.Deserialize<List<string>>(fileContents).Select(p => Path.Combine(callListFolder, p)).ToList();
        }

        /// <summary>
        /// Deserializes into a temporary instance and copies the listed members onto this one, so
        /// existing references to this question stay valid; members not listed keep their current
        /// values.
        /// </summary>
        private void ConsumeJson(string json)
        {
            var me = JsonSerializer.Deserialize<CustomQuestion>(json, JsonSerializerSingleton.Options);
            CallJavaScript = me.CallJavaScript;
            JavaScriptCallOrder = me.JavaScriptCallOrder;
            JSCode = me.JSCode;
            SkipList = me.SkipList;
            JavaScript = me.JavaScript;
            Name = me.Name;
            UserHTML = me.UserHTML;
            SurveySettings = me.SurveySettings;
            UISettings = me.UISettings;
            VariableList = me.VariableList;
            ImportsJsonPath = me.ImportsJsonPath;
        }
    }
}
