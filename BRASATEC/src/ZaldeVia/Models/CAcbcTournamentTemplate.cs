/*
 * Holds the display settings for one kind of ACBC choice-task question and moves them between four
 * places: a WinForms settings view, a line-based study file, a script dictionary, and application
 * settings for the view's collapsed groups. GetSettingsUI builds the view, Populate copies
 * properties into it, and Verify and Save check and copy the edited values back. Load reads the
 * same field order that Save writes, with older file versions skipping fields that did not exist
 * yet. GetQstObject leaves out empty or default settings and works out where the question skips to
 * from the project's question list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Modules; using EAlign = BRASATEC.ZaldeVia.Modules.EAlign; using EYesNo = BRASATEC.ZaldeVia.Modules.EYesNo; using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods; using EQuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Application.Abstractions;

using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// Template holding the ACBC tournament question settings.
    /// </summary>
    public class CAcbcTournamentTemplate : StorableModel<CAcbcTournamentTemplate>, IAcbcQuestionTemplate, IStudyNode, ISupportSurveyPreviewMode
    {
        #region Construction

        /// <summary>
        /// Empty strings and DEFAULT enum values stand for "not set": GetQstObject leaves those
        /// keys out. The FormattedText members are created here so that Load, Save, Clone and
        /// GetQstObject can call methods on them without null checks. PrepareForPreview repeats
        /// these exact values, so a change to a default must be made in both places.
        /// </summary>
        public CAcbcTournamentTemplate()
        {
            ShowAltColors = false;
            TaskAlign = EAlign.Enum.DEFAULT;
            ShowAttributeColumn = EYesNo.Enum.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            AttLabels = new FormattedText();
            LevLabels = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            Header1Text = new FormattedText { Text = "Among these three, which is the best option?  (I've grayed out any features that are the same, so you can just focus on the differences.)" };
            Header2Text = new FormattedText { Text = "([%ACBCCurrentChoiceTask()%] of [%ACBCNumChoiceTasks()%])" };
            CommonLevelBgColor = "";
            CommonLevelTextColor = "";
        }
        #endregion

        #region Public Properties

        public string AttColWidth { get; set; }
        public FormattedText AttLabels { get; set; }
        public string CellBorder { get; set; }
        public string CellPadding { get; set; }
        public string ConceptBorder { get; set; }
        public string CommonLevelBgColor { get; set; }
        public string CommonLevelTextColor { get; set; }
        public string ErrorText { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public FormattedText LevLabels { get; set; }
        public EAlign.Enum TaskAlign { get; set; }
        public string QuestionWidth { get; set; }
        public bool ShowAltColors { get; set; }
        public EYesNo.Enum ShowAttributeColumn { get; set; }
        public string TaskWidth { get; set; }

        #endregion

        #region IAcbcQuestionTemplate

        /// <summary>
        /// These explicit interface members read and write the same public properties, so a change
        /// through the interface and one through the class touch the same stored value.
        /// </summary>
        string IAcbcQuestionTemplate.ErrorText { get => ErrorText; set => ErrorText = value; }
        FormattedText IAcbcQuestionTemplate.FooterText { get => FooterText; set => FooterText = value; }
        FormattedText IAcbcQuestionTemplate.Header1Text { get => Header1Text; set => Header1Text = value; }
        FormattedText IAcbcQuestionTemplate.Header2Text { get => Header2Text; set => Header2Text = value; }

        #endregion

        #region IControlPropertyPersistence

        public string HelpId { get { return "acbc-choice-task-question-settings"; } }

        /// <summary>
        /// Returns a new view each time, set up with the dialog service. Populate, Save, Verify and
        /// both control-property methods cast their control argument to AcbcTournamentSettingsView,
        /// so they need a control of that type, such as one returned here.
        /// </summary>
        public UserControl GetSettingsUI(ILighthouseProject lighthouseProject, IDialogService dialogService)
        {
            var ucView = new AcbcTournamentSettingsView();
            ucView.Initialize(dialogService);
            return ucView;
        }

        public void Populate(ILighthouseProject lighthouseProject, IDialogService dialogService, System.Windows.Forms.UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager)
        {
            AcbcTournamentSettingsView ctlTemplateView = (AcbcTournamentSettingsView)ctlSettingsUI;
            ctlTemplateView.txtQuestionWidth.Text = QuestionWidth;
            ctlTemplateView.txtTaskWidth.Text = TaskWidth;
            // Items are added before SelectedIndex is set, because the index must point into the
            // list that is already there.
            ctlTemplateView.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlTemplateView.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(TaskAlign);
            ctlTemplateView.txtCellPadding.Text = CellPadding;
            ctlTemplateView.txtCellBorder.Text = CellBorder;
            ctlTemplateView.txtConceptBorder.Text = ConceptBorder;
            ctlTemplateView.cboShowAltColors.Items.AddRange(EYesNo.GetYesNoOptions());
            // ShowAltColors is a bool and goes through the yes/no option mapping.
            // ShowAttributeColumn is an EYesNo.Enum that can also be DEFAULT, so it uses a
            // separate option list and mapping.
            ctlTemplateView.cboShowAltColors.SelectedIndex = EYesNo.BooleanToYesNoOption(ShowAltColors);
            ctlTemplateView.ctlCommonLevelBgColor.Color = CommonLevelBgColor;
            ctlTemplateView.ctlCommonLevelTextColor.Color = CommonLevelTextColor;
            ctlTemplateView.cboShowAttributeColumn.Items.AddRange(EYesNo.GetOptions());
            ctlTemplateView.cboShowAttributeColumn.SelectedIndex = EYesNo.EnumToOption(ShowAttributeColumn);
            ctlTemplateView.ctlAttColWidth.Text = AttColWidth;
            ctlTemplateView.ctlAttLabels.FormattedText = AttLabels;
            ctlTemplateView.ctlLevLabels.FormattedText = LevLabels;
        }

        /// <summary>
        /// Mirrors Populate in the opposite direction and copies control values without checking
        /// them. The only check on these inputs is the attribute column width test in Verify.
        /// </summary>
        public void Save(System.Windows.Forms.UserControl ctlSettingsUI)
        {
            AcbcTournamentSettingsView ctlTemplateView = (AcbcTournamentSettingsView)ctlSettingsUI;
            QuestionWidth = ctlTemplateView.txtQuestionWidth.Text;
            TaskWidth = ctlTemplateView.txtTaskWidth.Text;
            // Turns the combo index back into an enum with LcrOptionToEnum, the inverse of the
            // EnumToLcrOption call that Populate uses to pick the index.
            TaskAlign = EAlign.LcrOptionToEnum(ctlTemplateView.cboTaskAlign.SelectedIndex);
            CellPadding = ctlTemplateView.txtCellPadding.Text;
            CellBorder = ctlTemplateView.txtCellBorder.Text;
            ConceptBorder = ctlTemplateView.txtConceptBorder.Text;
            ShowAltColors = EYesNo.YesNoOptionToBoolean(ctlTemplateView.cboShowAltColors.SelectedIndex);
            CommonLevelBgColor = ctlTemplateView.ctlCommonLevelBgColor.Color;
            CommonLevelTextColor = ctlTemplateView.ctlCommonLevelTextColor.Color;
            ShowAttributeColumn = EYesNo.OptionToEnum(ctlTemplateView.cboShowAttributeColumn.SelectedIndex);
            AttColWidth = ctlTemplateView.ctlAttColWidth.Text;
            AttLabels = ctlTemplateView.ctlAttLabels.FormattedText;
            LevLabels = ctlTemplateView.ctlLevLabels.FormattedText;
        }

        /// <summary>
        /// Restores whether each of the three collapsible groups is closed. If a key has never been
        /// stored, the group opens (false). When ApplicationSettings is null, nothing is changed
        /// and the groups keep their initial state.
        /// </summary>
        public void LoadControlProperties(System.Windows.Forms.UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
            {
                var ctlTemplateView = (AcbcTournamentSettingsView)ctlSettingsUI;
                ctlTemplateView.groupAttributeLabelsDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentAttributeLabelsDisplayClosed", false);
                ctlTemplateView.groupLevelDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentLevelDisplayClosed", false);
                ctlTemplateView.groupQuestionFormat.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("AcbcTournamentQuestionFormatClosed", false);
            }
        }

        public void SaveControlProperties(System.Windows.Forms.UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            var ctlTemplateView = (AcbcTournamentSettingsView)ctlSettingsUI;
            // The three keys must match the ones LoadControlProperties reads. If a key is renamed
            // here, that group's state falls back to open the next time the view is shown.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentAttributeLabelsDisplayClosed", ctlTemplateView.groupAttributeLabelsDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentLevelDisplayClosed", ctlTemplateView.groupLevelDisplay.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcTournamentQuestionFormatClosed", ctlTemplateView.groupQuestionFormat.Closed);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        /// <summary>
        /// Only the attribute column width is checked. Empty is accepted; otherwise the value must
        /// be a whole number that is not negative, has no decimals and no script, and passes
        /// VerifyBetween(0, 100). For example, "120" or "-5" fails, while "" passes.
        /// </summary>
        public bool Verify(System.Windows.Forms.UserControl ctlSettingsUI, ref System.Windows.Forms.Control oFailedControl, ref string strReasonFailed)
        {
            var ctlTemplateView = (AcbcTournamentSettingsView)ctlSettingsUI;
            var oValidator = new NumericValidator
            {
                AllowEmpty = true,
                AllowNegative = false,
                AllowDecimal = false,
                AllowScript = false,
                Text = ctlTemplateView.ctlAttColWidth.Text,
                Description = ctlTemplateView.lblAttColWidth.Text,
            };
            if (!oValidator.VerifyBetween(0, 100))
            {
                // The group holding the failed field is opened so the field can be seen. The field
                // and the validator's message are returned by ref so the caller can point at it.
                ctlTemplateView.groupAttributeLabelsDisplay.Closed = false;
                oFailedControl = ctlTemplateView.ctlAttColWidth;
                strReasonFailed = oValidator.LastError;
                return false;
            }
            return true;
        }
        #endregion

        #region IStudyNode

        /// <summary>
        /// A leaf in the study tree: there are no child nodes, and the visitor is only handed this
        /// template.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() { return Enumerable.Empty<IStudyNode>(); }
        public void AcceptVisitor(IStudyNodeVisitor visitor) { visitor.Visit(this); }
        #endregion

        #region IScriptable

        /// <summary>
        /// Builds an "ACBCTournament" dictionary for the script writer. The width, alignment,
        /// padding, border and alternate-color keys appear only when set. skip_to, both
        /// common-level colors, both headers, the footer and levels are added every time. labels
        /// depends on ShowAttributeColumn and the exercise.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, AcbcExercise oExercise)
        {
            var oDictionary = new QstItemDictionary("ACBCTournament", true);

            if (QuestionWidth != "")
            {
                oDictionary.Add("quest_width", new QstString(QuestionWidth));
            }
            if (AttColWidth != "")
            {
                oDictionary.Add("label_width", new QstString(AttColWidth));
            }
            if (TaskWidth != "")
            {
                oDictionary.Add("task_width", new QstString(TaskWidth));
            }
            if (TaskAlign != ZaldeVia.Modules.EAlign.Enum.DEFAULT)
            {
                // Alignment is written as the lowercase form of the enum's string name.
                oDictionary.Add("task_align", new QstString(ZaldeVia.Modules.EAlign.EnumToString(TaskAlign).ToLower()));
            }
            if (CellPadding != "")
            {
                oDictionary.Add("cellpadding", new QstString(CellPadding));
            }
            if (CellBorder != "")
            {
                oDictionary.Add("cell_border", new QstString(CellBorder));
            }
            if (ConceptBorder != "")
            {
                oDictionary.Add("concept_border", new QstString(ConceptBorder));
            }
            // skip_to points past this exercise's choice-task questions. The project is searched
            // for the last question whose name carries this exercise's choice-task prefix, and
            // GetNextQuestionIdx finds the one after it. -1 means "not found" from both calls, and
            // in that case skip_to stays empty.
            string strSkipTo = "";
            var int32PrevQuestionIdx = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(EQuestionType.Enum.ACBC_CHOICE_TASK.GetQuestionPrefix(oExercise.Name));
            if (int32PrevQuestionIdx > -1)
            {
                var iNextIdx = lighthouseProject.QuestionManager.GetNextQuestionIdx(int32PrevQuestionIdx, null);
                if (iNextIdx > -1)
                {
                    // Example: the last matching question is at index 12 and index 13 follows it.
                    // Then skip_to becomes the name of question 13, unless the block check below
                    // replaces it.
                    strSkipTo = lighthouseProject.QuestionManager[iNextIdx].Name;
                    // If the last choice-task question belongs to a block set
                    // (FindBlockSetForQuestion is not -1) and the next question is not in the same
                    // random block, the name is replaced by "-2" rather than a target that may
                    // move when blocks are randomized.
                    if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(int32PrevQuestionIdx) != -1 && !lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(int32PrevQuestionIdx, iNextIdx))
                    {
                        strSkipTo = "-2";
                    }
                }
            }
            oDictionary.Add("skip_to", new QstString(strSkipTo));

            // The key is left out when the flag is false, rather than written as zero.
            if (ShowAltColors == true)
            {
                oDictionary.Add("show_alt_colors", new QstInteger(1, -1));
            }
            // Both color keys are added even when the stored color string is empty. The conversion
            // is left to the GetNewColor extension.
            oDictionary.Add("common_level_bgcolor", CommonLevelBgColor.GetNewColor());
            oDictionary.Add("common_level_text_color", CommonLevelTextColor.GetNewColor());
            // Error text is stored as embedded script and converted to embedded Perl with the
            // shared symbol table before output. When it is empty, the key is left out.
            if (ErrorText != "")
            {
                oDictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText,
                                                                                                   symbolTable,
                                                                                                   configuration)));
            }
            oDictionary.Add("header1", Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
            oDictionary.Add("header2", Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
            oDictionary.Add("footer", FooterText.GetQstObjectTextFormat(symbolTable, configuration));
            // YES always adds labels. DEFAULT follows the exercise's ShowAttLabels. Any other
            // value leaves them out. Example: DEFAULT with ShowAttLabels false gives no labels
            // key.
            if ((ShowAttributeColumn == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels) || ShowAttributeColumn == EYesNo.Enum.YES)
            {
                oDictionary.Add("labels", AttLabels.GetQstObjectFlagFormat());
            }
            oDictionary.Add("levels", LevLabels.GetQstObjectFlagFormat());

            return oDictionary;
        }
        #endregion

        #region File Handling

        /// <summary>
        /// Save writes this number first. Load accepts versions 1 to 4 and rejects any other value.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// Reads the version line first. For an older version, the caller is asked through
        /// ShouldConvert, and a refusal cancels with StudyConversionCancelException. The switch
        /// only chooses a reader, and the action runs afterwards, so an unknown version (0, 5 and
        /// so on) throws before any further line is read. The message includes the current stream
        /// line.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int int32FileVersion = studyFile.Stream.ReadLineInt32();
            if (int32FileVersion < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
                throw new StudyConversionCancelException("The study load has been canceled.");

            Action action;
            switch (int32FileVersion)
            {
                // Version 4 reads fields in the exact order Save writes them. Any change to one
                // method must be matched in the other.
                case 4:
                    action = () =>
                    {
                        TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        AttColWidth = studyFile.Stream.ReadLine();
                        QuestionWidth = studyFile.Stream.ReadLine();
                        TaskWidth = studyFile.Stream.ReadLine();
                        ConceptBorder = studyFile.Stream.ReadLine();
                        CellBorder = studyFile.Stream.ReadLine();
                        CellPadding = studyFile.Stream.ReadLine();
                        AttLabels.Load(studyFile, projectConversion, dependencies);
                        LevLabels.Load(studyFile, projectConversion, dependencies);
                        ShowAltColors = studyFile.Stream.ReadLineBoolean();
                        CommonLevelBgColor = studyFile.Stream.ReadLine();
                        CommonLevelTextColor = studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        ErrorText = studyFile.Stream.ReadLine();
                    };
                    break;
                // Version 3 files have integer lines where version 4 has TaskAlign and the six
                // width, border and padding strings. These are read and discarded, as are the
                // three lines after the level labels. Those properties keep the values the object
                // had before Load, while ShowAttributeColumn, the labels, the texts and ErrorText
                // are taken from the file.
                case 3:
                    action = () =>
                    {
                        studyFile.Stream.ReadLineInt32();
                        ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        AttLabels.Load(studyFile, projectConversion, dependencies);
                        LevLabels.Load(studyFile, projectConversion, dependencies);
                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        ErrorText = studyFile.Stream.ReadLine();
                    };
                    break;
                // Version 2 has the same layout as version 3 but ends after Header2Text with no
                // error-text line. ErrorText keeps its value from before Load.
                case 2:
                    action = () =>
                    {
                        studyFile.Stream.ReadLineInt32();
                        ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        AttLabels.Load(studyFile, projectConversion, dependencies);
                        LevLabels.Load(studyFile, projectConversion, dependencies);
                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                    };
                    break;
                // Version 1 has only five discarded integer lines after ShowAttributeColumn, and
                // only two discarded lines after the level labels. It has no error text either.
                case 1:
                    action = () =>
                    {
                        studyFile.Stream.ReadLineInt32();
                        ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        AttLabels.Load(studyFile, projectConversion, dependencies);
                        LevLabels.Load(studyFile, projectConversion, dependencies);
                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                    };
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
            action.Invoke();
        }

        /// <summary>
        /// Writes the version 4 layout that Load's case 4 reads back line by line. If fields are
        /// added or reordered, CurrentFileVersion must be raised and a new Load case added.
        /// Otherwise older files would be read with the wrong layout. ShowAltColors is written as a
        /// bool and read back with ReadLineBoolean.
        /// </summary>
        public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);
            studyFile.Stream.WriteLine((int)TaskAlign);
            studyFile.Stream.WriteLine((int)ShowAttributeColumn);
            studyFile.Stream.WriteLine(AttColWidth);
            studyFile.Stream.WriteLine(QuestionWidth);
            studyFile.Stream.WriteLine(TaskWidth);
            studyFile.Stream.WriteLine(ConceptBorder);
            studyFile.Stream.WriteLine(CellBorder);
            studyFile.Stream.WriteLine(CellPadding);
            AttLabels.Save(studyFile, dependencies);
            LevLabels.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(ShowAltColors);
            studyFile.Stream.WriteLine(CommonLevelBgColor);
            studyFile.Stream.WriteLine(CommonLevelTextColor);
            FooterText.Save(studyFile, dependencies);
            Header1Text.Save(studyFile, dependencies);
            Header2Text.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(ErrorText);
        }
        #endregion

        #region IStudyVerification

        /// <summary>
        /// Adds the question type's name and " Questions - " to the caller's prefix, then a section
        /// name for each part. For example, a header problem is reported under prefix + type name +
        /// " Questions - Header 1 - ". Results are added to oResults, not returned.
        /// </summary>
        public void StudyVerify(BRASATEC.Shared.CalvaVel.PerlWriter.WritePerlSymbolTable symbolTable, BRASATEC.Shared.CalvaVel.Abstractions.ICalvaVelConfiguration configuration, BRASATEC.Desktop.Application.Abstractions.ErrorQueryList oResults, string strPrefix)
        {
            strPrefix = strPrefix + ZaldeVia.Modules.EQuestionType.EnumToString(ZaldeVia.Modules.EQuestionType.Enum.ACBC_CHOICE_TASK) + " Questions - ";
            Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
            Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
            FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
            ScriptMethods.VerifyScriptInText(ErrorText, symbolTable, configuration, oResults, strPrefix + "Error Text - ");
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// The FormattedText members are cloned, so editing the copy's labels or texts does not
        /// change this template. Strings and enums can be copied directly because strings cannot be
        /// changed in place.
        /// </summary>
        public override CAcbcTournamentTemplate Clone()
        {
            return new CAcbcTournamentTemplate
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
        }
        #endregion

        #region ISupportSurveyPreviewMode

        /// <summary>
        /// Resets all seventeen properties of this instance to the constructor's defaults,
        /// discarding the user's settings on this object. A caller that needs the settings
        /// afterwards should work on a Clone.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ShowAltColors = false;
            TaskAlign = EAlign.Enum.DEFAULT;
            ShowAttributeColumn = EYesNo.Enum.DEFAULT;
            AttColWidth = "";
            QuestionWidth = "";
            TaskWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            AttLabels = new FormattedText();
            LevLabels = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            Header1Text = new FormattedText { Text = "Among these three, which is the best option?  (I've grayed out any features that are the same, so you can just focus on the differences.)" };
            Header2Text = new FormattedText { Text = "([%ACBCCurrentChoiceTask()%] of [%ACBCNumChoiceTasks()%])" };
            CommonLevelBgColor = "";
            CommonLevelTextColor = "";
        }
        #endregion
    }
}
