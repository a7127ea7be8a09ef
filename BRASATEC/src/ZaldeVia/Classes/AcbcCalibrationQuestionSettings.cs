/*
 * Holds the settings for an ACBC calibration question: layout strings, the purchase-likelihood
 * scale labels and their display order, the input type, and the header, footer and concept texts.
 * The constructor and PrepareForPreview set the same defaults. StudyVerify checks every scripted
 * text through the project. GetQstObject turns the settings into a question dictionary, reading
 * the project's question list to pick a skip target. Save always writes layout version 4, and Load
 * reads versions 1 through 4 into the existing member objects. For that reason those objects must
 * already be non-null when Load runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A leaf study node that can be cloned, reset for preview, persisted in the project text
    /// stream and visited.
    /// </summary>
    public class AcbcCalibrationQuestionSettings : BRASATEC.Extensions.Core.ICloneable<AcbcCalibrationQuestionSettings>, System.ICloneable, Interfaces.IAcbcQuestionSettings, ISupportSurveyPreviewMode, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save writes this number first, and Load treats any lower stored number as needing
        /// conversion. Any change to the order of Save's writes needs this number raised and a
        /// matching case added to Load.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #region Constructor(s)

        /// <summary>
        /// Empty strings here mean "not set": GetQstObject leaves out the matching keys. The
        /// FormattedText members are created here because Load calls Load on these instances rather
        /// than creating new ones. Keep these values in step with PrepareForPreview, which repeats
        /// them.
        /// </summary>
        public AcbcCalibrationQuestionSettings()
        {
            TaskAlign = ElementAlignment.DEFAULT;
            ScaleDisplayDirection = AcbcPurchaseIntentOrder.HIGH_TO_LOW;
            ScaleType = InputType.RADIO;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            // Stored lowest intent first. GetQstObject gives each entry the value index + 1, so
            // "Definitely Would Not" is 1 and "Definitely Would" is 5, whatever the display order.
            ScaleText = new List<string> { "Definitely Would Not", "Probably Would Not", "Might or Might Not", "Probably Would", "Definitely Would" };
            ScaleTextFormatting = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            // The bracketed percent markers are embedded script calls, and StudyVerify checks them
            // together with the other texts.
            Header1Text = new FormattedText("") { Text = "How likely would you be to purchase this XXXXXX?<br>[%ACBCCalibrationText()%]" };
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentCalibration()%] of [%ACBCNumCalibrations()%])" };
            BestConceptText = @"(This is the XXXXXX you selected as best among those I showed you.)";
            ByoConceptText = @"(This is the original XXXXXX you configured)";
            ComboDefaultText = @"Choose One";
        }

        #endregion
        #region Properties

        public string AttColWidth { get; set; }
        public FormattedText AttLabels { get; set; }
        public string BestConceptText { get; set; }
        public string ByoConceptText { get; set; }
        public string CellBorder { get; set; }
        public string CellPadding { get; set; }
        public string ConceptBorder { get; set; }
        public string ComboDefaultText { get; set; }
        public FormattedText LevLabels { get; set; }
        public ElementAlignment TaskAlign { get; set; }
        public string QuestionWidth { get; set; }

        public AcbcPurchaseIntentOrder ScaleDisplayDirection { get; set; }

        public List<string> ScaleText { get; set; }
        public FormattedText ScaleTextFormatting { get; set; }
        public InputType ScaleType { get; set; }
        public DefaultableYesNo ShowAttributeColumn { get; set; }
        public string TaskWidth { get; set; }

        #endregion

        #region Method(s) - IStudyNode Implementation

        /// <summary>
        /// Adds the question-type description to the prefix, then verifies each scripted text with
        /// a prefix naming where it sits, and adds any results to the shared list. AttLabels,
        /// LevLabels and ScaleTextFormatting are not passed to VerifyScript here.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, Desktop.Application.Abstractions.ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            errorPrefix += QuestionType.AcbcCalibration.ToDescription() + " Questions - ";
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + @"Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + @"Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + @"Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, errorPrefix + @"Error Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ByoConceptText, errorPrefix + @"Question Body - BYO Concept Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(BestConceptText, errorPrefix + @"Question Body - Best Concept Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ComboDefaultText, errorPrefix + @"Scale Settings - Default Text (Dropdown Input Only) - ", true));
            // Scale entries are reported from 1, so the third label's errors carry the prefix
            // "...Scale (Higher Number Indicates Higher Purchase Intent) - 3 - ".
            for (var i = 0; i < ScaleText.Count; i++)
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(ScaleText[i], string.Format("{0}{1} - {2} - ", errorPrefix, @"Scale (Higher Number Indicates Higher Purchase Intent)", i + 1), true));
        }
        #endregion

        #region Method(s) - IQstObject Implementation

        /// <summary>
        /// Builds the "ACBCCalibration" dictionary. Optional layout keys go first, then skip_to,
        /// the scale sub-dictionary, the optional concept and error texts, the headers and footer,
        /// the optional labels and finally levels. Script texts are converted with the project's
        /// authoring symbol table and configuration.
        /// </summary>
        public IQstItem GetQstObject(AcbcExercise acbcExercise)
        {
            var qstData = new QstItemDictionary("ACBCCalibration");
            // Each layout string is emitted only when it differs from "". An empty value leaves
            // the key out of the output entirely.
            if (QuestionWidth != "")
            {
                qstData.Add("quest_width", new QstString(QuestionWidth));
            }
            if (AttColWidth != "")
            {
                qstData.Add("label_width", new QstString(AttColWidth));
            }
            if (TaskWidth != "")
            {
                qstData.Add("task_width", new QstString(TaskWidth));
            }
            // Only a non-default alignment is written, as its description in lower case.
            if (TaskAlign != ElementAlignment.DEFAULT)
            {
                qstData.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
            }
            if (CellPadding != "")
            {
                qstData.Add("cellpadding", new QstString(CellPadding));
            }
            if (CellBorder != "")
            {
                qstData.Add("cell_border", new QstString(CellBorder));
            }
            if (ConceptBorder != "")
            {
                qstData.Add("concept_border", new QstString(ConceptBorder));
            }

            // skip_to names the question that follows the last question carrying this exercise's
            // calibration prefix. If no such question exists, or nothing follows it, the key is
            // still written with an empty value.
            var skipTo = "";
            var lastQuestionIdx = acbcExercise.LighthouseProject.QuestionManager.GetLastIdxWithPrefix(QuestionType.AcbcCalibration.GetQuestionPrefix(acbcExercise.Name));
            if (lastQuestionIdx > -1)
            {
                var nextQuestionIdx = acbcExercise.LighthouseProject.QuestionManager.GetNextQuestionIdx(lastQuestionIdx);
                if (nextQuestionIdx > -1)
                {
                    skipTo = acbcExercise.LighthouseProject.QuestionManager[nextQuestionIdx].Name;
                    // The block-set lookup uses the last calibration question, not the next one.
                    // The "-2" replacement only applies when that question belongs to a block set.
                    var blockSetIdx = acbcExercise.LighthouseProject.QuestionManager.FindBlockSetForQuestion(lastQuestionIdx);
                    if (blockSetIdx != -1)
                    {
                        // When the following question sits outside the calibration question's
                        // random block, its name is replaced by "-2".
                        if (!acbcExercise.LighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(lastQuestionIdx, nextQuestionIdx))
                        {
                            skipTo = "-2";
                        }
                    }
                }
            }
            qstData.Add("skip_to", new QstString(skipTo));

            var qstScaleData = new QstItemDictionary("Scale");

            // Builds the option list. Only the order changes with direction; each option keeps the
            // value index + 1. For five labels, LOW_TO_HIGH yields values 1,2,3,4,5, and any other
            // direction yields 5,4,3,2,1. An empty ScaleText gives an empty list.
            IQstItem GetScaleTextQstObject()
            {
                QstItemDictionary lookup;
                var optionList = new QstItemList();
                // Only LOW_TO_HIGH walks forward; every other direction value takes the reverse
                // loop below.
                if (ScaleDisplayDirection == AcbcPurchaseIntentOrder.LOW_TO_HIGH)
                {
                    for (var i = 0; i < ScaleText.Count; i++)
                    {
                        lookup = new QstItemDictionary { { "text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ScaleText[i], acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)) }, { "value", new QstInteger(i + 1) } };
                        optionList.Add(lookup);
                    }
                }
                else
                {
                    // Walks from the last index down to 0, so the highest-intent label is listed
                    // first.
                    for (var i = ScaleText.Count - 1; i >= 0; i--)
                    {
                        lookup = new QstItemDictionary { { "text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ScaleText[i], acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)) }, { "value", new QstInteger(i + 1) } };
                        optionList.Add(lookup);
                    }
                }

                return optionList;
            }

            qstScaleData.Add("options", GetScaleTextQstObject());
            string scaleType;
            // Any input type other than RADIO is written as "combo".
            if (ScaleType == InputType.RADIO)
            {
                scaleType = "radio";
            }
            else
            {
                scaleType = "combo";
            }

            qstScaleData.Add("type", new QstString(scaleType));
            // default_text is added only for exactly COMBO. Another non-radio type produces
            // "combo" without this key.
            if (ScaleType == InputType.COMBO)
            {
                qstScaleData.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ComboDefaultText, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // The scale formatting is always written, even when its text is empty.
            qstScaleData.Add("formatting", ScaleTextFormatting.GetQstObjectFormat());
            qstData.Add("scale", qstScaleData);
            // The concept and error texts are emitted only when non-empty, each after script
            // conversion.
            if (ByoConceptText != "")
            {
                qstData.Add("byo_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ByoConceptText, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }
            if (BestConceptText != "")
            {
                qstData.Add("winner_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(BestConceptText, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }
            if (ErrorText != "")
            {
                qstData.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringSymbolTable, acbcExercise.LighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }
            // The headers and footer are always written, including when their text is empty.
            qstData.Add("header1", Header1Text.GetQstObjectTextFormat(acbcExercise.LighthouseProject.CalvaVelManager));
            qstData.Add("header2", Header2Text.GetQstObjectTextFormat(acbcExercise.LighthouseProject.CalvaVelManager));
            qstData.Add("footer", FooterText.GetQstObjectTextFormat(acbcExercise.LighthouseProject.CalvaVelManager));
            // YES always shows the attribute column. DEFAULT defers to the exercise's
            // ShowAttLabels, and any other value leaves labels out.
            if ((ShowAttributeColumn == DefaultableYesNo.DEFAULT && acbcExercise.ShowAttLabels) || ShowAttributeColumn == DefaultableYesNo.YES)
            {
                qstData.Add("labels", AttLabels.GetQstObjectFlagFormat());
            }
            // Level labels are written whatever ShowAttributeColumn says.
            qstData.Add("levels", LevLabels.GetQstObjectFlagFormat());
            return qstData;
        }
        #endregion

        #region Method(s) - ICloneable Implementation

        /// <summary>
        /// Strings and enum values are copied as is. The FormattedText members are cloned and
        /// ScaleText goes into a new list, so editing the copy's scale list leaves the original
        /// unchanged.
        /// </summary>
        public AcbcCalibrationQuestionSettings Clone()
        {
            return new AcbcCalibrationQuestionSettings
            {
                AttColWidth = AttColWidth,
                AttLabels = AttLabels.Clone(),
                LevLabels = LevLabels.Clone(),
                ScaleTextFormatting = ScaleTextFormatting.Clone(),
                CellBorder = CellBorder,
                CellPadding = CellPadding,
                ConceptBorder = ConceptBorder,
                ErrorText = ErrorText,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                BestConceptText = BestConceptText,
                ByoConceptText = ByoConceptText,
                ComboDefaultText = ComboDefaultText,
                TaskAlign = TaskAlign,
                QuestionWidth = QuestionWidth,
                ScaleDisplayDirection = ScaleDisplayDirection,
                ScaleText = ScaleText.ToList(),
                ScaleType = ScaleType,
                ShowAttributeColumn = ShowAttributeColumn,
                TaskWidth = TaskWidth
            };
        }

        /// <summary>
        /// The non-generic interface routes to the typed Clone above.
        /// </summary>
        object System.ICloneable.Clone() { return Clone(); }

        #endregion

        #region Method(s) - Properties

        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public FormattedText FooterText { get; set; }
        public string ErrorText { get; set; }

        #endregion
        #region Method(s) - IProjectPreview Implementation

        /// <summary>
        /// Discards the current settings and restores the constructor defaults, replacing the
        /// FormattedText instances with new ones. The dependencies argument is not read.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            TaskAlign = ElementAlignment.DEFAULT;
            ScaleDisplayDirection = AcbcPurchaseIntentOrder.HIGH_TO_LOW;
            ScaleType = InputType.RADIO;
            ShowAttributeColumn = DefaultableYesNo.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            AttLabels = new FormattedText("");
            LevLabels = new FormattedText("");
            ScaleText = new List<string> { "Definitely Would Not", "Probably Would Not", "Might or Might Not", "Probably Would", "Definitely Would" };
            ScaleTextFormatting = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "How likely would you be to purchase this XXXXXX?<br>[%ACBCCalibrationText()%]" };
            Header2Text = new FormattedText("") { Text = "([%ACBCCurrentCalibration()%] of [%ACBCNumCalibrations()%])" };
            BestConceptText = @"(This is the XXXXXX you selected as best among those I showed you.)";
            ByoConceptText = @"(This is the original XXXXXX you configured)";
            ComboDefaultText = @"Choose One";
        }
        #endregion

        #region Method(s) - IPersistProjectData Implementation

        /// <summary>
        /// Reads the version line first. Older versions go ahead only if the reader agrees to
        /// convert; otherwise a cancel exception is thrown. Each case reads fields in a fixed
        /// order, so a single missed or extra read shifts every later field.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var projectSaveVersion = reader.ReadLineInt32();
            // A version above CurrentFileVersion skips this prompt and reaches the default case
            // below.
            if (projectSaveVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            }

            switch (projectSaveVersion)
            {
                // Mirrors Save line for line.
                case 4:
                {
                    // The lambda is invoked right away, so this behaves like inline statements.
                    Action loadAction = () =>
                    {
                        TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                        ScaleDisplayDirection = (AcbcPurchaseIntentOrder)reader.ReadLineInt32();
                        ScaleType = (InputType)reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        AttColWidth = reader.ReadLine();
                        QuestionWidth = reader.ReadLine();
                        TaskWidth = reader.ReadLine();
                        ConceptBorder = reader.ReadLine();
                        CellBorder = reader.ReadLine();
                        CellPadding = reader.ReadLine();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        // The count comes before the entries. With a count of 5 the loop reads
                        // blocks 0 to 4, and a count of 0 or less leaves ScaleText empty after the
                        // clear.
                        var numScaleText = reader.ReadLineInt32();
                        ScaleText.Clear();
                        for (var i = 0; i <= numScaleText - 1; i++)
                        {
                            ScaleText.Add(reader.ReadTextBlock());
                        }
                        ScaleTextFormatting.Load(reader, projectConversion, dependencies);
                        BestConceptText = reader.ReadTextBlock();
                        ByoConceptText = reader.ReadTextBlock();
                        ComboDefaultText = reader.ReadTextBlock();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        ErrorText = reader.ReadLine();
                    };

                    loadAction();

                    break;
                }
                // Version 3 discards its first two integers, so TaskAlign keeps its current value.
                // The six integers after ShowAttributeColumn are also discarded, leaving the width
                // and border strings at their current values.
                case 3:
                {
                    Action loadAction = () =>
                    {
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        ScaleDisplayDirection = (AcbcPurchaseIntentOrder)reader.ReadLineInt32();
                        ScaleType = (InputType)reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        var numScaleText = reader.ReadLineInt32();
                        ScaleText.Clear();
                        for (var i = 0; i <= numScaleText - 1; i++)
                        {
                            ScaleText.Add(reader.ReadTextBlock());
                        }
                        ScaleTextFormatting.Load(reader, projectConversion, dependencies);
                        BestConceptText = reader.ReadTextBlock();
                        ByoConceptText = reader.ReadTextBlock();
                        ComboDefaultText = reader.ReadTextBlock();
                        // An extra line between ComboDefaultText and the footer is read and
                        // discarded.
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        ErrorText = reader.ReadLine();
                    };

                    loadAction();

                    break;
                }
                // Same layout as version 3 but with no ErrorText line, so ErrorText keeps its
                // current value.
                case 2:
                {
                    Action loadAction = () =>
                    {
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        ScaleDisplayDirection = (AcbcPurchaseIntentOrder)reader.ReadLineInt32();
                        ScaleType = (InputType)reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        var numScaleText = reader.ReadLineInt32();
                        ScaleText.Clear();
                        for (var i = 0; i <= numScaleText - 1; i++)
                        {
                            ScaleText.Add(reader.ReadTextBlock());
                        }
                        ScaleTextFormatting.Load(reader, projectConversion, dependencies);
                        BestConceptText = reader.ReadTextBlock();
                        ByoConceptText = reader.ReadTextBlock();
                        ComboDefaultText = reader.ReadTextBlock();
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                    };

                    loadAction();

                    break;
                }
                // Like version 2, except that only five integers are discarded after
                // ShowAttributeColumn instead of six.
                case 1:
                {
                    Action loadAction = () =>
                    {
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        ScaleDisplayDirection = (AcbcPurchaseIntentOrder)reader.ReadLineInt32();
                        ScaleType = (InputType)reader.ReadLineInt32();
                        ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        AttLabels.Load(reader, projectConversion, dependencies);
                        LevLabels.Load(reader, projectConversion, dependencies);
                        var numScaleText = reader.ReadLineInt32();
                        ScaleText.Clear();
                        for (var i = 0; i <= numScaleText - 1; i++)
                        {
                            ScaleText.Add(reader.ReadTextBlock());
                        }
                        ScaleTextFormatting.Load(reader, projectConversion, dependencies);
                        BestConceptText = reader.ReadTextBlock();
                        ByoConceptText = reader.ReadTextBlock();
                        ComboDefaultText = reader.ReadTextBlock();
                        reader.ReadLine();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                    };

                    loadAction();
                    break;
                }
                // Any version other than 1 to 4, including one newer than CurrentFileVersion, is
                // rejected with the reader's current line.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }
        /// <summary>
        /// Writes the version 4 layout. The order here must match case 4 of Load exactly. Enums are
        /// written as integers, and the three concept and combo texts use text blocks rather than
        /// single lines.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)TaskAlign);
            writer.WriteLine((int)ScaleDisplayDirection);
            writer.WriteLine((int)ScaleType);
            writer.WriteLine((int)ShowAttributeColumn);
            writer.WriteLine(AttColWidth);
            writer.WriteLine(QuestionWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine(ConceptBorder);
            writer.WriteLine(CellBorder);
            writer.WriteLine(CellPadding);
            AttLabels.Save(writer, dependencies);
            LevLabels.Save(writer, dependencies);
            // The count goes first so Load knows how many text blocks to read. An empty list
            // writes 0 and no blocks.
            writer.WriteLine(ScaleText.Count);
            for (var i = 0; i <= ScaleText.Count - 1; i++)
            {
                writer.WriteTextBlock(ScaleText[i]);
            }
            ScaleTextFormatting.Save(writer, dependencies);
            writer.WriteTextBlock(BestConceptText);
            writer.WriteTextBlock(ByoConceptText);
            writer.WriteTextBlock(ComboDefaultText);
            // The footer is written before the two headers, the same order Load reads them.
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            writer.WriteLine(ErrorText);
        }


        #endregion
        #region Method(s) - Implementation of IStudyNode

        /// <summary>
        /// The node is a leaf: it has no children to traverse.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Passes this instance to the visitor so the visitor picks the handling for this settings
        /// type.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }


        #endregion

    }

}
