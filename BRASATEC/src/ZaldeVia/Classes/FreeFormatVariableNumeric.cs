/*
 * Defines a numeric free-format variable: whether an answer is required, whether decimals are
 * allowed, and min, max and N/A expressions. Its settings travel two ways, as an XML element for
 * the clipboard (GetElement with SetElementHandler) and as a versioned line-based stream (Save
 * with Load). PrepareForPreview resets non-numeric expressions before GetQstObject turns the
 * settings into a keyed dictionary. LoadUploadSymbols registers an upload symbol whose deferred
 * closure later builds the numeric export field. StudyVerify and PrintToFile report the same
 * settings for checking and printed study listings.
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
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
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
    /// The class passes itself as the type argument so that Clone returns this concrete type.
    /// </summary>
    public class FreeFormatVariableNumeric : FreeFormatAnswerVariable<FreeFormatVariableNumeric>
    {
        #region Constants

        /// <summary>
        /// Save writes this number first and Load branches on it. A stream written at version 1 or
        /// 2 is still readable after the user agrees to convert it.
        /// </summary>
        private const int CurrentFileVersion = 3;
        /// <summary>
        /// This name is the root of the XML built by GetElement and is also passed to the base
        /// constructor.
        /// </summary>
        public const string ClipboardXmlElementName = "ffVarNumeric";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// The defaults describe a required whole number from 0 to 100 with no N/A value. These are
        /// the same values PrepareForPreview falls back to.
        /// </summary>
        public FreeFormatVariableNumeric()
            : base(FreeFormatVariableInputType.NUMERIC, "NumericVar", ClipboardXmlElementName)
        {
            AllowDecimals = false;
            Required = true;
            MaxValue = "100";
            MinValue = "0";
            NAValue = string.Empty;
        }

        #endregion Constructors

        #region Properties

        public bool Required { get; set; }
        public bool AllowDecimals { get; set; }
        /// <summary>
        /// Min and max are kept as strings because they are expressions: they are converted with
        /// ScriptToEmbeddedPerl and checked with VerifyNumericExpression, not parsed as plain
        /// numbers.
        /// </summary>
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        /// <summary>
        /// An empty string means there is no N/A value, so GetQstObject leaves out the "na" key and
        /// StudyVerify skips the check.
        /// </summary>
        public string NAValue { get; set; }

        #endregion Properties

        #region Methods

        public override FreeFormatVariableNumeric Clone()
        {
            return new FreeFormatVariableNumeric
            {
                AllowDecimals = AllowDecimals,
                ErrorText = ErrorText,
                MaxValue = MaxValue,
                MinValue = MinValue,
                NAValue = NAValue,
                Name = Name,
                Required = Required
            };
        }

        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", "1"),
                new XElement("name", Name),
                new XElement("required", Required),
                new XElement("errorText", ErrorText),
                new XElement("minValue", MinValue),
                new XElement("maxValue", MaxValue),
                new XElement("naValue", NAValue),
                new XElement("allowDecimals", AllowDecimals));
        }

        /// <summary>
        /// The base handler runs first to restore the fields this class shares with its base. The
        /// explicit bool conversion reads the "true"/"false" text that GetElement writes and throws
        /// if the element is missing.
        /// </summary>
        protected override void SetElementHandler(XElement xml)
        {
            base.SetElementHandler(xml);
            Required = (bool)xml.Element("required");
            MinValue = xml.Element("minValue").ToPCNewLine();
            MaxValue = xml.Element("maxValue").ToPCNewLine();
            NAValue = xml.Element("naValue").ToPCNewLine();
            AllowDecimals = (bool)xml.Element("allowDecimals");
        }

        #region File Methods

        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotImplementedException();
        }

        public override DataCategory Category
        {
            get { return DataCategory.FreeFormatNumeric; }
        }

        /// <summary>
        /// The first line is the version. For an older file, the reader is asked whether to
        /// convert, and a refusal throws before any field is touched. The switch only selects a
        /// reader for the layout, and the fields are filled after the version has been accepted.
        /// Any version other than 1, 2 or 3 throws InvalidFileVersionException with the current
        /// reader line.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int lfileVersion = reader.ReadLineInt32();
            if (lfileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            Action loadAction;
            switch (lfileVersion)
            {
                case 3:
                    loadAction = () =>
                    {
                        AllowDecimals = reader.ReadLineBoolean();
                        Required = reader.ReadLineBoolean();
                        ErrorText = reader.ReadLine();
                        MaxValue = reader.ReadTextBlock();
                        MinValue = reader.ReadTextBlock();
                        NAValue = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                    };
                    break;
                // Version 2 has no N/A line, so NAValue keeps whatever it already held, which is
                // empty on a newly constructed object.
                case 2:
                    loadAction = () =>
                    {
                        AllowDecimals = reader.ReadLineBoolean();
                        Required = reader.ReadLineBoolean();
                        ErrorText = reader.ReadLine();
                        MaxValue = reader.ReadTextBlock();
                        MinValue = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                    };
                    break;
                case 1:
                    loadAction = () =>
                    {
                        AllowDecimals = reader.ReadLineBoolean();
                        Required = reader.ReadLineBoolean();
                        // Version 1 stores an extra integer at this position; it is read and
                        // discarded so the following lines stay aligned.
                        reader.ReadLineInt32();
                        ErrorText = reader.ReadLine();
                        // Version 1 stored max and min as single lines, not text blocks.
                        MaxValue = reader.ReadLine();
                        MinValue = reader.ReadLine();
                        Name = reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            loadAction();
        }


        /// <summary>
        /// The write order must match the version-3 branch of Load exactly. Any change to the
        /// layout needs a new CurrentFileVersion and a matching case in Load.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(AllowDecimals);
            writer.WriteLine(Required);
            writer.WriteLine(ErrorText);
            writer.WriteTextBlock(MaxValue);
            writer.WriteTextBlock(MinValue);
            writer.WriteTextBlock(NAValue);
            writer.WriteLine(Name);
        }

        #endregion File Methods

        #region Study Methods

        /// <summary>
        /// Clears the error text and replaces each expression that IsDouble rejects. For example, a
        /// MinValue of "abc" becomes "0" and a MaxValue of "abc" becomes "100". An empty NAValue
        /// ends up empty either way.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorText = string.Empty;

            if (!NumericHelpers.IsDouble(MinValue, false))
            {
                //clear out invalid numeric expression
                MinValue = "0";
            }

            if (!NumericHelpers.IsDouble(MaxValue, false))
            {
                //clear out invalid numeric expression
                MaxValue = "100";
            }

            if (!NumericHelpers.IsDouble(NAValue, false))
            {
                //clear out invalid numeric expression
                NAValue = string.Empty;
            }
        }

        /// <summary>
        /// Declares Name as a numeric scalar so that scripts referring to this variable resolve it
        /// with that type.
        /// </summary>
        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.VarScalar, CalvaVelType.Numeric);
        }

        /// <summary>
        /// The cast assumes the base returns a QstItemDictionary. Beyond the base entries, "min"
        /// and "max" are always added. "required", "na", "decimal" and "errtxt" are added only when
        /// they apply. With Required false, AllowDecimals false and an empty NAValue and ErrorText,
        /// only "min" and "max" are added.
        /// </summary>
        public override IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var qstObject = (QstItemDictionary) base.GetQstObject(scriptManager);

            if (Required)
            {
                qstObject.Add("required", new QstInteger(1));
            }

            qstObject.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MinValue, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            qstObject.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MaxValue, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

            if (NAValue != string.Empty)
            {
                qstObject.Add("na", new QstString(ScriptMethods.ScriptToEmbeddedPerl(NAValue, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            if (AllowDecimals)
            {
                qstObject.Add("decimal", new QstInteger(1));
            }

            if (ErrorText != string.Empty)
            {
                // Error text is prose with embedded script, so it uses the embedded-script
                // converter instead of the expression converter used for min, max and N/A.
                qstObject.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return qstObject;
        }

        #endregion Study Methods

        #region Export Methods

        /// <summary>
        /// Registers one upload symbol named Name plus the loop suffix. The upload type is "double"
        /// when decimals are allowed and "int" otherwise, and the verifier carries the raw bounds
        /// and N/A value.
        /// </summary>
        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable,
            SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix="")
        {
            var verifier = new NumericVerifier
            {
                FieldType = QuestionType.FreeFormat.ToDescription() + ' ' + QuestionType.Numeric.ToDescription(),
                Decimal = AllowDecimals,
                Min = MinValue,
                Max = MaxValue,
                NaValue = NAValue
            };
            var oSymbol = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = Name+strLoopSuffix,
                UploadType = AllowDecimals ? "double" : "int",
                Verifier = verifier,
                IsGeneratable = true,
                Owner = this,
            };
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
            // These values are stored on the symbol and come back to the closure as oValues by
            // position: index 0 is the output name, 1 the loop suffix, and 2 the parent question's
            // name.
            oSymbol.ToExportSymbolArgs = new object[]
            {
                oSymbol.Name,
                strLoopSuffix,
                FreeFormatQuestion.Name
            };
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var strOutputName = (string)oValues[0];
                var loopSuffix = (string)oValues[1];
                // The parent question is looked up by name only when the export runs, not when the
                // symbol is registered.
                var parentQuestion = (FreeFormatQuestion)lighthouseProject.QuestionManager[lighthouseProject.QuestionManager.IndexOf(q => q.Name == (string)oValues[2])];

                if (oRecodeMap != null)
                {
                    // With a recode map the suffix may be rewritten, so the export name can differ
                    // from the output name stored in DataTags. Without a map the suffix is used as
                    // given.
                    loopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, loopSuffix);         // Handle duplicate loop variables
                }

                var exportSymbol = new ExportSymbol
                {
                    Name = Name +  loopSuffix,
                    ExportType = ExportFieldType.Numeric
                };

                // Decimal fields get 15 decimal places. With fixed widths, a decimal field is 25
                // wide and a whole-number field is 9 wide with no decimal places set.
                if (AllowDecimals)
                {
                    exportSymbol.NumDecimalPlaces = 15;
                }

                if (oJob.FixedWidths)
                {
                    if (AllowDecimals)
                    {
                        exportSymbol.Width = 25;
                    }
                    else
                    {
                        exportSymbol.Width = 9;
                    }
                }

                exportSymbol.VariableLabel = GetVariableLabel(oJob, parentQuestion);
                exportSymbol.DataTags.Add(strOutputName);

                return new[] { exportSymbol }.ToList();
            };
            oSymbolTable.Add(oSymbol);
        }

        #endregion Export Methods

        #region Print Methods

        /// <summary>
        /// Name and type are always printed. The other settings appear only when the details key is
        /// present, and error text also needs its own key and a non-empty value.
        /// </summary>
        public override void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            oFile.Label2("Name");
            oFile.WriteLine(Name);
            oFile.Label2("Type");
            oFile.WriteLine("text (Numeric)");

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Required");
                oFile.WriteLine(Required ? "YES" : "NO");

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorText != "")
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(ErrorText);
                }

                oFile.Label2("Min Value");
                // Each expression is printed as script and then ended with an empty WriteLine, so
                // an empty NAValue still prints its label.
                oFile.BRASATECScript(MinValue);
                oFile.WriteLine();

                oFile.Label2("Max Value");
                oFile.BRASATECScript(MaxValue);
                oFile.WriteLine();

                oFile.Label2("N/A Value");
                oFile.BRASATECScript(NAValue);
                oFile.WriteLine();
            }
        }

        #endregion Print Methods

        #region Verification Methods

        /// <summary>
        /// Each result is prefixed with the variable name so messages can be traced back to it. Min
        /// and max are always verified, while N/A is verified only when it is set.
        /// </summary>
        public override void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            var prefix = $"Free Format Variable '{Name}' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, prefix + "Error Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinValue, prefix + "Minimum Value - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxValue, prefix + "Maximum Value - ", true));
            if (!string.IsNullOrEmpty(NAValue))
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(NAValue, prefix + "N/A Value - ", true));
            }
        }

        #endregion Verification Methods

        #endregion Methods
    }
}
