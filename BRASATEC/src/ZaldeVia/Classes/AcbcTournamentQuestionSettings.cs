/*
 * Holds the display settings for a tournament-style choice question, checks its scripted texts,
 * turns it into a keyed item dictionary for the survey engine, and stores it in a line-based text
 * stream. The constructor and PrepareForPreview set the same defaults, and an empty string means
 * "unset", so GetQstObject leaves the matching key out. Save writes every field in one fixed order
 * under version 4. Load reads that layout back, and for versions 1 to 3 it throws away the lines
 * whose values are not kept, leaving those properties at their defaults. Clone copies scalar
 * values directly and calls Clone on each FormattedText member.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Linq;
using FarPoint.Win.Spread.Model;
using System;
using BRASATEC.ZaldeVia.Extensions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcTournamentQuestionSettings : ICloneable<AcbcTournamentQuestionSettings>, ICloneable, IAcbcQuestionSettings, ISupportSurveyPreviewMode, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save writes this as the first line, and Load only accepts versions 1 to 4, so raising it
        /// needs a new case in Load that matches the new Save order.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// These values must stay in step with PrepareForPreview, which assigns the same set; the
        /// empty strings are the "unset" marker that GetQstObject tests with != "".
        /// </summary>
        public AcbcTournamentQuestionSettings()
        {
            ShowAltColors = false;
            TaskAlign = ElementAlignment.DEFAULT;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            // Every FormattedText starts as a real instance because Load fills them in place and
            // Clone, StudyVerify and GetQstObject use them without null checks.
            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "Among these three, which is the best option?  (I've grayed out any features that are the same, so you can just focus on the differences.)" };
            // The default second header holds embedded [% %] script calls, which StudyVerify
            // passes to VerifyScript along with the other headers.
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentChoiceTask()%] of [%ACBCNumChoiceTasks()%])" };
            CommonLevelBgColor = "";
            CommonLevelTextColor = "";
        }
        /// <summary>
        /// Sent to the engine as "label_width" only when non-empty.
        /// </summary>
        public string AttColWidth
        {
            get;
            set;
        }

        public FormattedText AttLabels
        {
            get;
            set;
        }

        public string CellBorder
        {
            get;
            set;
        }

        public string CellPadding
        {
            get;
            set;
        }

        /// <summary>
        /// Sent as "concept_border" only when non-empty; CellBorder and CellPadding map the same
        /// way to "cell_border" and "cellpadding".
        /// </summary>
        public string ConceptBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Both colour strings are always passed through GetNewColor, even when empty, so the
        /// "common_level" keys appear in every dictionary.
        /// </summary>
        public string CommonLevelBgColor
        {
            get;
            set;
        }

        public string CommonLevelTextColor
        {
            get;
            set;
        }

        public FormattedText LevLabels
        {
            get;
            set;
        }

        /// <summary>
        /// Written as the lowercased enum description under "task_align", unless the value is
        /// DEFAULT.
        /// </summary>
        public ElementAlignment TaskAlign
        {
            get;
            set;
        }

        public string QuestionWidth
        {
            get;
            set;
        }

        public bool ShowAltColors
        {
            get;
            set;
        }

        /// <summary>
        /// DEFAULT defers to the exercise's ShowAttLabels, YES always emits attribute labels, and
        /// any other value leaves them out.
        /// </summary>
        public DefaultableYesNo ShowAttributeColumn
        {
            get;
            set;
        }

        public string TaskWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Builds one prefix per text and appends whatever VerifyScript reports for the two
        /// headers, the footer and the error text; AttLabels and LevLabels are not checked here.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults,
            string errorPrefix)
        {
            // Strings are passed by value, so this extends only the local prefix; a caller prefix
            // "P: " becomes "P: " + the AcbcChoice description + " Questions - ", and then "
            // Header 1 - " and the rest are added per text.
            errorPrefix += QuestionType.AcbcChoice.ToDescription() + " Questions - ";
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, errorPrefix + "Error Text - "));
        }

        public IQstItem GetQstObject(ILighthouseProject lighthouseProject, AcbcExercise oExercise)
        {
            // Optional layout keys go in only when set, so the engine falls back to its own
            // defaults for any key that is missing.
            var oDict = new QstItemDictionary("ACBCTournament");
            if (QuestionWidth != "")
            {
                oDict.Add("quest_width", new QstString(QuestionWidth));
            }

            if (AttColWidth != "")
            {
                oDict.Add("label_width", new QstString(AttColWidth));
            }

            if (TaskWidth != "")
            {
                oDict.Add("task_width", new QstString(TaskWidth));
            }

            if (TaskAlign != ElementAlignment.DEFAULT)
            {
                oDict.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
            }

            if (CellPadding != "")
            {
                oDict.Add("cellpadding", new QstString(CellPadding));
            }

            if (CellBorder != "")
            {
                oDict.Add("cell_border", new QstString(CellBorder));
            }

            if (ConceptBorder != "")
            {
                oDict.Add("concept_border", new QstString(ConceptBorder));
            }

            // skip_to defaults to an empty label and stays empty when either index lookup returns
            // -1.
            var nextQuestionLabel = "";
            // Finds the last question whose name carries this exercise's choice-question prefix,
            // which is the final tournament question in the question list.
            var lastTourneyQuestionIdx = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(QuestionType.AcbcChoice.GetQuestionPrefix(oExercise.Name));
            if (lastTourneyQuestionIdx > -1)
            {
                var nextQuestionIdx =
                    lighthouseProject.QuestionManager.GetNextQuestionIdx(lastTourneyQuestionIdx);
                if (nextQuestionIdx > -1)
                {
                    // For example, if the last tournament question sits at index 7 and
                    // GetNextQuestionIdx returns 8, skip_to becomes the name of question 8.
                    nextQuestionLabel = lighthouseProject.QuestionManager[nextQuestionIdx].Name;
                    // When the last tournament question belongs to a block set and the next
                    // question is not in the same random block, the name is replaced with "-2".
                    if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(lastTourneyQuestionIdx) != -1 &&
                        !lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(lastTourneyQuestionIdx,
                            nextQuestionIdx))
                    {
                        nextQuestionLabel = "-2";
                    }
                }
            }

            // Always added, unlike the optional layout keys above, so the engine receives an
            // explicit value even when it is empty.
            oDict.Add("skip_to", new QstString(nextQuestionLabel));

            if (ShowAltColors)
            {
                // The flag is written only when true, so a false setting simply leaves the key
                // out.
                oDict.Add("show_alt_colors", new QstInteger(1, -1));
            }

            oDict.Add("common_level_bgcolor", QstItemExtensions.GetNewColor(CommonLevelBgColor));
            oDict.Add("common_level_text_color", QstItemExtensions.GetNewColor(CommonLevelTextColor));
            if (ErrorText != "")
            {
                // The stored error text is converted with
                // ScriptMethods.EmbeddedScriptToEmbeddedPerl, using the project's authoring symbol
                // table and configuration, before it is stored as a plain string.
                oDict.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // Headers and footer are always emitted, in text format, through the project's
            // CalvaVelManager, even when their text is empty.
            oDict.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            oDict.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            oDict.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            // The labels key is added when the setting is YES, or when it is DEFAULT and the
            // exercise's ShowAttLabels is true; level labels below are added unconditionally.
            if ((ShowAttributeColumn == DefaultableYesNo.DEFAULT && oExercise.ShowAttLabels) ||
                (ShowAttributeColumn == DefaultableYesNo.YES))
            {
                oDict.Add("labels", AttLabels.GetQstObjectFlagFormat());
            }

            oDict.Add("levels", LevLabels.GetQstObjectFlagFormat());
            return oDict;
        }
        /// <summary>
        /// The untyped ICloneable.Clone hands off to the typed Clone, so both paths give the same
        /// copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        public AcbcTournamentQuestionSettings Clone()
        {
            // Strings and enums are assigned directly, and each FormattedText is cloned, so the
            // copy does not share those label and text objects with the source.
            var oKid = new AcbcTournamentQuestionSettings
            {
                AttColWidth = AttColWidth,
                AttLabels = AttLabels.Clone(),
                LevLabels = LevLabels.Clone(),
                CellBorder = CellBorder,
                CellPadding = CellPadding,
                ConceptBorder = ConceptBorder,
                CommonLevelBgColor = CommonLevelBgColor,
                CommonLevelTextColor = CommonLevelTextColor,
                ErrorText = ErrorText,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                ShowAltColors = ShowAltColors,
                TaskAlign = TaskAlign,
                QuestionWidth = QuestionWidth,
                ShowAttributeColumn = ShowAttributeColumn,
                TaskWidth = TaskWidth
            };
            return oKid;
        }

        public FormattedText Header1Text
        {
            get;
            set;
        }

        public FormattedText Header2Text
        {
            get;
            set;
        }

        public FormattedText FooterText
        {
            get;
            set;
        }

        public string ErrorText
        {
            get; 
            set;
        }

        /// <summary>
        /// Resets every setting to the constructor defaults and ignores dependencies, so a preview
        /// shows default layout and texts whatever the author configured.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ShowAltColors = false;
            TaskAlign = ElementAlignment.DEFAULT;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "Among these three, which is the best option?  (I've grayed out any features that are the same, so you can just focus on the differences.)" };
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentChoiceTask()%] of [%ACBCNumChoiceTasks()%])" };
            CommonLevelBgColor = "";
            CommonLevelTextColor = "";
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            // The first line of the block is always the format version and decides how many lines
            // follow.
            var fileVersion = reader.ReadLineInt32();

            // Any version below 4 needs conversion; if the reader declines, loading stops here
            // before any setting is changed. Versions 0 or below also reach this check before the
            // default case.
            if (fileVersion < 4 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The switch only selects the reader for the version, and an unknown version throws
            // InvalidFileVersionException before anything more is read; the chosen reader runs
            // once the switch ends.
            Action action;
            switch (fileVersion)
            {
                case 4:
                    action = () =>
                    {
                        // This order must mirror Save line for line, because any shift misreads
                        // every later field.
                        TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        AttColWidth = reader.ReadLine();
                        QuestionWidth = reader.ReadLine();
                        TaskWidth = reader.ReadLine();
                        ConceptBorder = reader.ReadLine();
                        CellBorder = reader.ReadLine();
                        CellPadding = reader.ReadLine();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        ShowAltColors = reader.ReadLineBoolean();
                        CommonLevelBgColor = reader.ReadLine();
                        CommonLevelTextColor = reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        ErrorText = reader.ReadLine();
                    };
                    break;
                case 3:
                    action = () =>
                    {
                        // The first integer is discarded so TaskAlign keeps DEFAULT; the six
                        // integers after ShowAttributeColumn and the three plain lines after the
                        // label blocks are also discarded, which leaves widths, borders, padding,
                        // ShowAltColors and colours at their defaults.
                        reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        ErrorText = reader.ReadLine();
                    };
                    break;
                case 2:
                    action = () =>
                    {
                        // Same layout as version 3 but with no trailing error-text line, so
                        // ErrorText stays empty.
                        reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                    };
                    break;
                case 1:
                    action = () =>
                    {
                        // Version 1 has five discarded integers after ShowAttributeColumn instead
                        // of six, and two discarded lines instead of three, before the footer and
                        // headers.
                        reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        reader.ReadLine();
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            action();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the version 4 layout that Load's case 4 reads; ShowAltColors is written as a
            // boolean and read back with ReadLineBoolean.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)TaskAlign);
            writer.WriteLine((int)ShowAttributeColumn);
            writer.WriteLine(AttColWidth);
            writer.WriteLine(QuestionWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine(ConceptBorder);
            writer.WriteLine(CellBorder);
            writer.WriteLine(CellPadding);
            // Label and text members write their own blocks through their Save methods, and Load
            // reads them back with the matching Load calls in the same position.
            AttLabels.Save(writer, dependencies);
            LevLabels.Save(writer, dependencies);
            writer.WriteLine(ShowAltColors);
            writer.WriteLine(CommonLevelBgColor);
            writer.WriteLine(CommonLevelTextColor);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            writer.WriteLine(ErrorText);
        }

        /// <summary>
        /// This is a leaf in the study tree, so traversal finds no child nodes below it.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Passes itself to the visitor, so the visitor's overload for this type does the work.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
