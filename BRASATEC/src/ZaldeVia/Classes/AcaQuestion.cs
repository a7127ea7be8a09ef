/*
 * Describes one question of an ACA exercise. It stores only its name, its type (rating,
 * importance, pair or calibration) and print settings, and reads anchors, headers and attributes
 * from the exercise that the project's AcaManager finds by the question name. The same object is
 * saved to a versioned text stream and to clipboard XML, printed into a study listing, declared as
 * script variables and turned into upload symbols. Printing shares the dictSettings table across
 * questions, so each exercise template is printed once per type. Upload symbols carry their
 * exercise and indices in ToExportSymbolArgs, and their export callbacks read these back by
 * position to build labels, widths and the data getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds no exercise content itself. Every method that needs anchors, headers or attributes
    /// looks up the exercise by Name, so Name must match a question known to the project's
    /// AcaManager.
    /// </summary>
    public class AcaQuestion : IQuestion, IMessageEventListener, IPrintSurvey, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// GetElement writes this as the version attribute. SetElement ignores any element whose
        /// version differs, so the question is left unchanged.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "question";
        /// <summary>
        /// Save always writes this value, and Load accepts versions 1 and 2. Raising it needs a
        /// matching case in Load.
        /// </summary>
        protected const int CurrentFileVersion = 2;

        /// <summary>
        /// The print settings are created here so that loading a version 1 stream, which reads only
        /// the name, still leaves usable defaults.
        /// </summary>
        public AcaQuestion()
        {
            QuestionPS = new PrintSettings();
        }

        public PrintSettings QuestionPS { get; set; }

        /// <summary>
        /// Builds the importance upload symbol. Answers are checked against 1 to the number of
        /// importance anchors, so a 4-anchor template accepts 1 to 4. oClosureValues must hold the
        /// symbol name, the AcaExercise and the zero-based attribute index, in that order, because
        /// ToExportSymbols reads them back by position and casts them.
        /// </summary>
        public static UploadSymbol CreateAcaImportanceSymbol(string strName, AcaExercise oAcaExercise,
            SymbolUsageContext enumType, IDataOwner owner, object[] oClosureValues)
        {
            UploadSymbol oSymbol = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = strName,
                Owner = owner,
                UploadType = "text",
                IsGeneratable = true,
                Verifier =
                    new RangeVerifier<long>
                    {
                        FieldType =
                            EnumerationExtensions.ToDescription<QuestionType>(QuestionType.AcaImportance),
                        Max = oAcaExercise.ACAImpTemplate.Anchors.Count,
                        Min = 1
                    },
                ToExportSymbolArgs = oClosureValues,
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    // The callback reads the values from the arguments stored on the symbol, not
                    // from the captured parameters, so the export side uses whatever
                    // ToExportSymbolArgs holds at that time.
                    string strSymbolName = (string)oValues[0];
                    AcaExercise ae = (AcaExercise)oValues[1];
                    int nAttListIndex = (int)oValues[2];
                    ExportSymbol oSymbolA = new ExportSymbol
                    {
                        Name = strSymbolName,
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = GetVariableLabel(strSymbolName, oJob,
                            ae.ACAImpTemplate.Header1Text.Text,
                            ae.ACAImpTemplate.Header2Text.Text,
                            ae.AttManager[nAttListIndex].GetInternalLabelOrDisplayText()),
                        DataCallback = r => GetSymbolData(r, oJob, strSymbolName),
                        DataTags = new List<string> { strSymbolName },
                        Width = oJob.FixedWidths ? 3 : 1
                    };
                    return new[] { oSymbolA }.ToList();
                }
            };
            return oSymbol;
        }

        #region ICloneable members

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies the name, the type and a separate clone of the print settings. QstOffset is not
        /// copied and starts at its default.
        /// </summary>
        public IQuestion Clone()
        {
            return new AcaQuestion
            {
                Name = Name,
                QuestionType = QuestionType,
                QuestionPS = QuestionPS.Clone()
            };
        }

        #endregion

        #region IMessageEventListener members

        /// <summary>
        /// Uses the runtime type name, so a derived class registers under its own id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent,
            IDictionary<string, object> dependencies)
        {
            // Only a question whose current name equals the event's old name takes the new name.
            // Other events and other questions are ignored, and an empty response is returned in
            // every case.
            if (messageEvent is QuestionRenamedEvent evt && Name == evt.OldName) Name = evt.NewName;

            return new MessageEventResponse();
        }

        #endregion

        #region IClipboardXml members

        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Produces the element that SetElement reads back: the version attribute, the name, the
        /// print settings element and the type as enum text.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                QuestionPS.GetElement(),
                new XElement("type", QuestionType));
        }

        public void SetElement(XElement xml)
        {
            // An element with another name or version is ignored without notice, and the current
            // state stays as it was.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                QuestionPS.SetElement(xml.Element("printSettings"));

                // The type is parsed case-insensitively from the enum text that GetElement wrote.
                QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType), xml.Element("type").Value, true);
            }
        }

        #endregion

        #region IPrintSurvey Members

        /// <summary>
        /// Yields a single node, named after the question, for the print-survey tree.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            var node = QuestionPS.GetCheckTreeViewNode();
            node.Name = Name;
            yield return node;
        }

        /// <summary>
        /// Takes the first node off the shared list, the one GetTreeViewNodes produced for this
        /// question. Callers must therefore pass nodes in the same order the questions produced
        /// them, and the remaining nodes are left for the next question.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            var node = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            return QuestionPS.SetCheckTreeViewNode(node);
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce,
            ref Hashtable dictSettings)
        {
            // The project must be present in dependencies under this key. The local printers below
            // capture it to find the exercise.
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // Prints the non-empty parts of the rating template in a fixed order: the two headers,
            // the scale header, the anchors, then the footer. With bLabels each part gets a label;
            // without it, a blank line separates the parts.
            void PrintStudyAcaRating(IPrintToFile f, Hashtable g, bool bLabels)
            {
                var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
                // The key combines the question kind and the exercise id. The template is therefore
                // printed once per exercise and type, and later questions in the same exercise
                // point back to the first question's name.
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACARAT + "_" + ae.ExerciseId;

                f.Label2("Additional Settings");
                f.WriteLine("See ACA Section");
                f.ShortSeparator();

                if (g.Contains(strKey))
                {
                    f.WriteLine("");
                    // Later questions print only a reference line, for example "[See Rate for
                    // template]" when a question named Rate printed the template first.
                    f.WriteLine($"[See {Convert.ToString(g[strKey])} for template]");
                }
                else
                {
                    g.Add(strKey, Name);
                    if (ae.ACARatTemplate.Header1Text.Text != "")
                    {
                        if (bLabels)
                            f.Label1("Header 1");
                        else
                            f.WriteLine("");
                        f.WriteLine(ae.ACARatTemplate.Header1Text.Text);
                    }

                    if (ae.ACARatTemplate.Header2Text.Text != "")
                    {
                        if (bLabels)
                            f.Label1("Header 2");
                        else
                            f.WriteLine("");
                        f.WriteLine(ae.ACARatTemplate.Header2Text.Text);
                    }

                    if (ae.ACARatTemplate.ScaleHeaderText.Text != "")
                    {
                        if (bLabels)
                            f.Label1("Scale Header");
                        else
                            f.WriteLine("");
                        f.WriteLine(ae.ACARatTemplate.ScaleHeaderText.Text);
                    }

                    // Anchors are numbered by their position, not by how many were printed. If
                    // anchor 2 is empty, the output shows Anchor Text 1 and then Anchor Text 3.
                    for (var i = 0; i < ae.ACARatTemplate.Anchors.Count; i++)
                        if (ae.ACARatTemplate.Anchors[i].Text != "")
                        {
                            if (bLabels)
                                f.Label1("Anchor Text " + (i + 1));
                            else
                                f.WriteLine("");
                            f.WriteLine(ae.ACARatTemplate.Anchors[i].Text);
                        }

                    if (ae.ACARatTemplate.FooterText.Text != "")
                    {
                        if (bLabels)
                            f.Label1("Footer");
                        else
                            f.WriteLine("");
                        f.WriteLine(ae.ACARatTemplate.FooterText.Text);
                    }
                }
            }

            // Follows the rating printer's pattern but uses the importance kind in the key, so the
            // rating and importance templates of one exercise are each printed once. It adds Level
            // Text after the anchors.
            void PrintStudyAcaImportance(IPrintToFile i, Hashtable j, bool bLabels)
            {
                var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACAIMP + "_" + ae.ExerciseId;

                i.Label2("Additional Settings");
                i.WriteLine("See ACA Section");
                i.ShortSeparator();

                if (j.Contains(strKey))
                {
                    i.WriteLine("");
                    i.WriteLine($"[See {Convert.ToString(j[strKey])} for template]");
                }
                else
                {
                    // The name is recorded before printing, so later importance questions of this
                    // exercise print only a reference to this one.
                    j.Add(strKey, Name);
                    if (ae.ACAImpTemplate.Header1Text.Text != "")
                    {
                        if (bLabels)
                            i.Label1("Header 1");
                        else
                            i.WriteLine("");
                        i.WriteLine(ae.ACAImpTemplate.Header1Text.Text);
                    }

                    if (ae.ACAImpTemplate.Header2Text.Text != "")
                    {
                        if (bLabels)
                            i.Label1("Header 2");
                        else
                            i.WriteLine("");
                        i.WriteLine(ae.ACAImpTemplate.Header2Text.Text);
                    }

                    if (ae.ACAImpTemplate.ScaleHeaderText.Text != "")
                    {
                        if (bLabels)
                            i.Label1("Scale Header");
                        else
                            i.WriteLine("");
                        i.WriteLine(ae.ACAImpTemplate.ScaleHeaderText.Text);
                    }

                    for (var k = 0; k < ae.ACAImpTemplate.Anchors.Count; k++)
                        if (ae.ACAImpTemplate.Anchors[k].Text != "")
                        {
                            if (bLabels)
                                i.Label1("Anchor Text " + (k + 1));
                            else
                                i.WriteLine("");
                            i.WriteLine(ae.ACAImpTemplate.Anchors[k].Text);
                        }

                    if (ae.ACAImpTemplate.LevelText.Text != "")
                    {
                        if (bLabels)
                            i.Label1("Level Text");
                        else
                            i.WriteLine("");
                        i.WriteLine(ae.ACAImpTemplate.LevelText.Text);
                    }

                    if (ae.ACAImpTemplate.FooterText.Text != "")
                    {
                        if (bLabels)
                            i.Label1("Footer");
                        else
                            i.WriteLine("");
                        i.WriteLine(ae.ACAImpTemplate.FooterText.Text);
                    }
                }
            }

            // Prints the pair template: headers, anchors, Or Text and footer. No scale header is
            // printed for this type.
            void PrintStudyAcaPair(IPrintToFile l, Hashtable m, bool bLabels)
            {
                var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACAPAR + "_" + ae.ExerciseId;

                l.Label2("Additional Settings");
                l.WriteLine("See ACA Section");
                l.ShortSeparator();

                if (m.Contains(strKey))
                {
                    l.WriteLine("");
                    l.WriteLine($"[See {Convert.ToString(m[strKey])} for template]");
                }
                else
                {
                    m.Add(strKey, Name);
                    if (ae.ACAParTemplate.Header1Text.Text != "")
                    {
                        if (bLabels)
                            l.Label1("Header 1");
                        else
                            l.WriteLine("");
                        l.WriteLine(ae.ACAParTemplate.Header1Text.Text);
                    }

                    if (ae.ACAParTemplate.Header2Text.Text != "")
                    {
                        if (bLabels)
                            l.Label1("Header 2");
                        else
                            l.WriteLine("");
                        l.WriteLine(ae.ACAParTemplate.Header2Text.Text);
                    }

                    for (var n = 0; n < ae.ACAParTemplate.Anchors.Count; n++)
                        if (ae.ACAParTemplate.Anchors[n].Text != "")
                        {
                            if (bLabels)
                                l.Label1("Anchor Text " + (n + 1));
                            else
                                l.WriteLine("");
                            l.WriteLine(ae.ACAParTemplate.Anchors[n].Text);
                        }

                    if (ae.ACAParTemplate.OrText.Text != "")
                    {
                        if (bLabels)
                            l.Label1("Or Text");
                        else
                            l.WriteLine("");
                        l.WriteLine(ae.ACAParTemplate.OrText.Text);
                    }

                    if (ae.ACAParTemplate.FooterText.Text != "")
                    {
                        if (bLabels)
                            l.Label1("Footer");
                        else
                            l.WriteLine("");
                        l.WriteLine(ae.ACAParTemplate.FooterText.Text);
                    }
                }
            }

            // The calibration template prints only the two headers and the footer, with no
            // anchors.
            void PrintStudyAcaCalibration(IPrintToFile o, Hashtable p, bool bLabels)
            {
                var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACACAL + "_" + ae.ExerciseId;

                o.Label2("Additional Settings");
                o.WriteLine("See ACA Section");
                o.ShortSeparator();

                if (p.Contains(strKey))
                {
                    o.WriteLine("");
                    o.WriteLine($"[See {Convert.ToString(p[strKey])} for template]");
                }
                else
                {
                    p.Add(strKey, Name);
                    if (ae.ACACalTemplate.Header1Text.Text != "")
                    {
                        if (bLabels)
                            o.Label1("Header 1");
                        else
                            o.WriteLine("");
                        o.WriteLine(ae.ACACalTemplate.Header1Text.Text);
                    }

                    if (ae.ACACalTemplate.Header2Text.Text != "")
                    {
                        if (bLabels)
                            o.Label1("Header 2");
                        else
                            o.WriteLine("");
                        o.WriteLine(ae.ACACalTemplate.Header2Text.Text);
                    }

                    if (ae.ACACalTemplate.FooterText.Text != "")
                    {
                        if (bLabels)
                            o.Label1("Footer");
                        else
                            o.WriteLine("");
                        o.WriteLine(ae.ACACalTemplate.FooterText.Text);
                    }
                }
            }

            // Unchecked questions are skipped unless the caller forces printing.
            if (!QuestionPS.Checked && !bForce) return;

            // The name and type lines are printed for every question that gets past the check,
            // whatever its type.
            oFile.Header3("Question Name: " + Name);
            oFile.Label2("Type");
            oFile.WriteLine(EnumerationExtensions.ToDescription(QuestionType));

            // Header labels are switched on by the presence of this key in dictSettings alone; its
            // value is never read.
            var bHeaderLabels =
                dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            // Types without a case here, such as AcaUnacceptable, print only the name and type
            // lines.
            switch (QuestionType)
            {
                case QuestionType.AcaRating:
                    PrintStudyAcaRating(oFile, dictSettings, bHeaderLabels);
                    break;
                case QuestionType.AcaImportance:
                    PrintStudyAcaImportance(oFile, dictSettings, bHeaderLabels);
                    break;
                case QuestionType.AcaPair:
                    PrintStudyAcaPair(oFile, dictSettings, bHeaderLabels);
                    break;
                case QuestionType.AcaCalibration:
                    PrintStudyAcaCalibration(oFile, dictSettings, bHeaderLabels);
                    break;
            }
        }

        #endregion

        #region IPersistData members

        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            // The first line of a saved question is its version number.
            var iFileVersionNum = reader.ReadLineInt32();
            // Older files need the user's consent through ShouldConvert, and refusing aborts with
            // ProjectConversionCanceledException. A version below 1 also goes through this prompt
            // before the switch rejects it as invalid.
            if (iFileVersionNum < 2)
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();

            Action load;
            switch (iFileVersionNum)
            {
                case 1:
                    // Version 1 held only the name, so the print settings keep the defaults set in
                    // the constructor.
                    load = () =>
                    {
                        Name = reader.ReadLine();
                    }; break;
                case 2:
                    load = () =>
                    {
                            Name = reader.ReadLine();
                            QuestionPS.Load(reader, projectConversion, dependencies);
                    }; break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            load();
        }

        /// <summary>
        /// Writes the version, the name and then the print settings. Load's version 2 case reads
        /// them back in exactly this order, so both must change together.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Version
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode methods

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Skips;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode members

        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // no conversion necessary.
        }

        #endregion

        #region IQuestion Members

        public QuestionType QuestionType { get; set; }

        public bool IsClipboardable => false;

        public string Name { get; set; }

        /// <summary>
        /// Each read returns a newly built SkipList, and the setter discards what it is given, so
        /// skips are never stored on this question.
        /// </summary>
        public SkipList Skips
        {
            get => new SkipList();
            set { }
        }

        /// <summary>
        /// Contributes nothing to this count and returns 0.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return default;
        }

        /// <summary>
        /// This is a lazy iterator. The exercise lookup, and the NotSupportedException for other
        /// types, only happen when the result is enumerated.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);

            switch (QuestionType)
            {
                case QuestionType.AcaRating:
                    {
                        // GetQuestionNum is one-based, hence the minus one to index AttManager.
                        // For question Rate with number 2, whose attribute at index 1 has 4
                        // levels, the loop yields Rate_1 to Rate_4.
                        var i = ae.GetQuestionNum(Name, QuestionType) - 1;
                        var nCountSize = ae.AttManager[i].Count;

                        for (var j = 0; j < nCountSize; j++) yield return $"{Name}_{j + 1}";
                        break;
                    }

                // These types store one value each, named after the question itself.
                case QuestionType.AcaImportance:
                case QuestionType.AcaPair:
                case QuestionType.AcaCalibration:
                    yield return Name;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject,
            ref SymbolTableBuilder symbolTable)
        {
            // Unlike GetVariableSymbolNames this runs eagerly, so an unsupported type throws as
            // soon as it is called.
            var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
            switch (QuestionType)
            {
                case QuestionType.AcaRating:
                    {
                        var i = ae.GetQuestionNum(Name, QuestionType) - 1;

                        // When no attributes are defined, the rating case declares nothing and the
                        // index is never used.
                        if (ae.AttManager.Any())
                        {
                            var nCountSize = ae.AttManager[i].Count;

                            // Rating levels are declared as integers, using the same Name_n names
                            // that GetVariableSymbolNames yields.
                            for (var j = 0; j < nCountSize; j++)
                                symbolTable.AddVariableDeclaration(
                                    $"{Name}_{j + 1}",
                                    CalvaVelType.Integer,
                                    CalvaVelType.NullableInteger);
                        }

                        break;
                    }

                case QuestionType.AcaImportance:
                case QuestionType.AcaPair:
                case QuestionType.AcaCalibration:
                    // Importance, pair and calibration values are declared as floats.
                    symbolTable.AddVariableDeclaration(
                        Name,
                        CalvaVelType.Float,
                        CalvaVelType.NullableFloat);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }


        #endregion

        #region Upload Symbol Table Methods

        /// <summary>
        /// Loads the upload symbol and adds it to the collection passed in
        /// </summary>
        /// <param name="oSymbolTable"></param>
        /// <param name="enumType"></param>
        /// <param name="progress"></param>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject,
            IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // Any non-empty loop suffix raises an exception, since these questions cannot be
            // placed inside a loop.
            if (strLoopSuffix != "")
                throw new Exception(Name + " is not allowed in a loop.");
            // generate export symbols
            var ae = lighthouseProject.AcaManager.ExerciseByQuestionName(Name);
            // AcaUnacceptable and any other type match no case and add no symbols.
            switch (QuestionType)
            {
                case QuestionType.AcaImportance:
                    if (progress != null) progress.Report(new ProgressUpdate(0d, "Loading upload symbol " + Name));
                    // The third closure value is the zero-based attribute index of this importance
                    // question.
                    var oSymbolImpor = CreateAcaImportanceSymbol(Name, ae, enumType, this,
                        new object[] { Name, ae, ae.GetQuestionNum(Name, QuestionType) - 1 });

                    oSymbolTable.Add(oSymbolImpor);
                    break;
                case QuestionType.AcaPair:
                    // Pair answers are checked against 1 to the number of pair anchors. The label
                    // has no additional text, and the width is set only for fixed-width jobs, so
                    // other jobs get the ExportSymbol default.
                    var oSymbolPair = new UploadSymbol
                    {
                        SymbolUse = enumType,
                        Name = Name,
                        UploadType = "text",
                        IsGeneratable = true,
                        Verifier =
                            new RangeVerifier<long>
                            {
                                FieldType = EnumerationExtensions
                                    .ToDescription(QuestionType),
                                Max = ae.ACAParTemplate.Anchors.Count,
                                Min = 1
                            },
                        Owner = this
                    };

                    if (progress != null)
                        progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbolPair.Name));

                    // The lambda reads these arguments back by position: first the name, then the
                    // exercise.
                    oSymbolPair.ToExportSymbolArgs = new object[] { oSymbolPair.Name, ae };
                    oSymbolPair.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var strSymbolName = (string)oValues[0];
                        var ae1 = (AcaExercise)oValues[1];

                        var oSymbol = new ExportSymbol
                        {
                            Name = strSymbolName,
                            ExportType = ExportFieldType.Numeric,
                            DataCallback = oRespRec => GetSymbolData(oRespRec, oJob, strSymbolName)
                        };

                        if (oJob.FixedWidths) oSymbol.Width = 3;

                        // The label uses this question's Name, which here equals the symbol name.
                        oSymbol.VariableLabel =
                            GetVariableLabel(Name, oJob, ae1.ACAParTemplate.Header1Text.Text,
                                ae1.ACAParTemplate.Header2Text.Text, "");
                        oSymbol.DataTags.Add(strSymbolName);

                        return new[] { oSymbol }.ToList();
                    };
                    oSymbolTable.Add(oSymbolPair);
                    break;
                case QuestionType.AcaCalibration:
                    // Calibration answers use the template's own CalAnchorMin to CalAnchorMax
                    // range instead of 1 to the anchor count.
                    var oSymbolCalib = new UploadSymbol
                    {
                        SymbolUse = enumType,
                        Name = Name,
                        UploadType = "text",
                        IsGeneratable = true,
                        Verifier =
                            new RangeVerifier<long>
                            {
                                FieldType = EnumerationExtensions
                                    .ToDescription(QuestionType),
                                Max = ae.ACACalTemplate.CalAnchorMax,
                                Min = ae.ACACalTemplate.CalAnchorMin
                            },
                        Owner = this
                    };
                    if (progress != null)
                        progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbolCalib.Name));

                    oSymbolCalib.ToExportSymbolArgs = new object[] { oSymbolCalib.Name, ae };
                    oSymbolCalib.ToExportSymbols = (oJob, oR, oV) =>
                    {
                        var strSymbolName = (string)oV[0];
                        var _ae = (AcaExercise)oV[1];
                        var oSymbol = new ExportSymbol
                        {
                            Name = strSymbolName,
                            ExportType = ExportFieldType.Numeric,
                            DataCallback = delegate (RespondentRecord oRespRec) { return GetSymbolData(oRespRec, oJob, strSymbolName); }
                        };

                        if (oJob.FixedWidths) oSymbol.Width = 3;

                        oSymbol.VariableLabel = GetVariableLabel(Name, oJob, _ae.ACACalTemplate.Header1Text.Text,
                            _ae.ACACalTemplate.Header2Text.Text, "");
                        oSymbol.DataTags.Add(strSymbolName);

                        return new[] { oSymbol }.ToList();
                    };

                    oSymbolTable.Add(oSymbolCalib);
                    break;
                case QuestionType.AcaRating:
                    // Uses the same one-based to zero-based conversion as GetVariableSymbolNames.
                    // One upload symbol is made per level, named Name_1 to Name_n.
                    var nAcaAttIdx = ae.GetQuestionNum(Name, QuestionType) - 1;
                    var nCountSize = ae.AttManager[nAcaAttIdx].Count;

                    for (var nRows = 1; nRows <= nCountSize; nRows++)
                    {
                        // Rating symbols upload as int and accept 1 to the number of rating
                        // anchors.
                        var oSymbolRateNames = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_" + nRows,
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier =
                                new RangeVerifier<long>
                                {
                                    FieldType = EnumerationExtensions.ToDescription(QuestionType),
                                    Max = ae.ACARatTemplate.Anchors.Count,
                                    Min = 1
                                },
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbolRateNames.Name));

                        // The closure arguments are the symbol name, the exercise, the attribute
                        // index and the zero-based level index, so Rate_3 carries level index 2.
                        oSymbolRateNames.ToExportSymbolArgs = new object[] { oSymbolRateNames.Name, ae, nAcaAttIdx, nRows - 1 };
                        oSymbolRateNames.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var strSymbolName = (string)oValues[0];
                            var ae1 = (AcaExercise)oValues[1];
                            var nAcaAttIdx1 = (int)oValues[2];
                            var nRows1 = (int)oValues[3];

                            var strLevelText = ae1.AttManager[nAcaAttIdx1].GetInternalLabelOrDisplayText();
                            var oSymbol = new ExportSymbol
                            {
                                Name = strSymbolName,
                                ExportType = ExportFieldType.Numeric
                            };

                            if (oJob.FixedWidths) oSymbol.Width = 3;

                            // The label starts with the bare question Name, not Rate_3. Its
                            // additional text joins the attribute label and the level label with a
                            // space, for example "Color Red".
                            oSymbol.VariableLabel = GetVariableLabel(Name, oJob, ae1.ACARatTemplate.Header1Text.Text,
                                ae1.ACARatTemplate.Header2Text.Text,
                                strLevelText + " " + ae1.AttManager[nAcaAttIdx1][nRows1].GetInternalLabelOrDisplayText());
                            oSymbol.DataTags.Add(strSymbolName);

                            return new[] { oSymbol }.ToList();
                        };
                        oSymbolTable.Add(oSymbolRateNames);
                    }

                    break;
            }
        }


        /// <summary>
        /// The body is empty, so nothing is added to either list.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        /// <summary>
        /// The body is empty, so renames passed in are not applied here.
        /// </summary>
        public void RenameAdditionalNames(Hashtable oNames)
        {
        }

        #endregion

        #region Verify Methods

        /// <summary>
        /// No checks are run and nothing is added to oResults.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
        }

        #endregion

        #region IWriteExportFormats members

        /// <summary>
        /// No Qst object is produced; GetQstObject returns null to match.
        /// </summary>
        public bool HasQstObject => false;
        public int QstOffset { get; set; }

        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            return null;
        }

        /// <summary>
        /// Builds the page-list entry as a named dictionary keyed by a lookup expression on the
        /// question name. It holds the name, the numeric Qst type and the QstOffset assigned from
        /// outside.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            return new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}")
            {
                {"name", new QstString(Name)},
                {"type", new QstInteger(QuestionType.ToQstType())},
                {"offset", new QstOffset(QstOffset)}
            };
        }

        #endregion

        #region IStudyNode Members

        /// <summary>
        /// Maps each ACA type to its data category; any other type falls back to AcaSystem.
        /// </summary>
        public DataCategory Category
        {
            get
            {
                switch (QuestionType)
                {
                    case QuestionType.AcaCalibration:
                        return DataCategory.AcaCalibration;
                    case QuestionType.AcaImportance:
                        return DataCategory.AcaImportance;
                    case QuestionType.AcaPair:
                        return DataCategory.AcaPair;
                    case QuestionType.AcaRating:
                        return DataCategory.AcaRating;
                    case QuestionType.AcaUnacceptable:
                        return DataCategory.AcaUnacceptable;
                    default:
                        return DataCategory.AcaSystem;
                }
            }
        }
        #endregion

        #region Export Symbol methods

        /// <summary>
        ///     Gets a list of the valid values of a variable and their corresponding labels for export to TDMs
        /// </summary>
        /// <param name="lighthouseProject"></param>
        /// <param name="exportName"></param>
        /// <returns>List of ValueLabels</returns>
        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null, so no value labels are offered for these variables.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            return null;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds the label as "&lt;name&gt; - " followed by each part whose flag is set in
        /// SPSSVariableLabelSource, each part with a trailing space. For name Q1 with flags Header1
        /// and Additional, header "Rate" and additional text "Color", the result is "Q1 - Rate
        /// Color ". HTML is stripped only after the parts are joined, and only when the job asks
        /// for it.
        /// </summary>
        private static string GetVariableLabel(string strName, ICreateExportSymbols oJob,
            string strHeader1Text, string strHeader2Text, string strAdditionalText)
        {
            var strVarLabelSrc = strName + " - ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                strVarLabelSrc += strHeader1Text + " ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                strVarLabelSrc += strHeader2Text + " ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
                strVarLabelSrc += strAdditionalText + " ";

            if (oJob.StripHtmlFromLabels) strVarLabelSrc = strVarLabelSrc.StripHtml();

            return strVarLabelSrc;
        }

        /// <summary>
        /// Returns the stored text up to the first comma together with a blank flag. A stored value
        /// of "3,0.5" gives ("3", false), and an empty entry gives ("", true).
        /// </summary>
        private static Tuple<string, bool> GetSymbolData(RespondentRecord oRespRec, ICreateExportSymbols oJob,
            string strSymbolName)
        {
            string strData;
            bool blankValue;

            if (oRespRec.NotEmpty(strSymbolName))
            {
                strData = oRespRec.GetNonNullString(strSymbolName);
                strData = strData.Substring(0, strData.IndexOf(','));
                blankValue = false;
            }
            else
            {
                strData = "";
                blankValue = true;
            }

            return Tuple.Create(strData, blankValue);
        }
        #endregion
    }
}
