/*
 * Defines the Select kind of grid variable: one cell input that is a radio button, a check box or
 * a dropdown, with settings for required answers, check-count limits and the dropdown list. The
 * same settings travel through several paths: a versioned line-based project file (Save writes
 * version 3, Load reads versions 1 to 3), an XML element for the clipboard, multi-edit, study
 * verification, QST export and printed study output. In multi-edit, several variables are merged
 * into one whose per-setting status records agreement, and only settings marked Modified are
 * written back. LoadUploadSymbols builds upload symbols whose stored closures later produce export
 * symbols and value labels, reading their inputs by position from an argument array kept beside
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Each select setting has a paired MEVStatus property for multi-edit: Normal means one agreed
    /// value, Undefined means the merged variables differ, and Modified means the dialog changed
    /// it.
    /// </summary>
    public class GridVariableSelect : GridVariable
    {
        /// <summary>
        /// Version number written first by Save and matched by Load. Lower numbers go through the
        /// conversion prompt, and any number above this one is rejected as invalid.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Value of the version attribute on the clipboard element. SetElement ignores any element
        /// whose attribute differs, so changing it makes clipboard data of the other version have
        /// no effect.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Root element name, shared by GetElement, the name check in SetElement and the
        /// ElementName property.
        /// </summary>
        public const string ClipboardXmlElementName = "gridVarSelect";

        /// <summary>
        /// The defaults describe a required radio button with no check verification, limits of "0",
        /// a predefined list type and empty dropdown text. Every status starts Normal, so a new
        /// instance reads in multi-edit as one agreed value for each setting.
        /// </summary>
        public GridVariableSelect()
        {
            VariableType = GridVariableInputType.Select;

            SelectType = SelectQuestionInputType.RADIO;
            SelectTypeMEVStatus = MultiEditValueStatus.Normal;

            RequireResponse = true;
            RequireResponseMEVStatus = MultiEditValueStatus.Normal;

            CheckVerType = CheckVerificationType.NONE;
            CheckVerTypeMEVStatus = MultiEditValueStatus.Normal;

            // The check limits are strings because they hold expressions: StudyVerify checks them
            // as numeric expressions, and GetQstObject converts them as scripts.
            MinChecks = "0";
            MinChecksMEVStatus = MultiEditValueStatus.Normal;

            MaxChecks = "0";
            MaxChecksMEVStatus = MultiEditValueStatus.Normal;

            // ComboListType is not saved to file or XML. PrepareForMultiEditDlg refreshes it from
            // the project list that has the same name.
            ComboListType = QListType.Predefined;
            ComboListTypeMEVStatus = MultiEditValueStatus.Normal;

            ComboList = string.Empty;
            ComboListMEVStatus = MultiEditValueStatus.Normal;

            ComboDefaultText = string.Empty;
            ComboDefaultTextMEVStatus = MultiEditValueStatus.Normal;

            RandomizeComboOpts = false;
            RandomizeComboOptsMEVStatus = MultiEditValueStatus.Normal;
        }

        /// <summary>
        /// Returns a new instance with the layout, text and select values copied. ComboListType and
        /// the status properties are not set here, so they keep the constructor defaults
        /// (Predefined and Normal). CopyFrom is the member that also carries those.
        /// </summary>
        public override IGridVariable Clone()
        {
            return new GridVariableSelect
            {
                CellTextAlign = CellTextAlign,
                CellTextVAlign = CellTextVAlign,
                ErrorString = ErrorString,
                InputLabel = InputLabel,
                InputLabelPos = InputLabelPos,
                SelectType = SelectType,
                RequireResponse = RequireResponse,
                CheckVerType = CheckVerType,
                MinChecks = MinChecks,
                MaxChecks = MaxChecks,
                ComboList = ComboList,
                ComboDefaultText = ComboDefaultText,
                RandomizeComboOpts = RandomizeComboOpts,
            };
        }

        /// <summary>
        /// Ties this type to its clipboard root element.
        /// </summary>
        public override string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Writes the settings as child elements in the same order as Save. Enum values are written
        /// by name, and SetElement parses them back. ComboListType and the status properties are
        /// not included.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("randomizeComboOpts", RandomizeComboOpts),
                new XElement("requireResponse", RequireResponse),
                new XElement("cellTextAlign", CellTextAlign),
                new XElement("cellTextVAlign", CellTextVAlign),
                new XElement("checkVerType", CheckVerType),
                new XElement("inputLabelPos", InputLabelPos),
                new XElement("selectType", SelectType),
                new XElement("maxChecks", MaxChecks),
                new XElement("minChecks", MinChecks),
                new XElement("comboDefaultText", ComboDefaultText),
                new XElement("comboList", ComboList),
                new XElement("errorString", ErrorString),
                new XElement("inputLabel", InputLabel));
        }

        public override void SetElement(XElement xml)
        {
            // The element is applied only if both its name and its version attribute match. Any
            // other element leaves this instance unchanged and raises no error.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The two booleans use explicit conversions from the element, so these children
                // must be present. The enum children below differ: each is skipped when absent,
                // and the property keeps its current value.
                RandomizeComboOpts = (bool) xml.Element("randomizeComboOpts");
                RequireResponse = (bool) xml.Element("requireResponse");
                var attrXml = xml.Element("cellTextAlign");
                if (attrXml != null)
                    CellTextAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), attrXml.Value, true);
                attrXml = xml.Element("cellTextVAlign");
                if (attrXml != null)
                    CellTextVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), attrXml.Value, true);
                attrXml = xml.Element("checkVerType");
                if (attrXml != null)
                    CheckVerType = (CheckVerificationType)Enum.Parse(typeof(CheckVerificationType), attrXml.Value, true);
                attrXml = xml.Element("inputLabelPos");
                if (attrXml != null)
                    InputLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), attrXml.Value, true);
                attrXml = xml.Element("selectType");
                if (attrXml != null)
                    SelectType = (SelectQuestionInputType)Enum.Parse(typeof(SelectQuestionInputType), attrXml.Value, true);
                // The remaining strings are passed through the ToPCNewLine extension on each child
                // element before they are stored.
                MaxChecks = xml.Element("maxChecks").ToPCNewLine();
                MinChecks = xml.Element("minChecks").ToPCNewLine();
                ComboDefaultText = xml.Element("comboDefaultText").ToPCNewLine();
                ComboList = xml.Element("comboList").ToPCNewLine();
                ErrorString = xml.Element("errorString").ToPCNewLine();
                InputLabel = xml.Element("inputLabel").ToPCNewLine();
            }
        }

        /// <summary>
        /// Reads the version line first, then calls the local reader for that layout. The reader is
        /// a shared cursor, so each local function must consume exactly the lines its version
        /// wrote, in order, or every object read after this one starts in the wrong place.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int iVersion = reader.ReadLineInt32();

            // An older file must be accepted through ShouldConvert before any other line is read,
            // and declining throws ProjectConversionCanceledException. A version of 0 or below
            // also reaches this prompt first, and the default branch then rejects it.
            if (iVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // The dispatch covers 3, 2 and 1 only, and a new layout needs its own case and local
            // reader.
            switch (iVersion)
            {
                case CurrentFileVersion:

                    LoadV3();
                    break;

                case 2:

                    LoadV2();
                    break;

                case 1:

                    LoadV1();
                    break;

                default:

                    // Any version not handled above, for example 4, throws with the reader's
                    // current line.
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Mirrors Save field for field: two booleans, five enum integers, the two check limits
            // as text blocks, three single lines, then the input label as a text block. Each enum
            // is cast directly from its stored integer.
            void LoadV3()
            {
                RandomizeComboOpts = reader.ReadLineBoolean();
                RequireResponse = reader.ReadLineBoolean();
                CellTextAlign = (ElementAlignment)reader.ReadLineInt32();
                CellTextVAlign = (ElementAlignment)reader.ReadLineInt32();
                CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
                InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
                MaxChecks = reader.ReadTextBlock();
                MinChecks = reader.ReadTextBlock();
                ComboDefaultText = reader.ReadLine();
                ComboList = reader.ReadLine();
                ErrorString = reader.ReadLine();
                InputLabel = reader.ReadTextBlock();
            }

            // Same layout as version 3, but the two integers in the alignment positions are read
            // and discarded. CellTextAlign and CellTextVAlign keep their current values, and the
            // cursor stays aligned for the fields that follow.
            void LoadV2()
            {
                RandomizeComboOpts = reader.ReadLineBoolean();
                RequireResponse = reader.ReadLineBoolean();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
                InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
                MaxChecks = reader.ReadTextBlock();
                MinChecks = reader.ReadTextBlock();
                ComboDefaultText = reader.ReadLine();
                ComboList = reader.ReadLine();
                ErrorString = reader.ReadLine();
                InputLabel = reader.ReadTextBlock();
            }

            // Differs from version 2 only in storing MaxChecks and MinChecks as single lines
            // rather than text blocks. Reading them the version 2 way would consume a different
            // number of lines and shift every later field.
            void LoadV1()
            {
                RandomizeComboOpts = reader.ReadLineBoolean();
                RequireResponse = reader.ReadLineBoolean();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
                InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
                MaxChecks = reader.ReadLine();
                MinChecks = reader.ReadLine();
                ComboDefaultText = reader.ReadLine();
                ComboList = reader.ReadLine();
                ErrorString = reader.ReadLine();
                InputLabel = reader.ReadTextBlock();
            }
        }

        /// <summary>
        /// Always writes the newest layout, headed by CurrentFileVersion. The order here must stay
        /// identical to LoadV3. Any change to it needs a new version number and a new local reader
        /// in Load, or existing files stop loading correctly.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(RandomizeComboOpts);
            writer.WriteLine(RequireResponse);
            // Enums are stored as integers, so reordering or renumbering an enum's members changes
            // what existing files load as.
            writer.WriteLine((int) CellTextAlign);
            writer.WriteLine((int) CellTextVAlign);
            writer.WriteLine((int) CheckVerType);
            writer.WriteLine((int) InputLabelPos);
            writer.WriteLine((int) SelectType);
            // MaxChecks, MinChecks and InputLabel use text blocks, which can span several lines.
            // ComboDefaultText, ComboList and ErrorString take one line each.
            writer.WriteTextBlock(MaxChecks);
            writer.WriteTextBlock(MinChecks);
            writer.WriteLine(ComboDefaultText);
            writer.WriteLine(ComboList);
            writer.WriteLine(ErrorString);
            writer.WriteTextBlock(InputLabel);
        }

        /// <summary>
        /// Clears the error text for preview and leaves every other setting as it is.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorString = string.Empty;
        }

        public SelectQuestionInputType SelectType { get; set; }

        public MultiEditValueStatus SelectTypeMEVStatus { get; set; }

        /// <summary>
        /// For check boxes, the answer counts as required only when a min/max range is enforced,
        /// and RequireResponse is ignored. For radio buttons and dropdowns it is RequireResponse.
        /// Example: a CHECK variable with RequireResponse true and CheckVerType NONE reports false.
        /// </summary>
        public override bool Required
        {
            get
            {
                if (SelectType == SelectQuestionInputType.CHECK)
                {
                    return CheckVerType == CheckVerificationType.RANGE;
                }
                else
                {
                    return RequireResponse;
                }
            }
        }

        public bool RequireResponse { get; set; }

        public MultiEditValueStatus RequireResponseMEVStatus { get; set; }

        public CheckVerificationType CheckVerType { get; set; }

        public MultiEditValueStatus CheckVerTypeMEVStatus { get; set; }

        /// <summary>
        /// Read by the check-box paths. When CheckVerType is NONE, upload symbols use "0" and the
        /// sub-variable count instead of these two limits.
        /// </summary>
        public string MinChecks { get; set; }

        public MultiEditValueStatus MinChecksMEVStatus { get; set; }

        public string MaxChecks { get; set; }

        public MultiEditValueStatus MaxChecksMEVStatus { get; set; }

        public QListType ComboListType { get; set; }

        public MultiEditValueStatus ComboListTypeMEVStatus { get; set; }

        /// <summary>
        /// Name of a project list. Verification, dropdown upload symbols, QST output and printing
        /// look it up by exact name in ListManager.
        /// </summary>
        public string ComboList { get; set; }

        public MultiEditValueStatus ComboListMEVStatus { get; set; }

        public string ComboDefaultText { get; set; }

        public MultiEditValueStatus ComboDefaultTextMEVStatus { get; set; }

        /// <summary>
        /// Requests random order for the dropdown options. QST export writes it only for predefined
        /// lists, and printing passes it on as a list setting.
        /// </summary>
        public bool RandomizeComboOpts { get; set; }

        public MultiEditValueStatus RandomizeComboOptsMEVStatus { get; set; }

        /// <summary>
        /// Copies every select setting and its status after the base copy. When the source is
        /// another kind of grid variable, only the base part is copied.
        /// </summary>
        public override void CopyFrom(IGridVariable gridVariable)
        {
            base.CopyFrom(gridVariable);
            if (gridVariable is GridVariableSelect gridVarSel)
            {
                SelectType = gridVarSel.SelectType;
                SelectTypeMEVStatus = gridVarSel.SelectTypeMEVStatus;
                RequireResponse = gridVarSel.RequireResponse;
                RequireResponseMEVStatus = gridVarSel.RequireResponseMEVStatus;
                CheckVerType = gridVarSel.CheckVerType;
                CheckVerTypeMEVStatus = gridVarSel.CheckVerTypeMEVStatus;
                MinChecks = gridVarSel.MinChecks;
                MinChecksMEVStatus = gridVarSel.MinChecksMEVStatus;
                MaxChecks = gridVarSel.MaxChecks;
                MaxChecksMEVStatus = gridVarSel.MaxChecksMEVStatus;
                ComboListType = gridVarSel.ComboListType;
                ComboListTypeMEVStatus = gridVarSel.ComboListTypeMEVStatus;
                ComboList = gridVarSel.ComboList;
                ComboListMEVStatus = gridVarSel.ComboListMEVStatus;
                ComboDefaultText = gridVarSel.ComboDefaultText;
                ComboDefaultTextMEVStatus = gridVarSel.ComboDefaultTextMEVStatus;
                RandomizeComboOpts = gridVarSel.RandomizeComboOpts;
                RandomizeComboOptsMEVStatus = gridVarSel.RandomizeComboOptsMEVStatus;                
            }
        }

        /// <summary>
        /// Merges this variable with another into a new instance for the multi-edit dialog. Each
        /// setting that matches is copied. Each setting that differs keeps the constructor default,
        /// and its status is set to Undefined so the dialog can show it as mixed.
        /// </summary>
        public override IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
        {
            if (gridVariable is GridVariableSelect gridVar)
            {
                var newGridVar = new GridVariableSelect();

                // The shared layout settings are compared through the interface. The select
                // settings further down need the cast variable.
                if (CellTextAlign == gridVariable.CellTextAlign)
                    newGridVar.CellTextAlign = CellTextAlign;
                else
                    newGridVar.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;

                if (CellTextVAlign == gridVariable.CellTextVAlign)
                    newGridVar.CellTextVAlign = CellTextVAlign;
                else
                    newGridVar.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;

                if (ErrorString == gridVariable.ErrorString)
                    newGridVar.ErrorString = ErrorString;
                else
                    newGridVar.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;

                if (InputLabel == gridVariable.InputLabel)
                    newGridVar.InputLabel = InputLabel;
                else
                    newGridVar.InputLabelMEVStatus = MultiEditValueStatus.Undefined;

                if (InputLabelPos == gridVariable.InputLabelPos)
                    newGridVar.InputLabelPos = InputLabelPos;
                else
                    newGridVar.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;

                if (SelectType == gridVar.SelectType)
                    newGridVar.SelectType = SelectType;
                else
                    newGridVar.SelectTypeMEVStatus = MultiEditValueStatus.Undefined;

                if (RequireResponse == gridVar.RequireResponse)
                    newGridVar.RequireResponse = RequireResponse;
                else
                    newGridVar.RequireResponseMEVStatus = MultiEditValueStatus.Undefined;

                if (CheckVerType == gridVar.CheckVerType)
                    newGridVar.CheckVerType = CheckVerType;
                else
                    newGridVar.CheckVerTypeMEVStatus = MultiEditValueStatus.Undefined;

                if (MinChecks == gridVar.MinChecks)
                    newGridVar.MinChecks = MinChecks;
                else
                    newGridVar.MinChecksMEVStatus = MultiEditValueStatus.Undefined;

                if (MaxChecks == gridVar.MaxChecks)
                    newGridVar.MaxChecks = MaxChecks;
                else
                    newGridVar.MaxChecksMEVStatus = MultiEditValueStatus.Undefined;

                if (ComboListType == gridVar.ComboListType)
                    newGridVar.ComboListType = gridVar.ComboListType;
                else
                    newGridVar.ComboListTypeMEVStatus = MultiEditValueStatus.Undefined;

                if (ComboList == gridVar.ComboList)
                    newGridVar.ComboList = ComboList;
                else
                    newGridVar.ComboListMEVStatus = MultiEditValueStatus.Undefined;

                if (ComboDefaultText == gridVar.ComboDefaultText)
                    newGridVar.ComboDefaultText = ComboDefaultText;
                else
                    newGridVar.ComboDefaultTextMEVStatus = MultiEditValueStatus.Undefined;

                // RandomizeComboOpts is handled differently: a mismatch sets the value to true and
                // leaves its status Normal instead of marking it Undefined.
                if (RandomizeComboOpts == gridVar.RandomizeComboOpts)
                    newGridVar.RandomizeComboOpts = RandomizeComboOpts;
                else
                    newGridVar.RandomizeComboOpts = true;

                return newGridVar;
            }

            // A variable that is not a select variable falls back to the base merge.
            return base.CombineForMultiEdit(gridVariable);
        }

        /// <summary>
        /// For dropdowns, finds the list named by ComboList and records its type. A name with no
        /// matching list gives Predefined. Radio buttons and check boxes leave ComboListType
        /// untouched.
        /// </summary>
        public override void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
        {
            if (SelectType == SelectQuestionInputType.COMBO)
            {
                var comboList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ComboList);
                ComboListType = comboList == null ? QListType.Predefined : comboList.ListType;
            }
        }

        /// <summary>
        /// Writes back from the dialog's combined variable only the settings whose status is
        /// Modified. Untouched and mixed settings keep each original variable's own value.
        /// ComboListType, CheckVerType's partners and the rest follow the same rule, and
        /// ComboListType itself is not written back here.
        /// </summary>
        public override void SaveFromMultiEdit(IGridVariable gridVariable)
        {
            base.SaveFromMultiEdit(gridVariable);

            if (gridVariable is GridVariableSelect gridVar)
            {
                if (gridVar.CheckVerTypeMEVStatus == MultiEditValueStatus.Modified)
                    CheckVerType = gridVar.CheckVerType;

                if (gridVar.ComboDefaultTextMEVStatus == MultiEditValueStatus.Modified)
                    ComboDefaultText = gridVar.ComboDefaultText;

                if (gridVar.ComboListMEVStatus == MultiEditValueStatus.Modified)
                    ComboList = gridVar.ComboList;

                if (gridVar.MaxChecksMEVStatus == MultiEditValueStatus.Modified)
                    MaxChecks = gridVar.MaxChecks;

                if (gridVar.MinChecksMEVStatus == MultiEditValueStatus.Modified)
                    MinChecks = gridVar.MinChecks;

                if (gridVar.RandomizeComboOptsMEVStatus == MultiEditValueStatus.Modified)
                    RandomizeComboOpts = gridVar.RandomizeComboOpts;

                if (gridVar.RequireResponseMEVStatus == MultiEditValueStatus.Modified)
                    RequireResponse = gridVar.RequireResponse;

                if (gridVar.SelectTypeMEVStatus == MultiEditValueStatus.Modified)
                    SelectType = gridVar.SelectType;
            }
        }

        public override void StudyVerify(ILighthouseProject lighthouseProject, int lPage, ErrorQueryResultList errorQueryResults, GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, int lNumSubVars, string errorPrefix, string strQuestionName)
        {
            // Results are appended to the caller's list. The error text and input labels are
            // checked as scripts for every select type.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, string.Format("{0}Error Text - ", errorPrefix), true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(InputLabel, string.Format("{0}Cell Input Labels - ", errorPrefix), true));

            // The count check needs at least one sub-variable and a ranged check box. IsDouble
            // guards the parse, so expression limits skip this check and are only checked by
            // VerifyNumericExpression below. Example: MaxChecks "5" with 3 sub-variables adds an
            // error.
            if (lNumSubVars > 0 && SelectType == SelectQuestionInputType.CHECK && CheckVerType == CheckVerificationType.RANGE)
            {
                if (MaxChecks.IsDouble(false) && int.Parse(MaxChecks) > lNumSubVars)
                {
                    string strTemp;
                    // The message names the other axis: variables in rows take their sub-variables
                    // from the column list, and variables in columns from the row list.
                    if (enumVariableDir == GridQuestionVariableDirection.Rows)
                        strTemp = errorPrefix + string.Format("The maximum checks must be less than or equal to the number of items in the {0} list (or parent list).", "Column");
                    else
                        strTemp = errorPrefix + string.Format("The maximum checks must be less than or equal to the number of items in the {0} list (or parent list).", "Row");

                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strTemp));
                }
            }

            // Ranged check boxes have both limits checked as numeric expressions. Dropdowns are
            // checked for their list and default text. A radio button adds nothing beyond the two
            // script checks above.
            if (SelectType == SelectQuestionInputType.CHECK && CheckVerType == CheckVerificationType.RANGE)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinChecks, errorPrefix + "Min Checks - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxChecks, errorPrefix + "Max Checks - ", true));
            }
            else if (SelectType == SelectQuestionInputType.COMBO)
            {
                var listManager = lighthouseProject.ListManager;
                // A ComboList that matches no list, an empty name included, yields the "A list
                // must be specified" error. A list that is found is checked with its own
                // CheckEmptyQuestionList against this question.
                var oList = listManager.FirstOrDefault(x => x.Name == ComboList);
                if (oList != null)
                {
                    errorQueryResults.AddRange(oList.CheckEmptyQuestionList(strQuestionName, listManager));
                }
                else
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                        $"{errorPrefix}Dropdown Response Options - A list must be specified."));
                }

                // The dropdown default text is checked as a script whether or not the list was
                // found.
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(ComboDefaultText, errorPrefix + "Dropdown Default Text - ", true));
            }
        }

        /// <summary>
        /// Adds upload symbols for this variable to oSymbolTable according to SelectType. A check
        /// box gives one boolean symbol per sub-variable. A dropdown gives one integer symbol per
        /// sub-variable, plus a text symbol for each other-specify item in its list. A radio button
        /// gives one integer symbol for the whole variable. Each symbol stores its inputs in
        /// ToExportSymbolArgs and its closures read them back by index, so array order and indexes
        /// must change together.
        /// </summary>
        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, GridQuestion oOwner, int iVariableIdx, PredefinedList oVarsPList, PredefinedList oSubVarsPList, int lNumSubVars, string strLoopSuffix = "")
        {
            switch (SelectType)
            {
                case SelectQuestionInputType.CHECK:

                    // The verifier title joins the descriptions of grid, select and check box,
                    // separated by spaces.
                    var strTitle = QuestionType.Grid.ToDescription() + " " + QuestionType.Select.ToDescription() + " " + SelectQuestionInputType.CHECK.ToDescription(); ;
                    var strMinChecks = MinChecks;
                    var strMaxChecks = MaxChecks;

                    // With no verification, the verifier limits become 0 and the full sub-variable
                    // list count. For example, a list of 5 items gives limits 0 and 5.
                    if (CheckVerType == CheckVerificationType.NONE)
                    {
                        strMinChecks = "0";
                        strMaxChecks = oSubVarsPList.Count.ToString();
                    }

                    // Cell names come from GetGridVarName with 1-based indexes, so the first cell
                    // of the first variable uses (1, 1).
                    for (int i = 0; i < lNumSubVars; i++)
                    {
                        var oVerifier = new CheckBoxVerifier
                        {
                            FieldType = strTitle,
                            MaxChecks = strMaxChecks,
                            MinChecks = strMinChecks
                        };

                        // Flags on the sub-variable's list item are appended to the verifier title
                        // on new lines. An item that is both other-specify and exclusive gets both
                        // lines.
                        if (oSubVarsPList[i].IsRespondentSpecify) oVerifier.FieldType += "\r\nOther Specify";
                        if (oSubVarsPList[i].IsExclusive) oVerifier.FieldType += "\r\nExclusive";

                        var upSym = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = $"{GridQuestionExtensions.GetGridVarName(oOwner.VariableDir, oOwner.Name, iVariableIdx + 1, i + 1)}{strLoopSuffix}",
                            UploadType = "bool",
                            Verifier = oVerifier,
                            IsGeneratable = true,
                            Owner = oOwner
                        };

                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {upSym.Name}"));

                        // The export closure reads these values back by index: 0 name, 1 variable
                        // list, 2 sub-variable list, 3 variable index, 4 sub-variable index, 5
                        // owner, 6 loop suffix.
                        upSym.ToExportSymbolArgs = new object[] {upSym.Name, oVarsPList, oSubVarsPList, iVariableIdx, i, oOwner, strLoopSuffix};
                        upSym.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string strSymbolName = (string)oValues[0];
                            PredefinedList oListWithRows = (PredefinedList)oValues[1];
                            PredefinedList oSubVarsList = (PredefinedList)oValues[2];
                            int iIdx = (int)oValues[3];
                            int iSubVarIdx = (int)oValues[4];
                            var oGridOwner = (GridQuestion)oValues[5];
                            string suffix = (string)oValues[6];

                            // The variable index must fall inside the list that supplies the
                            // labels. If that list has fewer items than there are variables,
                            // export stops with an exception naming the list.
                            if (iIdx >= oListWithRows.Count)
                            {
                                var listName = oGridOwner.VariableDir == GridQuestionVariableDirection.Rows ? oGridOwner.RowListName : oGridOwner.ColListName;

                                throw new Exception($"The list {listName} is out of sync with its Variables.  Please contact support.");
                            }

                            ExportSymbol oSymbol = new ExportSymbol();

                            // GetRecodeValues gives the row and column numbers used in the export
                            // name, and they are recoded when a map is given.
                            oGridOwner.GetRecodeValues(oRecodeMap, iIdx, iSubVarIdx, oListWithRows, oSubVarsList, out var iRowValue, out var iColValue);

                            if (oRecodeMap != null)
                            {
                                // With a map, the loop suffix is recoded as well. Owner Q1 with
                                // row value 2, column value 3 and an empty suffix is named
                                // Q1_r2_c3.
                                suffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oGridOwner.Name, suffix);
                            }

                            var strVarLabel = "";

                            // The job's multiple-response format decides the shape of the export.
                            // CHECKED_UNCHECKED gives one 0/1 column per cell. ITEM_NUMBERS gives
                            // one column per cell that holds the item number or 0.
                            // ITEM_NUMBERS_ONE_COLUMN gives one text column per variable that
                            // lists the checked items.
                            switch (oJob.MultipleResponseFormat)
                            {
                                case ExportMultipleResponseFormat.CHECKED_UNCHECKED:
                                {
                                    oSymbol.Name = $"{oGridOwner.Name}_r{iRowValue}_c{iColValue}{suffix}";
                                    oSymbol.ExportType = ExportFieldType.Numeric;

                                    if (oJob.FixedWidths)
                                        oSymbol.Width = 1;

                                    // The label joins the variable's item text and the
                                    // sub-variable's item text, each using the internal label when
                                    // one is set.
                                    strVarLabel = $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()} {oSubVarsList[iSubVarIdx].GetInternalLabelOrDisplayText()} ";

                                    oSymbol.DataTags.Add(strSymbolName);
                                    // The stored value is paired with the labels Unchecked for 0
                                    // and Checked for 1, and its fixed width is 1 digit.
                                    oSymbol.ValueLabels = new List<ExportSymbol.ValueLabel>
                                    {
                                        new ExportSymbol.ValueLabel { Value = 0, Label = "Unchecked" },
                                        new ExportSymbol.ValueLabel { Value = 1, Label = "Checked" }
                                    };

                                    break;
                                }

                                case ExportMultipleResponseFormat.ITEM_NUMBERS:
                                {
                                    oSymbol.Name = $"{oGridOwner.Name}_r{iRowValue}_c{iColValue}{suffix}";
                                    oSymbol.ExportType = ExportFieldType.Numeric;

                                    // The unrecoded width fits the largest item number: 12
                                    // sub-variables give 2. Recoded values get a fixed 9.
                                    if (oJob.FixedWidths)
                                        oSymbol.Width = oRecodeMap != null ? 9 : oSubVarsList.Count.ToString().Length;

                                    // A checked cell becomes its position on the sub-variable
                                    // axis, and an unchecked cell becomes "0". A null or blank
                                    // stored value is reported as empty. Example: in a rows grid,
                                    // a checked cell whose column value is 4 exports "4".
                                    oSymbol.DataCallback = (oRespRec) =>
                                    {
                                        var strData = "";
                                        var bIsEmpty = false;

                                        if (!oRespRec.IsNull(strSymbolName) && oRespRec[strSymbolName].ToString() != "")
                                        {
                                            strData = oRespRec.GetExportValue(strSymbolName) == "1"
                                                ? (oGridOwner.VariableDir == GridQuestionVariableDirection.Rows
                                                    ? iColValue
                                                    : iRowValue).ToString()
                                                : "0";
                                        }
                                        else
                                        {
                                            bIsEmpty = true;
                                        }

                                        return Tuple.Create(strData, bIsEmpty);
                                    };

                                    strVarLabel = $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()} ";

                                    oSymbol.DataTags.Add(strSymbolName);

                                    // Value labels list the sub-variable items. With a recode map,
                                    // items that share a recoded value are merged into one label
                                    // joined by "; ". Without a map, item j is labelled with value
                                    // j + 1, so the third item gets 3.
                                    if (oSubVarsList != null && oSubVarsList.Count > 0)
                                    {
                                        // SortedDictionary keeps the labels ordered by key. The
                                        // key is the recoded value, or the 0-based index when
                                        // there is no map.
                                        var oValueLabelsDict = new SortedDictionary<int, ExportSymbol.ValueLabel>();

                                        for (int j = 0; j < oSubVarsList.Count; ++j)
                                        {
                                            if (oRecodeMap != null)
                                            {
                                                var recodeValue = oRecodeMap.GetRecodeValue(oSubVarsList, oGridOwner.Name, j).RecodeValue;
                                                if (oValueLabelsDict.ContainsKey(recodeValue))
                                                {
                                                    //appended recoded label
                                                    var oValueLabel = oValueLabelsDict[recodeValue];
                                                    oValueLabel.Label += "; " + HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels);
                                                }
                                                else
                                                {
                                                    oValueLabelsDict[recodeValue] = new ExportSymbol.ValueLabel
                                                    {
                                                        Value = recodeValue,
                                                        Label = HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                                    };
                                                }
                                            }
                                            else
                                            {
                                                oValueLabelsDict[j] = new ExportSymbol.ValueLabel
                                                {
                                                    Value = j + 1,
                                                    Label = HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                                };

                                            }
                                        }

                                        oSymbol.ValueLabels = oValueLabelsDict.Values.ToList();
                                    }

                                    break;
                                }

                                case ExportMultipleResponseFormat.ITEM_NUMBERS_ONE_COLUMN:
                                {
                                    // Many cells collapse into one string column per variable.
                                    // Every cell of this variable becomes a data tag, and the
                                    // callback joins the numbers of the checked items with commas.
                                    oSymbol.Transform = ExportSymbolTransform.ManyToOne;

                                    if (oGridOwner.VariableDir == GridQuestionVariableDirection.Rows)
                                        oSymbol.Name = $"{oGridOwner.Name}_r{iRowValue}{suffix}";
                                    else
                                        oSymbol.Name = $"{oGridOwner.Name}_c{iColValue}{suffix}";

                                    oSymbol.ExportType = ExportFieldType.String;

                                    for (int j = 0; j < oSubVarsList.Count; ++j)
                                    {
                                        // These tags use strLoopSuffix captured from the enclosing
                                        // call rather than the recoded suffix.
                                        var strDataTag = GridQuestionExtensions.GetGridVarName(oGridOwner.VariableDir, oGridOwner.Name, iIdx + 1, j + 1) + strLoopSuffix;
                                        oSymbol.DataTags.Add(strDataTag);
                                    }

                                    oSymbol.DataCallback = (oRespRec) =>
                                    {
                                        var bIsEmpty = true;
                                        var oItemNumbers = new System.Text.StringBuilder();

                                        for (int j = 0; j < oSubVarsList.Count; ++j)
                                        {
                                            var strDataTag = GridQuestionExtensions.GetGridVarName(oGridOwner.VariableDir, oGridOwner.Name, iIdx + 1, j + 1) + strLoopSuffix;
                                            // A tag counts only if the data schema has that column
                                            // and the record holds a value. The result is empty
                                            // only when none of the tags has a value. Example:
                                            // items 1 and 3 checked out of 4 give "1,3".
                                            if (lighthouseProject.DataManager.Schema.Columns.Contains(strDataTag) && oRespRec.NotEmpty(strDataTag))
                                            {
                                                bIsEmpty = false;
                                                if (oRespRec.GetExportValue(strDataTag) == "1")
                                                {
                                                    if (oItemNumbers.ToString().Length > 0)
                                                        oItemNumbers.Append(",");

                                                    // With a map, each checked item contributes its
                                                    // recoded value instead of its 1-based position.
                                                    if (oRecodeMap != null)
                                                        oItemNumbers.Append(oRecodeMap.GetRecodeValue(oSubVarsList, oGridOwner.Name, j).RecodeValue);
                                                    else
                                                        oItemNumbers.Append(j + 1);
                                                }
                                            }
                                        }

                                        return Tuple.Create(oItemNumbers.ToString(), bIsEmpty);
                                    };

                                    // The unrecoded width is the length of the longest possible
                                    // answer: 4 items give "1,2,3,4", which is 7 characters.
                                    // Recoded answers get a fixed 999.
                                    if (oJob.FixedWidths)
                                        oSymbol.Width = oRecodeMap != null
                                            ? 999
                                            : string.Join(",", Enumerable.Range(1, oSubVarsList.Count).Select(x => x.ToString())).Length;

                                    strVarLabel = $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()} ";

                                    break;
                                }
                            }

                            // Each format sets strVarLabel. The owner turns it into the final
                            // variable label under the job's settings.
                            oSymbol.VariableLabel = oGridOwner.GetVariableLabel(oJob, strVarLabel);

                            return new List<ExportSymbol> { oSymbol };
                        };

                        oSymbolTable.Add(upSym);
                    }

                    break;

                case SelectQuestionInputType.COMBO:

                    // Dropdown symbols hold an item number, so they are typed int and checked by a
                    // ListVerifier against the list found by exact name.
                    var strTitle1 = QuestionType.Grid.ToDescription() + " " + QuestionType.Select.ToDescription() + " " + SelectQuestionInputType.COMBO.ToDescription();

                    // The dropdown list is resolved once here with GetParentListByNameOrDefault
                    // and captured by the closures below. It may be null when no list matches.
                    var oComboPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ComboList);
                    for (int i = 0; i < lNumSubVars; i++)
                    {
                        var strSvrVarName = GridQuestionExtensions.GetGridVarName(oOwner.VariableDir, oOwner.Name, iVariableIdx + 1, i + 1);

                        var upSym = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = $"{strSvrVarName}{strLoopSuffix}",
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new ListVerifier(strTitle1, lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ComboList), lighthouseProject),
                            Owner = oOwner
                        };

                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {upSym.Name}"));

                        upSym.ToExportSymbolArgs = new object[] { upSym.Name, oVarsPList, oSubVarsPList, iVariableIdx, i, oOwner, strLoopSuffix };
                        // Uses the same argument layout and out-of-sync check as the check-box
                        // case.
                        upSym.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string strSymbolName = (string)oValues[0];
                            PredefinedList oListWithRows = (PredefinedList)oValues[1];
                            PredefinedList oSubVarsList = (PredefinedList)oValues[2];
                            int iIdx = (int)oValues[3];
                            int iSubVarIdx = (int)oValues[4];
                            var oGridOwner = (GridQuestion)oValues[5];
                            string suffix = (string)oValues[6];

                            if (iIdx >= oListWithRows.Count)
                            {
                                var listName = oGridOwner.VariableDir == GridQuestionVariableDirection.Rows ? oGridOwner.RowListName : oGridOwner.ColListName;

                                throw new Exception($"The list {listName} is out of sync with its Variables.  Please contact support.");
                            }

                            var oSymbol = new ExportSymbol();

                            oGridOwner.GetRecodeValues(oRecodeMap, iIdx, iSubVarIdx, oListWithRows, oSubVarsList, out var iRowValue, out var iColValue);

                            if (oRecodeMap != null)
                            {
                                suffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oGridOwner.Name, suffix);
                            }

                            // Every dropdown cell exports one numeric column named with the row
                            // and column values.
                            oSymbol.Name = $"{oGridOwner.Name}_r{iRowValue}_c{iColValue}{suffix}";
                            oSymbol.ExportType = ExportFieldType.Numeric;

                            // A callback is set only when both a recode map and a resolved list
                            // exist. Otherwise no callback is assigned here.
                            if (oRecodeMap != null && oComboPList != null)
                            {
                                oSymbol.DataCallback =
                                        (oRespRec) =>
                                        {
                                            var recodedValue = "";
                                            var bIsEmpty = false;

                                            if (!oRespRec.IsNull(strSymbolName))
                                            {
                                                // Stored answers are 1-based item numbers, so 1 is
                                                // subtracted before the recode lookup. An answer of
                                                // 2 reads the recode of list item index 1.
                                                recodedValue = oRecodeMap
                                                    .GetRecodeValue(oComboPList, oGridOwner.Name,
                                                        oRespRec.GetInt32(strSymbolName) - 1).RecodeValue.ToString();
                                            }
                                            else
                                                bIsEmpty = true;

                                            return Tuple.Create(recodedValue, bIsEmpty);
                                        };
                            }

                            if (oJob.FixedWidths)
                                oSymbol.Width = oRecodeMap != null ? 9 : (oComboPList?.Count ?? 0).ToString().Length;

                            var strVarLabel = $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()} {oSubVarsList[iSubVarIdx].GetInternalLabelOrDisplayText()} ";

                            oSymbol.VariableLabel = oGridOwner.GetVariableLabel(oJob, strVarLabel);

                            oSymbol.DataTags.Add(strSymbolName);
                            
                            return new List<ExportSymbol> { oSymbol };
                        };
                        // The value labels come from the dropdown list, not the sub-variables, and
                        // follow the same merge rule for recoded values. The result is null when
                        // the list is missing or empty. Only index 5 of the argument array, the
                        // owner, is read.
                        upSym.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                        {
                            var oGridOwner = (GridQuestion) oValues[5];

                            if (oComboPList != null && oComboPList.Count > 0)
                            {
                                var oValueLabelsDict = new SortedDictionary<int, ExportSymbol.ValueLabel>();

                                for (int j = 0; j < oComboPList.Count; ++j)
                                {
                                    if (oRecodeMap != null)
                                    {
                                        var recodeValue = oRecodeMap.GetRecodeValue(oComboPList, oGridOwner.Name, j).RecodeValue;
                                        if (oValueLabelsDict.ContainsKey(recodeValue))
                                        {
                                            //appended recoded label
                                            var oValueLabel = oValueLabelsDict[recodeValue];
                                            oValueLabel.Label += "; " + HtmlStringHelpers.StripHtml($"{oComboPList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels);
                                        }
                                        else
                                        {
                                            oValueLabelsDict[recodeValue] = new ExportSymbol.ValueLabel
                                            {
                                                Value = recodeValue,
                                                Label = HtmlStringHelpers.StripHtml($"{oComboPList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                            };
                                        }

                                    }
                                    else
                                    {
                                        oValueLabelsDict[j] = new ExportSymbol.ValueLabel
                                        {
                                            Value = j + 1,
                                            Label = HtmlStringHelpers.StripHtml($"{oComboPList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                        };

                                    }
                                }

                                return oValueLabelsDict.Values.ToList();
                            }

                            return null;
                        };
                        oSymbolTable.Add(upSym);

                        // Each other-specify item of the dropdown list gets its own text symbol
                        // for the typed answer. Its name is the cell name plus the 1-based item
                        // number and "_other". For example, item index 4 gives a name ending in
                        // _5_other before the loop suffix.
                        if (oComboPList != null)
                        {
                            var strOtherTitle = strTitle1 + " Other Specify";

                            foreach (var iOtherIdx in oComboPList.OtherSpecifyIndexes)
                            {
                                upSym = new UploadSymbol
                                {
                                    SymbolUse = enumType,
                                    Name = $"{strSvrVarName}_{iOtherIdx + 1}_other{strLoopSuffix}",
                                    UploadType = "text",
                                    IsGeneratable = true,
                                    Verifier = new OtherSpecifyVerifier(strOtherTitle, oComboPList[iOtherIdx]),
                                    Owner = oOwner
                                };

                                progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {upSym.Name}"));

                                // This array has its own layout, which the closure below reads
                                // back: name, list, item index, suffix, cell name, owner, variable
                                // list, sub-variable list, variable index, sub-variable index.
                                upSym.ToExportSymbolArgs = new object[] { upSym.Name, oComboPList, iOtherIdx, strLoopSuffix, strSvrVarName, oOwner, oVarsPList, oSubVarsPList, iVariableIdx, i };
                                upSym.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                                {
                                    string strSymbolName = (string)oValues[0];
                                    PredefinedList oComboPList1 = (PredefinedList)oValues[1];
                                    int iOtherItemIdx = (int)oValues[2];
                                    string suffix = (string)oValues[3];
                                    string strSvrVarName1 = (string)oValues[4];
                                    var oGridOwner = (GridQuestion)oValues[5];
                                    PredefinedList oListWithRows = (PredefinedList)oValues[6];
                                    PredefinedList oSubVarsList = (PredefinedList)oValues[7];
                                    int iIdx = (int)oValues[8];
                                    int iSubVarIdx = (int)oValues[9];

                                    var oSymbol = new ExportSymbol();

                                    ListItem oListItem = oComboPList1[iOtherItemIdx];

                                    // The item number in the export name is 1-based. With a map it
                                    // becomes the item's recoded value, and the suffix is recoded
                                    // as well.
                                    int iCol = iOtherItemIdx + 1;

                                    if (oRecodeMap != null)
                                    {
                                        suffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oGridOwner.Name, suffix);
                                        iCol = oRecodeMap.GetRecodeValue(oComboPList1, oGridOwner.Name, iOtherItemIdx).RecodeValue;
                                    }

                                    oSymbol.Name = $"{strSvrVarName1}_{iCol}_other{suffix}";
                                    oSymbol.ExportType = ExportFieldType.String;

                                    // The fixed width is the item's maximum length for typed text.
                                    if (oJob.FixedWidths)
                                        oSymbol.Width = oListItem.RespondentSpecifyMaxChars;

                                    // The label joins the variable item, the sub-variable item and
                                    // the other-specify item.
                                    oSymbol.VariableLabel =
                                        oGridOwner.GetVariableLabel(oJob,
                                            $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()}" +
                                            $" {oSubVarsList[iSubVarIdx].GetInternalLabelOrDisplayText()}" +
                                            $" {oComboPList1[iOtherItemIdx].GetInternalLabelOrDisplayText()}" + " ");
                                    oSymbol.DataTags.Add(strSymbolName);


                                    return new List<ExportSymbol> { oSymbol };
                                };
                                oSymbolTable.Add(upSym);
                            }
                        }
                    }

                    break;

                // One symbol covers the whole variable, and its value is the chosen item of the
                // other axis's list. The verifier therefore uses the column list for variables in
                // rows and the row list otherwise. "Required" is added to the title when
                // RequireResponse is set.
                case SelectQuestionInputType.RADIO:

                    var strTitle2 = QuestionType.Grid.ToDescription() + " " + QuestionType.Select.ToDescription() + " " + SelectQuestionInputType.RADIO.ToDescription();
                    var strListName = oOwner.VariableDir == GridQuestionVariableDirection.Rows ? oOwner.ColListName : oOwner.RowListName;

                    var upSym1 = new UploadSymbol
                    {
                        SymbolUse = enumType,
                        UploadType = "int",
                        IsGeneratable = true,
                        Verifier = new ListVerifier(strTitle2 + (RequireResponse ? "\r\nRequired" : ""), lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strListName), lighthouseProject),
                        Owner = oOwner
                    };

                    // Names use the 1-based variable index on its own axis. Owner Q2 in rows with
                    // index 0 gives Q2_r1.
                    if (oOwner.VariableDir == GridQuestionVariableDirection.Rows)
                        upSym1.Name = $"{oOwner.Name}_r{iVariableIdx + 1}{strLoopSuffix}";
                    else
                        upSym1.Name = $"{oOwner.Name}_c{iVariableIdx + 1}{strLoopSuffix}";

                    progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {upSym1.Name}"));

                    // Unlike the cell-based cases, this array has no sub-variable index, so the
                    // owner is at index 4 and the suffix at index 5.
                    upSym1.ToExportSymbolArgs = new object[] { upSym1.Name, oVarsPList, oSubVarsPList, iVariableIdx, oOwner, strLoopSuffix };
                    upSym1.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strSymbolName = (string)oValues[0];
                        PredefinedList oListWithRows = (PredefinedList)oValues[1];
                        PredefinedList oSubVarsList = (PredefinedList)oValues[2];
                        int iIdx = (int)oValues[3];
                        var oGridOwner = (GridQuestion)oValues[4];
                        string suffix = (string)oValues[5];

                        if (iIdx >= oListWithRows.Count)
                        {
                            var listName = oGridOwner.VariableDir == GridQuestionVariableDirection.Rows ? oGridOwner.RowListName : oGridOwner.ColListName;

                            throw new Exception($"The list {listName} is out of sync with its Variables.  Please contact support.");
                        }

                        // Sub-variable index 0 is passed because a radio symbol is not tied to one
                        // cell. Only the variable's own row or column value goes into the name.
                        oGridOwner.GetRecodeValues(oRecodeMap, iIdx, 0, oListWithRows, oSubVarsList, out var iRowValue, out var iColValue);

                        if (oRecodeMap != null)
                        {
                            suffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oGridOwner.Name, suffix);
                        }

                        var oSymbol = new ExportSymbol();

                        if (oRecodeMap != null)
                        {
                            oSymbol.DataCallback =
                                    (oRespRec) =>
                                    {
                                        var strData = "";
                                        var bIsEmpty = false;

                                        if (!oRespRec.IsNull(strSymbolName))
                                        {
                                            // As for dropdowns, the 1-based stored answer is
                                            // shifted down by 1 to find the sub-variable item
                                            // whose recode is exported.
                                            strData = oRecodeMap
                                                .GetRecodeValue(oSubVarsList, oGridOwner.Name,
                                                    oRespRec.GetInt32(strSymbolName) - 1).RecodeValue.ToString();
                                        }
                                        else
                                        {
                                            bIsEmpty = true;
                                        }

                                        return Tuple.Create(strData, bIsEmpty);
                                    };
                        }

                        if (oGridOwner.VariableDir == GridQuestionVariableDirection.Rows)
                            oSymbol.Name = $"{oGridOwner.Name}_r{iRowValue}{suffix}";
                        else
                            oSymbol.Name = $"{oGridOwner.Name}_c{iColValue}{suffix}";

                        oSymbol.ExportType = ExportFieldType.Numeric;

                        // The unrecoded width fits the largest item number of the sub-variable
                        // list. Recoded values get 9.
                        if (oJob.FixedWidths)
                            oSymbol.Width = oRecodeMap != null ? 9 : oSubVarsList.Count.ToString().Length;

                        oSymbol.VariableLabel = oGridOwner.GetVariableLabel(oJob, $"{oListWithRows[iIdx].GetInternalLabelOrDisplayText()} ");

                        oSymbol.DataTags.Add(strSymbolName);

                        return new List<ExportSymbol> { oSymbol };
                    };
                    // Value labels for the radio symbol list the sub-variable items and merge them
                    // by recoded value as for check boxes. The result is null when there are none.
                    upSym1.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                    {
                        PredefinedList oSubVarsList = (PredefinedList) oValues[2];
                        GridQuestion oGridOwner = (GridQuestion) oValues[4];

                        if (oSubVarsList != null && oSubVarsList.Count > 0)
                        {
                            var oValueLabelsDict = new SortedDictionary<int, ExportSymbol.ValueLabel>();

                            for (int j = 0; j < oSubVarsList.Count; ++j)
                            {
                                if (oRecodeMap != null)
                                {
                                    var recodeValue = oRecodeMap.GetRecodeValue(oSubVarsList, oGridOwner.Name, j).RecodeValue;
                                    if (oValueLabelsDict.ContainsKey(recodeValue))
                                    {
                                        //appended recoded label
                                        var oValueLabel = oValueLabelsDict[recodeValue];
                                        oValueLabel.Label += "; " + HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels);
                                    }
                                    else
                                    {
                                        oValueLabelsDict[recodeValue] = new ExportSymbol.ValueLabel
                                        {
                                            Value = recodeValue,
                                            Label = HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                        };
                                    }

                                }
                                else
                                {
                                    oValueLabelsDict[j] = new ExportSymbol.ValueLabel
                                    {
                                        Value = j + 1,
                                        Label = HtmlStringHelpers.StripHtml($"{oSubVarsList[j].GetInternalLabelOrDisplayText()}", oJob.StripHtmlFromLabels)
                                    };

                                }
                            }

                            return oValueLabelsDict.Values.ToList();
                        }

                        return null;
                    };

                    oSymbolTable.Add(upSym1);

                    break;
            }
        }

        /// <summary>
        /// returns a data structure that describes the question for QST export
        /// </summary>
        public override IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName)
        {
            // Maps each select type to its QST item type name. Any other enum value throws
            // ArgumentOutOfRangeException.
            string ToQstType(SelectQuestionInputType questionType)
            {
                string qstType;

                switch (questionType)
                {
                    case SelectQuestionInputType.RADIO:
                        qstType = "RadioVar";
                        break;
                    case SelectQuestionInputType.CHECK:
                        qstType = "CheckVar";
                        break;
                    case SelectQuestionInputType.COMBO:
                        qstType = "ComboVar";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(questionType));
                }

                return qstType;
            }

            // The item's type comes from SelectType. Each branch adds the name first and then only
            // the keys that apply, so empty error text and empty default text are left out.
            var dict = new QstItemDictionary(ToQstType(SelectType), true);

            switch (SelectType)
            {
                case SelectQuestionInputType.RADIO:
                    dict.Add("name", new QstString(strQuestionName));

                    if (RequireResponse)
                    {
                        // The required flag is written only when set.
                        dict.Add("required", new QstInteger(1, -1));
                    }

                    if (ErrorString != "")
                    {
                        dict.Add("errtxt",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                ErrorString,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    break;

                case SelectQuestionInputType.CHECK:
                    dict.Add("name", new QstString(strQuestionName));

                    // Min and max are written only for ranged check boxes. They go through
                    // ScriptToEmbeddedPerl, while the text fields use
                    // EmbeddedScriptToEmbeddedPerl. Both conversions take the project's authoring
                    // symbol table and configuration.
                    if (CheckVerType == CheckVerificationType.RANGE)
                    {
                        dict.Add("min",
                            new QstString(ScriptMethods.ScriptToEmbeddedPerl(
                                MinChecks,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                        dict.Add("max",
                            new QstString(ScriptMethods.ScriptToEmbeddedPerl(
                                MaxChecks,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }

                    if (ErrorString != "")
                    {
                        dict.Add("errtxt",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                ErrorString,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    break;

                case SelectQuestionInputType.COMBO:
                    // Dropdowns are the only type that writes list_name, randomizing and default
                    // text.
                    dict.Add("name", new QstString(strQuestionName));

                    if (RequireResponse)
                    {
                        dict.Add("required", new QstInteger(1, -1));
                    }

                    // list_name is the ComboList name as stored, and it is written even when no
                    // list of that name exists.
                    dict.Add("list_name", new QstString(ComboList));

                    if (ErrorString != "")
                    {
                        dict.Add("errtxt",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                ErrorString,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }

                    // Randomizing is written only for predefined lists. A ComboList naming no list
                    // writes no randomizing.
                    if (RandomizeComboOpts && lighthouseProject.ListManager
                        .FirstOrDefault(x => x.Name == ComboList)?.ListType == QListType.Predefined)
                    {
                        dict.Add("rand_resp_opts", new QstInteger(1, -1));
                    }

                    if (ComboDefaultText != "")
                    {
                        dict.Add("default_text",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                ComboDefaultText,
                                lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    break;
            }

            return dict;
        }

        /// <summary>
        /// Writes a readable description. The type line is always written. When the
        /// settings-details key is present, the output adds required or check limits, the error
        /// text if that key is also present, the input labels and, for dropdowns, the default text
        /// and the list itself.
        /// </summary>
        public override void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            // The project must be in dependencies under the interface's name, because the indexer
            // throws on a missing key.
            var lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            oFile.Label2("Type");
            oFile.WriteText("Select");

            // A SelectType outside the three cases leaves the type line without its ending.
            switch (SelectType)
            {
                case SelectQuestionInputType.RADIO:

                    oFile.WriteLine(" (Radio Button)");
                    break;

                case SelectQuestionInputType.CHECK:

                    oFile.WriteLine(" (Check Box)");
                    break;

                case SelectQuestionInputType.COMBO:

                    oFile.WriteLine(" (Dropdown)");
                    break;
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                if (SelectType == SelectQuestionInputType.CHECK)
                {
                    // NONE prints ANY AMOUNT. Every other verification type prints the min and max
                    // expressions.
                    if (CheckVerType == CheckVerificationType.NONE)
                    {
                        oFile.Label2("Checks Required");
                        oFile.WriteLine("ANY AMOUNT");
                    }
                    else
                    {
                        oFile.Label2("Minimum Checks Required");
                        oFile.BRASATECScript(MinChecks); 
                        oFile.WriteLine();

                        oFile.Label2("Maximum Checks Required");
                        oFile.BRASATECScript(MaxChecks);
                        oFile.WriteLine();
                    }
                }
                else
                {
                    // Radio buttons and dropdowns print their RequireResponse flag as YES or NO.
                    oFile.Label2("Required");
                    oFile.WriteLine(RequireResponse ? "YES" : "NO");
                }

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT))
                {
                    if (ErrorString != "")
                    {
                        oFile.Label2("Error Text");
                        oFile.WriteLine(ErrorString);
                    }
                }

                // The input labels are printed under settings details, with no separate key.
                if (InputLabel != "")
                {
                    oFile.Label2("Cell Input Labels");
                    oFile.WriteLine(InputLabel);
                }

                if (SelectType == SelectQuestionInputType.COMBO)
                {
                    if (ComboDefaultText != "")
                    {
                        oFile.Label2("Default Text");
                        oFile.WriteLine(ComboDefaultText);
                    }

                    oFile.WriteLine("");
                    oFile.Label2("Dropdown Response Options");
                    oFile.WriteLine("");

                    var oList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ComboList);

                    // A ComboList with no matching list prints Undefined and returns, which skips
                    // the settings changes below.
                    if (oList == null)
                    {
                        oFile.ErrorText("Undefined");
                        oFile.WriteLine("");
                        return;
                    }

                    // The list is cast to IPrintSurvey, so a list that does not implement it makes
                    // this cast throw.
                    var oPrintSurvey = (IPrintSurvey)oList;

                    // The randomized and question-view keys are added only for the list's own
                    // print call and removed afterwards, so later items in the same print run do
                    // not see them. Hashtable.Add throws when a key is already present, so both
                    // keys must be absent on entry.
                    if (RandomizeComboOpts)
                    {
                        dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
                    }

                    dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);

                    oPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);

                    dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);

                    if (RandomizeComboOpts)
                    {
                        dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
                    }
                }
            }
        }
    }
}
