/*
 * Represents a CVA question in the study, keeping only its name, type, print settings and script
 * offset, while its task template and rating scale are looked up by name through the project's CVA
 * manager. Clipboard XML and the versioned text stream both round-trip those fields, and a rename
 * event keeps the name in step. Printing writes the exercise template once per exercise, using the
 * shared settings table to note which question printed it. Upload registration takes the verifier
 * range from the exercise scale and defers export symbol creation to a delegate that calls
 * GetExportSymbol.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Effects;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using System.Windows.Controls;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaQuestion : IQuestion, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// SetElement accepts only this version string, so XML carrying any other version is
        /// ignored and leaves every field unchanged.
        /// </summary>
        const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "question";

        /// <summary>
        /// Save always writes version 2, and Load reads versions 1 and 2, where version 1 carries
        /// no print settings and keeps the defaults created in the constructor.
        /// </summary>
        protected const int CurrentFileVersion = 2;

        public CvaQuestion()
        {
            // Creating print settings here lets Load of version 1 files, SetElement and Clone use
            // QuestionPS without a null check.
            QuestionPS = new PrintSettings();
        }

        public PrintSettings QuestionPS { get; set; }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Only name, type and a copy of the print settings carry over, so QstOffset starts at zero
        /// in the clone.
        /// </summary>
        public IQuestion Clone()
        {
            return new CvaQuestion
            {
                Name = Name,
                QuestionType = QuestionType,
                QuestionPS = QuestionPS.Clone()
            };
        }

        #region IMessageEventListener Members

        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, dynamic> messageEventArgs)
        {
            switch (messageEvent)
            {
                case QuestionRenamedEvent questionRenamedEvent:
                    // Only the question whose current name matches the old name takes the new one,
                    // and an empty response is returned either way.
                    if (Name == questionRenamedEvent.OldName)
                        Name = questionRenamedEvent.NewName;
                    break;
            }

            return new MessageEventResponse();
        }

        #endregion IMessageEventListener Members

        #region IClipboardXml Members

        public string ElementName => ClipboardXmlElementName;

        public XElement GetElement()
        {
            // The child order is name, print settings, then type, and SetElement reads the
            // settings from a child named printSettings, so this round trip relies on
            // QuestionPS.GetElement producing that name.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                QuestionPS.GetElement(),
                new XElement("type", QuestionType));
        }

        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                QuestionPS.SetElement(xml.Element("printSettings"));
                // Parsing ignores case, so a differently cased type name still loads, while an
                // unknown name throws.
                QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType), xml.Element("type").Value, true);
            }
        }

        #endregion IClipboardXml Members

        #region IPrintSurvey Members

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // Each question contributes exactly one node, named after the question rather than
            // after the settings.
            var oNode = QuestionPS.GetCheckTreeViewNode();
            oNode.Name = Name;
            yield return oNode;
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            // The first node is removed from the shared list, so callers must pass nodes in the
            // same order GetTreeViewNodes produced them, with each question consuming its own
            // node.
            CheckTreeViewNode oNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            return QuestionPS.SetCheckTreeViewNode(oNode);
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            // The dependencies must contain the project under the key "ILighthouseProject", or the
            // lookup or cast fails.
            ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // Unchecked questions are skipped unless printing is forced.
            if (!QuestionPS.Checked && !bForce)
                return;
            oFile.Header3("Question Name: " + Name);

            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ToDescription());

            bool showHeaders = dictSettings.Contains(BRASATEC.ZaldeVia.Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
            CvaExercise exercise = lighthouseProject.CvaManager.ExerciseByQuestionName(Name);
            // The key is the integer of the CVA task print key, an underscore and the exercise id,
            // so every question sharing one exercise maps to the same key.
            string exerciseLabel = ((int)ZaldeVia.Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_CVATASK).ToString() + "_" + exercise.ExerciseId;

            oFile.Label2("Additional Settings");
            oFile.WriteLine("See CVA Section");

            oFile.ShortSeparator();

            // The first question printed for an exercise records its name under the key and prints
            // the template; later questions on that exercise print only a pointer to that
            // question, which depends on dictSettings being shared across calls.
            if (dictSettings.Contains(exerciseLabel))
            {
                oFile.WriteLine("");
                oFile.WriteLine("[See " + Convert.ToString(dictSettings[exerciseLabel]) + " for template]");
            }
            else
            {
                dictSettings.Add(exerciseLabel, Name);

                // Empty template texts are skipped, and for non-empty ones showHeaders chooses
                // between a label and a blank line before the text.
                if (exercise.TaskTemplate.Header1.Text != "")
                {
                    if (showHeaders == true)
                        oFile.Label1("Header 1");
                    else
                        oFile.WriteLine("");

                    oFile.WriteLine(exercise.TaskTemplate.Header1.Text);
                }

                if (exercise.TaskTemplate.Header2.Text != "")
                {
                    if (showHeaders == true)
                        oFile.Label1("Header 2");
                    else
                        oFile.WriteLine("");

                    oFile.WriteLine(exercise.TaskTemplate.Header2.Text);
                }
                if (exercise.TaskTemplate.Footer.Text != "")
                {
                    if (showHeaders == true)
                        oFile.Label1("Footer");
                    else
                        oFile.WriteLine("");

                    oFile.WriteLine(exercise.TaskTemplate.Footer.Text);
                }
            }
        }
        #endregion IPrintSurvey Members

        #region IPersistProjectData Members

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // An older version is converted only when the reader agrees, otherwise loading is
            // cancelled.
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && reader.ShouldConvert() == false)
                throw new ProjectConversionCanceledException();
            switch (fileVersion)
            {
                case 1:
                    Name = reader.ReadLine();
                    break;
                case 2:
                    Name = reader.ReadLine();
                    QuestionPS.Load(reader, projectConversion, dependencies);
                    break;
                // Unknown versions, including any newer than 2, throw with the reader's current
                // line.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Values are written in the order Load reads version 2: version number, name, then
            // print settings.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);

            QuestionPS.Save(writer, dependencies);
        }

        #endregion IPersistProjectData Members

        #region IStudyNode Members

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Skips builds a new empty list on each read and its setter discards the value, so
            // this question never has study node children.
            return Skips;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode Members

        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }

        #endregion

        #region IQuestion Members

        public QuestionType QuestionType { get; set; }
        public bool IsClipboardable { get { return false; } }
        public string Name { get; set; }
        public SkipList Skips { get { return new SkipList(); } set { } }
        public int GetCiWVariableCount(ILighthouseProject a) { return 0; }
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            yield return Name;
        }

        public void AddVariablesToSymbolTable(ILighthouseProject a, ref SymbolTableBuilder symbolTable)
        {
            // The name is declared in the script symbol table as a string array of strings.
            symbolTable.AddVariableDeclaration(Name, Shared.CalvaVel.Abstractions.CalvaVelType.StringArray, Shared.CalvaVel.Abstractions.CalvaVelType.String);
        }

        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // A non-empty loop suffix means the question is being used inside a loop, which is
            // rejected.
            if (strLoopSuffix != "")
                throw new Exception(Name + " is not allowed in a loop.");

            double dMin;
            double dMax;

            // The verifier's minimum and maximum come from the exercise's scale, so uploaded
            // ratings are checked against that range.
            lighthouseProject.CvaManager.ExerciseByQuestionName(Name).GetScaleMinMax(out dMin, out dMax);
            UploadSymbol uploadSymbol = new UploadSymbol();
            uploadSymbol.SymbolUse = enumType;
            uploadSymbol.Name = Name;
            uploadSymbol.UploadType = "double";
            uploadSymbol.Verifier = new RangeVerifier<double>() { FieldType = QuestionType.ToDescription(), Min = dMin, Max = dMax };
            uploadSymbol.IsGeneratable = true;
            uploadSymbol.Owner = this;

            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0, "Loading upload symbol " + uploadSymbol.Name));
            }

            // The delegate reads its export name from the first value, matching this one-element
            // argument array, and it captures lighthouseProject to build the symbol later through
            // GetExportSymbol.
            uploadSymbol.ToExportSymbolArgs = new object[] { uploadSymbol.Name };
            uploadSymbol.ToExportSymbols = delegate (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
            {
                var exportName = (string) oValues[0];

                var lExportSymbols = new List<ExportSymbol>();
                var oExportSymbol = GetExportSymbol(lighthouseProject, exportName, oJob, oRecodeMap);
                oExportSymbol.DataTags.Add(exportName);
                lExportSymbols.Add(oExportSymbol);
                return lExportSymbols;
            };
            oSymbolTable.Add(uploadSymbol);
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        public void RenameAdditionalNames(System.Collections.Hashtable oNames)
        {
        }

        public void StudyVerify(ILighthouseProject oStudy, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
        }

        public bool HasQstObject { get { return false; } }

        public int QstOffset { get; set; }

        public IQstItem GetQstObject(ILighthouseProject oStudy)
        {
            return null;
        }

        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // The lookup expression embeds the current name, so the item must be rebuilt after a
            // rename.
            return new QstNamedItemDictionary("Quest", $"$authlib::GlobalQuestNameLookup{{\"{Name}\"}}")
            {
                { "name", new QstString(Name)},
                { "type", new QstInteger(QuestionType.ToQstType())},
                { "offset", new QstOffset(QstOffset)}
            };
        }

        public DataCategory Category { get { return DataCategory.Cva; } }

        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            // Currently the value label with index -1 is not supported for CVA/ACBC questions. The 'no response' index.
            return null;
        }

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oJob, RecodeMap oRecodeMap)
        {
            CvaExercise oExercise;

            oExercise = lighthouseProject.CvaManager.ExerciseByQuestionName(Name);

            // Ratings export as numbers with two decimals and a width of 3, widened to 12 when the
            // job asks for fixed widths.
            var oExportSymbol = new ExportSymbol()
            {
                Name = strExportName,
                ExportType = ExportFieldType.Numeric,
                NumDecimalPlaces = 2,
                Width = 3
            };

            if (oJob.FixedWidths)
                oExportSymbol.Width = 12;

            // The label is the name and " - ", then each header text chosen by the job's flags
            // followed by a space; for name "Q1" with only the Header1 flag and header text
            // "Rate", the label becomes "Q1 - Rate ", with HTML stripped afterwards when
            // requested.
            var strLabel = Name + " - ";
            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                strLabel += oExercise.TaskTemplate.Header1.Text + " ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                strLabel += oExercise.TaskTemplate.Header2.Text + " ";

            if (oJob.StripHtmlFromLabels)
                strLabel = strLabel.StripHtml(true);

            oExportSymbol.VariableLabel = strLabel;

            return oExportSymbol;
        }
        #endregion
    }
}
