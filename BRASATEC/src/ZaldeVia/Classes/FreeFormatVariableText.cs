/*
 * Holds the settings of a free-format variable answered in a text box: a required flag, minimum
 * and maximum lengths kept as strings, error text and a name. It carries them through clipboard
 * XML (GetElement and SetElementHandler), the line-based project file (Save and Load), the
 * question dictionary (GetQstObject), upload and export symbols, a printed summary and study
 * verification. Load reads lines in the exact order Save writes them, so the two must change
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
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
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    public class FreeFormatVariableText : FreeFormatAnswerVariable<FreeFormatVariableText>
    {
        /// <summary>
        /// Save and GetElement stamp this number, and Load has a reader only for version 1, so
        /// raising it needs a matching case in Load.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public const string ClipboardXmlElementName = "ffVarText";

        /// <summary>
        /// New variables start required, with lengths 1 to 20; StudyVerify checks both limits as
        /// numeric expressions, which is why they are strings and not ints.
        /// </summary>
        public FreeFormatVariableText() : base(FreeFormatVariableInputType.TEXT, "OpenEndVar", ClipboardXmlElementName)
        {
            Required = true;
            MinChars = "1";
            MaxChars = "20";
        }

        /// <summary>
        /// The copy first gets constructor defaults, then exactly these five values overwrite them.
        /// </summary>
        public override FreeFormatVariableText Clone()
        {
            return new FreeFormatVariableText
            {
                ErrorText = ErrorText,
                MaxChars = MaxChars,
                MinChars = MinChars,
                Name = Name,
                Required = Required
            };
        }

        public override XElement GetElement()
        {
            // Min is written before max here, unlike Save; SetElementHandler finds elements by
            // name, so element order does not matter.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", CurrentFileVersion),
                new XElement("name", Name),
                new XElement("required", Required),
                new XElement("errorText", ErrorText),
                new XElement("minChars", MinChars),
                new XElement("maxChars", MaxChars));
        }

        protected override void SetElementHandler(XElement xml)
        {
            // The base handler runs first, then this type's own fields are read.
            base.SetElementHandler(xml);

            // The explicit bool conversion of XElement throws if the required element is missing
            // or its text is not a boolean, so this read fails rather than defaulting.
            Required = (bool)xml.Element("required");
            ErrorText = xml.Element("errorText").ToPCNewLine();
            MinChars = xml.Element("minChars").ToPCNewLine();
            MaxChars = xml.Element("maxChars").ToPCNewLine();
        }

        public bool Required { get; set; }

        public string MinChars { get; set; }

        public string MaxChars { get; set; }

        #region IDataPrototype Implementations

        public override global::LighthouseStudio.Core.Abstractions.DataCategory Category => global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatText;

        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotImplementedException();
        }

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            // A version below 1 that the reader will not convert cancels the load; any version
            // other than 1 otherwise reaches the default branch and throws
            // InvalidFileVersionException.
            if (version < 1 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action readFields;
            switch (version)
            {
                case 1:
                    // Order is required, max, min, error text, name, matching Save; swapping two
                    // reads would load values into the wrong properties.
                    readFields = delegate ()
                    {
                        Required = reader.ReadLineBoolean();
                        MaxChars = reader.ReadLine();
                        MinChars = reader.ReadLine();
                        ErrorText = reader.ReadLine();
                        Name = reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            readFields();
        }

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Required);
            writer.WriteLine(MaxChars);
            writer.WriteLine(MinChars);
            writer.WriteLine(ErrorText);
            writer.WriteLine(Name);
        }

        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // With the error text empty, GetQstObject adds no errtxt entry while previewing.
            ErrorText = string.Empty;
        }

        public override void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.String, CalvaVelType.Piped);
        }

        public override IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // The entries below assume the base result is a QstItemDictionary; the cast throws
            // otherwise.
            var strings = (QstItemDictionary)base.GetQstObject(scriptManager);
            // An optional variable sends an integer 0 as min instead of MinChars, e.g. Required
            // false with MinChars "5" still gives min 0.
            if (Required)
            {
                strings.Add("min", new QstString(MinChars));
            }
            else
            {
                strings.Add("min", new QstInteger(0, -1));
            }

            strings.Add("max", new QstString(MaxChars));

            // Only non-empty error text adds an errtxt key, and its embedded script is converted
            // before it is stored.
            if (ErrorText != "")
            {
                strings.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return strings;
        }

        public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            var lstrFieldType = QuestionType.FreeFormat.ToDescription() + " " + QuestionType.Text.ToDescription();
            // The upload name is Name plus the loop suffix, e.g. "Q1" and "_2" give "Q1_2"; the
            // verifier gets the raw min and max strings.
            var symb = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = Name + strLoopSuffix,
                UploadType = "text",
                IsGeneratable = true,
                Verifier = new ScriptTextVerifier
                {
                    FieldType = lstrFieldType,
                    Min = MinChars,
                    Max = MaxChars
                },
                Owner = this
            };

            progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {symb.Name}", null));

            // Stored now and passed back to ToExportSymbols as oValues: 0 upload name, 1 MaxChars,
            // 2 loop suffix, 3 the question's name; the lambda depends on these positions.
            symb.ToExportSymbolArgs = new object[]
            {
                symb.Name,
                MaxChars,
                strLoopSuffix,
                FreeFormatQuestion.Name
            };

            symb.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var name = (string)oValues[0];
                var loopSuffix = (string)oValues[2];
                FreeFormatQuestion question = (FreeFormatQuestion)lighthouseProject.QuestionManager[lighthouseProject.QuestionManager.IndexOf(q => q.Name == (string)oValues[3])];

                // A recode map may replace the loop suffix; without one the suffix stored at
                // upload time is kept.
                if (oRecodeMap != null)
                    loopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, loopSuffix);

                // The export name joins the current Name with the suffix, while the stored upload
                // name goes into DataTags.
                var expSymb = new ExportSymbol { Name = Name + loopSuffix, ExportType = ExportFieldType.String };
                if (oJob.FixedWidths)
                {
                    // The width is set only for fixed widths and only when the stored MaxChars
                    // parses, so "20" gives 20 and a non-integer expression leaves Width unset.
                    if (int.TryParse((string)oValues[1], out var width))
                        expSymb.Width = width;
                }
                expSymb.VariableLabel = GetVariableLabel(oJob, question);
                expSymb.DataTags.Add(name);

                return new List<ExportSymbol> { expSymb };
            };
            oSymbolTable.Add(symb);
        }

        public override void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            oFile.Label2("Name");
            oFile.WriteLine(Name);

            oFile.Label2("Type");
            oFile.WriteLine("text (Text Box)");

            // Required, error text and lengths print only with question detail settings; error
            // text also needs its own key and a non-empty value.
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Required");
                oFile.WriteLine(Required ? "YES" : "NO");

                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorText != "")
                {
                    oFile.Label2("Error Text");
                    oFile.WriteLine(ErrorText);
                }

                oFile.Label2("Min Length");
                oFile.WriteLine(MinChars);

                oFile.Label2("Max Length");
                oFile.WriteLine(MaxChars);
            }
        }

        public override void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            // Every result from the three checks below is labelled with this prefix plus a field
            // name, e.g. "Free Format Variable 'Q1' - Error Text - ".
            string strErrorPrefix = $"Free Format Variable '{Name}' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, strErrorPrefix + "Error Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinChars, strErrorPrefix + "Minimum Value - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxChars, strErrorPrefix + "Maximum Value - ", true));
        }

        #endregion
    }
}
