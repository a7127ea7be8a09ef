using System;
using System.Collections;
using LighthouseStudio.Core.Abstractions;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Defines the Free-Format Hidden variable in the brasatec Free-Format question.
    /// </summary>
    public class FreeFormatVariableHidden : FreeFormatVariable<FreeFormatVariableHidden>
    {
        /// <summary>
        /// Save always writes this version. Older versions load only after conversion is accepted,
        /// and new layouts need a new case in Load.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// The name of the element as it pertains to xml clipboard operations. Used by the <see cref="FreeFormatVariableExtensions.FromClipboardXmlName"/> method.
        /// </summary>
        public const string ClipboardXmlElementName = "ffVarHidden";

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeFormatVariableHidden"/> class.
        /// </summary>
        public FreeFormatVariableHidden()
            : base(FreeFormatVariableInputType.Hidden, "HiddenVar", ClipboardXmlElementName)
        {
            // Hidden variables default to Text. Version 1 files store no data type and keep this
            // default.
            DataType = LegacyDataType.Text;
        }

        /// <summary>
        /// Gets the type of data for this variable.
        /// </summary>
        public LegacyDataType DataType { get; set; }

        /// <summary>
        /// Returns a deep copy of the variable.
        /// </summary>
        /// <returns>The deep copy FreeFormatVariable.</returns>
        public override FreeFormatVariableHidden Clone() => new FreeFormatVariableHidden() { Name = Name, DataType = DataType };

        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the category of the data object for code generation.
        /// </summary>
        public override DataCategory Category => DataCategory.FreeFormatHidden;

        /// <summary>
        /// Gets the Element representation of this object.
        /// </summary>
        /// <returns>An <see cref="XElement"/> that represents this object.</returns>
        public override XElement GetElement()
        {
            return new(
                ClipboardXmlElementName,
                new XAttribute("version", "1"),
                new XElement("name", Name),
                new XElement("datatype", (int)DataType)
                );
        }

        /// <summary>
        /// Sets the values from the <paramref name="xml"/> element for this object.
        /// </summary>
        /// <param name="xml">The <see cref="XElement"/> that represents this object.</param>
        protected override void SetElementHandler(XElement xml)
        {
            // Only the data type is read from the element here. A missing or non-integer
            // "datatype" element makes the cast throw.
            DataType = (LegacyDataType)(int)xml.Element("datatype");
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
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 3:
                    Name = reader.ReadLine();
                    // The read order must mirror Save, with the name first and then the integer
                    // data type.
                    DataType = (LegacyDataType)reader.ReadLineInt32();
                    break;
                case 2:
                    Name = reader.ReadLine();
                    // In version 2, only the code 2 maps to Integer, and any other value maps to
                    // Text.
                    DataType = reader.ReadLineInt32() == 2 ? LegacyDataType.Integer : LegacyDataType.Text;
                    break;
                case 1:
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
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine((int)DataType);
        }

        /// <summary>
        /// Gets this object ready for a preview.
        /// </summary>
        /// <param name="dependencies">A dictionary that has external objects being save as a part of this object.</param>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }

        /// <summary>
        /// Adds variables to the SymbolTable.
        /// </summary>
        /// <param name="symbolTable">The SymbolTable being populated.</param>
        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            if (DataType == LegacyDataType.Integer || DataType == LegacyDataType.Numeric)
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.inValue, CalvaVelType.inHiddenNumeric);
            }
            else
            {
                symbolTable.AddVariableDeclaration(Name, CalvaVelType.inValueText, CalvaVelType.inHiddenString);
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

            // The uploader's data_type codes are Integer 1, Numeric 2 and Text 3. Undefined and
            // any other type send -1.
            var dataType = DataType switch
            {
                LegacyDataType.Integer => 1,
                LegacyDataType.Numeric => 2,
                LegacyDataType.Text => 3,
                _ => -1,
            };
            dict.Add("data_type", new QstInteger(dataType));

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
            var fieldType = $"{QuestionType.FreeFormat.ToDescription()} Hidden\r\n{DataType.ToDescription()}";
            // Undefined uploads as text, like Text. Any type not listed gets an empty upload type.
            var uploadType = DataType switch {
                LegacyDataType.Undefined or LegacyDataType.Text => "text",
                LegacyDataType.Numeric => "double",
                LegacyDataType.Integer => "int",                
                _ => string.Empty,
            };

            var oSymbol = new UploadSymbol { SymbolUse = enumType, Name = Name + strLoopSuffix, UploadType = uploadType, Verifier = new EmptyVerifier { FieldType = fieldType }, IsGeneratable = true, Owner = this };
            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0, $"Loading upload symbol {oSymbol.Name}"));
            }

            // The question name is passed as the third argument, so the delegate finds the
            // question by name when the export runs.
            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, strLoopSuffix, FreeFormatQuestion.Name };
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var strLabelPrefix = (string)oValues[0];
                var strLoopWithin = (string)oValues[1];

                var question = (FreeFormatQuestion)lighthouseProject.QuestionManager[lighthouseProject.QuestionManager.IndexOf(q => q.Name == (string)oValues[2])];

                if (oRecodeMap != null)
                {
                    strLoopWithin = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopWithin);
                }

                // The export type starts as String, and the assignments below replace the type and
                // width that SetExportSymbolDataSettings set.
                var oExpSymbol = new ExportSymbol { Name = Name + strLoopWithin, ExportType = ExportFieldType.String, VariableLabel = GetVariableLabel(oJob, question) };
                SetExportSymbolDataSettings(oExpSymbol, oJob.FixedWidths, DataType);
                if (DataType == LegacyDataType.Integer || DataType == LegacyDataType.Numeric)
                {
                    oExpSymbol.ExportType = ExportFieldType.Numeric;
                    if (oJob.FixedWidths)
                    {
                        // With fixed widths, Integer gets width 9 and Numeric gets width 25.
                        if (DataType == LegacyDataType.Integer)
                        {
                            oExpSymbol.Width = 9;
                        }
                        else
                        {
                            oExpSymbol.Width = 25;
                        }
                    }
                    if (DataType == LegacyDataType.Numeric)
                    {
                        // Numeric always gets 15 decimal places, whether or not fixed widths are
                        // used.
                        oExpSymbol.NumDecimalPlaces = 15;
                    }
                }
                else
                {
                    oExpSymbol.ExportType = ExportFieldType.String;
                    if (oJob.FixedWidths)
                    {
                        // With fixed widths, text and every non-numeric type get width 999.
                        oExpSymbol.Width = 999;
                    }
                }

                oExpSymbol.DataTags.Add(strLabelPrefix);

                return new ExportSymbol[] { oExpSymbol }.ToList();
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
            // Print the name of the Free-Format Variable
            oFile.Label2("Name");
            oFile.WriteLine(Name);

            // Print the type of question
            oFile.Label2("Type");
            oFile.WriteLine("hidden");
        }
    }
}
