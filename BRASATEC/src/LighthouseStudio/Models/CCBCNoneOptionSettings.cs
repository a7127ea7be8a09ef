/*
 * Holds the "none" alternative settings for a choice task, which work in one of two modes chosen
 * by NoneOption. The traditional mode is an extra answer with its own text and alignment; the
 * dual-response mode is a follow-up question with yes/no texts and an error message. StudyVerify
 * checks only the texts of the active mode. Save and Load stream the fields in one fixed order
 * after a version number and hand the formatted texts and print settings to those objects' own
 * Save and Load, so the order must match on both sides.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Models
{
    public class CCBCNoneOptionSettings : IPersistProjectData, IStudyNode
    {
        private const int CurrentVersion = 1;

        public CCBCNoneOptionSettings()
        {
        }

        public CCBCNoneOptionSettings Clone()
        {
            // The FormattedText and PrintSettings members go through their own Clone calls instead
            // of being shared by reference. The strings and enums are either immutable or value
            // types.
            return new CCBCNoneOptionSettings
            {
                NoneOption = this.NoneOption,
                NoneOptDualErrorString = this.NoneOptDualErrorString,
                NoneOptDualNoText = this.NoneOptDualNoText,
                NoneOptDualText = this.NoneOptDualText.Clone(),
                NoneOptDualYesNoFormat = this.NoneOptDualYesNoFormat.Clone(),
                NoneOptDualYesText = this.NoneOptDualYesText,
                NoneOptTradAlign = this.NoneOptTradAlign,
                NoneLocation = this.NoneLocation,
                NoneOptTradText = this.NoneOptTradText,
                NoneOptionPS = this.NoneOptionPS.Clone()
            };
        }

        #region Properties
        
        public const string NoneOptionDualResponseDefaultText =
            "Given what you know about the market, would you really buy the XXXXXXXXX you chose above?";

        public const string NoneOptionDualResponseBestWorstText =
            "Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?";

        public ENoneAlternative.Enum NoneOption { get; set; } = ENoneAlternative.Enum.TRADITIONAL;

        public bool NoneOptTrad
        {
            get
            {
                // True only for TRADITIONAL; any other NoneOption value, including DUAL_RESPONSE,
                // gives false.
                return (this.NoneOption == ENoneAlternative.Enum.TRADITIONAL);
            }
        }

        public string NoneOptDualErrorString { get; set; } = "";

        public string NoneOptDualNoText { get; set; } = "No";

        /// <summary>
        /// The starting text repeats NoneOptionDualResponseDefaultText as a separate literal, so
        /// editing one does not change the other.
        /// </summary>
        public FormattedText NoneOptDualText { get; set; } = new FormattedText
        {
            Text = "Given what you know about the market, would you really buy the XXXXXXXXX you chose above?"
        };

        public FormattedText NoneOptDualYesNoFormat { get; set; } = new FormattedText();

        public string NoneOptDualYesText { get; set; } = "Yes";

        public EAlign.Enum NoneOptTradAlign { get; set; } = EAlign.Enum.TOP;

        public string NoneOptTradText { get; set; } = "NONE: I wouldn't choose any of these.";

        public PrintSettings NoneOptionPS { get; set; } = new PrintSettings();

        public CbcNoneOptionLocation NoneLocation { get; set; } = CbcNoneOptionLocation.BelowTask;

        #endregion Properties

        public void StudyVerify(string strPrefix, Shared.CalvaVel.PerlWriter.WritePerlSymbolTable symbolTable, Shared.CalvaVel.Abstractions.ICalvaVelConfiguration configuration, Desktop.Application.Abstractions.ErrorQueryList oResults)
        {
            // A NoneOption value that matches neither branch checks nothing. The texts of the
            // inactive mode are not verified.
            if (NoneOption == ENoneAlternative.Enum.TRADITIONAL)
            {
                ScriptMethods.VerifyScriptInText(NoneOptTradText, symbolTable, configuration, oResults, strPrefix + "Traditional None Option Text - ");
            }
            else if (NoneOption == ENoneAlternative.Enum.DUAL_RESPONSE)
            {
                // The question text verifies itself through FormattedText.StudyVerify, while the
                // plain strings go through ScriptMethods.VerifyScriptInText.
                NoneOptDualText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Dual-Response None Option Text - ");
                ScriptMethods.VerifyScriptInText(NoneOptDualYesText, symbolTable, configuration, oResults, strPrefix + "Dual-Response None Option \"Would Buy\" Text - ");
                ScriptMethods.VerifyScriptInText(NoneOptDualNoText, symbolTable, configuration, oResults, strPrefix + "Dual-Response None Option \"Would Not Buy\" Text - ");
                ScriptMethods.VerifyScriptInText(NoneOptDualErrorString, symbolTable, configuration, oResults, strPrefix + "Dual-Response None Option Error Text - ");
            }
        }

        public void Load(StudyFile studyFile, Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            // Any version other than 1 consumes only the version line, and every property keeps
            // its current value.
            int version = studyFile.Stream.ReadLineInt32();
            if (version == 1)
            {
                // The three ints come first, in the order alignment, location, mode, and each is
                // cast directly to its enum type.
                NoneOptTradAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                NoneLocation = (CbcNoneOptionLocation)studyFile.Stream.ReadLineInt32();
                NoneOption = (ENoneAlternative.Enum)studyFile.Stream.ReadLineInt32();
                NoneOptTradText = studyFile.Stream.ReadTextBlock();
                // The nested objects load into the existing instances. Each reads its own section
                // of the stream before the next field is read.
                NoneOptDualText.Load(studyFile, projectConversion, dependencies);
                NoneOptDualYesNoFormat.Load(studyFile, projectConversion, dependencies);
                // These three are read with ReadLine, not ReadTextBlock, because Save writes them
                // with WriteLine. The traditional text above is the only string stored as a text
                // block.
                NoneOptDualErrorString = studyFile.Stream.ReadLine();
                NoneOptDualNoText = studyFile.Stream.ReadLine();
                NoneOptDualYesText = studyFile.Stream.ReadLine();
                NoneOptionPS.Load(studyFile, projectConversion, dependencies);
            }
            return;
        }

        public void Save(StudyFile studyFile, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(1);
            studyFile.Stream.WriteLine((int)NoneOptTradAlign);
            studyFile.Stream.WriteLine((int)NoneLocation);
            studyFile.Stream.WriteLine((int)NoneOption);
            studyFile.Stream.WriteTextBlock(NoneOptTradText);
            NoneOptDualText.Save(studyFile, dependencies);
            NoneOptDualYesNoFormat.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(NoneOptDualErrorString);
            studyFile.Stream.WriteLine(NoneOptDualNoText);
            studyFile.Stream.WriteLine(NoneOptDualYesText);
            NoneOptionPS.Save(studyFile, dependencies);
        }

        public System.Collections.Generic.IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return System.Linq.Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
