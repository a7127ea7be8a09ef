/*
 * Holds the settings for an ACBC question that asks a respondent to mark one feature as totally
 * unacceptable, and moves those settings between four places: a WinForms settings view, the study
 * file stream, a QstItemDictionary for the generated survey script, and script checks for
 * verification. GetSettingsUI builds the view, Populate fills it from the properties, and
 * Save(UserControl) copies edits back. Load and Save(StudyFile) read and write one fixed line
 * order, tagged with CurrentFileVersion. GetQstObject turns the properties into keyed entries and
 * omits optional keys when their value is empty or default. The constructor and PrepareForPreview
 * assign the same default values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// Stores a mix of plain strings and FormattedText objects. Each FormattedText property is
    /// replaced as a whole, or loaded and cloned through its own methods, so anything that adds a
    /// property must touch the constructor, both Save methods, Load, Clone, GetQstObject and
    /// PrepareForPreview.
    /// </summary>
    public class CAcbcUnacceptableTemplate : StorableModel<CAcbcUnacceptableTemplate>, IAcbcQuestionTemplate, IStudyNode, ISupportSurveyPreviewMode
    {
		/// <summary>
		/// Save(StudyFile) writes this number first. Load parses versions 1 through 3 and throws on
		/// any other value, so raising this number needs a new case in Load that matches the new
		/// write order.
		/// </summary>
		private const int CurrentFileVersion = 3;


        /// <summary>
        /// A new template starts with Header1Text holding a script call and RulesExistLabel
        /// embedding a rules call. Empty QuestionWidth, TaskWidth and ErrorText strings mean
        /// GetQstObject leaves those keys out of the dictionary.
        /// </summary>
        public CAcbcUnacceptableTemplate()
        {
            this.TaskAlign = EAlign.Enum.DEFAULT;
            this.ShowAttributeLabel = EYesNo.Enum.DEFAULT;
            this.SidePanelPosition = EAlign.Enum.RIGHT;
            this.QuestionWidth = "";
            this.TaskWidth = "";
            this.OptionDisplay = new FormattedText();
            this.ErrorText = "";
            this.FooterText = new FormattedText();
            this.Header1Text = new FormattedText { Text = "[%AcbcUnacceptableText()%]" };
            this.Header2Text = new FormattedText();
            this.LabelSeparator = " - ";
            this.NoneOfTheAbove = "None of these is totally unacceptable.";
            this.NoRulesExistLabel = "We've noticed that you've avoided XXXXXXs with certain characteristics shown below.  Would any of these features be <b>totally unacceptable</b>?  If so, mark the <b>one feature that is most unacceptable</b>, so we can just focus on XXXXXXs that meet your needs.";
            this.RulesExistLabel = "In addition to: <br><br>[%ACBCUnacceptableRules()%]<br><br>Are there any other <b>totally unacceptable</b> features?";
            this.BodyText = new FormattedText();
            this.SidePanel = "This is a side panel for text and/or graphics.";
        }

        public FormattedText BodyText { get; set; }

        public string ErrorText { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public string LabelSeparator { get; set; }

        public string NoneOfTheAbove { get; set; }

        public string NoRulesExistLabel { get; set; }

        public FormattedText OptionDisplay { get; set; }

        public EAlign.Enum TaskAlign { get; set; }

        public string QuestionWidth { get; set; }

        public string RulesExistLabel { get; set; }

        public EYesNo.Enum ShowAttributeLabel { get; set; }

        public string SidePanel { get; set; }

        public EAlign.Enum SidePanelPosition { get; set; }

        public string TaskWidth { get; set; }

        /// <summary>
        /// The explicit interface members forward to the public properties. Code that uses the
        /// template through IAcbcQuestionTemplate therefore reads and writes the same storage as
        /// direct callers.
        /// </summary>
        string IAcbcQuestionTemplate.ErrorText
        {
            get { return this.ErrorText; }
            set { this.ErrorText = value; }
        }

        FormattedText IAcbcQuestionTemplate.FooterText
        {
            get { return this.FooterText; }
            set { this.FooterText = value; }
        }

        FormattedText IAcbcQuestionTemplate.Header1Text
        {
            get { return this.Header1Text; }
            set { this.Header1Text = value; }
        }

        FormattedText IAcbcQuestionTemplate.Header2Text
        {
            get { return this.Header2Text; }
            set { this.Header2Text = value; }
        }

		public string HelpId => "acbc-must-have-question-settings";

		/// <summary>
		/// Each call returns a new AcbcUnacceptableSettingsView. Populate, Save(UserControl) and
		/// the control-property methods cast their control argument to this type, so they must
		/// receive a view made here or the cast throws InvalidCastException.
		/// </summary>
		public UserControl GetSettingsUI(ILighthouseProject lighthouseProject, BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService)
        {
            AcbcUnacceptableSettingsView view = new AcbcUnacceptableSettingsView();
            view.Initialize(lighthouseProject, dialogService);
            return view;
        }

        /// <summary>
        /// The combo boxes get their option lists before their SelectedIndex is set. WinForms
        /// rejects an index beyond the item count, so reversing each pair would throw. Each call
        /// adds the options again, so the method expects a fresh view from GetSettingsUI.
        /// </summary>
        public void Populate(ILighthouseProject lighthouseProject, BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager)
        {
            AcbcUnacceptableSettingsView view = (AcbcUnacceptableSettingsView)ctlSettingsUI;
            view.txtQuestionWidth.Text = this.QuestionWidth;
            view.txtTaskWidth.Text = this.TaskWidth;
            // EnumToLcrOption maps the stored enum to an index into the list just added. Save
            // later reverses this mapping with LcrOptionToEnum, so both mappings must agree on
            // option order.
            view.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
            view.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(this.TaskAlign);
            view.ctlSidePanel.Text = this.SidePanel;
            view.cboSidePanelPosition.Items.AddRange(EAlign.GetLrOptions());
            view.cboSidePanelPosition.SelectedIndex = EAlign.EnumToLrOption(this.SidePanelPosition);
            // The body editor is initialised with the live BodyText object rather than a copy.
            // Save(UserControl) then takes whatever FormattedText the editor exposes.
            view.ctlBodyText.Initialize(this.BodyText, lighthouseProject, dialogService, null, null);
            view.ctlNoRulesExistLabel.Text = this.NoRulesExistLabel;
            view.ctlRulesExistLabel.Text = this.RulesExistLabel;
            view.cboShowAttributeLabels.Items.AddRange(EYesNo.GetOptions());
            view.cboShowAttributeLabels.SelectedIndex = EYesNo.EnumToOption(this.ShowAttributeLabel);
            view.ctlLabelSeparator.Text = this.LabelSeparator;
            view.ctlNoneOfTheAbove.Text = this.NoneOfTheAbove;
            view.ctlOptionDisplay.FormattedText = this.OptionDisplay;
        }

        /// <summary>
        /// Copies back the fields that Populate shows. ErrorText, Header1Text, Header2Text and
        /// FooterText are not read from the view here, so they keep their current values after a
        /// settings save.
        /// </summary>
        public void Save(UserControl ctlSettingsUI)
        {
            AcbcUnacceptableSettingsView view = (AcbcUnacceptableSettingsView)ctlSettingsUI;
            this.QuestionWidth = view.txtQuestionWidth.Text;
            this.TaskWidth = view.txtTaskWidth.Text;
            // A combo index maps back to an enum value with the same helper family that Populate
            // used. This round-trips the value as long as the option lists are unchanged.
            this.TaskAlign = EAlign.LcrOptionToEnum(view.cboTaskAlign.SelectedIndex);
            this.SidePanel = view.ctlSidePanel.Text;
            this.SidePanelPosition = EAlign.LrOptionToEnum(view.cboSidePanelPosition.SelectedIndex);
            this.BodyText = view.ctlBodyText.FormattedText;
            this.NoRulesExistLabel = view.ctlNoRulesExistLabel.Text;
            this.RulesExistLabel = view.ctlRulesExistLabel.Text;
            this.ShowAttributeLabel = EYesNo.OptionToEnum(view.cboShowAttributeLabels.SelectedIndex);
            this.LabelSeparator = view.ctlLabelSeparator.Text;
            this.NoneOfTheAbove = view.ctlNoneOfTheAbove.Text;
            this.OptionDisplay = view.ctlOptionDisplay.FormattedText;
        }

        /// <summary>
        /// Restores whether each collapsible group in the view is closed, using fixed
        /// application-setting keys. A key that has never been stored gives false, so that group
        /// opens expanded. Nothing happens when no ApplicationSettings object exists.
        /// </summary>
        public void LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
            {
                var asettings = LighthouseApplicationSingleton.Instance.ApplicationSettings;
				AcbcUnacceptableSettingsView view = (AcbcUnacceptableSettingsView)ctlSettingsUI;
                view.groupAttributeLevelSettings.Closed = asettings.GetSetting<bool>("AcbcUnacceptableAttributeLevelSettingsClosed", false);
                view.groupAttributeLevelDisplay.Closed = asettings.GetSetting<bool>("AcbcUnacceptableLevelDisplayClosed", false);
                view.groupQuestionFormat.Closed = asettings.GetSetting<bool>("AcbcUnacceptableQuestionFormatClosed", false);
                view.groupQuestionBody.Closed = asettings.GetSetting<bool>("AcbcUnacceptableQuestionBodyClosed", false);
                view.groupSidePanel.Closed = asettings.GetSetting<bool>("AcbcUnacceptableSidePanelClosed", false);
            }
        }

        /// <summary>
        /// The stored settings are reloaded, then the five group states are set under the same keys
        /// that LoadControlProperties reads, then everything is saved. Renaming a key here without
        /// renaming it there would lose the stored state. Unlike the load path, this method does
        /// not check ApplicationSettings for null before using it.
        /// </summary>
        public void SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            AcbcUnacceptableSettingsView view = (AcbcUnacceptableSettingsView)ctlSettingsUI;
            var appSettings = LighthouseApplicationSingleton.Instance.ApplicationSettings;
            appSettings.Load();
            appSettings.SetSetting<bool>("AcbcUnacceptableAttributeLevelSettingsClosed", view.groupAttributeLevelSettings.Closed);
            appSettings.SetSetting<bool>("AcbcUnacceptableLevelDisplayClosed", view.groupAttributeLevelDisplay.Closed);
            appSettings.SetSetting<bool>("AcbcUnacceptableQuestionFormatClosed", view.groupQuestionFormat.Closed);
            appSettings.SetSetting<bool>("AcbcUnacceptableQuestionBodyClosed", view.groupQuestionBody.Closed);
            appSettings.SetSetting<bool>("AcbcUnacceptableSidePanelClosed", view.groupSidePanel.Closed);
            appSettings.Save();
        }

        /// <summary>
        /// Returns true without inspecting the view, so the settings dialog accepts any values
        /// here. Script errors in the text fields are reported later by StudyVerify.
        /// </summary>
        public bool Verify(UserControl ctlSettingsUI, ref Control oFailedControl, ref string strReasonFailed)
        {
            return true;
        }

        /// <summary>
        /// The template has no child study nodes, so a tree walk stops here after the visitor has
        /// seen this node.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds the script dictionary for this question type, with keys chosen by the current
        /// property values. For example, QuestionWidth "" omits quest_width, and "600" adds
        /// quest_width "600". The three label strings and the four FormattedText blocks are always
        /// added. Text values pass through EmbeddedScriptToEmbeddedPerl with the symbol table and
        /// configuration first.
        /// </summary>
        public IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, AcbcExercise oExercise)
        {
            QstItemDictionary dictObject = new QstItemDictionary("ACBCUnacceptable", true);
            if (this.QuestionWidth != "")
            {
                dictObject.Add("quest_width", new QstString(this.QuestionWidth));
            }
            if (this.TaskWidth != "")
            {
                dictObject.Add("task_width", new QstString(this.TaskWidth));
            }
            // A DEFAULT alignment adds no task_align key. Any other value is written as its
            // EnumToString name in lower case.
            if (this.TaskAlign != EAlign.Enum.DEFAULT)
            {
                dictObject.Add("task_align", new QstString(EAlign.EnumToString(this.TaskAlign).ToLower()));
            }
            dictObject.Add("none_above", new QstString(this.NoneOfTheAbove.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            dictObject.Add("no_rules_text", new QstString(this.NoRulesExistLabel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            dictObject.Add("rules_exist_text", new QstString(this.RulesExistLabel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            // ShowAttributeLabel has three states. YES always adds the two keys below. DEFAULT
            // adds them only when the exercise's ShowAttLabels is true. Any other value, and
            // DEFAULT with ShowAttLabels false, adds neither key. For example, DEFAULT with
            // ShowAttLabels true adds show_att_labels 1 and label_separator " - ".
            if ((this.ShowAttributeLabel == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels) || this.ShowAttributeLabel == EYesNo.Enum.YES)
            {
                // label_separator is written only together with show_att_labels, so a separator
                // set while labels are off never reaches the script.
                dictObject.Add("show_att_labels", new QstInteger(1, -1));
                dictObject.Add("label_separator", new QstString(this.LabelSeparator.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            }
            // side_panel_position is tied to the panel text, so a blank SidePanel drops both keys
            // whatever position is stored.
            if (this.SidePanel != "")
            {
                dictObject.Add("side_panel_text", new QstString(this.SidePanel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
                dictObject.Add("side_panel_position", new QstString(EAlign.EnumToString(this.SidePanelPosition).ToLower()));
            }

            if (this.ErrorText != "")
            {
                dictObject.Add("errtxt", new QstString(this.ErrorText.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            }
            // Text blocks use GetQstObjectTextFormat, and the options block below uses
            // GetQstObjectFlagFormat. The order in which keys are added does not depend on the
            // input.
            dictObject.Add("header1", Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
            dictObject.Add("header2", Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
            dictObject.Add("body", BodyText.GetQstObjectTextFormat(symbolTable, configuration));
            dictObject.Add("footer", FooterText.GetQstObjectTextFormat(symbolTable, configuration));
            dictObject.Add("options", OptionDisplay.GetQstObjectFlagFormat());

            return dictObject;
        }

        /// <summary>
        /// Reads the version line first. A version below 3 continues only if ShouldConvert agrees;
        /// otherwise StudyConversionCancelException ends the load. A version above 3 is not blocked
        /// by this check and fails in the default branch instead. Older layouts are mapped onto the
        /// current properties where possible.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = studyFile.Stream.ReadLineInt32();
            if (version < CurrentFileVersion && studyFile.ShouldConvert(projectConversion) == false)
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            switch (version)
            {
                case 3:
                    {
                        // Version 3 reads exactly the sequence that Save(StudyFile) writes: three
                        // enum integers, two width lines, OptionDisplay, five text blocks, four
                        // FormattedText blocks, and ErrorText. Changing the order in one method
                        // without the other shifts every later field onto the wrong data.
                        this.TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        this.ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        this.SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        this.QuestionWidth = studyFile.Stream.ReadLine();
                        this.TaskWidth = studyFile.Stream.ReadLine();
                        this.OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        this.LabelSeparator = studyFile.Stream.ReadTextBlock();
                        this.NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        this.NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        this.RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        this.SidePanel = studyFile.Stream.ReadTextBlock();
                        this.FooterText.Load(studyFile, projectConversion, dependencies);
                        this.Header1Text.Load(studyFile, projectConversion, dependencies);
                        this.Header2Text.Load(studyFile, projectConversion, dependencies);
                        this.BodyText.Load(studyFile, projectConversion, dependencies);
                        this.ErrorText = studyFile.Stream.ReadLine();
                        break;
                    }
                case 2:
                    {
                        // Version 2 files have two leading integers that this version does not
                        // keep. They are still read so that ShowAttributeLabel and
                        // SidePanelPosition come from the correct lines. TaskAlign keeps the value
                        // it already had.
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        this.ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        this.SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        // This integer and the single line read after SidePanel are consumed only
                        // to stay aligned with the version 2 layout. QuestionWidth and TaskWidth
                        // keep the values they already had.
                        studyFile.Stream.ReadLineInt32();
                        this.OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        this.LabelSeparator = studyFile.Stream.ReadTextBlock();
                        this.NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        this.NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        this.RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        // Older layouts store the body as a plain text block, so only its Text is
                        // set. Version 3 instead loads a full FormattedText with Load.
                        this.BodyText.Text = studyFile.Stream.ReadTextBlock();
                        this.SidePanel = studyFile.Stream.ReadTextBlock();
                        studyFile.Stream.ReadLine();
                        this.FooterText.Load(studyFile, projectConversion, dependencies);
                        this.Header1Text.Load(studyFile, projectConversion, dependencies);
                        this.Header2Text.Load(studyFile, projectConversion, dependencies);
                        this.ErrorText = studyFile.Stream.ReadLine();
                        break;
                    }
                // Version 1 matches version 2 except that it has no trailing ErrorText line, so
                // ErrorText keeps the value it already had.
                case 1:
                    {
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        this.ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        this.SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        this.OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        this.LabelSeparator = studyFile.Stream.ReadTextBlock();
                        this.NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        this.NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        this.RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        this.BodyText.Text = studyFile.Stream.ReadTextBlock();
                        this.SidePanel = studyFile.Stream.ReadTextBlock();
                        studyFile.Stream.ReadLine();
                        this.FooterText.Load(studyFile, projectConversion, dependencies);
                        this.Header1Text.Load(studyFile, projectConversion, dependencies);
                        this.Header2Text.Load(studyFile, projectConversion, dependencies);
                        break;
                    }
                default:
                    // The message uses the stream's current line after the version read, which
                    // helps locate the bad value in the study file.
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
        }

        /// <summary>
        /// Always writes the version 3 layout, whatever version was loaded, so saving a converted
        /// study upgrades it. Each enum is stored as its integer value, so reordering enum members
        /// would change how existing files are read.
        /// </summary>
        public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);
            studyFile.Stream.WriteLine((int)this.TaskAlign);
            studyFile.Stream.WriteLine((int)this.ShowAttributeLabel);
            studyFile.Stream.WriteLine((int)this.SidePanelPosition);
            studyFile.Stream.WriteLine(this.QuestionWidth);
            studyFile.Stream.WriteLine(this.TaskWidth);
            this.OptionDisplay.Save(studyFile, dependencies);
            studyFile.Stream.WriteTextBlock(this.LabelSeparator);
            studyFile.Stream.WriteTextBlock(this.NoneOfTheAbove);
            studyFile.Stream.WriteTextBlock(this.NoRulesExistLabel);
            studyFile.Stream.WriteTextBlock(this.RulesExistLabel);
            studyFile.Stream.WriteTextBlock(this.SidePanel);
            this.FooterText.Save(studyFile, dependencies);
            this.Header1Text.Save(studyFile, dependencies);
            this.Header2Text.Save(studyFile, dependencies);
            this.BodyText.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(this.ErrorText);
        }

        /// <summary>
        /// Builds each message prefix from the caller's prefix, the question-type name, and the
        /// place in the settings UI. For example, an empty caller prefix gives the type name, then
        /// " Questions - ", then "Header 1 - " for the first check. FormattedText blocks check
        /// themselves, and plain strings use VerifyScriptInText. Problems are added to oResults.
        /// </summary>
        public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strPrefix)
        {
            strPrefix = strPrefix + EQuestionType.EnumToString(EQuestionType.Enum.ACBC_UNACCEPTABLE) + " Questions - ";
            this.Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
            this.Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
            this.FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
            this.ErrorText.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Error Text - ");
            this.SidePanel.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Side Panel (for displaying optional graphic) - Side Panel Text - ");
            this.BodyText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Question Body - Body Text - ");
            this.NoRulesExistLabel.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Question Body - No Rules Exist Label - ");
            this.RulesExistLabel.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Question Body - Rules Exist Label - ");
            this.LabelSeparator.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Attribute Level Settings - Label Separator - ");
            this.NoneOfTheAbove.VerifyScriptInText(symbolTable, configuration, oResults, strPrefix + "Attribute Level Settings - None of the Above Label - ");
        }

        /// <summary>
        /// Calls Clone on each FormattedText property so the copy does not share those objects with
        /// the source. Strings and enums are assigned directly; strings cannot be changed in place,
        /// so this is enough.
        /// </summary>
        public override CAcbcUnacceptableTemplate Clone()
        {
            return new CAcbcUnacceptableTemplate
            {
                ErrorText = this.ErrorText,
                FooterText = this.FooterText.Clone(),
                Header1Text = this.Header1Text.Clone(),
                Header2Text = this.Header2Text.Clone(),
                OptionDisplay = this.OptionDisplay.Clone(),
                LabelSeparator = this.LabelSeparator,
                NoneOfTheAbove = this.NoneOfTheAbove,
                NoRulesExistLabel = this.NoRulesExistLabel,
                RulesExistLabel = this.RulesExistLabel,
                BodyText = this.BodyText.Clone(),
                SidePanel = this.SidePanel,
                TaskAlign = this.TaskAlign,
                QuestionWidth = this.QuestionWidth,
                TaskWidth = this.TaskWidth,
                ShowAttributeLabel = this.ShowAttributeLabel,
                SidePanelPosition = this.SidePanelPosition
            };
        }

		/// <summary>
		/// Resets every property to the values the constructor assigns, so a preview shows the
		/// default question rather than the stored settings. When one default changes, both this
		/// method and the constructor need the same edit, or a preview will differ from a new
		/// template.
		/// </summary>
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			this.TaskAlign = EAlign.Enum.DEFAULT;
            this.ShowAttributeLabel = EYesNo.Enum.DEFAULT;
            this.SidePanelPosition = EAlign.Enum.RIGHT;
            this.QuestionWidth = "";
            this.TaskWidth = "";
            this.OptionDisplay = new FormattedText();
            this.ErrorText = "";
            this.FooterText = new FormattedText();
            this.Header1Text = new FormattedText { Text = "[%AcbcUnacceptableText()%]" };
            this.Header2Text = new FormattedText();
            this.LabelSeparator = " - ";
            this.NoneOfTheAbove = "None of these is totally unacceptable.";
            this.NoRulesExistLabel = "We've noticed that you've avoided XXXXXXs with certain characteristics shown below.  Would any of these features be <b>totally unacceptable</b>?  If so, mark the <b>one feature that is most unacceptable</b>, so we can just focus on XXXXXXs that meet your needs.";
            this.RulesExistLabel = "In addition to: <br><br>[%ACBCUnacceptableRules()%]<br><br>Are there any other <b>totally unacceptable</b> features?";
            this.BodyText = new FormattedText();
            this.SidePanel = "This is a side panel for text and/or graphics.";
		}
    }
}
