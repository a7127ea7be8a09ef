/*
 * Holds the settings of one constant-sum grid column, whose numeric cells are checked against a
 * target Total with allowed amounts below and above it, and carries those settings through several
 * paths. Settings travel as clipboard XML (GetElement and SetElement) and as versioned project
 * text (Save and Load, where Load also migrates versions 1 and 2). In multi-edit,
 * CombineForMultiEdit merges columns and SaveFromMultiEdit writes back only the fields flagged
 * Modified. The same values then feed verification, upload and export symbols, the compiled QST
 * dictionary and printed study output. Each specialized setting has a paired MultiEditValueStatus,
 * which only the constructor, CopyFrom and the multi-edit methods read or write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class represents a column as it will appear the grid question when
    /// compiled for the web.
    /// </summary>
    public class GridVariableConstantSum : GridVariable
    {
        #region Data Elements

        #region Element Name Constants

        /// <summary>
        /// The root element name of the clipboard XML for this variable type.
        /// </summary>
        public new const string ClipboardXmlElementName = "gridVarConstSum";

        /// <summary>
        /// The current version of the clipboard that is written when serializing
        /// this object.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        #endregion Element Name Constants

        #region File Version Constants

        /// <summary>
        /// The file version that this variable is saved at.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #endregion File Version Constants

        #region Member Elements

        #region Specialization

        /// <summary>
        /// For InputType vars.
        /// </summary>
        public bool RequireResponse { get; set; }

        /// <summary>
        /// For InputType vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus RequireResponseMEVStatus { get; set; }

        /// <summary>
        /// For InputType vars.
        /// </summary>
        public bool RequireSubResponse { get; set; }

        /// <summary>
        /// For InputType vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus RequireSubResponseMEVStatus { get; set; }

        /// <summary>
        /// For Constant Sum vars.
        /// </summary>
        public bool AllowDecimals { get; set; }

        /// <summary>
        /// For Constant Sum vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus AllowDecimalsMEVStatus { get; set; }

        /// <summary>
        /// For Constant Sum vars.
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// For Constant Sum vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus TotalMEVStatus { get; set; }

        /// <summary>
        /// For Constant Sum vars.
        /// </summary>
        public string ErrorUnder { get; set; }

        /// <summary>
        /// For Constant Sum vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus ErrorUnderMEVStatus { get; set; }

        /// <summary>
        /// For Constant Sum vars.
        /// </summary>
        public string ErrorOver { get; set; }

        /// <summary>
        /// For Constant Sum vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus ErrorOverMEVStatus { get; set; }

        /// <summary>
        /// For Constant Sum vars.
        /// </summary>
        public string InputBoxWidth { get; set; }

        /// <summary>
        /// For Constant Sum vars - Indicates the status of this property during a multi-edit operation.
        /// </summary>
        public MultiEditValueStatus InputBoxWidthMEVStatus { get; set; }

        #endregion Specialization

        #endregion Member Elements

        #endregion Data Elements

        #region Construction and Destruction

        /// <summary>
        /// GridVariableConstantSum constructor
        /// </summary>
        public GridVariableConstantSum()
            : base()
        {
            // The base constructor runs first. This line marks the column as constant-sum, and the
            // assignments below give each specialized setting its starting value and a Normal
            // multi-edit status.
            VariableType = GridVariableInputType.CONSTANT_SUM;

            // Specialization
            // InputType

            RequireResponse = true;
            // Statuses start as Normal. CombineForMultiEdit sets Undefined where two columns
            // differ, and SaveFromMultiEdit copies a value back only when its status is Modified.
            RequireResponseMEVStatus = MultiEditValueStatus.Normal;
            RequireSubResponse = false;
            RequireSubResponseMEVStatus = MultiEditValueStatus.Normal;

            // Constant Sum

            AllowDecimals = false;
            AllowDecimalsMEVStatus = MultiEditValueStatus.Normal;
            // PrepareForPreview falls back to this same "100" whenever Total is not numeric, so
            // the value used in preview is always a number.
            Total = "100"; //init to default value according to spec.
            TotalMEVStatus = MultiEditValueStatus.Normal;
            // StudyVerify labels ErrorUnder and ErrorOver as the amounts below and above Total
            // that are allowable. GetQstObject emits them as min and max, and both start at zero.
            ErrorUnder = "0";
            ErrorUnderMEVStatus = MultiEditValueStatus.Normal;
            ErrorOver = "0";
            ErrorOverMEVStatus = MultiEditValueStatus.Normal;
            // An empty width means GetQstObject derives one from Total and AllowDecimals.
            // StudyVerify also skips the width check while it is blank.
            InputBoxWidth = "";
            InputBoxWidthMEVStatus = MultiEditValueStatus.Normal;
        }

        #endregion Construction and Destruction

        #region Implementations

        #region ICloneable

            /// <summary>
            /// Required for IGridVariable interface.
            /// </summary>
            public override IGridVariable Clone()
            {
                // Starts from a new instance, so VariableType and every multi-edit status come
                // from the constructor (Normal) rather than from this object. Only the value
                // properties listed here are copied.
                GridVariableConstantSum val = new GridVariableConstantSum();
                val.CellTextAlign = CellTextAlign;
                val.CellTextVAlign = CellTextVAlign;
                val.ErrorString = ErrorString;
                val.InputLabel = InputLabel;
                val.InputLabelPos = InputLabelPos;
                val.RequireResponse = RequireResponse;
                val.RequireSubResponse = RequireSubResponse;
                val.AllowDecimals = AllowDecimals;
                val.Total = Total;
                val.ErrorUnder = ErrorUnder;
                val.ErrorOver = ErrorOver;
                val.InputBoxWidth = InputBoxWidth;

                return val;
            }

        #endregion ICloneable

        #region IXmlSerializable

            /// <summary>
            /// The Name of the element that will represent this object when serializing.
            /// </summary>
            public override string ElementName
            {
                // This is the same root name that GetElement writes and that SetElement checks
                // before it reads anything.
                get { return ClipboardXmlElementName; }
            }

            /// <summary>
            /// Serializes this object into an XElement for transporting to the clipboard.
            /// </summary>
            /// <returns>An XElement containing the serialized version of this object.</returns>
            public override XElement GetElement()
            {
                // Each setting becomes a child element named for it, under a root tagged with the
                // clipboard version. Booleans are written as text and enums by member name, which
                // is what SetElement parses back. Child order does not matter, because SetElement
                // looks each child up by name.
                return new XElement(ClipboardXmlElementName,
                        new XAttribute("version", ClipboardXmlCurrentVersion),
                            new XElement("allowDecimals", AllowDecimals),
                            new XElement("requireResponse", RequireResponse),
                            new XElement("requireSubResponse", RequireSubResponse),
                            new XElement("errorOver", ErrorOver),
                            new XElement("errorUnder", ErrorUnder),
                            new XElement("cellTextAlign", CellTextAlign),
                            new XElement("cellTextVAlign", CellTextVAlign),
                            new XElement("inputLabelPos", InputLabelPos),
                            new XElement("inputBoxWidth", InputBoxWidth),
                            new XElement("errorString", ErrorString),
                            new XElement("inputLabel", InputLabel),
                            new XElement("total", Total)
                    );
            }

            /// <summary>
            /// Deserializes an XElement into this object.
            /// </summary>
            /// <param name="xml">The XElement containing this object's serialized data.</param>
            public override void SetElement(XElement xml)
            {
                // Reads only when both the root name and the version attribute match. Any other
                // element is ignored and this object keeps its current values, so a new clipboard
                // version would need a matching reader here.
                if (xml.Name == ClipboardXmlElementName &&
                    xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
                {
                    // The explicit bool conversion of XElement parses the "true" or "false" text
                    // that GetElement produced.
                    AllowDecimals = (bool)xml.Element("allowDecimals");
                    RequireResponse = (bool)xml.Element("requireResponse");
                    RequireSubResponse = (bool)xml.Element("requireSubResponse");

                    ErrorOver = xml.Element("errorOver").ToPCNewLine();
                    ErrorUnder = xml.Element("errorUnder").ToPCNewLine();

                    // Enum.Parse is called with ignoreCase set, so a member name matches
                    // regardless of letter case. A name that is not an ElementAlignment member
                    // throws ArgumentException.
                    CellTextAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xml.Element("cellTextAlign").Value, true);
                    CellTextVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xml.Element("cellTextVAlign").Value, true);
                    InputLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xml.Element("inputLabelPos").Value, true);

                    InputBoxWidth = xml.Element("inputBoxWidth").ToPCNewLine();
                    ErrorString = xml.Element("errorString").ToPCNewLine();
                    InputLabel = xml.Element("inputLabel").ToPCNewLine();
                    Total = xml.Element("total").ToPCNewLine();
                }
            }

        #endregion IXmlSerializable

        #region GridVariable

            #region Load

            /// <summary>
            /// Loads this object from the opened project file.
            /// </summary>
            public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies = null)
            {
                // The first line holds the saved format version. An older version aborts with
                // ProjectConversionCanceledException unless the reader allows conversion. A
                // version newer than 3, or an old one with no case below, reaches the default
                // branch and throws InvalidFileVersionException.
                int iVersion = reader.ReadLineInt32();
                if (iVersion < CurrentFileVersion && !reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }

                // The switch only picks a reader for the version. Nothing more is read from the
                // stream until the chosen action runs at the end.
                Action oLoadAction;
                switch (iVersion)
                {
                    // Version 3 reads fields in exactly the order Save writes them, so the two
                    // must change together.
                    case CurrentFileVersion:
                        oLoadAction = () =>
                        {
                            AllowDecimals = reader.ReadLineBoolean();
                            RequireResponse = reader.ReadLineBoolean();
                            RequireSubResponse = reader.ReadLineBoolean();
                            ErrorOver = reader.ReadTextBlock();
                            ErrorUnder = reader.ReadTextBlock();
                            CellTextAlign = (ElementAlignment)reader.ReadLineInt32();
                            CellTextVAlign = (ElementAlignment)reader.ReadLineInt32();
                            InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                            InputBoxWidth = reader.ReadTextBlock();
                            ErrorString = reader.ReadLine();
                            InputLabel = reader.ReadTextBlock();
                            Total = reader.ReadTextBlock();
                        };
                        break;

                    // Version 2 has the same layout, but the two integers in the alignment slots
                    // are read into locals and dropped. CellTextAlign and CellTextVAlign therefore
                    // keep whatever values they had before Load. Those integers still have to be
                    // read to keep the stream in step.
                    case CurrentFileVersion - 1:
                        oLoadAction = () =>
                        {
                            AllowDecimals = reader.ReadLineBoolean();
                            RequireResponse = reader.ReadLineBoolean();
                            RequireSubResponse = reader.ReadLineBoolean();
                            ErrorOver = reader.ReadTextBlock();
                            ErrorUnder = reader.ReadTextBlock();
                            var cellColor = reader.ReadLineInt32();
                            var cellStyle = reader.ReadLineInt32();
                            InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                            InputBoxWidth = reader.ReadTextBlock();
                            ErrorString = reader.ReadLine();
                            InputLabel = reader.ReadTextBlock();
                            Total = reader.ReadTextBlock();
                        };
                        break;
                    // Version 1 stores ErrorOver, ErrorUnder and Total as single lines instead of
                    // text blocks. Where later versions store InputBoxWidth, it has two integers,
                    // read into lRows and lCols, and the width is derived from them below.
                    case CurrentFileVersion - 2:
                        oLoadAction = () =>
                        {
                            // Specialization

                            AllowDecimals = reader.ReadLineBoolean();
                            RequireResponse = reader.ReadLineBoolean();
                            RequireSubResponse = reader.ReadLineBoolean();
                            ErrorOver = reader.ReadLine();
                            ErrorUnder = reader.ReadLine();
                            var cellColor = reader.ReadLineInt32();
                            var cellStyle = reader.ReadLineInt32();
                            InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
                            var lRows = reader.ReadLineInt32();
                            var lCols = reader.ReadLineInt32();
                            ErrorString = reader.ReadLine();
                            InputLabel = reader.ReadTextBlock();
                            Total = reader.ReadLine();

                            // Derives the width. A numeric Total leaves it empty so GetQstObject
                            // computes one later. Otherwise, with decimals the width is lCols +
                            // lRows + 1 (rows 2 and cols 5 give "8"), and without decimals it is
                            // lCols (cols 5 gives "5"). The numeric test runs on Total before
                            // Total is tagged as script below.
                            if (NumericHelpers.IsDouble(Total, false))
                                InputBoxWidth = "";
                            else if (AllowDecimals)
                                InputBoxWidth = ((int)(lCols + lRows + 1)).ToString();
                            else
                                InputBoxWidth = ((int)lCols).ToString();

                            // A non-numeric total is an expression and gets tagged as script.

                            if (!NumericHelpers.IsDouble(Total, false))
                                Total = ScriptMethods.TagScript(Total);
                        };
                        break;

                    // Covers any version with no case above, including versions newer than
                    // CurrentFileVersion.
                    default:
                        throw new InvalidFileVersionException(reader.Line);
                }

                // All property assignments happen here. If a read throws partway, the properties
                // read before it keep their new values.
                oLoadAction();
            }

            #endregion Load

            #region Save

            /// <summary>
            /// Saves this object to the open project file.
            /// </summary>
            public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies = null)
            {
                // Writes the version first, then the fields in the order the version-3 branch of
                // Load reads them. Load picks its layout by this number, so a different order or
                // an extra field would need a new CurrentFileVersion and a Load case for the old
                // layout.
                writer.WriteLine(CurrentFileVersion);

                writer.WriteLine(AllowDecimals);
                writer.WriteLine(RequireResponse);
                writer.WriteLine(RequireSubResponse);
                // Values that may span lines go through text blocks, and Load reads each one with
                // ReadTextBlock in the same slot.
                writer.WriteTextBlock(ErrorOver);
                writer.WriteTextBlock(ErrorUnder);
                // Enums are stored here by numeric value, unlike the clipboard XML, which stores
                // member names.
                writer.WriteLine((int)CellTextAlign);
                writer.WriteLine((int)CellTextVAlign);
                writer.WriteLine((int)InputLabelPos);
                writer.WriteTextBlock(InputBoxWidth);
                // ErrorString alone is written as a plain line, matching ReadLine in Load, so it
                // is stored as a single line.
                writer.WriteLine(ErrorString);
                writer.WriteTextBlock(InputLabel);
                writer.WriteTextBlock(Total);
            }

            #endregion Save

            #region PrepareForPreview

            /// <summary>
            /// Both changes are made on this column itself. The error text is cleared, and a
            /// non-numeric Total is replaced by "100", so the preview has a numeric target and the
            /// expression is no longer held by this instance.
            /// </summary>
            public override void PrepareForPreview(IDictionary<string, object> dependencies = null)
            {
                // Reset the error string.

                ErrorString = string.Empty;

                //make sure total is initialized to some value - 100 if not numeric
                if (!NumericHelpers.IsDouble(Total, false))
                    Total = "100"; //init to default value according to spec.
            }

            #endregion PrepareForPreview

            #region Required

            /// <summary>
            /// Indicates that this variable must have data.
            /// </summary>
            public override bool Required
            {
                // Reflects RequireResponse only. A column with RequireSubResponse true and
                // RequireResponse false reports false.
                get { return RequireResponse; }
            }

            #endregion Required

            #region CopyFrom

            /// <summary>
            /// Copies the values from the source object to this object.
            /// </summary>
            /// <param name="gridVariable"></param>
            public override void CopyFrom(IGridVariable gridVariable)
            {
                // The base copies the shared settings first. The specialized values and their
                // multi-edit statuses are copied only when the source is also a constant-sum
                // column; otherwise only the base part changes.
                base.CopyFrom(gridVariable);

                GridVariableConstantSum constantSum = gridVariable as GridVariableConstantSum;

                if (constantSum != null)
                {
                    // Specialization

                    RequireResponse = constantSum.RequireResponse;
                    RequireResponseMEVStatus = constantSum.RequireResponseMEVStatus;

                    RequireSubResponse = constantSum.RequireSubResponse;
                    RequireSubResponseMEVStatus = constantSum.RequireSubResponseMEVStatus;

                    AllowDecimals = constantSum.AllowDecimals;
                    AllowDecimalsMEVStatus = constantSum.AllowDecimalsMEVStatus;

                    Total = constantSum.Total;
                    TotalMEVStatus = constantSum.TotalMEVStatus;

                    ErrorUnder = constantSum.ErrorUnder;
                    ErrorUnderMEVStatus = constantSum.ErrorUnderMEVStatus;

                    ErrorOver = constantSum.ErrorOver;
                    ErrorOverMEVStatus = constantSum.ErrorOverMEVStatus;

                    InputBoxWidth = constantSum.InputBoxWidth;
                    InputBoxWidthMEVStatus = constantSum.InputBoxWidthMEVStatus;
                }
            }

            #endregion CopyFrom

            #region CombineForMultiEdit

            /// <summary>
            /// Compares the two columns and returns a new column representing
            /// the combination of the two.
            /// </summary>
            /// <param name="gridVariable">The column to combine with this one.</param>
            /// <returns>A combined column.</returns>
            public override IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
            {
                // Builds a new column with constructor defaults. For each setting, it copies the
                // value when both columns agree, and otherwise leaves the default and marks the
                // status Undefined. For example, Totals of "100" and "50" give a combined Total of
                // the default "100" with TotalMEVStatus Undefined.
                GridVariableConstantSum constantSum = gridVariable as GridVariableConstantSum;

                if (constantSum != null)
                {
                    GridVariableConstantSum combinedVariable = new GridVariableConstantSum();

                    // The shared settings are read through the interface and the specialized ones
                    // through the cast, but both refer to the same object.
                    if (CellTextAlign == gridVariable.CellTextAlign)
                    {
                        // Settings match
                        combinedVariable.CellTextAlign = CellTextAlign;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (CellTextVAlign == gridVariable.CellTextVAlign)
                    {
                        // Settings match
                        combinedVariable.CellTextVAlign = CellTextVAlign;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (ErrorString == gridVariable.ErrorString)
                    {
                        // Settings match
                        combinedVariable.ErrorString = ErrorString;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (InputLabel == gridVariable.InputLabel)
                    {
                        // Settings match
                        combinedVariable.InputLabel = InputLabel;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.InputLabelMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (InputLabelPos == gridVariable.InputLabelPos)
                    {
                        // Settings match
                        combinedVariable.InputLabelPos = InputLabelPos;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    // InputType

                    if (RequireResponse == constantSum.RequireResponse)
                    {
                        // Settings match
                        combinedVariable.RequireResponse = RequireResponse;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.RequireResponseMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (RequireSubResponse == constantSum.RequireSubResponse)
                    {
                        // Settings match
                        combinedVariable.RequireSubResponse = RequireSubResponse;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.RequireSubResponseMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    // Constant Sum                

                    if (AllowDecimals == constantSum.AllowDecimals)
                    {
                        // Settings match
                        combinedVariable.AllowDecimals = AllowDecimals;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.AllowDecimalsMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (Total == constantSum.Total)
                    {
                        // Settings match
                        combinedVariable.Total = Total;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.TotalMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (ErrorUnder == constantSum.ErrorUnder)
                    {
                        // Settings match
                        combinedVariable.ErrorUnder = ErrorUnder;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.ErrorUnderMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (ErrorOver == constantSum.ErrorOver)
                    {
                        // Settings match
                        combinedVariable.ErrorOver = ErrorOver;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.ErrorOverMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    if (InputBoxWidth == constantSum.InputBoxWidth)
                    {
                        // Settings match
                        combinedVariable.InputBoxWidth = InputBoxWidth;
                    }
                    else
                    {
                        // Settings differ
                        combinedVariable.InputBoxWidthMEVStatus = MultiEditValueStatus.Undefined;
                    }

                    return combinedVariable;
                }

                // A column of another type is combined by the base implementation instead.
                return base.CombineForMultiEdit(gridVariable);
            }

            /// <summary>
            /// This override is empty, so this column does nothing to prepare for the multi-edit
            /// dialog.
            /// </summary>
            public override void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
            {
            }

            #endregion CombineForMultiEdit

            #region SaveFromMultiEdit

            /// <summary>
            /// Copies any values from the source column that are flagged as 'modified'.
            /// </summary>
            /// <param name="gridVariable">The column that may contain modified values.</param>
            public override void SaveFromMultiEdit(IGridVariable gridVariable)
            {
                // The base applies the shared settings first. Each specialized value is then
                // copied only if its status in the edited column is Modified. Normal and Undefined
                // both leave this column's own value in place, so one multi-edit can change a
                // single field across many columns.
                base.SaveFromMultiEdit(gridVariable);

                GridVariableConstantSum constantSum = gridVariable as GridVariableConstantSum;

                if (constantSum != null)
                {
                    if (constantSum.RequireResponseMEVStatus == MultiEditValueStatus.Modified)
                    {
                        RequireResponse = constantSum.RequireResponse;
                    }

                    if (constantSum.RequireSubResponseMEVStatus == MultiEditValueStatus.Modified)
                    {
                        RequireSubResponse = constantSum.RequireSubResponse;
                    }

                    if (constantSum.AllowDecimalsMEVStatus == MultiEditValueStatus.Modified)
                    {
                        AllowDecimals = constantSum.AllowDecimals;
                    }

                    if (constantSum.TotalMEVStatus == MultiEditValueStatus.Modified)
                    {
                        Total = constantSum.Total;
                    }

                    if (constantSum.ErrorUnderMEVStatus == MultiEditValueStatus.Modified)
                    {
                        ErrorUnder = constantSum.ErrorUnder;
                    }

                    if (constantSum.ErrorOverMEVStatus == MultiEditValueStatus.Modified)
                    {
                        ErrorOver = constantSum.ErrorOver;
                    }

                    if (constantSum.InputBoxWidthMEVStatus == MultiEditValueStatus.Modified)
                    {
                        InputBoxWidth = constantSum.InputBoxWidth;
                    }
                }
            }

            #endregion SaveFromMultiEdit

            #region Verify

            /// <summary>
            /// Verifies the script elements of this column.
            /// </summary>
            /// <param name="lighthouseProject">The current project.</param>
            /// <param name="lPage">The zero based index of the question page.</param>
            /// <param name="errorQueryResults">The current error list.</param>
            /// <param name="enumVariableDir">The orientation for this grid.</param>
            /// <param name="enumSubVarListType">The type of list for the subvariables.</param>
            /// <param name="lNumSubVars">The number of rows/columns.</param>
            /// <param name="errorPrefix">The prefix to attach to any alerts.</param>
            /// <param name="strQuestName">current question name</param>
            public override void StudyVerify(ILighthouseProject lighthouseProject, int lPage, ErrorQueryResultList errorQueryResults,
                GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, int lNumSubVars, string errorPrefix, string strQuestName)
            {
                // Results are appended to the existing list. Text settings are checked as scripts
                // and numeric ones as numeric expressions, each tagged with errorPrefix plus a
                // field name so that each message points at its setting.
                errorQueryResults.AddRange(
                    lighthouseProject.VerifyScript(ErrorString, errorPrefix + "Error Text - ", true)
                    );
                errorQueryResults.AddRange(
                    lighthouseProject.VerifyScript(InputLabel, errorPrefix + "Cell Input Labels - ", true));
                errorQueryResults.AddRange(
                    lighthouseProject.VerifyNumericExpression(Total, errorPrefix + "Total - ", true));
                errorQueryResults.AddRange(
                    lighthouseProject.VerifyNumericExpression(ErrorOver, errorPrefix + "Amount over the Total value allowable - ", true));
                errorQueryResults.AddRange(
                    lighthouseProject.VerifyNumericExpression(ErrorUnder, errorPrefix + "Amount below the Total value allowable - ", true));
                // A blank width is skipped, because blank means GetQstObject derives the width.
                if (!string.IsNullOrWhiteSpace(InputBoxWidth))
                {
                    errorQueryResults.AddRange(
                        lighthouseProject.VerifyNumericExpression(InputBoxWidth, errorPrefix + "Input Box Width - ", true));
                }
            }

            #endregion Verify

            #region LoadUploadSymbols

            public override void LoadUploadSymbols(
                    ILighthouseProject lighthouseProject,
                    IProgress<ProgressUpdate> progress,
                    IList<UploadSymbol> oSymbolTable,
                    SymbolUsageContext enumType,
                    GridQuestion oOwner,
                    int iVariableIdx,
                    PredefinedList oVarsPList,
                    PredefinedList oSubVarsPList,
                    int lNumSubVars,
                    string strLoopSuffix = "")
            {
                // Builds one upload symbol per sub-variable, all sharing a single verifier. When
                // lNumSubVars is 0 or less, nothing is added to oSymbolTable.
                String strFieldType;
                ConstSumVerifier oVerifier;
                UploadSymbol oUS;

                // The field type is the grid and constant-sum descriptions. A second line adds
                // "Each Item Required" when RequireSubResponse is set, or else "Required" when
                // RequireResponse is set, so RequireSubResponse takes precedence when both are
                // true.
                strFieldType = QuestionType.Grid.ToDescription() + " " + QuestionType.ConstantSum.ToDescription();

                if (RequireSubResponse)
                    strFieldType += "\r\nEach Item Required";
                else if (RequireResponse)
                    strFieldType += "\r\nRequired";


                // One verifier object serves every symbol built in this call, so a later change to
                // it reaches all of them.
                oVerifier = new ConstSumVerifier();
                oVerifier.FieldType = strFieldType;
                oVerifier.Decimal = AllowDecimals;
                oVerifier.Total = Total;

                // Create a symbol for each column

                for (var loopCol = 0; loopCol < lNumSubVars; loopCol++)
                {
                    // Names use 1-based indexes: iVariableIdx 0 and loopCol 2 ask GetGridVarName
                    // for variable 1 and sub-variable 3, and the loop suffix is then appended. The
                    // upload type follows AllowDecimals.
                    oUS = new UploadSymbol
                    {
                        SymbolUse = enumType,
                        Name = oOwner.VariableDir.GetGridVarName(oOwner.Name, iVariableIdx + 1, loopCol + 1) + strLoopSuffix,
                        UploadType = AllowDecimals ? "double" : "int",
                        Verifier = oVerifier,
                        IsGeneratable = true,
                        Owner = oOwner
                    };

                    // Progress is optional, and a null reporter skips the report.
                    if (progress != null)
                    {
                        progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oUS.Name, null));
                    }

                    // Set up conversion arguments
                    oUS.ToExportSymbolArgs = new object[] { oUS.Name, oVarsPList, oSubVarsPList, iVariableIdx, loopCol, oOwner, strLoopSuffix };

                    // Set up export conversion
                    oUS.ToExportSymbols = (jobcs, oRecodeMap, oValues) => {
                        // Extract passed values
                        var vName = (string)oValues[0];
                        // Each index matches its position in the ToExportSymbolArgs array set
                        // before this lambda, so the array and these reads must be reordered
                        // together.
                        var vRowPList = (PredefinedList)oValues[1];
                        var vColPList = (PredefinedList)oValues[2];
                        var vVarIndex = (int)oValues[3];
                        var vSubVaridx = (int)oValues[4];
                        var vOwner = (GridQuestion)oValues[5];
                        var vLoopSuffix = (string)oValues[6];

                        // Get recodes for variable index
                        vOwner.GetRecodeValues(oRecodeMap, vVarIndex, vSubVaridx, vRowPList, vColPList, out var recodeRow, out var recodeCol);

                        // The loop suffix stays as passed unless a recode map is given, in which
                        // case RecodeLoopSuffix supplies it.
                        var _strLoopName = vLoopSuffix;
                        if (null != oRecodeMap)
                        {
                            _strLoopName = oRecodeMap.RecodeLoopSuffix(lighthouseProject, vOwner.Name, vLoopSuffix);
                        }

                        // Export names join the owner name with the recoded row and column. For
                        // example, owner "Q5" with recodes 2 and 3 and no loop name gives
                        // "Q5_r2_c3".
                        var oExportSymbol = new ExportSymbol
                        {
                            Name = vOwner.Name + "_r" + recodeRow + "_c" + recodeCol + _strLoopName,
                            ExportType =  ExportFieldType.Numeric
                        };

                        // The lambda reads AllowDecimals from this column when the export runs,
                        // not when the upload symbol was built, so a later change to the setting
                        // affects exports.
                        if (AllowDecimals)
                        {
                            oExportSymbol.NumDecimalPlaces = 15;
                        }

                        // Fixed-width export uses 25 characters for decimals and 9 for whole
                        // numbers. Otherwise decimals get 16, and whole numbers leave Width at its
                        // ExportSymbol default.
                        if (jobcs.FixedWidths)
                        {
                            if (AllowDecimals)
                            {
                                oExportSymbol.Width = 25;
                            }
                            else
                            {
                                oExportSymbol.Width = 9;
                            }
                        }
                        else if (AllowDecimals)
                        {
                            oExportSymbol.Width = 16;
                        }

                        // The label is the variable's list entry followed by the sub-variable's,
                        // each with a trailing space, passed through the owner's GetVariableLabel.
                        // vVarIndex and vSubVaridx are zero-based here, unlike the indexes used in
                        // the upload name.
                        oExportSymbol.VariableLabel = vOwner.GetVariableLabel(jobcs, vRowPList[vVarIndex].GetInternalLabelOrDisplayText() + " " + vColPList[vSubVaridx].GetInternalLabelOrDisplayText() + " ");
                        // Records the upload symbol's name as a data tag on the export symbol.
                        oExportSymbol.DataTags.Add(vName);

                        // Each upload symbol yields exactly one export symbol.
                        var _lResult = new List<ExportSymbol> { oExportSymbol };

                        return _lResult;
                    };

                    // Add upload symbol to table
                    oSymbolTable.Add(oUS);
                }
            }

            #endregion LoadUploadSymbols

            #region GetQstObject

            /// <summary>
            /// Creates the QST representation of this variable (written on compile).
            /// </summary>
            public override IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName)
            {
                // Builds the compiled dictionary for this column. The optional flags required,
                // wholereq and decimal are added only when set, and errtxt only for non-empty
                // error text. The min, max, consum and width values pass through
                // ScriptToEmbeddedPerl with the project's authoring symbol table and
                // configuration.
                QstItemDictionary consVarDictionary = new QstItemDictionary("ConsumVar",true);
                consVarDictionary.Add("name", new QstString(strQuestionName));

                if (RequireResponse)
                    consVarDictionary.Add("required", new QstInteger(1, -1));

                // min comes from ErrorUnder and max from ErrorOver.
                consVarDictionary.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(ErrorUnder, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                consVarDictionary.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(ErrorOver, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                consVarDictionary.Add("consum", new QstString(ScriptMethods.ScriptToEmbeddedPerl(Total, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                if (RequireSubResponse)
                    consVarDictionary.Add("wholereq", new QstInteger(1, -1));

                String strLength;
                // A blank or all-space InputBoxWidth gets a derived width. With a numeric Total
                // and decimals, the integer digits plus 3 are used: "12.5" has its point at index
                // 2, so n is 3 and the width is 5, while "100" has no point, n is 0 and the width
                // is 3 + 3 = 6. Without decimals the width is Total's length, so "100" gives 3. A
                // non-numeric Total gets 6 with decimals or 3 without.
                if (0 == InputBoxWidth.Trim().Length)
                {
                    if (NumericHelpers.IsDouble(Total, false))
                    {
                        if (AllowDecimals)
                        {
                            int n = Total.IndexOf('.') + 1;
                            if (n > 0)
                                strLength = (n - 1 + 3).ToString();
                            else
                                strLength = (Total.Length + 3).ToString();
                        }
                        else
                            strLength = Total.Length.ToString();
                    }
                    else if (AllowDecimals)
                        strLength = "6";
                    else
                        strLength = "3";
                }
                else
                    strLength = InputBoxWidth;
                // The width, whether given or derived, goes through the same script conversion as
                // the other numeric values.
                consVarDictionary.Add("width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(strLength, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                if (AllowDecimals)
                    consVarDictionary.Add("decimal", new QstInteger(1, -1));

                // Error text uses the embedded-script conversion, not the ScriptToEmbeddedPerl
                // conversion used for the numeric values.
                if (ErrorString != "")
                    consVarDictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                return consVarDictionary;
            }

            #endregion GetQstObject

            #region Publishing

            /// <summary>
            /// The type line is always written, and everything else needs the details key in
            /// dictSettings. Error text also needs the error-text key and a non-empty value. Total,
            /// ErrorUnder and ErrorOver are written as scripts, each only when non-empty.
            /// </summary>
            public override void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
            {
                // Variable Type

                oFile.Label2("Type");
                oFile.WriteLine("Constant Sum");

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
                {
                    // Required = <Yes|No>

                    oFile.Label2("Required");
                    // Booleans print as YES or NO.
                    oFile.WriteLine(RequireResponse ? "YES" : "NO");

                    oFile.Label2("Require Response to All");
                    oFile.WriteLine(RequireSubResponse ? "YES" : "NO");

                    // Error Text = <error text>

                    if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT))
                        if (ErrorString != "")
                        {
                            oFile.Label2("Error Text");
                            oFile.WriteLine(ErrorString);
                        }

                    // Cell input labels depend only on the details key, not on the error-text key.
                    if (InputLabel != "")
                    {
                        oFile.Label2("Cell Input Labels");
                        oFile.WriteLine(InputLabel);
                    }

                    // Write "Total" label only if an expression exists

                    if (Total != "")
                    {
                        oFile.Label2("Total");
                        // The script is written after its label, and the empty WriteLine that
                        // follows ends that entry.
                        oFile.BRASATECScript(Total);
                        oFile.WriteLine();
                    }

                    // Write "Allowed Below" label only if an expression exists

                    if (ErrorUnder != "")
                    {
                        oFile.Label2("Allowed Below");
                        oFile.BRASATECScript(ErrorUnder);
                        oFile.WriteLine();
                    }

                    // Write "Allowed Above" label only if an expression exists

                    if (ErrorOver != "")
                    {
                        oFile.Label2("Allowed Above");
                        oFile.BRASATECScript(ErrorOver);
                        oFile.WriteLine();
                    }
                }
            }

            #endregion Publishing

        #endregion GridVariable

        #endregion Implementations
    }
}
