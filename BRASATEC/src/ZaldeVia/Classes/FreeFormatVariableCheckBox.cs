/*
 * Checkbox variable for a free-format question: NumChecks boxes, with an optional minimum/maximum
 * number of checks held as script expressions in strings. The variable is stored three ways, all
 * with a fixed field order: clipboard XML (GetElement/SetElementHandler), a versioned text stream
 * (Save/Load) and a qst dictionary for the survey (GetQstObject). Each box becomes its own Name_i
 * symbol in the symbol table and in the upload symbols. Each upload symbol carries a closure that
 * builds export symbols when exporting, shaped by the job's multiple-response format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using LighthouseStudio.Core.Classes.Scripting;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    public class FreeFormatVariableCheckBox : FreeFormatAnswerVariable<FreeFormatVariableCheckBox>
    {
        #region Properties



        /// <summary>
        /// When false, no min/max goes into the qst dictionary, and upload verifiers get "0" and
        /// "999999999" instead of MinChecks/MaxChecks.
        /// </summary>
        public bool ForceChecks { get; set; }

        /// <summary>
        /// Strings rather than numbers: StudyVerify checks them as numeric expressions,
        /// GetQstObject converts them as scripts, and PrepareForPreview replaces any that are not
        /// plain numbers.
        /// </summary>
        public string MinChecks { get; set; }
        public string MaxChecks { get; set; }
        /// <summary>
        /// Number of boxes; it sets how many Name_i symbols, declarations and upload symbols exist.
        /// </summary>
        public int NumChecks { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Defaults to three boxes with an unforced range of 0 to 3, so the default MaxChecks
        /// matches NumChecks.
        /// </summary>
        public FreeFormatVariableCheckBox()
            : base(FreeFormatVariableInputType.CHECK_BOX, "CheckVar", ClipboardXmlElementName)
        {
            ForceChecks = false;
            MaxChecks = "3";
            MinChecks = "0";
            NumChecks = 3;
        }

        /// <summary>
        /// Copies ErrorText and the checkbox fields only; the owning FreeFormatQuestion link is
        /// left null on the copy.
        /// </summary>
        public override FreeFormatVariableCheckBox Clone()
        {
            return new FreeFormatVariableCheckBox
                       {
                           ErrorText = ErrorText,
                           ForceChecks = ForceChecks,
                           MaxChecks = MaxChecks,
                           MinChecks = MinChecks,
                           Name = Name,
                           NumChecks = NumChecks
                       };
        }

        #endregion

        /// <summary>
        /// Passed to the base constructor, so SetElement accepts only XML whose root carries this
        /// name.
        /// </summary>
        public const string ClipboardXmlElementName = "ffVarCheckBox";
        /// <summary>
        /// Text-stream format version written by Save; Load still accepts version 1.
        /// </summary>
        private const int CurrentFileVersion = 2;

        #region Clipboard / Excel Copy & Paste

        /// <summary>
        /// Name and version are read back by the base SetElement, and the remaining elements by
        /// SetElementHandler.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                                new XAttribute("version", ClipboardXmlCurrentVersion),
                                new XElement("name", Name),
                                new XElement("errorText", ErrorText),
                                new XElement("numChecks", NumChecks),
                                new XElement("forceChecks", ForceChecks),
                                new XElement("minChecks", MinChecks),
                                new XElement("maxChecks", MaxChecks));
        }

        /// <summary>
        /// The XElement casts to int and bool throw if numChecks or forceChecks is missing or
        /// unparseable, so XML from GetElement is the expected input.
        /// </summary>
        protected override void SetElementHandler(XElement xml)
        {
            base.SetElementHandler(xml);

            NumChecks = (int)xml.Element("numChecks");
            ForceChecks = (bool)xml.Element("forceChecks");
            MinChecks = xml.Element("minChecks").ToPCNewLine();
            MaxChecks = xml.Element("maxChecks").ToPCNewLine();
        }

        #endregion

        #region IQuestion Members

        public override global::LighthouseStudio.Core.Abstractions.DataCategory Category => global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatCheckBox;

        /// <summary>
        /// Same 0/1 labels as the CHECKED_UNCHECKED export format.
        /// </summary>
        public override IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            return new ExportSymbol.ValueLabel[]
                       {
                           new ExportSymbol.ValueLabel { Value = 0, Label = "Unchecked" },
                           new ExportSymbol.ValueLabel { Value = 1, Label = "Checked" }
                       };
        }

        /// <summary>
        /// Checkbox export symbols are produced by the upload symbols' ToExportSymbols closures;
        /// this entry point throws NotSupportedException.
        /// </summary>
        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The version is read first. An older version needs the reader's ShouldConvert consent,
        /// otherwise loading is cancelled with ProjectConversionCanceledException. Any version
        /// other than 1 or 2, including newer ones, throws InvalidFileVersionException. The reader
        /// delegate is chosen before anything is read, so a rejected version consumes only its one
        /// line.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int iVersion = reader.ReadLineInt32();

            if (iVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action read;
            switch (iVersion)
            {
                // Version 1 files hold MinChecks and MaxChecks as single lines; version 2 reads
                // them as text blocks. The field order is otherwise the same.
                case 1:
                    read = () =>
                        {
                            Name = reader.ReadLine();

                            NumChecks = reader.ReadLineInt32();
                            ForceChecks = reader.ReadLineBoolean();
                            MinChecks = reader.ReadLine();
                            MaxChecks = reader.ReadLine();
                            ErrorText = reader.ReadLine();
                        };
                    break;
                case CurrentFileVersion:
                    read = () =>
                    {
                        Name = reader.ReadLine();

                        NumChecks = reader.ReadLineInt32();
                        ForceChecks = reader.ReadLineBoolean();
                        MinChecks = reader.ReadTextBlock();
                        MaxChecks = reader.ReadTextBlock();
                        ErrorText = reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            read();
        }

        /// <summary>
        /// Always writes the current version, in the exact order the version 2 branch of Load
        /// reads.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(Name);

            writer.WriteLine(NumChecks);
            writer.WriteLine(ForceChecks);
            writer.WriteTextBlock(MinChecks);
            writer.WriteTextBlock(MaxChecks);
            writer.WriteLine(ErrorText);
        }

        /// <summary>
        /// Changes this instance in place: it clears ErrorText and falls back to plain numbers
        /// where MinChecks or MaxChecks is not numeric. Example: MaxChecks "abc" with NumChecks 4
        /// becomes "4".
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorText = string.Empty;

            if (!NumericHelpers.IsDouble(MinChecks))
                MinChecks = "0";

            if (!NumericHelpers.IsDouble(MaxChecks))
                MaxChecks = NumChecks.ToString();
        }

        /// <summary>
        /// Numbering is 1-based: Name "Q" with NumChecks 3 yields Q_1, Q_2, Q_3; NumChecks 0 yields
        /// nothing.
        /// </summary>
        public override IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            for (var i = 0; i < NumChecks; i++)
                yield return string.Format("{0}_{1}", Name, i + 1);
        }

        /// <summary>
        /// Declares Name itself as FormNumeric, plus each Name_i as FormString with an
        /// UploadStringQuestion type.
        /// </summary>
        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.FormNumeric);
            for (var i = 0; i < NumChecks; i++)
                symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, i + 1), CalvaVelType.FormString, new[] { CalvaVelType.UploadStringQuestion });
        }

        /// <summary>
        /// "min"/"max" are added only when ForceChecks is set, "numopts" always, and "errtxt" only
        /// for non-empty error text. Script text is converted through the authoring symbol table
        /// and configuration.
        /// </summary>
        public override IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var qstItem = (QstItemDictionary)base.GetQstObject(scriptManager);

            if (ForceChecks)
            {
                qstItem.Add("min", new QstString(MinChecks.ScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                qstItem.Add("max", new QstString(MaxChecks.ScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            qstItem.Add("numopts", new QstInteger(NumChecks));

            if (ErrorText != "")
            {
                qstItem.Add("errtxt", new QstString(ErrorText.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return qstItem;
        }

        /// <summary>
        /// Adds one bool upload symbol per box, named Name_i plus the loop suffix, each with its
        /// own verifier and export closure.
        /// </summary>
        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            string fieldType = QuestionType.FreeFormat.ToDescription() + " " + SelectQuestionInputType.CHECK.ToDescription();

            for (int i = 0; i < NumChecks; i++)
            {
                // Per-box local copies, so the unforced override below never changes the
                // MinChecks/MaxChecks properties.
                string strMin = MinChecks;
                string strMax = MaxChecks;

                if (!ForceChecks)
                {
                    strMin = "0";
                    strMax = 999999999.ToString();
                }
                
                var uploadSymbol = new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = Name + "_" + (i+1).ToString() + strLoopSuffix,
                    UploadType = "bool",
                    IsGeneratable = true,
                    Verifier = new CheckBoxVerifier { FieldType = fieldType, MinChecks = strMin, MaxChecks = strMax },
                    Owner=this
                };

                // Progress reporting is optional; a null progress skips it.
                if(progress != null)
                    progress.Report(new ProgressUpdate(0, "Loading upload symbol " + uploadSymbol.Name));

                // These values come back as oValues: [0] the suffixed symbol name, [1] the
                // zero-based box index, [2] the loop suffix, [3] the owning question's name. The
                // question is looked up by that name at export time.
                uploadSymbol.ToExportSymbolArgs =
                    new object[] { uploadSymbol.Name, i, strLoopSuffix, this.FreeFormatQuestion.Name };
                uploadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    string strSymbolName = (string)oValues[0];
                    int iIdx = (int)oValues[1];
                    string strLoopingSuffix = (string)oValues[2];
                    ExportSymbol oSymbol = null;
                    string strSuffixToUse = strLoopingSuffix;

                    var oQuestion = (FreeFormatQuestion)lighthouseProject.QuestionManager[
                        lighthouseProject.QuestionManager.IndexOf(q => q.Name == (string)oValues[3])];

                    // A recode map can rename the loop suffix for export names. Data columns in
                    // the one-column format still use the original suffix.
                    if (oRecodeMap != null)
                    {
                        strSuffixToUse = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopingSuffix);
                    }

                    switch (oJob.MultipleResponseFormat)
                    {
                        // One numeric 0/1 column per box, with width 1 when widths are fixed.
                        case ExportMultipleResponseFormat.CHECKED_UNCHECKED:
                            oSymbol = new ExportSymbol
                            {
                                Name = Name + "_" + (iIdx + 1).ToString() + strSuffixToUse,
                                ExportType = ExportFieldType.Numeric
                            };

                            if (oJob.FixedWidths)
                            {
                                oSymbol.Width = 1;
                            }

                            oSymbol.VariableLabel = GetVariableLabel(oJob, oQuestion);

                            oSymbol.DataTags.Add(strSymbolName);

                            oSymbol.ValueLabels = new List<ExportSymbol.ValueLabel>
                                                      {
                                                          new ExportSymbol.ValueLabel { Value = 0, Label = "Unchecked" },
                                                          new ExportSymbol.ValueLabel { Value = 1, Label = "Checked" }
                                                      };
                            break;
                        // One numeric column per box holding the box's 1-based number when its
                        // value is "1", "0" otherwise, and missing when empty. Example: the box at
                        // index 2, when checked, exports "3".
                        case ExportMultipleResponseFormat.ITEM_NUMBERS:
                            oSymbol = new ExportSymbol
                            {
                                Name = Name + "_" + (iIdx + 1).ToString() + strSuffixToUse,
                                ExportType = ExportFieldType.Numeric,
                                DataCallback = oRespRec =>
                                {
                                    string strValue = "";
                                    bool bMissing = false;
                                    if (oRespRec.NotEmpty(strSymbolName))
                                    {
                                        if (oRespRec.GetExportValue(strSymbolName) == "1")
                                            strValue = (iIdx + 1).ToString();
                                        else
                                            strValue = "0";
                                    }
                                    else
                                        bMissing = true;

                                    return Tuple.Create(strValue, bMissing);
                                }
                            };

                            if (oJob.FixedWidths)
                            {
                                // The width is the digit count of NumChecks: 12 boxes gives width
                                // 2.
                                oSymbol.Width = NumChecks.ToString().Length;
                            }

                            oSymbol.VariableLabel = GetVariableLabel(oJob, oQuestion);

                            oSymbol.DataTags.Add(strSymbolName);

                            break;

                        // Combines every box into one string column named Name plus suffix; the
                        // ManyToOne transform draws on all box columns listed in DataTags.
                        case ExportMultipleResponseFormat.ITEM_NUMBERS_ONE_COLUMN:
                            oSymbol = new ExportSymbol
                            {
                                Name = Name + strSuffixToUse,
                                ExportType = ExportFieldType.String,
                                Transform = ExportSymbolTransform.ManyToOne
                            };

                            for (int j = 0; j < NumChecks; j++)
                            {
                                oSymbol.DataTags.Add(Name + "_" + (j+1).ToString() + strLoopingSuffix);
                            }

                            // Boxes whose column is absent from the data schema are skipped. The
                            // value is missing only if no present column is non-empty. Example:
                            // boxes 1 and 3 checked gives "1,3"; all answered but unchecked gives
                            // "" with missing false.
                            oSymbol.DataCallback = oRespRec =>
                            {
                                bool bMissing = true;
                                StringBuilder strValue = new StringBuilder("");
                                for (int k = 0; k < NumChecks; k++)
                                {
                                    string strColumn = Name + "_" + (k + 1).ToString() + strLoopingSuffix;

                                    if (lighthouseProject.DataManager.Schema.Columns.Contains(strColumn))
                                    {
                                        if (oRespRec.NotEmpty(strColumn))
                                        {
                                            bMissing = false;
                                            if (oRespRec.GetExportValue(strColumn) == "1")
                                            {
                                                if (strValue.ToString().Length > 0)
                                                    strValue.Append(",");
                                                strValue.Append((k + 1).ToString());
                                            }
                                        }
                                    }
                                }

                                return Tuple.Create(strValue.ToString(), bMissing);
                            };

                            if (oJob.FixedWidths)
                            {
                                oSymbol.Width = 10;
                            }

                            oSymbol.VariableLabel = GetVariableLabel(oJob, oQuestion);
                            break;
                    }
                    return new[] { oSymbol }.ToList();
                };
                oSymbolTable.Add(uploadSymbol);
            }
        }

        /// <summary>
        /// Name and type are always printed. Details need the PS_QUESTION_SETTINGS_DETAILS key, and
        /// error text also needs PS_QUESTION_SETTINGS_ERROR_TEXT and a non-empty ErrorText.
        /// </summary>
        public override void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {

            oFile.Label2("Name");
            oFile.WriteLine(Name);

            oFile.Label2("Type");
            oFile.WriteLine("checkbox");

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {

                // Forced checks print the min and max as scripts; otherwise any number of checks
                // is reported.
                if (ForceChecks)
                {
                    oFile.Label2("Min Checks Required");
                    oFile.BRASATECScript(MinChecks);
                    oFile.WriteLine();

                    oFile.Label2("Max Checks Required");
                    oFile.BRASATECScript(MaxChecks);
                    oFile.WriteLine();
                }
                else
                {
                    oFile.Label2("Checks Required");
                    oFile.WriteLine("ANY AMOUNT");
                }

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorText != "")
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(ErrorText);
                }

            }

        }

        /// <summary>
        /// Messages are prefixed with the variable and field, e.g. Name "Q5" gives "Free Format
        /// Variable 'Q5' - Minimum Checks - ". ErrorText is verified as a script, min/max as
        /// numeric expressions, and all results are appended.
        /// </summary>
        public override void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            var prefix = "Free Format Variable '" + Name + "' - ";
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, prefix + "Error Text - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinChecks, prefix + "Minimum Checks - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxChecks, prefix + "Maximum Checks - "));
        }

        #endregion
    }
}
