/*
 * Prints, persists and derives survey variables for a MaxDiff question whose content lives in an
 * exercise that the project's MaxDiffManager finds by this question's Name. The question itself
 * holds only Name, QuestionType, print settings and a Qst offset. Every project-facing method
 * looks the exercise up again by Name, so the rename handler keeping Name current is what keeps
 * that link. The exercise's response type and indirect-scaling setting decide which of the Name_b,
 * Name_w and Name_anchor variables exist in names, declarations, upload symbols, value labels and
 * export symbols. Printing shares a Hashtable with its caller so that one exercise's template is
 * printed once.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using global::LighthouseStudio.Core.Abstractions;
    using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
    using BRASATEC.Data.MaxDiff.Abstractions;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Scripting;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.MessageEvents;
    using BRASATEC.Shared.Progress.Abstractions;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using PrintStudyNames = BRASATEC.ZaldeVia.Modules.PrintStudyNames;
    using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
    using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

    public class MaxDiffQuestion : IQListQuestion, ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// SetElement ignores any XML whose version attribute is not exactly this string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "question";
        /// <summary>
        /// Save always writes this version, and Load accepts versions 1 and 2.
        /// </summary>
        protected const int CurrentFileVersion = 2;

        public MaxDiffQuestion()
        {
            // Created here so that Load, SetElement and PrintToFile can use QuestionPS without a
            // null check.
            QuestionPS = new PrintSettings();

            QuestionType = QuestionType.MaxDiff;
        }

        public PrintSettings QuestionPS { get; set; }

        #region ICloneable

        object ICloneable.Clone() => this.Clone();

        /// <summary>
        /// Only Name, QuestionType and the result of QuestionPS.Clone() are set on the new
        /// instance; QstOffset keeps its default of 0.
        /// </summary>
        public IQuestion Clone() => new MaxDiffQuestion
        {
            Name = Name,
            QuestionType = QuestionType,
            QuestionPS = this.QuestionPS.Clone()
        };

        #endregion

        #region IMessageEventListener

        /// <summary>
        /// Returns the runtime type name, so every instance of this class reports the same Id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Any other event type is ignored, but it still gets an empty response.
            if (messageEvent is QuestionRenamedEvent oQuestionRenameEvent)
            {
                // The string comparison is ordinal and case-sensitive. For example, with OldName
                // "MD1" and NewName "MD2", only a question named exactly "MD1" becomes "MD2".
                if(Name == oQuestionRenameEvent.OldName)
                {
                    Name = oQuestionRenameEvent.NewName;
                }
            }

            return new MessageEventResponse();
        }

        #endregion

        #region IClipboardXml

        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Produces &lt;question version="1"&gt;&lt;name&gt;…&lt;/name&gt;, then the print settings
        /// element, then &lt;type&gt;…&lt;/type&gt;&lt;/question&gt;. The type is written as the
        /// enum name.
        /// </summary>
        public XElement GetElement() =>
            new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                this.QuestionPS.GetElement(),
                new XElement("type", this.QuestionType));

        public void SetElement(XElement xml)
        {
            // Both the element name and the version must match, or nothing is changed. If the
            // version attribute is absent, Attribute returns null and reading Value throws.
            if (xml.Name == ClipboardXmlElementName
                && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                this.QuestionPS.SetElement(xml.Element("printSettings"));
                // The parse ignores case, so "maxdiff" is accepted. A name that matches no
                // QuestionType member throws ArgumentException.
                QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType),xml.Element("type").Value,true);
            }
        }

        #endregion

        #region IPrintSurvey

        /// <summary>
        /// Yields exactly one node: the print settings node, relabelled with the question name.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            var oRootElement = this.QuestionPS.GetCheckTreeViewNode();
            oRootElement.Name = Name;

            yield return oRootElement;
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            // Takes the first node and removes it from the caller's list, to match the single node
            // GetTreeViewNodes yields. An empty list throws ArgumentOutOfRangeException.
            var root = colTreeViewNodes[0];

            colTreeViewNodes.RemoveAt(0);

            return this.QuestionPS.SetCheckTreeViewNode(root);
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            // The dependencies must hold the project under the key "ILighthouseProject", or a
            // KeyNotFoundException is thrown. This lookup runs before the Checked test.
            var project = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            // Unchecked questions print nothing unless the caller forces output.
            if (!this.QuestionPS.Checked && !bForce)
            {
                return;
            }

            oFile.Header3($"Question Name: {Name}");

            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ToDescription());

            // When this key is present, each exercise text gets a Label1 caption. Otherwise a
            // blank line is written before the text.
            var oAdditionalSettings = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            IQList oList = null;

            var oMaxDiffExercise = project.MaxDiffManager.ExerciseByQuestionName(Name);
            // The key joins the integer value of PS_QUESTION_MAXDIFF and the exercise id with "_".
            // It identifies the exercise, not the question.
            var strExerciseId = $"{(int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_MAXDIFF}_{oMaxDiffExercise.ExerciseId}";

            oFile.Label2("Additional Settings");
            oFile.WriteLine("See MaxDiff Section");
            oFile.ShortSeparator();
            // If an earlier call already recorded this exercise's key, only a reference to that
            // question's name is printed. For example, a later question sharing the exercise
            // prints "[See MD1 for template]".
            if (dictSettings.Contains(strExerciseId))
            {
                oFile.WriteLine("");
                oFile.WriteLine($"[See {Convert.ToString(dictSettings[strExerciseId])} for template]");
                return;
            }
            else
            {
                // The key is recorded before the template is printed, so any later call with the
                // same exercise takes the branch above.
                dictSettings.Add(strExerciseId, Name);

                // An empty header is skipped entirely, with no label and no blank line. The same
                // rule holds for each of the texts below.
                if (oMaxDiffExercise.Header1Text.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Header 1");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }

                    oFile.WriteLine(oMaxDiffExercise.Header1Text.Text);
                }

                if (oMaxDiffExercise.Header2Text.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Header 2");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(oMaxDiffExercise.Header2Text.Text);
                }

                if (oMaxDiffExercise.BestText.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Best Label");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(oMaxDiffExercise.BestText.Text);
                }

                if (oMaxDiffExercise.WorstText.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Worst Label");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(oMaxDiffExercise.WorstText.Text);
                }

                if (oMaxDiffExercise.ItemsHeaderText.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Items Header Label");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(oMaxDiffExercise.ItemsHeaderText.Text);
                }

                oFile.Label1("Items");
                // FirstOrDefault returns null when no list in ListManager has this name. That case
                // prints the "Undefined" branch below.
                oList = project.ListManager.FirstOrDefault(x => x.Name == oMaxDiffExercise.ListName);

                if (oList == null)
                {
                    oFile.ErrorText($"Undefined");
                    oFile.WriteLine("");
                }
                else
                {
                    var oPrintSurvey = (IPrintSurvey)oList;
                    // This flag must be present only while the nested list prints. Hashtable.Add
                    // throws if the key is already in the table.
                    dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                    // Forced, so the list prints whether or not its own print settings are
                    // checked.
                    oPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
                    // Removing the flag keeps it from affecting whatever the caller prints next
                    // with the same table.
                    dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                }

                if (oMaxDiffExercise.FooterText.Text != "")
                {
                    if (oAdditionalSettings)
                    {
                        oFile.Label1("Footer");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(oMaxDiffExercise.FooterText.Text);
                }

                // Error text is printed only when the caller asked for it, and it is always
                // labelled, unlike the texts above.
                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) &&
                        oMaxDiffExercise.ErrorText != "")
                {
                    oFile.Label1("Error Text");
                    oFile.WriteLine(oMaxDiffExercise.ErrorText);
                }
            }
        }

        #endregion IPrintSurvey

        #region IPersistProjectData

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of each saved question is its version number.
            var iFileVersion = reader.ReadLineInt32();

            // An older version is read only if the reader agrees to convert; otherwise loading
            // stops with ProjectConversionCanceledException.
            if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch(iFileVersion)
            {
                // Version 1 stores only the name, so QuestionPS keeps the defaults set in the
                // constructor.
                case 1:
                {
                    Name = reader.ReadLine();

                    break;
                }

                case 2:
                {
                    Name = reader.ReadLine();
                    this.QuestionPS.Load(reader, projectConversion, dependencies);

                    break;
                }

                default:
                    // Any version other than 1 or 2, including a newer one, throws and reports the
                    // reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version 2 layout: version, name, then print settings. This is the order
        /// Load's case 2 reads.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            this.QuestionPS.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode

        /// <summary>
        /// Skips returns a new empty SkipList on each read, so this node never has children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() => this.Skips;

        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);

        #endregion

        #region ISupportSurveyPreviewMode

        public void PrepareForPreview(IDictionary<string, object> dependencies) { }

        #endregion

        #region IQuestion

        public QuestionType QuestionType { get; set; }

        public bool IsClipboardable { get; } = false;

        public string Name { get; set; }

        /// <summary>
        /// The setter discards the value, so skips can never be attached to this question.
        /// </summary>
        public SkipList Skips { get => new SkipList(); set { } }

        public int GetCiWVariableCount(ILighthouseProject lighthouseProject) => 0;

        /// <summary>
        /// As an iterator, this method does not look up the exercise until the caller starts
        /// enumerating. For Name "MD1" with BestAndWorst, it yields "MD1_b" then "MD1_w".
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);

            // The best and worst variables follow the responses collected, as the upload symbols below do.
            if (oMaxDiffExercise.MaxDiffResponseType != MaxDiffIncludedResponses.WorstOnly)
            {
                yield return this.Name + "_b";
            }
            if (oMaxDiffExercise.MaxDiffResponseType != MaxDiffIncludedResponses.BestOnly)
            {
                yield return this.Name + "_w";
            }
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            // The bare question name is declared as a String. The best and worst variables are
            // declared with the Integer and Real types.
            symbolTable.AddVariableDeclaration(this.Name, Shared.CalvaVel.Abstractions.CalvaVelType.String);
            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);
            // As in GetVariableSymbolNames, any response type other than WorstOnly declares _b,
            // and any other than BestOnly declares _w.
            if (oMaxDiffExercise.MaxDiffResponseType != MaxDiffIncludedResponses.WorstOnly)
            {
                symbolTable.AddVariableDeclaration(this.Name + "_b", Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Real);
            }
            if (oMaxDiffExercise.MaxDiffResponseType != MaxDiffIncludedResponses.BestOnly)
            {
                symbolTable.AddVariableDeclaration(this.Name + "_w", Shared.CalvaVel.Abstractions.CalvaVelType.Integer, Shared.CalvaVel.Abstractions.CalvaVelType.Real);
            }
        }

        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // Only an empty loop suffix is accepted; any other suffix throws.
            if(strLoopSuffix != "")
            {
                throw new Exception($"{this.Name} is not allowed in a loop.");
            }

            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);
            var oParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(oMaxDiffExercise.ListName);

            // If the exercise's list cannot be found, no upload symbols are added at all.
            if (oParentList != null)
            {
                var strExtraVerifierText = "";
                // With both responses collected, both verifiers carry the extra "Best != Worst"
                // line in their field type text.
                if (oMaxDiffExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst)
                {
                    strExtraVerifierText = "\r\nBest != Worst";
                }

                {
                    // Here the types are tested explicitly, so only BestAndWorst and BestOnly
                    // produce _b.
                    if (oMaxDiffExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst ||
                        oMaxDiffExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly)
                    {
                        // A valid value is a 1-based position in the parent list. For a 12-item
                        // list, 1 through 12 pass the range check.
                        var oUploadSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{this.Name}_b",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<int>()
                            {
                                FieldType = $"{QuestionType.MaxDiff.ToDescription()}{strExtraVerifierText}",
                                Min = 1,
                                Max = oParentList.Count
                            },
                            Owner = this
                        };

                        if (progress != null)
                        {
                            progress.Report(new ProgressUpdate(0, $"Loading upload symbol {oUploadSymbol.Name}", null));
                        }

                        // The lambda reads these values back by index: 0 is the name, 1 the
                        // exercise and 2 the list. The array order must match its casts.
                        oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name, oMaxDiffExercise, oParentList, };
                        oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var strName = (String)oValues[0];
                            var oExercise = (MaxDiffExercise)oValues[1];
                            var oList = (PredefinedList)oValues[2];

                            var oBest = new ExportSymbol()
                            {
                                Name = strName,
                                ExportType = ExportFieldType.Numeric,
                                Width = oList.Count.ToString().Length,
                                VariableLabel = this.BuildVariableLabel(oJob, oExercise, oExercise.BestText)
                            };
                            oBest.DataTags.Add(strName);

                            return new ExportSymbol[] { oBest, }.ToList();
                        };

                        oSymbolTable.Add(oUploadSymbol);
                    }

                    // The worst symbol is built the same way as the best one, but its label comes
                    // from WorstText.
                    if (oMaxDiffExercise.MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst ||
                        oMaxDiffExercise.MaxDiffResponseType == MaxDiffIncludedResponses.WorstOnly)
                    {
                        var oUploadSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{this.Name}_w",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<int>()
                            {
                                FieldType = $"{QuestionType.MaxDiff.ToDescription()}{strExtraVerifierText}",
                                Min = 1,
                                Max = oParentList.Count
                            },
                            Owner = this
                        };
                        if (progress != null)
                        {
                            progress.Report(new ProgressUpdate(0, $"Loading upload symbol {oUploadSymbol.Name}", null));
                        }

                        oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name, oMaxDiffExercise, oParentList, };
                         oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var strName = (String)oValues[0];
                            var oExercise = (MaxDiffExercise)oValues[1];
                            var oList = (PredefinedList)oValues[2];

                            var oWorst = new ExportSymbol()
                            {
                                Name = strName,
                                ExportType = ExportFieldType.Numeric,
                                Width = oList.Count.ToString().Length,
                                VariableLabel = this.BuildVariableLabel(oJob, oExercise, oExercise.WorstText)
                            };
                            oWorst.DataTags.Add(strName);

                            return new ExportSymbol[] {
                                oWorst,
                            }.ToList();
                        };

                        oSymbolTable.Add(oUploadSymbol);
                    }

                    // Indirect scaling adds an _anchor variable with three coded answers, read
                    // from IndirectResponses keys 1, 2 and 3.
                    if (oMaxDiffExercise.UseIndirectScaling)
                    {
                        var strResponseLabel = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 1).Value;
                        var strResponseLabelStriped = strResponseLabel.StripHtml(true);
                        // If StripHtml(true) leaves an empty string, the raw label is kept so the
                        // category still has text.
                        if (strResponseLabelStriped.Length == 0)
                        {
                            strResponseLabelStriped = strResponseLabel;
                        }

                        strResponseLabel = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 2).Value;
                        var strResponseLabelStriped2 = strResponseLabel.StripHtml(true);
                        if (strResponseLabelStriped2.Length == 0)
                        {
                            strResponseLabelStriped2 = strResponseLabel;
                        }

                        strResponseLabel = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 3).Value;
                        var strResponseLabelStriped3 = strResponseLabel.StripHtml(true);
                        if (strResponseLabelStriped3.Length == 0)
                        {
                            strResponseLabelStriped3 = strResponseLabel;
                        }

                        // Each stripped label maps to its key, so the accepted codes are 1, 2 and
                        // 3.
                        var oVerifier = new CategoryVerifier($"{QuestionType.MaxDiff.ToDescription()} Anchor", new KeyValuePair<String, int>(strResponseLabelStriped, 1), new KeyValuePair<String, int>(strResponseLabelStriped2, 2), new KeyValuePair<String, int>(strResponseLabelStriped3, 3));
                        var oUploadSymbol = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{this.Name}_anchor",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = oVerifier,
                            Owner = this
                        };
                        if (progress != null)
                        {
                            progress.Report(new ProgressUpdate(0, $"Loading upload symbol {oUploadSymbol.Name}", null));
                        }

                        oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name, oMaxDiffExercise, oParentList, };
                        oUploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var strName = (String)oValues[0];
                            var oExercise = (MaxDiffExercise)oValues[1];

                            var oAnchor = new ExportSymbol()
                            {
                                Name = strName,
                                ExportType = ExportFieldType.Numeric,
                                Width = 1,
                                VariableLabel = $"{strName} - {oExercise.IndirectQuestionText.Text}"
                            };
                            oAnchor.DataTags.Add(strName);

                            return new ExportSymbol[] {
                                oAnchor,
                            }.ToList();
                        };
                        // Unlike the verifier labels, these labels are stripped only when the
                        // export job asks for it, and they have no fallback for an empty result.
                        oUploadSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                        {
                            var oExercise = (MaxDiffExercise)oValues[1];

                            return new List<ExportSymbol.ValueLabel>()
                            {
                                new ExportSymbol.ValueLabel() { Value = 1, Label = oExercise.IndirectResponses.Find(pair => pair.Key == 1).Value.StripHtml(oJob.StripHtmlFromLabels) },
                                new ExportSymbol.ValueLabel() { Value = 2, Label = oExercise.IndirectResponses.Find(pair => pair.Key == 2).Value.StripHtml(oJob.StripHtmlFromLabels) },
                                new ExportSymbol.ValueLabel() { Value = 3, Label = oExercise.IndirectResponses.Find(pair => pair.Key == 3).Value.StripHtml(oJob.StripHtmlFromLabels) },
                            };
                        };

                        oSymbolTable.Add(oUploadSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, so this question adds no extra managed names.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
            return;
        }//GetAdditionalNames()

        /// <summary>
        /// Does nothing, so renames passed in this table never change this question.
        /// </summary>
        public void RenameAdditionalNames(System.Collections.Hashtable oNames)
        {
            return;
        }//RenameAdditionalNames()

        /// <summary>
        /// Adds no verification results for this question.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
        }

        #endregion

        /// <summary>
        /// There is no standalone Qst object, and GetQstObject returns null. Only the page list
        /// section gets a "Quest" entry.
        /// </summary>
        public bool HasQstObject { get => false; }

        public int QstOffset { get; set; }

        public IQstItem GetQstObject(ILighthouseProject lighthouseProject) => null;

        /// <summary>
        /// The entry's lookup expression embeds Name in quotes, and the entry holds the name, the
        /// Qst type code and the current QstOffset.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager) => new QstNamedItemDictionary("Quest", $@"$authlib::GlobalQuestNameLookup{{""{Name}""}}")
        {
            {"name",          new QstString(this.Name) },
            {"type",  new QstInteger(QuestionType.ToQstType()) },
            { "offset", new QstOffset(this.QstOffset) },
        };

        /// <summary>
        /// The name argument is not used; the result is always the list of this question's
        /// exercise.
        /// </summary>
        public string GetListName(ILighthouseProject lighthouseProject, string name)
        {
            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);

            return oMaxDiffExercise.ListName;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check for null.
        /// </summary>
        public IEnumerable<string> GetUsedLists() { return null; }

        public DataCategory Category
        {
            get { return DataCategory.MaxDiff; }
        }

        /// <summary>
        /// Returns null when the parent list is missing or empty, even for _anchor. Otherwise
        /// _anchor gets the three raw indirect labels, and any other name gets list items numbered
        /// from 1. For example, items A, B and C give 1=A, 2=B, 3=C.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);
            var oParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(oMaxDiffExercise.ListName);

            List<ExportSymbol.ValueLabel> colValueLabels = null;
            if (oParentList?.Count > 0)
            {
                colValueLabels = new List<ExportSymbol.ValueLabel>();

                if (exportName.EndsWith("_anchor"))
                {
                    colValueLabels.AddRange(new List<ExportSymbol.ValueLabel>()
                    {
                        new ExportSymbol.ValueLabel() { Value = 1, Label = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 1).Value },
                        new ExportSymbol.ValueLabel() { Value = 2, Label = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 2).Value },
                        new ExportSymbol.ValueLabel() { Value = 3, Label = oMaxDiffExercise.IndirectResponses.Find(pair => pair.Key == 3).Value },
                    });
                }
                else
                {
                    colValueLabels.AddRange(oParentList.Select((t, i) => new ExportSymbol.ValueLabel { Value = i + 1, Label = t.GetInternalLabelOrDisplayText()}));
                }
            }

            return colValueLabels;
        }

        /// <summary>
        /// The export symbol of one of this question's fields (_b, _w or _anchor), as its upload
        /// symbol builds it in LoadUploadSymbols.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            var oMaxDiffExercise = lighthouseProject.MaxDiffManager.ExerciseByQuestionName(Name);
            var oSymbol = new ExportSymbol() { Name = strExportName, ExportType = ExportFieldType.Numeric };
            // Anchor symbols use a fixed width of 1 and the indirect question text, matching the
            // anchor lambda in LoadUploadSymbols.
            if (strExportName.EndsWith("_anchor"))
            {
                oSymbol.Width = 1;
                oSymbol.VariableLabel = $"{strExportName} - {oMaxDiffExercise.IndirectQuestionText.Text}";
            }
            else
            {
                var oParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(oMaxDiffExercise.ListName);
                oSymbol.Width = oParentList.Count.ToString().Length;
                // A name ending in "_w" takes WorstText. Every other non-anchor name, including
                // one ending in "_b", takes BestText.
                oSymbol.VariableLabel = this.BuildVariableLabel(oProfile, oMaxDiffExercise, strExportName.EndsWith("_w") ? oMaxDiffExercise.WorstText : oMaxDiffExercise.BestText);
            }
            oSymbol.DataTags.Add(strExportName);

            return oSymbol;
        }

        /// <summary>
        /// Builds the label as Name plus " - ", then each part selected by SPSSVariableLabelSource
        /// followed by a space. For example, Name "MD1" with flags Header1|Additional, header
        /// "Rank", items header "Features" and best text "Most" gives "MD1 - Rank Features Most ".
        /// </summary>
        private string BuildVariableLabel(ICreateExportSymbols oJob, MaxDiffExercise oMaxDiffExercise, FormattedText oFormText)
        {
            string strResult = $"{Name} - ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
            {
                strResult = $"{strResult}{oMaxDiffExercise.Header1Text.Text} ";
            }

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
            {
                strResult = $"{strResult}{oMaxDiffExercise.Header2Text.Text} ";
            }

            // The Additional flag adds two parts: the items header and the best or worst text
            // passed in.
            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
            {
                strResult = $"{strResult}{oMaxDiffExercise.ItemsHeaderText.Text} ";

                strResult = $"{strResult}{oFormText.Text} ";
            }

            // HTML is stripped once, after all the parts are joined.
            if (oJob.StripHtmlFromLabels)
            {
                strResult = strResult.StripHtml(true);
            }

            return strResult;
        }
    }
}
