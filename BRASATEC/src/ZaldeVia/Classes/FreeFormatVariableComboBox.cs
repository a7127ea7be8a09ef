using LighthouseStudio.Core.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Defines the Free-Format ComboBox variable in the brasatec Free-Format question.
    /// </summary>
    public class FreeFormatVariableComboBox : FreeFormatAnswerVariable<FreeFormatVariableComboBox>
    {
        /// <summary>
        /// Save always writes this version. Load accepts versions 1 through this value, and older
        /// ones only when the reader agrees to convert. A new layout needs a higher value, a new
        /// case in Load and a matching Save order.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// The name of the element as it pertains to xml clipboard operations. Used by the <see cref="FreeFormatVariableExtensions.FromClipboardXmlName"/> method.
        /// </summary>
        public const string ClipboardXmlElementName = "ffVarComboBox";

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeFormatVariableComboBox"/> class.
        /// </summary>
        public FreeFormatVariableComboBox()
            : base(FreeFormatVariableInputType.COMBO, "ComboVar", ClipboardXmlElementName)
        {
            // New combo variables start required with integer data. Files of version 1 or 2 store
            // no data type, so loading them keeps this Integer default.
            Required = true;
            DataType = LegacyDataType.Integer;
        }

        /// <summary>
        /// Gets a flag that determines if the answer will be required to be answered.
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// Gets the type of data for this variable.
        /// </summary>
        public LegacyDataType DataType { get; set; }

        /// <summary>
        /// Returns a deep copy of the variable.
        /// </summary>
        /// <returns>The deep copy FreeFormatVariable.</returns>
        public override FreeFormatVariableComboBox Clone() => new FreeFormatVariableComboBox() { ErrorText = ErrorText, Name = Name, Required = Required, DataType = DataType };

        /// <summary>
        /// Gets the category of the data object for code generation.
        /// </summary>
        public override DataCategory Category => DataCategory.FreeFormatComboBox;

        /// <summary>
        /// Gets the Element representation of this object.
        /// </summary>
        /// <returns>An <see cref="XElement"/> that represents this object.</returns>
        public override XElement GetElement()
        {
            // The clipboard XML carries its own "version" attribute, independent of
            // CurrentFileVersion. The child element names here must match what SetElementHandler
            // reads.
            return new(
                ClipboardXmlElementName,
                new XAttribute("version", "1"),
                new XElement("name", Name),
                new XElement("required", Required),
                new XElement("errorText", ErrorText),
                new XElement("datatype", (int)DataType)
                );
        }

        /// <summary>
        /// Sets the values from the <paramref name="xml"/> element for this object.
        /// </summary>
        /// <param name="xml">The <see cref="XElement"/> that represents this object.</param>
        protected override void SetElementHandler(XElement xml)
        {
            // The base handler reads the shared fields before this type reads its own.
            base.SetElementHandler(xml);

            // Explicit XElement casts throw when the element is missing or not a valid bool or
            // int, so both "required" and "datatype" must be present.
            Required = (bool)xml.Element("required");
            DataType = (LegacyDataType)(int)xml.Element("datatype");
        }

        /// <summary>
        /// Gets the export symbol named <paramref name="strExportName"/> in respect to this object.
        /// </summary>
        /// <param name="lighthouseProject">The project currently being exported.</param>
        /// <param name="strExportName">The name of the <see cref="ExportSymbol"/> being constructed.</param>
        /// <param name="oJob">The export job that is generating the symbols.</param>
        /// <param name="oRecodeMap">The object that was recoded in terms of export recodes.</param>
        /// <returns></returns>
        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oJob, RecodeMap oRecodeMap)
        {
            var oExportSymbol = new ExportSymbol { Name = strExportName };

            // The width and type settings of the export symbol follow from DataType.
            SetExportSymbolDataSettings(oExportSymbol, oJob.FixedWidths, DataType);

            oExportSymbol.VariableLabel = GetVariableLabel(oJob, FreeFormatQuestion);

            return oExportSymbol;
        }

        /// <summary>
        /// Loads an object based on the first line of the <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader">An open reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">A dictionary that has external objects being save as a part of this object.</param>
        /// <exception cref="BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.InvalidFileVersionException">If the version is not supported.</exception>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line is the version, and the layout of the remaining lines depends on it.
            int nFileVersion = reader.ReadLineInt32();
            // An older file loads only if conversion is accepted. Otherwise the whole project load
            // is cancelled through this exception.
            if (nFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (nFileVersion)
            {
                case 4:
                    // The read order must mirror Save exactly, or every later field shifts by a
                    // line.
                    Required = reader.ReadLineBoolean();
                    ErrorText = reader.ReadLine();
                    Name = reader.ReadLine();
                    DataType = (LegacyDataType)reader.ReadLineInt32();
                    break;
                case 3:
                    Required = reader.ReadLineBoolean();
                    ErrorText = reader.ReadLine();
                    Name = reader.ReadLine();
                    // Version 3 stored a different data type code. Only 2 maps to Integer, and any
                    // other value maps to Text.
                    DataType = reader.ReadLineInt32() == 2 ? LegacyDataType.Integer : LegacyDataType.Text;
                    break;
                case 2:
                    Required = reader.ReadLineBoolean();
                    ErrorText = reader.ReadLine();
                    Name = reader.ReadLine();
                    // Version 2 stores no data type, so the constructor default Integer remains.
                    break;
                case 1:
                    Required = reader.ReadLineBoolean();
                    // Version 1 has an extra integer line after Required. It is read and dropped
                    // so the following lines stay aligned.
                    reader.ReadLineInt32();
                    ErrorText = reader.ReadLine();
                    Name = reader.ReadLine();
                    break;
                default:
                    // Any unknown version stops the load, including one newer than
                    // CurrentFileVersion.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Saves the object to the <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">An open writer.</param>
        /// <param name="dependencies">A dictionary that has external objects being save as a part of this object.</param>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // This order defines the version 4 layout that Load reads back.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Required);
            writer.WriteLine(ErrorText);
            writer.WriteLine(Name);
            writer.WriteLine((int)DataType);
        }

        /// <summary>
        /// Gets this object ready for a preview.
        /// </summary>
        /// <param name="dependencies">A dictionary that has external objects being save as a part of this object.</param>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // This clears the error text on this instance itself.
            ErrorText = string.Empty;
        }

        /// <summary>
        /// Adds variables to the SymbolTable.
        /// </summary>
        /// <param name="symbolTable">The SymbolTable being populated.</param>
        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            // Integer and Numeric register as numeric script values. Text, Undefined and any other
            // type register as strings.
            if (DataType == LegacyDataType.Integer || DataType == LegacyDataType.Numeric)
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.inValue, CalvaVelType.inValueNumeric);
            }
            else
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.inValueText, CalvaVelType.inValueString);
            }
        }

        /// <summary>
        /// Gets a Qst object that reflects this object for the project uploader.
        /// </summary>
        /// <param name="scriptManager">Contains the symbol tables and parser information used to serialize the script.</param>
        /// <returns>An <see cref="IQstItem"/> that reflects this object.</returns>
        public override IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var dict = (QstItemDictionary)base.GetQstObject(scriptManager);

            // The "required" key is only added when true, so the uploader sees its absence as not
            // required.
            if (Required)
            {
                dict.Add("required", new QstInteger(1));
            }

            // Empty error text adds no "errtxt" key. Otherwise embedded script in the text is
            // converted to embedded Perl against the authoring symbol table.
            if (ErrorText != "")
            {
                dict.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return dict;
        }

        /// <summary>
        /// Loads the <see cref="SymbolUsageContext.Upload"/>, <see cref="SymbolUsageContext.UploadSub"/> or <see cref="SymbolUsageContext.UploadMaster"/> symbol(s).
        /// </summary>
        /// <param name="lighthouseProject">The project being created.</param>
        /// <param name="oSymbolTable">The list of upload symbols being added to.</param>
        /// <param name="enumType">The type of symbol to load.</param>
        /// <param name="progress"></param>
        /// <param name="strLoopSuffix">An optional suffix for automatic naming.</param>
        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // This is a two-line label: the question and input type descriptions, then the data
            // type description on the next line.
            var strFieldType = $"{QuestionType.FreeFormat.ToDescription()} {SelectQuestionInputType.COMBO.ToDescription()}\r\n{DataType.ToDescription()}";
            var symbolType = string.Empty;

            // Any data type not listed leaves the upload type empty.
            switch (DataType)
            {
                case LegacyDataType.Undefined:
                case LegacyDataType.Text:
                    symbolType = "text";
                    break;
                case LegacyDataType.Numeric:
                    symbolType = "double";
                    break;
                case LegacyDataType.Integer:
                    symbolType = "int";
                    break;
            }

            var oSymbol = new UploadSymbol { SymbolUse = enumType, Name = Name + strLoopSuffix, UploadType = symbolType, IsGeneratable = true, Verifier = new EmptyVerifier { FieldType = strFieldType }, Owner = this };
            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0, $"Loading upload symbol {oSymbol.Name}"));
            }

            // These values are captured now and reach the delegate as oValues: [0] is the name
            // with suffix, [1] is the raw loop suffix.
            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, strLoopSuffix };
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var srtLabelPrefix = (string)oValues[0];
                var strLoopWithin = (string)oValues[1];

                if (oRecodeMap != null)
                {
                    // The recode map may change the loop suffix, while the label prefix in
                    // oValues[0] keeps the original suffixed name.
                    strLoopWithin = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopWithin);
                }

                // The export name is Name plus the possibly recoded suffix. For example, "Q1" with
                // "_2" gives "Q1_2".
                var oExportSymbols = GetExportSymbol(lighthouseProject, Name + strLoopWithin, oJob, oRecodeMap);
                oExportSymbols.DataTags.Add(srtLabelPrefix);

                return new[] { oExportSymbols }.ToList();
            };

            oSymbolTable.Add(oSymbol);
        }

        /// <summary>
        /// Handles printing of the question.
        /// </summary>
        /// <param name="oFile">Parameter needed for printing.</param>
        /// <param name="dictSettings">Parameter needed for printing.</param>
        /// <param name="bForce">Parameter needed for printing.</param>
        public override void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            oFile.Label2("Name");
            oFile.WriteLine(Name);

            // Print the type of question
            oFile.Label2("Type");
            oFile.WriteLine("select (Dropdown)");

            // Print required
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Required");
                oFile.WriteLine(Required ? "YES" : "NO");

                // Print the error text
                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorText != "")
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(ErrorText);
                }
            }
        }

        /// <summary>
        /// Handles all the checks needed for this <see cref="IStudyVerifiable"/> object done on a Study Verify or a Check For Errors.
        ///
        /// These checks should be done asynchronously when possible.
        /// </summary>
        /// <param name="lighthouseProject">The project that this <see cref="IStudyVerifiable"/> object belongs to.</param>
        /// <param name="errorQueryResults">The collection to append new verification results to.</param>
        public override void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            var title = $"Free Format Variable '{Name}' - ";
            // The error text is verified as script, with issues titled like "Free Format Variable
            // 'Q1' - Error Text - ".
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, title + "Error Text - ", true));
        }
    }
}
