/*
 * Describes one choice-based conjoint task question in a survey project and connects it to the
 * exercise that owns it. Most members look up that exercise from the project's CbcManager by this
 * question's Name and then read its response type, none-option settings and task template. From
 * those they print the question, declare script variables, and build upload symbols whose export
 * delegates later produce export symbols and value labels. The question itself stores only Name,
 * QuestionType, print settings and a Qst offset. Name and print settings persist through two
 * paths: the versioned text stream (Load/Save) and the clipboard XML element
 * (GetElement/SetElement).
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcQuestion : IQuestion, ICloneable<IQuestion>, System.ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
    {
        #region Constants
        /// <summary>
        /// SetElement accepts only XML whose version attribute equals this value; any other version
        /// is ignored without error.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "question";
        /// <summary>
        /// Save always writes this version. Load asks the reader before converting anything older,
        /// and rejects any number it does not handle.
        /// </summary>
        protected const int CurrentFileVersion = 2;
        #endregion

        #region Declare variables
        /// <summary>
        /// Print settings for this question. The constructor creates them, and Clone, Save/Load and
        /// the XML methods carry them along; their Checked flag decides whether PrintToFile writes
        /// anything unless the print is forced.
        /// </summary>
        public PrintSettings QuestionPS { get; set; }
        #endregion

        #region Properties
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// The question reports itself as not clipboardable even though it can produce and read a
        /// clipboard XML element.
        /// </summary>
        public bool IsClipboardable
        {
            get { return false; }
        }

        public string Name { get; set; }
        #endregion

        #region Constructor
        public CbcQuestion()
        {
            QuestionPS = new PrintSettings();
        }
        #endregion

        #region Interface implementing methods

        #region ICloneable members
        /// <summary>
        /// Makes a new question with the same name and type and its own copy of the print settings,
        /// so editing the clone's settings leaves the source unchanged. QstOffset is not copied, so
        /// the clone starts at the default 0.
        /// </summary>
        public IQuestion Clone()
        {
            return new CbcQuestion
            {
                Name = Name,
                QuestionType = QuestionType,
                QuestionPS = QuestionPS.Clone()
            };
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region MessageEventListener
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Handles rename notifications. Name changes only when it equals the event's old name
        /// exactly (ordinal, case-sensitive). Every message, matched or not, gets a fresh default
        /// response.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            if (messageEvent is QuestionRenamedEvent m && Name == m.OldName)
            {
                Name = m.NewName;
            }

            return new MessageEventResponse();
        }
        #endregion
        #region IClipboardXml members
        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                   new XAttribute("version", ClipboardXmlCurrentVersion),
                   new XElement("name", Name),
                   QuestionPS.GetElement(),
                   new XElement("type", QuestionType));
        }

        /// <summary>
        /// Reads only an element named "question" whose version matches; children are found by
        /// name, so their order does not matter. If either check fails, the question keeps its
        /// current values.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName
                && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                QuestionPS.SetElement(xml.Element("printSettings"));
                // Parsing ignores case, and it throws if the text is not a QuestionType member
                // name or value.
                QuestionType = (QuestionType)System.Enum.Parse(typeof(QuestionType), xml.Element("type").Value, true);
            }            
        }
        #endregion

        #region IPrintSurvey members
        /// <summary>
        /// Gets the tree view nodes. Actually gets the node that represents this question and 
        /// returns it as an enumerable collection of CheckTreeViewNodes
        /// </summary>
        /// <param name="enumMethod"></param>
        /// <returns></returns>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            CheckTreeViewNode node = QuestionPS.GetCheckTreeViewNode();
            node.Name = Name;
            yield return node;
        }

        /// <summary>
        /// Takes and removes the first node from a list shared across the survey, so callers must
        /// pass nodes in the same order GetTreeViewNodes produced them. An empty list throws before
        /// anything is applied. The result is whatever the print settings report after applying the
        /// node.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            var oChildNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            return (QuestionPS.SetCheckTreeViewNode(oChildNode));
        }

        /// <summary>
        /// Prints question to file
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // The project comes from dependencies under the interface's type name and is needed to
            // find this question's exercise.
            ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            // Unchecked questions are skipped unless bForce asks for them anyway.
            if (!QuestionPS.Checked && !bForce)
                return;
            oFile.Header3("Question Name: " + Name);
            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ToDescription());

            // Only the presence of this key matters; its stored value is never read.
            bool bHeaderLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            CbcExercise oExercise = lighthouseProject.CbcManager.ExerciseByQuestionName(Name);
            // dictSettings lives across the whole print run and remembers which question printed
            // each exercise's template. For example, with exercise id 3 the key is "20_3": the
            // first question of that exercise prints the headers and footer and stores its Name
            // there, and later questions of the same exercise print a pointer to that name
            // instead.
            var strExerciseIDKey = 20 + "_" + oExercise.ExerciseId;

            oFile.Label2("Additional Settings");
            oFile.WriteLine("See CBC Section");

            // Only best/worst exercises have best and worst labels worth printing.
            if (oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                oFile.Label2("Best Label");
                oFile.WriteLine(oExercise.CBCTaskTemplate.BestLabel.Text);

                oFile.Label2("Worst Label");
                oFile.WriteLine(oExercise.CBCTaskTemplate.WorstLabel.Text);
            }

            oFile.ShortSeparator();
            if (dictSettings.Contains(strExerciseIDKey))
            {
                oFile.WriteLine("");
                oFile.WriteLine("[See " + System.Convert.ToString(dictSettings[strExerciseIDKey]) + " for template]");
            }
            else
            {
                dictSettings.Add(strExerciseIDKey, Name);

                // Each template part is printed only when its text is non-empty. It is preceded
                // either by a label, when header labels were requested, or by a blank line.
                if (oExercise.CBCTaskTemplate.Header1.Text != "")
                {
                    if (bHeaderLabels)
                        oFile.Label1("Header 1");
                    else
                        oFile.WriteLine("");
                    oFile.WriteLine(oExercise.CBCTaskTemplate.Header1.Text);
                }

                if (oExercise.CBCTaskTemplate.Header2.Text != "")
                {
                    if (bHeaderLabels)
                        oFile.Label1("Header 2");
                    else
                        oFile.WriteLine("");
                    oFile.WriteLine(oExercise.CBCTaskTemplate.Header2.Text);
                }

                if (oExercise.CBCTaskTemplate.Footer.Text != "")
                {
                    if (bHeaderLabels)
                        oFile.Label1("Footer");
                    else
                        oFile.WriteLine("");
                    oFile.WriteLine(oExercise.CBCTaskTemplate.Footer.Text);
                }
            }

            // Fixed tasks also list their concepts, because their designs are set in the study
            // rather than generated.
            if (QuestionType == QuestionType.CbcFixed)
            {
                // The task number is whatever follows the exercise's fixed-task prefix in Name.
                // For a Name of prefix + "3" that is 3, which selects design index 2. Text after
                // the prefix that is not an integer makes int.Parse throw.
                var iFixedTaskNumber = int.Parse(Name.Substring(QuestionType.CbcFixed.GetQuestionPrefix(oExercise.Name).Length));
                LighthouseConjointTask oTask = oExercise.CbcFixedTaskDesignManager[iFixedTaskNumber - 1];
                AttributeManager oAttributeManager = oExercise.AttManager;
                int iConceptsPerTask = oTask.Count;

                // Concepts are numbered from 1 in the output even though they are indexed from 0.
                for (int iConcept = 0; iConcept < iConceptsPerTask; iConcept++)
                {
                    LighthouseConjointConcept oConcept = oTask[iConcept];

                    oFile.Label1("Fixed Concept " + (iConcept + 1).ToString());

                    int iAttributesPerConcept = oConcept.Count;

                    for (int iAttribute = 0; iAttribute < iAttributesPerConcept; iAttribute++)
                    {
                        // The attribute position inside the concept is used directly as the index
                        // into the exercise's attribute manager, so both must use the same
                        // attribute order.
                        oFile.WriteLine(oAttributeManager[iAttribute].GetInternalLabelOrDisplayText());

                        // Attributes not set in the design print as error text "Undefined" and
                        // hidden ones as "N/A". Otherwise the concept's value at that position
                        // picks the level, whose label is printed.
                        if (oConcept.IsUninitializedAttribute(iAttribute))
                            oFile.TabbedErrorText("Undefined");
                        else
                            oFile.TabbedText(oConcept.IsHiddenAttribute(iAttribute) ? "N/A" : oAttributeManager[iAttribute][oConcept[iAttribute]].GetInternalLabelOrDisplayText());

                        oFile.WriteLine("");
                    }
                }
            }
        }
        #endregion

        #region IPersistProjectData members
        /// <summary>
        /// The first line is the stored format version and decides what follows.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int iVersion = reader.ReadLineInt32();

            // Older files are read only after the reader confirms conversion; declining aborts the
            // load with a cancellation exception.
            if (iVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (iVersion)
            {
                // Version 1 stored only the name, so the print settings keep the defaults set by
                // the constructor.
                case 1:
                    new System.Action(() =>
                    {
                        Name = reader.ReadLine();
                    })();

                    break;

                // Version 2 stores the name followed by the print settings, in the order Save
                // writes them.
                case 2:
                    new System.Action(() =>
                    {
                        Name = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                    })();
                    break;

                default:
                    // Any other version number, including newer ones, is rejected and the current
                    // reader line is reported.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes version, name and print settings in this order; Load case 2 depends on exactly
        /// this sequence.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
        }
        #endregion


        #region IStudyNode & Visitor
        /// <summary>
        /// The children come from Skips, which builds a new SkipList on each read, so nothing
        /// stored on this question is visited here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Skips;
        }
        /// <summary>
        /// Double dispatch: the visitor's overload for this concrete type does the work.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion

        #region ISupportSurveyPreviewMode Members

        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // question doesn't need to prepare for preview any differently than a normal questions
        }                   

        #endregion ISupportSurveyPreviewMode Members

        #region Things I added to support MGCbc
        /// <summary>
        /// Reads always construct a new SkipList, and assigned values are discarded, so skips are
        /// never kept on this question.
        /// </summary>
        public SkipList Skips
        {
            get { return new SkipList(); }
            set { }
        }

        /// <summary>
        /// The question contributes no variables to this count.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return 0;
        }

        /// <summary>
        /// Lists the names the question's responses are stored under. For a question "Q" with
        /// best/worst responses and a dual-response none option, that is Q_b, Q_w and Q_none.
        /// Because it is an iterator, the exercise lookup runs only when enumeration starts.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            CbcExercise exercise = lighthouseProject.CbcManager.ExerciseByQuestionName(Name);

            // name_b and name_w if best/worst, otherwise name; name_none if dual response none
            if (exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                yield return Name + "_b";
                yield return Name + "_w";
            }
            else
            {
                yield return Name;
            }

            if (exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
            {
                yield return Name + "_none";
            }
        }

        /// <summary>
        /// Declares script variables according to the exercise's response type. The set differs
        /// from GetVariableSymbolNames: best/worst also declares the bare Name, and per-concept
        /// declares one variable per concept slot.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref Desktop.Data.Lighthouse.Scripting.SymbolTableBuilder symbolTable)
        {
            {
                CbcExercise exercise = lighthouseProject.CbcManager.ExerciseByQuestionName(Name);

                switch (exercise.ResponseType)
                {
                    // One choice per task: Name can be used as a number, an integer or an array.
                    // The dual-response none answer is declared as a separate scalar.
                    case CbcChoiceTaskResponseType.PerTask:
                        symbolTable.AddVariableDeclaration(Name, Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Array);

                        if (exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                        {
                            symbolTable.AddVariableDeclaration(Name + "_none", Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer);
                        }

                        break;

                    // Per-concept answers use Name_1 to Name_n. n is ConceptsPerTask plus one when
                    // a traditional none concept is shown; 3 concepts with a traditional none
                    // gives Q_1 to Q_4.
                    case CbcChoiceTaskResponseType.PerConcept:
                        symbolTable.AddVariableDeclaration(Name, Shared.CalvaVel.Abstractions.CalvaVelType.Array);

                        var maxConceptsPerTask = exercise.ConceptsPerTask;

                        if (exercise.NoneOptionSettings.NoneOptTrad)
                        {
                            maxConceptsPerTask++;
                        }

                        for (int iConcept = 0; iConcept < maxConceptsPerTask; iConcept++)
                        {
                            symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, iConcept + 1), Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Array);
                        }
                        break;

                    // Best and worst picks get their own variables next to the bare Name array,
                    // plus Name_none when the none option uses dual response.
                    case CbcChoiceTaskResponseType.BestWorst:
                        symbolTable.AddVariableDeclaration(Name, Shared.CalvaVel.Abstractions.CalvaVelType.Array);
                        symbolTable.AddVariableDeclaration(Name + "_b", Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Array);
                        symbolTable.AddVariableDeclaration(Name + "_w", Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Array);

                        if (exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                        {
                            symbolTable.AddVariableDeclaration(Name + "_none", Shared.CalvaVel.Abstractions.CalvaVelType.Numeric, Shared.CalvaVel.Abstractions.CalvaVelType.Integer);
                        }
                        break;

                    default:
                        // Any response type without a case here stops symbol building with an
                        // exception.
                        throw new System.NotSupportedException();
                }
            }
        }


        /// <summary>
        /// Adds the upload symbols that hold this question's data. Each symbol gets a verifier for
        /// incoming values and a ToExportSymbols delegate that later builds its export symbol. The
        /// arguments for that delegate are stored in ToExportSymbolArgs as [symbol name, exercise]
        /// and read back through oValues.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, System.IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // The question cannot be repeated inside a loop, so any non-empty loop suffix is
            // refused with an exception.
            if (strLoopSuffix != "")
                throw new System.Exception(Name + " is not allowed in a loop.");

            UploadSymbol oSymbol;
            CbcExercise oExercise = lighthouseProject.CbcManager.ExerciseByQuestionName(Name);
            // The count includes the traditional none concept. With 4 concepts plus a traditional
            // none, valid choices are 1 to 5.
            int iConceptsPerTask = oExercise.ConceptsPerTask;

            if (oExercise.NoneOptionSettings.NoneOptTrad)
                iConceptsPerTask++;

            // HTML is removed from the yes/no texts for the verifier's categories. If stripping
            // leaves nothing, the raw text is used so the category still has a name.
            string strDualYes = oExercise.NoneOptionSettings.NoneOptDualYesText.StripHtml(true);
            if (0 == strDualYes.Length)
            {
                strDualYes = oExercise.NoneOptionSettings.NoneOptDualYesText;
            }

            string strDualNo = oExercise.NoneOptionSettings.NoneOptDualNoText.StripHtml(true);
            if (0 == strDualNo.Length)
            {
                strDualNo = oExercise.NoneOptionSettings.NoneOptDualNoText;
            }

            // One verifier shared by every _none symbol built below. It accepts 1 for the yes text
            // and 2 for the no text, matching the value labels given to those symbols.
            var catNone = new CategoryVerifier($"{QuestionType.ToDescription()} Dual Response None",
                new[]
                {
                    new KeyValuePair<string,int>(strDualYes, 1),
                    new KeyValuePair<string,int>(strDualNo, 2)
                });

            switch (oExercise.ResponseType)
            {
                case CbcChoiceTaskResponseType.PerTask:
                    {
                        // The single task answer is an integer that must lie between 1 and the
                        // concept count computed above.
                        oSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = Name,
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<long>()
                            {
                                FieldType = QuestionType.ToDescription(),
                                Min = 1,
                                Max = iConceptsPerTask
                            },
                            Owner = this
                        };

                        // Progress reporting is optional; a null reporter is simply skipped.
                        progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                        oSymbol.ToExportSymbolArgs = new object[] { Name, oExercise };

                        // Runs later, during export. It reads the name and exercise from oValues
                        // rather than from the loop variables, and returns one numeric export
                        // symbol.
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var oCbcExercise = (CbcExercise)oValues[1];
                            var oExportSymbol = new ExportSymbol()
                            {
                                Name = (string)oValues[0],
                                ExportType = ExportFieldType.Numeric
                            };

                            if (oJob.FixedWidths)
                            {
                                // The fixed width is the digit count of ConceptsPerTask; 12
                                // concepts give width 2. The traditional none slot is counted
                                // here.
                                oExportSymbol.Width = (oCbcExercise.ConceptsPerTask + (oCbcExercise.NoneOptionSettings.NoneOptTrad ? 1 : 0)).ToString().Length;
                            }

                            // The label is built from the job's label source flags and HTML
                            // setting.
                            oExportSymbol.VariableLabel = this.GetExportVariableLabel(oJob, oCbcExercise);
                            oExportSymbol.DataTags.Add(Name);

                            return new List<ExportSymbol>() { oExportSymbol };
                        };

                        oSymbolTable.Add(oSymbol);

                        if (oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                        {
                            // The dual-response none answer is owned by the exercise rather than
                            // by this question, and its values are checked by the shared yes/no
                            // verifier.
                            oSymbol = new UploadSymbol()
                            {
                                SymbolUse = enumType,
                                Name = Name + "_none",
                                UploadType = "int",
                                IsGeneratable = true,
                                Verifier = catNone,
                                Owner = oExercise
                            };

                            progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oExercise };

                            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var oSymbolName = (string)oValues[0];

                                var oCbcExercise = (CbcExercise)oValues[1];
                                var oExportSymbol = new ExportSymbol()
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.Numeric,
                                    VariableLabel = Name + "_none - " + oCbcExercise.NoneOptionSettings.NoneOptDualText.Text
                                };
                                
                                oExportSymbol.DataTags.Add(oSymbolName);

                                return new List<ExportSymbol>() { oExportSymbol };
                            };

                            // Value labels 1 and 2 follow the yes/no mapping of catNone. HTML is
                            // removed only when the export job asks for it.
                            oSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                            {
                                var oCbcExercise = (CbcExercise)oValues[1];

                                var yesNoList = new List<ExportSymbol.ValueLabel>() {
                                           new ExportSymbol.ValueLabel(){Value = 1, Label = oCbcExercise.NoneOptionSettings.NoneOptDualYesText.StripHtml(oJob.StripHtmlFromLabels) },
                                           new ExportSymbol.ValueLabel(){Value = 2, Label = oCbcExercise.NoneOptionSettings.NoneOptDualNoText.StripHtml(oJob.StripHtmlFromLabels) }
                                };

                                return yesNoList;
                            };

                            oSymbolTable.Add(oSymbol);
                        }
                    }
                    break;

                case CbcChoiceTaskResponseType.PerConcept:
                    {
                        // One constant-sum verifier is shared by all concept symbols of the task,
                        // so all of them are checked against the same total and error limits.
                        var oConstantSumVerifier = new CbcConstantSumVerifier()
                        {
                            Decimal = oExercise.ConstantSumSettings.AllowDecimals,
                            FieldType = this.QuestionType.ToDescription(),
                            Total = oExercise.ConstantSumSettings.Total,
                            Under = oExercise.ConstantSumSettings.ErrorUnder,
                            Over = oExercise.ConstantSumSettings.ErrorOver
                        };

                        // When every concept must be answered, that rule is appended to the field
                        // type text shown with the verifier.
                        if (oExercise.ConstantSumSettings.RequireSubResponse)
                        {
                            oConstantSumVerifier.FieldType += "\r\nEach Item Required";
                        }

                        // One symbol per concept slot, named Name_1 and upward, with the
                        // traditional none slot included in the count.
                        for (var i = 0; i < iConceptsPerTask; i++)
                        {
                            oSymbol = new UploadSymbol()
                            {
                                SymbolUse = enumType,
                                Name = $"{Name}_{i + 1}",
                                UploadType = oExercise.ConstantSumSettings.AllowDecimals ? "double" : "int",
                                Verifier = oConstantSumVerifier,
                                IsGeneratable = true,
                                Owner = this
                            };

                            progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oExercise };

                            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var oSymbolName = (string)oValues[0];

                                var oCbcExercise = (CbcExercise)oValues[1];
                                var oExportSymbol = new ExportSymbol()
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.Numeric
                                };

                                // Decimal answers are exported with 15 decimal places and wider
                                // fields than whole numbers, both in fixed-width and in free
                                // layouts.
                                if (oCbcExercise.ConstantSumSettings.AllowDecimals)
                                {
                                    oExportSymbol.NumDecimalPlaces = 15;
                                }

                                if (oJob.FixedWidths)
                                {
                                    if (oCbcExercise.ConstantSumSettings.AllowDecimals)
                                    {
                                        oExportSymbol.Width = 25;
                                    }
                                    else
                                    {
                                        oExportSymbol.Width = 9;
                                    }
                                }
                                else if (oCbcExercise.ConstantSumSettings.AllowDecimals)
                                {
                                    oExportSymbol.Width = 16;
                                }

                                oExportSymbol.VariableLabel = this.GetExportVariableLabel(oJob, oCbcExercise);
                                oExportSymbol.DataTags.Add(oSymbolName);

                                return new List<ExportSymbol>() { oExportSymbol };
                            };

                            oSymbolTable.Add(oSymbol);
                        }
                    }
                    break;

                case CbcChoiceTaskResponseType.BestWorst:
                    {
                        // The best pick is an integer between 1 and the concept count, including a
                        // traditional none slot.
                        oSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = Name + "_b",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<long>()
                            {
                                FieldType = QuestionType.ToDescription() + "\r\nBest != Worst",
                                Min = 1,
                                Max = iConceptsPerTask
                            },
                            Owner = this
                        };

                        progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oExercise };

                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var oCbcExercise = (CbcExercise)oValues[1];
                            var oExportSymbol = new ExportSymbol()
                            {
                                Name = (string)oValues[0],
                                ExportType = ExportFieldType.Numeric
                            };

                            if (oJob.FixedWidths)
                            {
                                // Unlike the per-task width, this width counts only the digits of
                                // ConceptsPerTask, without the traditional none slot.
                                oExportSymbol.Width = oCbcExercise.ConceptsPerTask.ToString().Length;
                            }

                            oExportSymbol.VariableLabel = this.GetExportVariableLabel(oJob, oCbcExercise);
                            oExportSymbol.DataTags.Add((string)oValues[0]);

                            return new List<ExportSymbol>() { oExportSymbol };
                        };

                        oSymbolTable.Add(oSymbol);

                        // The worst pick mirrors the best pick: same range, verifier text and
                        // export layout, under the _w name.
                        oSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = Name + "_w",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<long>()
                            {
                                FieldType = QuestionType.ToDescription() + "\r\nBest != Worst",
                                Min = 1,
                                Max = iConceptsPerTask
                            },
                            Owner = this
                        };

                        progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oExercise };

                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var oCbcExercise = (CbcExercise)oValues[1];
                            var oExportSymbol = new ExportSymbol()
                            {
                                Name = (string)oValues[0],
                                ExportType = ExportFieldType.Numeric
                            };

                            if (oJob.FixedWidths)
                            {
                                oExportSymbol.Width = oCbcExercise.ConceptsPerTask.ToString().Length;
                            }

                            oExportSymbol.VariableLabel = this.GetExportVariableLabel(oJob, oCbcExercise);
                            oExportSymbol.DataTags.Add((string)oValues[0]);

                            return new List<ExportSymbol>() { oExportSymbol };
                        };

                        oSymbolTable.Add(oSymbol);

                        // The _none symbol for best/worst is built the same way as in the per-task
                        // case, with the shared verifier and the exercise as owner.
                        if (oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                        {
                            oSymbol = new UploadSymbol()
                            {
                                SymbolUse = enumType,
                                Name = Name + "_none",
                                UploadType = "int",
                                IsGeneratable = true,
                                Verifier = catNone,
                                Owner = oExercise
                            };

                            progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oExercise };

                            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var oSymbolName = (string)oValues[0];

                                var oCbcExercise = (CbcExercise)oValues[1];
                                var oExportSymbol = new ExportSymbol()
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.Numeric,
                                    VariableLabel = Name + "_none - " + oCbcExercise.NoneOptionSettings.NoneOptDualText.Text
                                };

                                oExportSymbol.DataTags.Add(oSymbolName);

                                return new List<ExportSymbol>() { oExportSymbol };
                            };

                            oSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                            {
                                var oCbcExercise = (CbcExercise)oValues[1];

                                var yesNoList = new List<ExportSymbol.ValueLabel>() {
                                           new ExportSymbol.ValueLabel(){Value = 1, Label = oCbcExercise.NoneOptionSettings.NoneOptDualYesText.StripHtml(oJob.StripHtmlFromLabels) },
                                           new ExportSymbol.ValueLabel(){Value = 2, Label = oCbcExercise.NoneOptionSettings.NoneOptDualNoText.StripHtml(oJob.StripHtmlFromLabels) }
                                };

                                return yesNoList;
                            };

                            oSymbolTable.Add(oSymbol);
                        }
                    }
                    break;
                // Response types not handled above add no upload symbols and raise no error.
                default:
                    break;
            }
        }

        /// <summary>
        /// The question registers no extra names, so both lists are returned unchanged.
        /// </summary>
        public void GetAdditionalNames(System.Collections.Generic.List<string> oManagedNames, System.Collections.Generic.List<int> oNameTypes)
        {
            return;
        }

        /// <summary>
        /// With no extra names registered, there is nothing to rename.
        /// </summary>
        public void RenameAdditionalNames(Hashtable oNames)
        {
            return;
        }

        /// <summary>
        /// Nothing is checked for this question; oResults is left as passed in.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
            return;
        }

        /// <summary>
        /// With no Qst object, GetQstObject returns null; the page-list form is built by
        /// GetQstObjectForPageListSection.
        /// </summary>
        public bool HasQstObject
        {
            get { return false; }
        }

        public int QstOffset { get; set; }
        public Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            return null;
        }

        /// <summary>
        /// Builds a "Quest" dictionary whose lookup expression embeds Name inside literal braces
        /// and quotes. For "Q" it reads $authlib::GlobalQuestNameLookup{"Q"}. The entries hold the
        /// name, the Qst type code of QuestionType and the current QstOffset; scriptManager is not
        /// used.
        /// </summary>
        public Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObjectForPageListSection(Desktop.Data.Lighthouse.Scripting.ICalvaVelManager scriptManager)
        {
            return new Desktop.Data.Lighthouse.QstItem.Core.QstNamedItemDictionary(
                "Quest",
                $"$authlib::GlobalQuestNameLookup{{\"{Name}\"}}")
                    {
                        { "name", new Desktop.Data.Lighthouse.QstItem.Core.QstString(Name) },
                        { "type", new Desktop.Data.Lighthouse.QstItem.Core.QstInteger(QuestionType.ToQstType(), -1) },
                        { "offset", new Desktop.Data.Lighthouse.QstItem.Core.QstOffset(QstOffset) }
                    };
        }

        /// <summary>
        /// Random and fixed tasks get their own data categories; every other question type falls
        /// back to the system category.
        /// </summary>
        public global::LighthouseStudio.Core.Abstractions.DataCategory Category
        {
            get
            {
                return this.QuestionType switch
                {
                    QuestionType.CbcRandom => global::LighthouseStudio.Core.Abstractions.DataCategory.CbcRandomTask,
                    QuestionType.CbcFixed => global::LighthouseStudio.Core.Abstractions.DataCategory.CbcFixedTask,
                    _ => global::LighthouseStudio.Core.Abstractions.DataCategory.CbcSystem
                };
            }
        }

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // Every call throws, whatever its arguments.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the dual-response none variable has value labels: 1 for the yes text and 2 for the
        /// no text. Any other export name gets null.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            if (exportName == this.Name + "_none")
            {
                // Unlike the upload-symbol labels, the texts here are returned without removing
                // HTML.
                var cbcExercise = lighthouseProject.CbcManager.ExerciseByQuestionName(this.Name);

                return new[]
                {
                    new ExportSymbol.ValueLabel()
                    {
                        Value = 1,
                        Label = cbcExercise.NoneOptionSettings.NoneOptDualYesText
                    },
                    new ExportSymbol.ValueLabel()
                    {
                        Value = 2,
                        Label = cbcExercise.NoneOptionSettings.NoneOptDualNoText
                    },
                };
            }

            return null;
        }

        /// <summary>
        /// Builds the export variable label
        /// </summary>
        /// <param name="oJob"></param>
        /// <param name="oCbcExercise"></param>
        /// <returns></returns>
        private string GetExportVariableLabel(ICreateExportSymbols oJob, CbcExercise oCbcExercise)
        {
            // Starts with "Name - " and appends each part the job selects, each followed by a
            // space. With only the Header1 flag set, Name "Q" and header "Pick one", the label is
            // "Q - Pick one ".
            var variableLabel = this.Name + " - ";

            if (oJob.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header1))
            {
                variableLabel += oCbcExercise.CBCTaskTemplate.Header1.Text + " ";
            }

            if (oJob.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header2))
            {
                variableLabel += oCbcExercise.CBCTaskTemplate.Header2.Text + " ";
            }

            if (oJob.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Additional))
            {
                // The best and worst labels are added through their Text.
                variableLabel += oCbcExercise.CBCTaskTemplate.BestLabel.Text + " " + oCbcExercise.CBCTaskTemplate.WorstLabel.Text + " ";
            }

            // HTML is stripped once from the whole label at the end, so Name and template texts
            // are cleaned together.
            if (oJob.StripHtmlFromLabels)
            {
                variableLabel = variableLabel.StripHtml(true);
            }

            return variableLabel;
        }
        #endregion
        #endregion
    }
}
