/*
 * Holds a free-format single-choice answer variable and carries its required flag, error text,
 * name and data type through every path: a versioned text stream, clipboard XML, the script symbol
 * table, the questionnaire item, an upload symbol, printed output and verification. Save writes
 * the version 4 layout, and Load reads that layout or an older one, so the write order in Save and
 * the read order in each Load case must stay in step. LoadUploadSymbols does not build the export
 * symbol itself; it stores a delegate that builds it later from this instance and the arguments
 * saved with the upload symbol.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using Newtonsoft.Json;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Free-format single-choice field; its data type controls the script declaration, the upload
    /// type and the export format.
    /// </summary>
    public class FreeFormatVariableRadio : FreeFormatAnswerVariable<FreeFormatVariableRadio>
    {
        #region Constants

        /// <summary>
        /// Version 4 stores the data type as the enum's integer; versions 3 and earlier are mapped
        /// or defaulted in Load.
        /// </summary>
        private const int CurrentFileVersion = 4;
        /// <summary>
        /// This element name goes to the base constructor and is also the root element that
        /// GetElement writes.
        /// </summary>
        public const string ClipboardXmlElementName = "ffVarRadio";

        #endregion Constants

        #region Constructors

        public FreeFormatVariableRadio()
            : base(FreeFormatVariableInputType.RADIO, "RadioVar", ClipboardXmlElementName)
        {
            // New fields are required and hold integer data.
            Required = true;
            DataType = LegacyDataType.Integer;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Adds "required" to the questionnaire item only when true, and prints as YES or NO.
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// Drives the script declaration, the upload type, the export settings and the field type
        /// text; Save and GetElement both store it as the enum's integer.
        /// </summary>
        public LegacyDataType DataType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds a new instance through the parameterless constructor and copies only error text,
        /// name, required flag and data type, so any other state comes from the constructor rather
        /// than from the source.
        /// </summary>
        public override FreeFormatVariableRadio Clone()
        {
            return new FreeFormatVariableRadio
            {
                ErrorText = ErrorText,
                Name = Name,
                Required = Required,
                DataType = DataType,
            };
        }

        /// <summary>
        /// The version attribute is always "1" on its own, whatever the file version is; the data
        /// type is written as an integer so SetElementHandler can cast it back.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", "1"),
                new XElement("name", Name),
                new XElement("required", Required),
                new XElement("errorText", ErrorText),
                new XElement("datatype", (int)DataType));
        }

        protected override void SetElementHandler(XElement xml)
        {
            base.SetElementHandler(xml);
            // The explicit bool conversion throws when the element is missing, and also when its
            // text is not a valid boolean.
            Required = (bool)xml.Element("required");
            // A missing "datatype" element makes the cast throw; the stored integer is cast to the
            // enum without range checking.
            DataType = (LegacyDataType)(int)xml.Element("datatype");
        }

        #region File Methods

        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotImplementedException();
        }

        public override DataCategory Category
        {
            get { return DataCategory.FreeFormatRadio; }
        }

        /// <summary>
        /// As with the numeric field, an older version asks for conversion first, and an unknown
        /// version throws.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the record is always the version number, read before any field.
            int lfileVersion = reader.ReadLineInt32();
            // Only versions below 4 prompt; for example, version 5 skips the prompt and then fails
            // in the default case.
            if (lfileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // All reads run after the switch, so an unknown version throws before any field line
            // is consumed.
            Action loadAction;
            switch (lfileVersion)
            {
                // Reads required, error text, name and data type, the same order Save writes.
                case 4:
                    loadAction = () =>
                    {
                        Required = reader.ReadLineBoolean();
                        ErrorText = reader.ReadLine();
                        Name = reader.ReadLine();
                        // The integer is cast to the enum with no range check.
                        DataType = (LegacyDataType)reader.ReadLineInt32();
                    };
                    break;
                case 3:
                    loadAction = () =>
                    {
                        Required = reader.ReadLineBoolean();
                        ErrorText = reader.ReadLine();
                        Name = reader.ReadLine();
                        // Version 3 stored a different code: 2 maps to Integer and any other value
                        // to Text.
                        DataType = reader.ReadLineInt32() == 2 ? LegacyDataType.Integer : LegacyDataType.Text;
                    };
                    break;
                // Versions 1 and 2 keep the constructor's Integer data type.
                case 2:
                    loadAction = () =>
                    {
                        Required = reader.ReadLineBoolean();
                        ErrorText = reader.ReadLine();
                        Name = reader.ReadLine();
                    };
                    break;
                case 1:
                    loadAction = () =>
                    {
                        Required = reader.ReadLineBoolean();
                        // Version 1 has an extra integer after Required, read and thrown away to
                        // keep the following lines aligned.
                        reader.ReadLineInt32();
                        ErrorText = reader.ReadLine();
                        Name = reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Runs the reader chosen for this version, leaving unread fields at their constructor
            // values.
            loadAction();
        }


        /// <summary>
        /// Writes the version 4 layout; reordering or adding a line here needs a new version number
        /// and a matching case in Load.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Required);
            writer.WriteLine(ErrorText);
            writer.WriteLine(Name);
            // Written as an integer so that Load's version 4 case can read it back with
            // ReadLineInt32.
            writer.WriteLine((int)DataType);
        }

        #endregion File Methods

        #region Study Methods

        /// <summary>
        /// Only the error text is cleared, because this field has no limits that could need
        /// resetting.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorText = string.Empty;
        }

        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            // Integer and Numeric types are declared as numbers; every other type is declared as a
            // string option.
            if (DataType == LegacyDataType.Integer || DataType == LegacyDataType.Numeric)
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.VarScalar, CalvaVelType.Auto, CalvaVelType.Numeric);
            }
            else
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.VarScalar, CalvaVelType.Option, CalvaVelType.String);
            }
        }

        /// <summary>
        /// Extends the base item, adding "required" only when the flag is set and "errtxt" only
        /// when the error text is not empty, after turning that text from embedded script into
        /// embedded Perl.
        /// </summary>
        public override IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var qstObject = (QstItemDictionary)base.GetQstObject(scriptManager);

            if (Required)
            {
                qstObject.Add("required", new QstInteger(1));
            }

            if (ErrorText != string.Empty)
            {
                qstObject.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return qstObject;
        }

        #endregion Study Methods

        #region Export Methods

        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable,
            SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix="")
        {
            // Built as the free-format description, a space, the radio description, a CRLF line
            // break, then the data type description.
            var fieldType = QuestionType.FreeFormat.ToDescription() + ' ' +
                            SelectQuestionInputType.RADIO.ToDescription() + "\r\n" +
                            DataType.ToDescription();

            // A data type not listed below leaves the upload type empty.
            var exportUploadType = "";
            // Undefined shares the "text" upload type with Text, Numeric maps to "double" and
            // Integer maps to "int".
            switch (DataType)
            {
                case LegacyDataType.Undefined:
                case LegacyDataType.Text:
                    exportUploadType = "text";
                    break;
                case LegacyDataType.Numeric:
                    exportUploadType = "double";
                    break;
                case LegacyDataType.Integer:
                    exportUploadType = "int";
                    break;
            }

            var oSymbol = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = Name+strLoopSuffix,
                UploadType = exportUploadType,
                IsGeneratable = true,
                Verifier = new EmptyVerifier { FieldType = fieldType },
                Owner = this,
            };
            // The report is skipped when no progress sink is passed.
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
            // Argument order has to match the oValues indexes used in the export delegate.
            oSymbol.ToExportSymbolArgs = new object[]
            {
                oSymbol.Name,
                strLoopSuffix,
                FreeFormatQuestion.Name,
            };
            // The delegate runs at export time and reads Name and DataType from this instance as
            // they are then, while oValues holds the names captured when the symbol was loaded.
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var strOutputName = (string)oValues[0];
                var loopSuffix = (string)oValues[1];
                // The parent question is looked up by the stored name when export runs, so it is
                // the question present at that time.
                var parentQuestion = (FreeFormatQuestion)lighthouseProject.QuestionManager[lighthouseProject.QuestionManager.IndexOf(q => q.Name == (string)oValues[2])];

                // With no recode map, the loop suffix passes through unchanged.
                if (oRecodeMap != null)
                {
                    loopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, loopSuffix);         // Handle duplicate loop variables
                }

                // The export name uses the current Name plus a suffix that may be recoded, while
                // the data tag keeps the original upload name; for example, Name "Q1r" with suffix
                // "_1" recoded to "_2" exports as "Q1r_2" but is tagged "Q1r_1".
                var exportSymbol = new ExportSymbol
                {
                    Name = Name + loopSuffix,
                    VariableLabel = GetVariableLabel(oJob, parentQuestion),
                };

                // Export type and width come from the data type, not from the settings on this
                // field.
                SetExportSymbolDataSettings(exportSymbol,  oJob.FixedWidths, DataType);

                exportSymbol.DataTags.Add(strOutputName);

                // Each call returns a list with exactly one export symbol.
                return new[] { exportSymbol }.ToList();
            };
            // Each call appends one symbol to the caller's table, with the loop suffix making
            // names differ across loop iterations.
            oSymbolTable.Add(oSymbol);
        }

        #endregion Export Methods

        #region Print Methods

        /// <summary>
        /// Name and type are always printed; the required flag is printed only with the details
        /// setting, and error text also needs its own setting and non-empty text.
        /// </summary>
        public override void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            oFile.Label2("Name");
            oFile.WriteLine(Name);
            oFile.Label2("Type");
            oFile.WriteLine("radio");

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Required");
                oFile.WriteLine(Required ? "YES" : "NO");

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorText != "")
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(ErrorText);
                }
            }
        }

        #endregion Print Methods

        #region Verification Methods

        /// <summary>
        /// Only the error text is checked, since this field has no numeric limits.
        /// </summary>
        public override void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            // The prefix names this variable at the start of every error message it adds.
            var prefix = $"Free Format Variable '{Name}' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, prefix + "Error Text - ", true));
        }

        #endregion Verification Methods

        #endregion Methods
    }
}
