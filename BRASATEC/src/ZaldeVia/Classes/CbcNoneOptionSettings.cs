#region Usings

using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Settings for the "none of these" option in choice tasks, with its text for both the
    /// traditional and dual-response styles.
    /// </summary>
    public class CbcNoneOptionSettings : IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Each XXXXXXXXX placeholder is kept in the default text exactly as it stands.
        /// </summary>
        public const string NoneOptionDualResponseDefaultText = @"Given what you know about the market, would you really buy the XXXXXXXXX you chose above?";
        public const string NoneOptionDualResponseBestWorstText = @"Given what you know about the XXXXXXXXX above, would you really choose the item you marked as best?";
        private const int CurrentVersion = 1;

        /// <summary>
        /// Gets or sets whether to include a "NONE" option and if so what kind.
        /// </summary>
        public CbcChoiceTaskNoneOption NoneOption { get; set; }

        /// <summary>
        /// Gets or sets the error message shown when no selection is made, or no is selected in a dual response test.
        /// </summary>
        public string NoneOptDualErrorString { get; set; }

        /// <summary>
        /// Gets or sets the display text for "would not".
        /// </summary>
        public string NoneOptDualNoText { get; set; }

        /// <summary>
        /// Gets or sets the paragraph text appearing above the columns in a dual response none option test.
        /// </summary>
        public FormattedText NoneOptDualText { get; set; }

        /// <summary>
        /// Gets or sets the formatted text for Yes and No.
        /// </summary>
        public FormattedText NoneOptDualYesNoFormat { get; set; }

        public string NoneOptDualYesText { get; set; }

        /// <summary>
        /// Gets or sets the alignment settings for the none option.
        /// </summary>
        public ElementAlignment NoneOptTradAlign { get; set; }
                
        /// <summary>
        /// Gets or sets the text to display for NONE.
        /// </summary>
        public string NoneOptTradText { get; set; }

        /// <summary>
        /// Gets or sets the print settings for the none option.
        /// </summary>
        public PrintSettings NoneOptionPS { get; set; }

        /// <summary>
        /// Gets or sets option where the None option will appear on the task.
        /// </summary>
        /// <remarks>This can be set to ABOVE- or BELOW-Task</remarks>
        public CbcNoneOptionLocation NoneLocation { get; set; }

        public CbcNoneOptionSettings()
        {
            // New settings default to a traditional none option shown below the task.
            NoneOption = CbcChoiceTaskNoneOption.Present;
            NoneOptTradAlign = ElementAlignment.TOP;
            NoneLocation = CbcNoneOptionLocation.BelowTask;
            NoneOptTradText = "NONE: I wouldn't choose any of these.";
            NoneOptDualErrorString = "";
            NoneOptDualText = new FormattedText("")
            {
                Text = NoneOptionDualResponseDefaultText
            };
            NoneOptDualYesNoFormat = new FormattedText("");
            NoneOptDualNoText = "No";
            NoneOptDualYesText = "Yes";
            NoneOptionPS = new PrintSettings();
        }

        /// <summary>
        /// FormattedText and print settings are cloned, so the copy can be edited without changing
        /// this instance; strings and enums are copied as values.
        /// </summary>
        public CbcNoneOptionSettings Clone()
        {
            return new CbcNoneOptionSettings
            {
                NoneOption = NoneOption,
                NoneOptDualErrorString = NoneOptDualErrorString,
                NoneOptDualNoText = NoneOptDualNoText,
                NoneOptDualText = NoneOptDualText.Clone(),
                NoneOptDualYesNoFormat = NoneOptDualYesNoFormat.Clone(),
                NoneOptDualYesText = NoneOptDualYesText,
                NoneOptTradAlign = NoneOptTradAlign,
                NoneLocation = NoneLocation,
                NoneOptTradText = NoneOptTradText,
                NoneOptionPS = NoneOptionPS.Clone()
            };
        }

        /// <summary>
        /// Gets whether the none option is traditional or not.
        /// </summary>
        public bool NoneOptTrad => NoneOption == CbcChoiceTaskNoneOption.Present;

        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Only the texts for the chosen style are checked; a none option of NONE checks
            // nothing.
            if (NoneOption == CbcChoiceTaskNoneOption.Present)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOptTradText, errorPrefix + "Traditional None Option Text - ", true));
            }
            else if (NoneOption == CbcChoiceTaskNoneOption.DualResponse)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOptDualText.Text, errorPrefix + "Dual-Response None Option Text - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOptDualYesText, errorPrefix + "Dual-Response None Option \"Would Buy\" Text - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOptDualNoText, errorPrefix + "Dual-Response None Option \"Would Not Buy\" Text - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOptDualErrorString, errorPrefix + "Dual-Response None Option Error Text - ", true));
            }
        }

        #region IPersistData Members

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int iFileVersion = reader.ReadLineInt32();
            // Any version other than 1 is skipped without reading, leaving the constructor
            // defaults and the stream unmoved.
            if (iFileVersion == 1)
            {
                NoneOptTradAlign = (ElementAlignment)reader.ReadLineInt32();
                NoneLocation = (CbcNoneOptionLocation)reader.ReadLineInt32();
                NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();                
                // The traditional text is written as a text block, so it may span lines; the
                // dual-response strings use single lines.
                NoneOptTradText = reader.ReadTextBlock();
                NoneOptDualText.Load(reader, projectConversion, dependencies);
                NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
                NoneOptDualErrorString = reader.ReadLine();
                NoneOptDualNoText = reader.ReadLine();
                NoneOptDualYesText = reader.ReadLine();
                NoneOptionPS.Load(reader, projectConversion, dependencies);
            }
        }

        /// <summary>
        /// Field order must match Load exactly: alignment, location, option, traditional text, the
        /// two formatted texts, the three strings, then print settings.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentVersion);
            writer.WriteLine((int)NoneOptTradAlign);
            writer.WriteLine((int)NoneLocation);
            writer.WriteLine((int)NoneOption);
            writer.WriteTextBlock(NoneOptTradText);            
            NoneOptDualText.Save(writer, dependencies);
            NoneOptDualYesNoFormat.Save(writer, dependencies);
            writer.WriteLine(NoneOptDualErrorString);
            writer.WriteLine(NoneOptDualNoText);
            writer.WriteLine(NoneOptDualYesText);
            NoneOptionPS.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode Members

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return System.Linq.Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
