/*
 * Holds the layout and wording settings of one exercise's ACBC screener question. StudyVerify
 * checks the embedded scripts in its texts. GetQstObject turns the settings into a "ACBCScreener"
 * QstItemDictionary, using the exercise and the project's question order to fill in the skip
 * target. Load and Save keep the settings in a versioned line format in which fields must be read
 * in the same order they are written. Clone and PrepareForPreview copy the settings or reset them
 * to the constructor's defaults.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A leaf study node: it reports no children, and visitors receive the settings object itself.
    /// </summary>
    public class AcbcScreenerQuestionSettings : ICloneable<AcbcScreenerQuestionSettings>, ICloneable, IAcbcQuestionSettings, ISupportSurveyPreviewMode, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save always writes this number first, and Load reads only this layout in full. If the
        /// Save layout changes, this number must be raised and a matching case added to Load so
        /// older files still load.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #region Constructor

        /// <summary>
        /// Every FormattedText member must be non-null because Load, Save and Clone call methods on
        /// them directly. An empty width or border string means "use the default", and GetQstObject
        /// then leaves that key out.
        /// </summary>
        public AcbcScreenerQuestionSettings()
        {
            TaskAlign = ElementAlignment.DEFAULT;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;

            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            ConceptBorder = "";

            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "Here are a few XXXXXXs you might like.  For each one, indicate whether it is a possibility or not." };
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentScreener()%] of [%ACBCNumScreeners()%])" };
            AcceptanceLabel = "A possibility";
            RejectionLabel = "Won't work for me";
        }

        #endregion

        #region Given Properties

        /// <summary>
        /// Text describing which response from participant should indicate acceptance of a concept
        /// </summary>
        public string AcceptanceLabel { get; set; }

        /// <summary>
        /// Width of column showing attribute levels. Can be "" (use default), value can be in pixels or percentage.
        /// </summary>
        public string AttColWidth { get; set; }

        ///<summary> Text displayed for attributes</summary>
        public FormattedText AttLabels { get; set; }

        /// <summary>
        /// Border thickness of table (0,1,2...)
        /// </summary>
        public string CellBorder { get; set; }

        /// <summary>
        /// Width of border between concepts.  Default is 1 pixel...Width is a number of pixels
        /// </summary>
        public string ConceptBorder { get; set; }

        /// <summary>
        /// Text displayed for levels
        /// </summary>
        public FormattedText LevLabels { get; set; }

        /// <summary>
        /// Alignment of how the language dependent text is aligned
        /// </summary>
        public ElementAlignment TaskAlign { get; set; }

        /// <summary>
        /// Width of question containing table elements of the screener
        /// </summary>
        public string QuestionWidth { get; set; }

        /// <summary>
        /// Text describing which response from participant should indicate rejecttion of a concept
        /// </summary>
        public string RejectionLabel { get; set; }

        /// <summary>
        /// Whether attribute labels are displayed
        /// </summary>
        public DefaultableYesNo ShowAttributeColumn { get; set; }

        /// <summary>
        /// Width of column showing concepts. Can be "" (use default), value can be in pixels or percentage.
        /// </summary>
        public string TaskWidth { get; set; }

        #endregion

        #region Implemented Properties

        /// <exclude/>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Builds the prefix that locates each error. For example, a caller prefix "P - " gives
            // "P - " + the screening description + " Questions - ", and then a field label such as
            // "Header 1 - " is added per check.
            errorPrefix = errorPrefix + QuestionType.AcbcScreening.ToDescription() + " Questions - ";
            // Only the plain Text of each FormattedText is verified. Results from all six checks
            // are appended to the same list in this order.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, errorPrefix + "Error Text - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(AcceptanceLabel, errorPrefix + "Question Format - Concept Acceptance Label - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(RejectionLabel, errorPrefix + "Question Format - Concept Rejection Label - "));
        }

        /// <exclude/>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject, AcbcExercise oExercise)
        {
            //Build questionnaire.LST QstItem dictionary and records
            var oScreener = new QstItemDictionary("ACBCScreener", true);

            // Each optional layout key is added only when the author gave a value, so empty
            // strings never reach the output.
            if (QuestionWidth != "")
            {
                oScreener.Add("quest_width", new QstString(QuestionWidth));
            }
            if (AttColWidth != "")
            {
                oScreener.Add("label_width", new QstString(AttColWidth));
            }
            if (TaskWidth != "")
            {
                oScreener.Add("task_width", new QstString(TaskWidth));
            }
            if (TaskAlign != ElementAlignment.DEFAULT)
            {
                // The alignment's description is written in lower case. DEFAULT writes nothing.
                oScreener.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
            }
            if (CellBorder != "")
            {
                oScreener.Add("cell_border", new QstString(CellBorder));
            }
            if (ConceptBorder != "")
            {
                oScreener.Add("concept_border", new QstString(ConceptBorder));
            }
            
            // The acceptance and rejection labels are always emitted. Their embedded script is
            // converted to embedded Perl using the project's authoring symbol table and
            // configuration.
            oScreener.Add("accept_text", new QstString(
                ScriptMethods.EmbeddedScriptToEmbeddedPerl(AcceptanceLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            oScreener.Add("reject_text", new QstString(
                ScriptMethods.EmbeddedScriptToEmbeddedPerl(RejectionLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // The skip target stays an empty string when no question carries this exercise's
            // screener prefix or when nothing follows it.
            var sSkipTarget = "";
            // Finds the last question whose name starts with this exercise's screening prefix, so
            // the target is the question after the final screener.
            var iMyIdx = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(
                QuestionType.AcbcScreening.GetQuestionPrefix(oExercise.Name));
            if (iMyIdx > -1)
            {
                var iNextIdx = lighthouseProject.QuestionManager.GetNextQuestionIdx(iMyIdx);
                if (iNextIdx > -1)
                {
                    sSkipTarget = lighthouseProject.QuestionManager[iNextIdx].Name;
                    // When the screener belongs to a block set and the next question is not in the
                    // same random block, "-2" is written instead of a question name.
                    if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(iMyIdx) != -1 && !lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(iMyIdx, iNextIdx))
                    {
                        sSkipTarget = "-2";
                    }
                }
            }
            oScreener.Add("skip_to", new QstString(sSkipTarget));
            // Unlike the labels, the error text is optional and is emitted, after the same script
            // conversion, only when it is non-empty.
            if (ErrorText != "")
            {
                oScreener.Add("errtxt", new QstString(
                    ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }
            // Headers and footer are always added, even when empty, in their text-format QstItem
            // form.
            oScreener.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            oScreener.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            oScreener.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            // DEFAULT defers to the exercise's ShowAttLabels setting, YES forces the labels
            // column, and any other value omits it. For example, DEFAULT with ShowAttLabels false
            // adds no "labels" key.
            if ((ShowAttributeColumn == DefaultableYesNo.DEFAULT && oExercise.ShowAttLabels) ||
                 ShowAttributeColumn == DefaultableYesNo.YES)
                oScreener.Add(
                    "labels",
                    AttLabels.GetQstObjectFlagFormat());
            // Level labels are emitted whatever ShowAttributeColumn says.
            oScreener.Add(
                "levels",
                LevLabels.GetQstObjectFlagFormat());
            return oScreener;
        }

        #endregion

        #region ICloneable Members

        /// <exclude/>
        object ICloneable.Clone()
        {
            // The untyped interface delegates to the typed Clone so both give the same copy.
            return Clone();
        }

        /// <exclude/>
        public AcbcScreenerQuestionSettings Clone()
        {
            // FormattedText members are cloned so the copy does not share those objects with the
            // original. Strings and enums are assigned directly. A newly added property must be
            // listed here or clones will carry the constructor default for it.
            return new AcbcScreenerQuestionSettings
            {
                AttColWidth = AttColWidth,
                AttLabels = AttLabels.Clone(),
                LevLabels = LevLabels.Clone(),

                CellBorder = CellBorder,
                ConceptBorder = ConceptBorder,
                ErrorText = ErrorText,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
				Header2Text = Header2Text.Clone(),
                AcceptanceLabel = AcceptanceLabel,
                RejectionLabel = RejectionLabel,
                TaskAlign = TaskAlign,
                QuestionWidth = QuestionWidth,
                ShowAttributeColumn = ShowAttributeColumn,
                TaskWidth = TaskWidth,
            };
        }

        #endregion

        #region Screener Questions

        /// <summary>
        /// Header displayed on top of question
        /// </summary>
        public FormattedText Header1Text { get; set; }

        /// <summary>
        /// Second header lying between header and question text
        /// </summary>
        public FormattedText Header2Text { get; set; }

        /// <summary>
        /// Text shown on screener following question
        /// </summary>
        public FormattedText FooterText { get; set; }

        /// <summary>
        /// Text shown on when participant does not respond but moves to another
        /// </summary>
        public string ErrorText { get; set; }

        #endregion

        #region ISupportSurveyPreviewMode

        /// <exclude/>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // Throws away every authored value and restores exactly the constructor's defaults,
            // including the sample header texts. This list and the constructor must be kept in
            // step.
            TaskAlign = ElementAlignment.DEFAULT;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;

            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            ConceptBorder = "";

            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "Here are a few XXXXXXs you might like.  For each one, indicate whether it is a possibility or not." };
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentScreener()%] of [%ACBCNumScreeners()%])" };
            AcceptanceLabel = "A possibility";
            RejectionLabel = "Won't work for me";
        }

        #endregion

        #region Implemented Interfaces

        #region IPersistProjectData

        /// <exclude/>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the stored block is the format version that decides which case
            // below is used.
            var fileVersion = reader.ReadLineInt32();
            // An older file loads only if the reader agrees to convert it. Otherwise loading stops
            // with ProjectConversionCanceledException. Versions above the current one are not
            // caught here and end up in the default case.
            if (fileVersion < CurrentFileVersion &&
                !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 4:

                    // Reads fields in exactly the order Save writes them. A change to either
                    // method must be mirrored in the other, or every later field is read from the
                    // wrong line.
                    TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                    ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                    AttColWidth = reader.ReadLine();
                    QuestionWidth = reader.ReadLine();
                    TaskWidth = reader.ReadLine();
                    ConceptBorder = reader.ReadLine();
                    CellBorder = reader.ReadLine();
                    AttLabels.Load(reader, projectConversion, dependencies);
                    LevLabels.Load(reader, projectConversion, dependencies);
                    AcceptanceLabel = reader.ReadTextBlock();
                    RejectionLabel = reader.ReadTextBlock();
                    FooterText.Load(reader, projectConversion, dependencies);
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);
                    ErrorText = reader.ReadLine();

                    break;

                case 3:

                    // Version 3 stored an integer where TaskAlign now sits, and it is discarded.
                    // TaskAlign and the width and border strings keep whatever values they had
                    // before Load, which are the constructor defaults on a new object.
                    reader.ReadLineInt32();
                    ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                    // Six more integers from the older layout are read only to move past them.
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    AttLabels.Load(reader, projectConversion, dependencies);
                    LevLabels.Load(reader, projectConversion, dependencies);
                    AcceptanceLabel = reader.ReadTextBlock();
                    RejectionLabel = reader.ReadTextBlock();
                    // An extra line stored between the rejection label and the footer is skipped.
                    reader.ReadLine();
                    FooterText.Load(reader, projectConversion, dependencies);
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);
                    ErrorText = reader.ReadLine();
                    break;

                // Version 2 matches version 3 except that no error text line follows the headers,
                // so ErrorText keeps its prior value.
                case 2:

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
                    AcceptanceLabel = reader.ReadTextBlock();
                    RejectionLabel = reader.ReadTextBlock();
                    reader.ReadLine();
                    FooterText.Load(reader, projectConversion, dependencies);
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);
                    break;

                // Version 1 has a shorter preamble: after ShowAttributeColumn there are two text
                // lines and three integers, and all five are skipped.
                case 1:
                    reader.ReadLineInt32();
                    ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                    reader.ReadLine();
                    reader.ReadLine();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    reader.ReadLineInt32();
                    AttLabels.Load(reader, projectConversion, dependencies);
                    LevLabels.Load(reader, projectConversion, dependencies);
                    AcceptanceLabel = reader.ReadTextBlock();
                    RejectionLabel = reader.ReadTextBlock();
                    reader.ReadLine();
                    FooterText.Load(reader, projectConversion, dependencies);
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);
                    break;

                default:
                    // Any number not handled above, including zero, negatives, or versions newer
                    // than 4, is rejected with the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <exclude/>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes the version 4 layout, so a project loaded from an older version is
            // upgraded when it is saved again.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)TaskAlign);
            writer.WriteLine((int)ShowAttributeColumn);
            writer.WriteLine(AttColWidth);
            writer.WriteLine(QuestionWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine(ConceptBorder);
            writer.WriteLine(CellBorder);
            AttLabels.Save(writer, dependencies);
            LevLabels.Save(writer, dependencies);
            // The labels are written as text blocks rather than single lines, matching the
            // ReadTextBlock calls in Load.
            writer.WriteTextBlock(AcceptanceLabel);
            writer.WriteTextBlock(RejectionLabel);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            // ErrorText comes last, as a single line, where Load's version 4 case reads it.
            writer.WriteLine(ErrorText);
        }
        #endregion

        #region IStudyNode Members

        /// <exclude/>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // The screener settings have no child nodes, so a walk over the study stops here.
            yield break;
        }

        /// <exclude/>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Hands the visitor this settings object as the node being visited.
            visitor.Visit(this);
        }

        #endregion

        #endregion
    }
}
