/*
 * Holds the settings of one numeric cell variable inside a grid question: whether an answer is
 * required, whether decimals are allowed, and the minimum, maximum, N/A value and input box width,
 * which are kept as strings so they can hold script expressions. Save writes a version 4 record
 * that Load's case 4 reads back field by field, while older versions are mapped onto the same
 * properties. GetElement and SetElement form a separate clipboard XML round trip with its own
 * version string. CombineForMultiEdit merges several variables into one instance whose MEV
 * statuses mark differing fields, and SaveFromMultiEdit later copies back only fields marked
 * Modified. The remaining overrides turn the settings into verification errors, upload and export
 * symbols, a Qst item and printed study text.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.ZaldeVia;
using System.Linq;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using System.Windows;
using LighthouseStudio.Core.Classes.Scripting;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public class GridVariableNumeric : GridVariable
    {


        #region Constructors

        public GridVariableNumeric()
        {
            // Defaults for a new variable: answer required, integers only, range 0 to 100, no N/A
            // value and an empty width, which GetQstObject treats as "compute the width". Every
            // MEV status starts as Normal. The base-class settings such as alignments and labels
            // are left to the base constructor.
            VariableType = GridVariableInputType.Numeric;
            RequireResponse = true;
            RequireResponseMEVStatus = MultiEditValueStatus.Normal;
            AllowDecimalValues = false;
            AllowDecimalValuesMEVStatus = MultiEditValueStatus.Normal;
            MinValue = "0";
            MinValueMEVStatus = MultiEditValueStatus.Normal;
            MaxValue = "100";
            MaxValueMEVStatus = MultiEditValueStatus.Normal;
            NAValue = String.Empty;
            NAValueMEVStatus = MultiEditValueStatus.Normal;
            InputBoxWidth = String.Empty;
            InputBoxWidthMEVStatus = MultiEditValueStatus.Normal;



        }

        #endregion

        #region Marshaling

        /// <summary>
        /// Copies the base-class settings that matter here and the numeric settings into a fresh
        /// instance. MEV statuses are not copied, so the clone carries the Normal statuses set by
        /// the constructor.
        /// </summary>
        public override IGridVariable Clone()
        {
            var newGridVarNumeric = new GridVariableNumeric();

            newGridVarNumeric.CellTextAlign = CellTextAlign;
            newGridVarNumeric.CellTextVAlign = CellTextVAlign;
            newGridVarNumeric.ErrorString = ErrorString;
            newGridVarNumeric.InputLabel = InputLabel;
            newGridVarNumeric.InputLabelPos = InputLabelPos;
            newGridVarNumeric.RequireResponse = RequireResponse;
            newGridVarNumeric.AllowDecimalValues = AllowDecimalValues;
            newGridVarNumeric.MinValue = MinValue;
            newGridVarNumeric.MaxValue = MaxValue;
            newGridVarNumeric.NAValue = NAValue;
            newGridVarNumeric.InputBoxWidth = InputBoxWidth;

            return newGridVarNumeric;
        }

        public override string ElementName
        {
            get
            {
                return ClipboardXmlElementName;
            }
        }

        /// <summary>
        /// The clipboard XML format has its own version, independent of CurrentFileVersion, which
        /// versions the project text stream read by Load and written by Save.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "gridVarNumeric";
        private const int CurrentFileVersion = 4;

        public override XElement GetElement()
        {
            // Booleans are written by XElement as "true"/"false", and the alignment enums as their
            // member names, which SetElement parses back case-insensitively.
            XElement element = new XElement(ClipboardXmlElementName,
                                            new XAttribute("version", ClipboardXmlCurrentVersion),
                                            new XElement("allowDecimalValues", AllowDecimalValues),
                                            new XElement("requireResponse", RequireResponse),
                                            new XElement("cellTextAlign", this.CellTextAlign),
                                            new XElement("cellTextVAlign", this.CellTextVAlign),
                                            new XElement("inputLabelPos", this.InputLabelPos),
                                            new XElement("errorString", this.ErrorString),
                                            new XElement("inputLabel", this.InputLabel),
                                            new XElement("minValue", this.MinValue),
                                            new XElement("maxValue", this.MaxValue),
                                            new XElement("naValue", this.NAValue),
                                            new XElement("inputBoxWidth", this.InputBoxWidth)
                                            );
            return element;
        }

        public override void SetElement(XElement xml)
        {
            // XML with another element name or another version string is ignored without error and
            // leaves every property unchanged. If the version attribute is missing, Attribute
            // returns null and reading its Value throws.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The explicit bool conversion of XElement throws when the element is absent, so
                // these two elements must be present, unlike the three alignment elements that
                // follow.
                this.AllowDecimalValues = (bool)xml.Element("allowDecimalValues");
                this.RequireResponse = (bool)xml.Element("requireResponse");

                // Each alignment is optional: when its element is absent the current value is
                // kept, and a name that is not an ElementAlignment member makes Enum.Parse throw.
                XElement element = xml.Element("cellTextAlign");
                if (element != null)
                {
                    this.CellTextAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
                }

                element = xml.Element("cellTextVAlign");
                if (element != null)
                {
                    this.CellTextVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
                }

                element = xml.Element("inputLabelPos");
                if (element != null)
                {
                    this.InputLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
                }

                // The six text fields are read through ToPCNewLine, in a different order from the
                // one GetElement writes them in; XML lookup is by name, so order does not matter
                // here.
                this.ErrorString = xml.Element("errorString").ToPCNewLine();
                this.InputLabel = xml.Element("inputLabel").ToPCNewLine();
                this.MinValue = xml.Element("minValue").ToPCNewLine();
                this.MaxValue = xml.Element("maxValue").ToPCNewLine();
                this.NAValue = xml.Element("naValue").ToPCNewLine();
                this.InputBoxWidth = xml.Element("inputBoxWidth").ToPCNewLine();
            }
        }

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of each record is its format version; everything after it is read
            // according to that number.
            int fileVersion = reader.ReadLineInt32();

            // Records older than the current format are only read when the reader agrees to
            // convert them; otherwise loading stops with ProjectConversionCanceledException. A
            // version above 4 skips this check and reaches the default case.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                // Current format, the exact order Save writes. MaxValue comes before MinValue in
                // the stream, so swapping these two reads would swap the range.
                case 4:
                    {
                        this.AllowDecimalValues = reader.ReadLineBoolean();
                        this.RequireResponse = reader.ReadLineBoolean();
                        this.CellTextAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.CellTextVAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                        this.ErrorString = reader.ReadLine();
                        this.InputLabel = reader.ReadTextBlock();
                        this.MaxValue = reader.ReadTextBlock();
                        this.MinValue = reader.ReadTextBlock();
                        this.NAValue = reader.ReadTextBlock();
                        this.InputBoxWidth = reader.ReadTextBlock();
                        break;
                    }
                // Version 3 has no N/A value, so NAValue keeps whatever the instance already held,
                // the constructor's empty string for a new object.
                case 3:
                    {
                        this.AllowDecimalValues = reader.ReadLineBoolean();
                        this.RequireResponse = reader.ReadLineBoolean();
                        this.CellTextAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.CellTextVAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                        this.ErrorString = reader.ReadLine();
                        this.InputLabel = reader.ReadTextBlock();
                        this.MaxValue = reader.ReadTextBlock();
                        this.MinValue = reader.ReadTextBlock();
                        this.InputBoxWidth = reader.ReadTextBlock();
                        break;
                    }

                // Version 2 stores two alignment integers that are read and discarded, so
                // CellTextAlign and CellTextVAlign keep their base-class defaults.
                case 2:
                    {
                        this.AllowDecimalValues = reader.ReadLineBoolean();
                        this.RequireResponse = reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                        this.ErrorString = reader.ReadLine();
                        this.InputLabel = reader.ReadTextBlock();
                        this.MaxValue = reader.ReadTextBlock();
                        this.MinValue = reader.ReadTextBlock();
                        this.InputBoxWidth = reader.ReadTextBlock();
                        break;
                    }
                // Version 1 additionally has an unused integer after the label position, stores
                // max and min as single lines instead of text blocks, and has no N/A value or
                // input box width.
                case 1:
                    {
                        this.AllowDecimalValues = reader.ReadLineBoolean();
                        this.RequireResponse = reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.ErrorString = reader.ReadLine();
                        this.InputLabel = reader.ReadTextBlock();
                        this.MaxValue = reader.ReadLine();
                        this.MinValue = reader.ReadLine();
                        break;
                    }
                // Any other number, for example 0 after the reader agreed to convert, or 5, ends
                // loading with the reader's current line in the exception.
                default:
                    {
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        /// <summary>
        /// Writes the version 4 layout; Load's case 4 must read the same fields in the same order,
        /// so any field added here needs a new version number and a new case there.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(this.AllowDecimalValues);
            writer.WriteLine(this.RequireResponse);
            writer.WriteLine((int)this.CellTextAlign);
            writer.WriteLine((int)this.CellTextVAlign);
            writer.WriteLine((int)this.InputLabelPos);
            // ErrorString is written as a single line while the other text fields use text blocks,
            // matching how Load reads each one back.
            writer.WriteLine(this.ErrorString);
            writer.WriteTextBlock(this.InputLabel);
            writer.WriteTextBlock(this.MaxValue);
            writer.WriteTextBlock(this.MinValue);
            writer.WriteTextBlock(this.NAValue);
            writer.WriteTextBlock(this.InputBoxWidth);
        }

        /// <summary>
        /// Makes the settings usable for a preview: the error text is cleared, and a range that is
        /// not plainly numeric is replaced by the defaults. Both bounds are reset together, so
        /// MinValue "5" with MaxValue "abc" becomes 0 to 100, losing the 5.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            this.ErrorString = String.Empty;
            if (!NumericHelpers.IsDouble(MinValue) || !NumericHelpers.IsDouble(MaxValue))
            {
                MinValue = "0";
                MaxValue = "100";
            }

            // An N/A value that is not a plain number is dropped so the preview runs without one.
            if (!NumericHelpers.IsDouble(NAValue))
            {
                NAValue = String.Empty;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The grid asks this to know whether the cell must be answered; it simply reflects
        /// RequireResponse.
        /// </summary>
        public override bool Required
        {
            get
            {
                return RequireResponse;
            }
        }

        public bool RequireResponse { get; set; }

        /// <summary>
        /// Each MEV status pairs with the setting above it and tells the multi-edit code whether
        /// that setting is shared (Normal), differs across the selection (Undefined) or was changed
        /// in the dialog (Modified).
        /// </summary>
        public MultiEditValueStatus RequireResponseMEVStatus { get; set; }

        public bool AllowDecimalValues { get; set; }

        public MultiEditValueStatus AllowDecimalValuesMEVStatus { get; set; }

        public string MinValue { get; set; }

        public MultiEditValueStatus MinValueMEVStatus { get; set; }

        public string MaxValue { get; set; }

        public MultiEditValueStatus MaxValueMEVStatus { get; set; }

        public string NAValue { get; set; }

        public MultiEditValueStatus NAValueMEVStatus { get; set; }

        public string InputBoxWidth { get; set; }

        public MultiEditValueStatus InputBoxWidthMEVStatus { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies base settings first, then, only when the source is also numeric, every numeric
        /// setting together with its MEV status. A source of another variable type contributes only
        /// the base settings.
        /// </summary>
        public override void CopyFrom(IGridVariable gridVariable)
        {
            base.CopyFrom(gridVariable);

            GridVariableNumeric otherGridVariableNumeric = gridVariable as GridVariableNumeric;
            if (otherGridVariableNumeric != null)
            {
                RequireResponse = otherGridVariableNumeric.RequireResponse;
                RequireResponseMEVStatus = otherGridVariableNumeric.RequireResponseMEVStatus;
                AllowDecimalValues = otherGridVariableNumeric.AllowDecimalValues;
                AllowDecimalValuesMEVStatus = otherGridVariableNumeric.AllowDecimalValuesMEVStatus;
                MinValue = otherGridVariableNumeric.MinValue;
                MinValueMEVStatus = otherGridVariableNumeric.MinValueMEVStatus;
                MaxValue = otherGridVariableNumeric.MaxValue;
                MaxValueMEVStatus = otherGridVariableNumeric.MaxValueMEVStatus;
                NAValue = otherGridVariableNumeric.NAValue;
                NAValueMEVStatus = otherGridVariableNumeric.NAValueMEVStatus;
                InputBoxWidth = otherGridVariableNumeric.InputBoxWidth;
                InputBoxWidthMEVStatus = otherGridVariableNumeric.InputBoxWidthMEVStatus;
            }
        }

        /// <summary>
        /// Merges this variable with another for the multi-edit dialog. Each field that is equal in
        /// both is copied into a new instance; a differing field keeps the constructor default and
        /// has its status set to Undefined. String fields are compared by exact text, so MinValue
        /// "1" and "1.0" count as different and mark MinValueMEVStatus Undefined while MinValue
        /// stays "0".
        /// </summary>
        public override IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
        {
            GridVariableNumeric otherGridVariableNumeric = gridVariable as GridVariableNumeric;

            if (otherGridVariableNumeric != null)
            {
                // A new instance is built rather than changing this one, so the selected variables
                // are untouched until SaveFromMultiEdit runs.
                GridVariableNumeric newGridVarNumeric = new GridVariableNumeric();

                // CELL ALIGNMENT HORIZONTAL
                if (CellTextAlign == gridVariable.CellTextAlign)
                {
                    newGridVarNumeric.CellTextAlign = CellTextAlign;
                }
                else
                {
                    newGridVarNumeric.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;
                }

                // CELL ALIGNMENT VERTICAL
                if (CellTextVAlign == gridVariable.CellTextVAlign)
                {
                    newGridVarNumeric.CellTextVAlign = CellTextVAlign;
                }
                else
                {
                    newGridVarNumeric.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;
                }

                // The base-class fields are read through the IGridVariable interface, so they are
                // compared even before the numeric-specific fields below.
                if (ErrorString == gridVariable.ErrorString)
                {
                    newGridVarNumeric.ErrorString = ErrorString;
                }
                else
                {
                    newGridVarNumeric.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (InputLabel == gridVariable.InputLabel)
                {
                    newGridVarNumeric.InputLabel = InputLabel;
                }
                else
                {
                    newGridVarNumeric.InputLabelMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (InputLabelPos == gridVariable.InputLabelPos)
                {
                    newGridVarNumeric.InputLabelPos = InputLabelPos;
                }
                else
                {
                    newGridVarNumeric.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (RequireResponse == otherGridVariableNumeric.RequireResponse)
                {
                    newGridVarNumeric.RequireResponse = RequireResponse;
                }
                else
                {
                    newGridVarNumeric.RequireResponseMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (AllowDecimalValues == otherGridVariableNumeric.AllowDecimalValues)
                {
                    newGridVarNumeric.AllowDecimalValues = AllowDecimalValues;
                }
                else
                {
                    newGridVarNumeric.AllowDecimalValuesMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (MinValue == otherGridVariableNumeric.MinValue)
                {
                    newGridVarNumeric.MinValue = MinValue;
                }
                else
                {
                    newGridVarNumeric.MinValueMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (MaxValue == otherGridVariableNumeric.MaxValue)
                {
                    newGridVarNumeric.MaxValue = MaxValue;
                }
                else
                {
                    newGridVarNumeric.MaxValueMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (NAValue == otherGridVariableNumeric.NAValue)
                {
                    newGridVarNumeric.NAValue = NAValue;
                }
                else
                {
                    newGridVarNumeric.NAValueMEVStatus = MultiEditValueStatus.Undefined;
                }

                if (InputBoxWidth == otherGridVariableNumeric.InputBoxWidth)
                {
                    newGridVarNumeric.InputBoxWidth = InputBoxWidth;
                }
                else
                {
                    newGridVarNumeric.InputBoxWidthMEVStatus = MultiEditValueStatus.Undefined;
                }

                return newGridVarNumeric;
            }
            else
            {
                // A non-numeric partner cannot share the numeric settings, so only the base
                // class's merge is used.
                return base.CombineForMultiEdit(gridVariable);
            }
        }

        /// <summary>
        /// Numeric variables need nothing prepared before the multi-edit dialog opens; the override
        /// does nothing.
        /// </summary>
        public override void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
        {

        }

        /// <summary>
        /// Applies the edited multi-edit instance back to this variable. Base fields are handled by
        /// the base class first; then a numeric field is overwritten only when its status is
        /// Modified, so Normal and Undefined fields keep this variable's own value.
        /// </summary>
        public override void SaveFromMultiEdit(IGridVariable gridVariable)
        {
            base.SaveFromMultiEdit(gridVariable);

            GridVariableNumeric otherGridVariableNumeric = gridVariable as GridVariableNumeric;
            if (otherGridVariableNumeric != null)
            {
                if (otherGridVariableNumeric.RequireResponseMEVStatus == MultiEditValueStatus.Modified)
                {
                    RequireResponse = otherGridVariableNumeric.RequireResponse;
                }

                if (otherGridVariableNumeric.AllowDecimalValuesMEVStatus == MultiEditValueStatus.Modified)
                {
                    AllowDecimalValues = otherGridVariableNumeric.AllowDecimalValues;
                }

                if (otherGridVariableNumeric.MinValueMEVStatus == MultiEditValueStatus.Modified)
                {
                    MinValue = otherGridVariableNumeric.MinValue;
                }

                if (otherGridVariableNumeric.MaxValueMEVStatus == MultiEditValueStatus.Modified)
                {
                    MaxValue = otherGridVariableNumeric.MaxValue;
                }

                if (otherGridVariableNumeric.NAValueMEVStatus == MultiEditValueStatus.Modified)
                {
                    NAValue = otherGridVariableNumeric.NAValue;
                }

                if (otherGridVariableNumeric.InputBoxWidthMEVStatus == MultiEditValueStatus.Modified)
                {
                    InputBoxWidth = otherGridVariableNumeric.InputBoxWidth;
                }
            }
        }

        /// <summary>
        /// Adds verification errors for the cell's scripts and expressions, each with a prefix
        /// naming the setting so the message shows which field failed. The error text and input
        /// label are checked as scripts, while the numeric settings are checked as numeric
        /// expressions.
        /// </summary>
        public override void StudyVerify(ILighthouseProject lighthouseProject, int lPage, ErrorQueryResultList errorQueryResults, GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, int lNumSubVars, string errorPrefix, string strQuestName)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.ErrorString, errorPrefix + "Error Text - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.InputLabel, errorPrefix + "Cell Input Labels - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.MinValue, errorPrefix + "Minimum Value - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.MaxValue, errorPrefix + "Maximum Value - "));

            // An empty N/A value and a blank width mean "not used" and are skipped, while min and
            // max are checked on every call.
            if (!string.IsNullOrEmpty(NAValue))
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.NAValue, errorPrefix + "N/A Value - "));
            }
            if (!string.IsNullOrWhiteSpace(this.InputBoxWidth))
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.InputBoxWidth, errorPrefix + "Input Box Width - "));
            }
        }

        /// <summary>
        /// Adds one upload symbol per sub-variable of this grid variable, so lNumSubVars of zero or
        /// less adds none. Each symbol carries a numeric verifier built from the current range and
        /// decimal settings and a deferred function that later builds its export symbol.
        /// </summary>
        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, GridQuestion oOwner, int iVariableIdx, PredefinedList oVarsPList, PredefinedList oSubVarsPList, int lNumSubVars, string strLoopSuffix = "")
        {
            // The field type label combines the descriptions of the grid and numeric question
            // types and is shared by all symbols made here.
            string strFieldType = QuestionType.Grid.ToDescription() + " " + QuestionType.Numeric.ToDescription();

            // jj runs over sub-variables; it and iVariableIdx are zero-based here but passed
            // one-based to GetGridVarName.
            for (int jj = 0; jj < lNumSubVars; ++jj)
            {
                UploadSymbol oSymbol = new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = GridQuestionExtensions.GetGridVarName(oOwner.VariableDir, oOwner.Name, iVariableIdx + 1, (jj + 1)) + strLoopSuffix,
                    UploadType = AllowDecimalValues ? "double" : "int",
                    IsGeneratable = true,
                    Verifier = new NumericVerifier
                    {
                        FieldType = strFieldType,
                        Decimal = AllowDecimalValues,
                        Max = MaxValue,
                        Min = MinValue,
                        NaValue = NAValue
                    },
                    Owner = oOwner
                };

                progress?.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));

                // Values the export function needs are stored on the symbol as an argument array
                // and read back through oValues by position, so the order here must match the
                // indices used in the lambda below.
                object[] oSymbolArgs = { oSymbol.Name, oVarsPList, oSubVarsPList, iVariableIdx, jj, oOwner, strLoopSuffix };
                oSymbol.ToExportSymbolArgs = oSymbolArgs;
                // Runs at export time. It recodes the row and column values through the owner and
                // optional recode map, then names the field owner name, "_r", row, "_c", column
                // and loop suffix; for example owner "Q5" with recoded values 2 and 3 and no
                // suffix gives "Q5_r2_c3". AllowDecimalValues and lighthouseProject are read from
                // this instance when the function runs, not from the argument array.
                oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    string sWorkingName = (string)oValues[0];
                    PredefinedList oVarsList = (PredefinedList)oValues[1];
                    PredefinedList oSubVarsList = (PredefinedList)oValues[2];
                    int idx = (int)oValues[3];
                    int jjj = (int)oValues[4];
                    GridQuestion oOwner2 = (GridQuestion)oValues[5];
                    string strLoopSuffix2 = (string)oValues[6];

                    ExportSymbol exportSymbol = new ExportSymbol();
                    int iVariableValueRecode;
                    int iSubVariableValueRecode;

                    oOwner2.GetRecodeValues(oRecodeMap, idx, jjj, oVarsList, oSubVarsList, out iVariableValueRecode, out iSubVariableValueRecode);

                    // Without a recode map the stored loop suffix is used unchanged; with one, the
                    // suffix is recoded for this question.
                    if (oRecodeMap != null)
                    {
                        string newLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oOwner2.Name, strLoopSuffix2);
                        strLoopSuffix2 = newLoopSuffix;
                    }

                    exportSymbol.Name = oOwner2.Name + "_r" + iVariableValueRecode + "_c" + iSubVariableValueRecode + strLoopSuffix2;
                    exportSymbol.ExportType = ExportFieldType.Numeric;

                    // Decimal fields get 15 decimal places. With fixed widths a decimal field is
                    // 25 wide and an integer field 9; without fixed widths only decimal fields get
                    // a width of 16 and integer fields keep ExportSymbol's default.
                    if (AllowDecimalValues) exportSymbol.NumDecimalPlaces = 15;
                    if (oJob.FixedWidths)
                    {
                        if (AllowDecimalValues)
                        {
                            exportSymbol.Width = 25;
                        }
                        else
                        {
                            exportSymbol.Width = 9;
                        }
                    }
                    else
                    {
                        if (AllowDecimalValues)
                        {
                            exportSymbol.Width = 16;
                        }
                    }

                    // When either predefined list is shorter than the stored index, the label
                    // falls back to a message naming the symbol instead of indexing past the
                    // list's end. The data tag is the symbol's upload name with its original loop
                    // suffix in both cases.
                    if (oVarsList.Count <= idx || oSubVarsList.Count <= jjj)
                    {
                        exportSymbol.VariableLabel = String.Format("Variable information missing for {0}", sWorkingName);
                        exportSymbol.DataTags.Add(sWorkingName);
                    }
                    else
                    {
                        exportSymbol.VariableLabel = oOwner2.GetVariableLabel(oJob, oVarsList[idx].GetInternalLabelOrDisplayText() + " " + oSubVarsList[jjj].GetInternalLabelOrDisplayText() + " ");
                        exportSymbol.DataTags.Add(sWorkingName);
                    }
                    return new List<ExportSymbol> { exportSymbol };
                };
                oSymbolTable.Add(oSymbol);
            }
        }

        /// <summary>
        /// Builds the "NumericVar" Qst item for this cell under the given question name. Flags such
        /// as required and decimal are added only when set, while min, max and width are always
        /// present and are converted to embedded Perl with the project's authoring symbol table and
        /// configuration.
        /// </summary>
        public override IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName)
        {
            QstItemDictionary q = new QstItemDictionary("NumericVar")
            {
                {"name", new QstString(strQuestionName)}
            };

            if (this.RequireResponse)
            {
                q.Add("required", new QstInteger(1));
            }

            q.Add("min", new QstString(this.MinValue.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            q.Add("max", new QstString(this.MaxValue.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // The N/A entry is added only for a non-empty value, matching the rule in StudyVerify
            // that an empty N/A value means none.
            if (this.NAValue != string.Empty)
            {
                q.Add("na", new QstString(this.NAValue.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            string inputBoxWidth;
            // A width that is empty or only whitespace is computed from the range, N/A value and
            // decimal setting; otherwise the user's text is used as an expression. Either way the
            // result goes through the same Perl conversion.
            if (this.InputBoxWidth.Trim() == "")
            {
                inputBoxWidth = NumericQuestion.ComputeNumericInputBoxWidth(MinValue, MaxValue, NAValue, AllowDecimalValues).ToString();
            }
            else
            {
                inputBoxWidth = InputBoxWidth;
            }

            q.Add("width", new QstString(inputBoxWidth.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            if (this.AllowDecimalValues)
            {
                q.Add("decimal", new QstInteger(1));
            }

            // The error text uses the embedded-script conversion, not the expression conversion
            // applied to the numeric fields above.
            if (this.ErrorString != string.Empty)
            {
                q.Add("errtxt", new QstString(this.ErrorString.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            return q;

        }

        /// <summary>
        /// Prints this cell's settings into the study printout. The type line is always written;
        /// everything else appears only when the details key is present in dictSettings.
        /// </summary>
        public override void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            oFile.Label2("Type");
            oFile.WriteLine("Numeric");

            if (dictSettings.Contains(ZaldeVia.Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Required");
                oFile.WriteLine(this.RequireResponse ? "YES" : "NO");

                // Error text needs its own key in dictSettings as well as a non-empty value.
                if (
                    dictSettings.Contains(ZaldeVia.Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) &&
                    (this.ErrorString != "")
                    )
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(this.ErrorString);
                }

                // Min, max and N/A are printed as script whenever details are on, so an empty N/A
                // value still gets its label. The decimal and input box width settings are not
                // printed.
                oFile.Label2("Min Value");
                oFile.BRASATECScript(this.MinValue);
                oFile.WriteLine("");

                oFile.Label2("Max Value");
                oFile.BRASATECScript(this.MaxValue);
                oFile.WriteLine("");

                oFile.Label2("N/A Value");
                oFile.BRASATECScript(this.NAValue);
                oFile.WriteLine("");

                if (this.InputLabel != "")
                {
                    oFile.Label2("Cell Input Labels");
                    oFile.WriteLine(this.InputLabel);
                }
            }
        }

        #endregion







    }
}
