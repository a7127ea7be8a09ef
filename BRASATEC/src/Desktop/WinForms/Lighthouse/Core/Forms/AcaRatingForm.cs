/*
 * Edits the ACA rating question template of one exercise in a tabbed dialog. Initialize copies the
 * exercise's ACARatTemplate into text editors, numeric boxes, color pickers and the design
 * settings view. OK and Preview both call Verify and then Save to write the controls back. Cancel
 * only closes the dialog, so any change already written into the exercise stays there. This
 * includes header text from the editor callbacks, anchors and the error string from their
 * sub-dialogs, and a Save done by Preview. The interface properties return fixed values to the
 * attributes and text controls that receive the form as an argument.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Core;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using GroupBox = System.Windows.Forms.GroupBox;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
/// <summary>
/// The form passes itself to the four header editors and twice to the attributes view. Those
/// controls can then read the constant settings below through the interfaces the class implements.
/// </summary>
[ExcludeFromCodeCoverage]
public class AcaRatingForm : Form, BRASATEC.ZaldeVia.Interfaces.IAttributesUIConfiguration, BRASATEC.ZaldeVia.Interfaces.IProhibitionsUIConfiguration, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
{
	/// <summary>
	/// Stays null until Initialize runs. Preview, rename, the anchor dialog and the advanced dialog
	/// all read it.
	/// </summary>
	private ILighthouseProject _lighthouseProject;

	private IContainer components;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header2FormattedTextEditor;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header1FormattedTextEditor;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _scaleHeaderFormattedTextEditor;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _footerFormattedTextEditor;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AttributesView _attributesView;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _anchorTextFormatEditor;

	private Button _anchorTextButton;

	private GroupBox _formatGroupBox;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor1ColorPickerView;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor2ColorPickerView;

	private NumericTextBox _questionWidthNumericTextBox;

	private NumericTextBox _rowLabelWidthNumericTextBox;

	private NumericTextBox _cellPaddingNumericTextBox;

	private Label _cellPaddingLabel;

	private Label _rowLabelWidthLabel;

	private Label _questionWidthLabel;

	private GroupBox _questionFormatGroupBox;

	private Button _advancedButton;

	private Button _renameButton;

	private Button _cancelButton;

	private Button _okButton;

	private Button _previewButton;

	private Label _skipLogicLabel;

	private TabPage _questionTextTabPage;

	private TabPage _attributesTabPage;

	private TabPage _formatTabPage;

	private TabPage _designTabPage;

	private TabPage _skipLogicTabPage;

	private TabControl _tabs;

	private Label _noteLabel;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _levelTextFormatEditor;

	private TableLayoutPanel _mainTableLayoutPanel;

	private TableLayoutPanel _questionTextTableLayoutPanel;

	private TableLayoutPanel _formatTableLayoutPanel;

	private Label _levelTextLabel;

	private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcaExerciseSettingsView _acaExerciseSettingsView;

	/// <summary>
	/// The object being edited in place. After the dialog closes with OK, the caller reads the
	/// saved template from here.
	/// </summary>
	public AcaExercise Exercise { get; private set; }

	public string HelpIdEditAttribute => "aca-attribute-text";

	public string HelpIdEditLevel => "aca-level-text";

	public bool AdvancedTab => false;

	public bool AllowProhibitAllLevels => false;

	public bool NullLevelsTab => false;

	public string ProhibitedPairsTabHelpId => "aca-prohibitions";

	public int MaxConceptsPerTask => 0;

	public bool AllowProhibitionsInvalidateDesignFile => true;

	public AcaRatingForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Must run before the form is shown, because every handler reads Exercise and
	/// _lighthouseProject. The text editor callbacks write into the current template objects as the
	/// user types, and Save later replaces those objects with the editors' FormattedText.
	/// </summary>
	public void Initialize(ILighthouseProject lighthouseProject, AcaExercise exercise)
	{
		_lighthouseProject = lighthouseProject;
		Exercise = exercise;
		// The title becomes the type description, then " - ", then the exercise name.
		// RenameButton_Click rebuilds it the same way.
		base.Text = EnumerationExtensions.ToDescription(QuestionType.AcaRating) + " - " + Exercise.Name;
		_header1FormattedTextEditor.Initialize(Exercise.ACARatTemplate.Header1Text, _lighthouseProject, this, delegate(string newValue)
		{
			Exercise.ACARatTemplate.Header1Text.Text = newValue;
		});
		_header2FormattedTextEditor.Initialize(Exercise.ACARatTemplate.Header2Text, _lighthouseProject, this, delegate(string newValue)
		{
			Exercise.ACARatTemplate.Header2Text.Text = newValue;
		});
		_scaleHeaderFormattedTextEditor.Initialize(Exercise.ACARatTemplate.ScaleHeaderText, _lighthouseProject, this, delegate(string newValue)
		{
			Exercise.ACARatTemplate.ScaleHeaderText.Text = newValue;
		});
		_footerFormattedTextEditor.Initialize(Exercise.ACARatTemplate.FooterText, _lighthouseProject, this, delegate(string newValue)
		{
			Exercise.ACARatTemplate.FooterText.Text = newValue;
		});
		_attributesView.Initialize(Exercise, _lighthouseProject, this, null, this);
		// AllowEmpty lets a blank width or padding be loaded and saved as an empty string rather
		// than forcing a number.
		_questionWidthNumericTextBox.AllowEmpty = true;
		// The template stores these values as strings, so they are copied into the boxes' Text
		// unchanged.
		_questionWidthNumericTextBox.Text = Exercise.ACARatTemplate.QuestWidth;
		_rowLabelWidthNumericTextBox.AllowEmpty = true;
		_rowLabelWidthNumericTextBox.Text = Exercise.ACARatTemplate.RowLabelWidth;
		_cellPaddingNumericTextBox.AllowEmpty = true;
		_cellPaddingNumericTextBox.Text = Exercise.ACARatTemplate.CellPadding;
		_alternatingColor1ColorPickerView.Initialize();
		_alternatingColor1ColorPickerView.Color = Exercise.ACARatTemplate.AltColor1;
		_alternatingColor2ColorPickerView.Initialize();
		_alternatingColor2ColorPickerView.Color = Exercise.ACARatTemplate.AltColor2;
		_anchorTextFormatEditor.Initialize(false, null);
		_anchorTextFormatEditor.FormattedText = Exercise.ACARatTemplate.AnchorText;
		_levelTextFormatEditor.Initialize(true, null);
		_levelTextFormatEditor.FormattedText = Exercise.ACARatTemplate.LevelText;
		// The false and -1 arguments are passed through to the settings view unchanged.
		_acaExerciseSettingsView.Initialize(Exercise, _lighthouseProject, false, -1);
	}

	/// <summary>
	/// Checks run in field order and stop at the first failure, which selects the tab holding that
	/// field and focuses it. Only the three numeric boxes and the design settings are checked here.
	/// </summary>
	public bool Verify()
	{
		// The designer sets MaxLength 4 on this box, so a width can have at most four characters,
		// for example 9999.
		if (!_questionWidthNumericTextBox.VerifyIsNumeric(_questionWidthLabel.Text))
		{
			_tabs.SelectedTab = _formatTabPage;
			_questionWidthNumericTextBox.Focus();
			return false;
		}
		// The labels column width is a percentage, so it must lie between 0 and 100; question
		// width and cell padding only need to be numeric.
		if (!_rowLabelWidthNumericTextBox.VerifyBetween(_rowLabelWidthLabel.Text, 0.0, 100.0))
		{
			_tabs.SelectedTab = _formatTabPage;
			_rowLabelWidthNumericTextBox.Focus();
			return false;
		}
		// MaxLength 2 limits padding to two characters, so the largest value is 99.
		if (!_cellPaddingNumericTextBox.VerifyIsNumeric(_cellPaddingLabel.Text))
		{
			_tabs.SelectedTab = _formatTabPage;
			_cellPaddingNumericTextBox.Focus();
			return false;
		}
		// The design settings view checks its own fields. On failure the Design tab is shown
		// instead of Format.
		if (!_acaExerciseSettingsView.Verify())
		{
			_tabs.SelectedTab = _designTabPage;
			_acaExerciseSettingsView.Focus();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Must run only after Verify succeeds, since it copies the raw text of the numeric boxes into
	/// the template unchecked.
	/// </summary>
	public void Save()
	{
		// Each template field is reassigned from its editor's FormattedText, so after Save the
		// editor's value wins over anything the change callbacks wrote.
		Exercise.ACARatTemplate.Header1Text = _header1FormattedTextEditor.FormattedText;
		Exercise.ACARatTemplate.Header2Text = _header2FormattedTextEditor.FormattedText;
		Exercise.ACARatTemplate.ScaleHeaderText = _scaleHeaderFormattedTextEditor.FormattedText;
		Exercise.ACARatTemplate.FooterText = _footerFormattedTextEditor.FormattedText;
		// Because AllowEmpty is set, a box left blank is saved as an empty string.
		Exercise.ACARatTemplate.QuestWidth = _questionWidthNumericTextBox.Text;
		Exercise.ACARatTemplate.RowLabelWidth = _rowLabelWidthNumericTextBox.Text;
		Exercise.ACARatTemplate.CellPadding = _cellPaddingNumericTextBox.Text;
		// Colors are strings; the designer defaults both pickers to an empty string.
		Exercise.ACARatTemplate.AltColor1 = _alternatingColor1ColorPickerView.Color;
		Exercise.ACARatTemplate.AltColor2 = _alternatingColor2ColorPickerView.Color;
		Exercise.ACARatTemplate.AnchorText = _anchorTextFormatEditor.FormattedText;
		Exercise.ACARatTemplate.LevelText = _levelTextFormatEditor.FormattedText;
		// The design settings view saves its own fields into the exercise.
		_acaExerciseSettingsView.Save();
	}

	/// <summary>
	/// The preview needs a real question of this type. The first question whose name has the
	/// exercise's prefix is cloned into a project copy holding only this exercise, so previewing
	/// never adds it to the live project.
	/// </summary>
	public void ShowPreview()
	{
		try
		{
			// The clone is made before the index check, so when no question is found it is simply
			// discarded.
			ILighthouseProject cloneWithOnlyExercise = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, true);
			// The search runs on the live project, not the clone. The prefix is derived from the
			// exercise name by GetQuestionPrefix.
			int firstIdxWithPrefix = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaRating.GetQuestionPrefix(Exercise.Name));
			// A negative index means the exercise has no rating questions, so there is nothing to
			// render.
			if (firstIdxWithPrefix < 0)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The " + EnumerationExtensions.ToDescription(QuestionType.AcaRating) + " template cannot be previewed when there are no questions of this type included in the exercise.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
				return;
			}
			IQuestion item = _lighthouseProject.QuestionManager[firstIdxWithPrefix];
			// The question is cloned, so the preview project does not hold the same object as the
			// live project.
			cloneWithOnlyExercise.QuestionManager.Add(item.Clone());
			// Index 0 is the single question just added to the clone.
			cloneWithOnlyExercise.ShowPreview(PreviewType.Question, 0, false);
		}
		catch (OperationCanceledException)
		{
		}
		catch (IgnoredException)
		{
		}
	}

	/// <summary>
	/// Help topics are chosen by the index of the selected tab, not by the control that has focus.
	/// </summary>
	private void AcaRatingForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		// The cases follow the tab order set in InitializeComponent, so adding or reordering tabs
		// needs a matching case here, or help throws.
		string helpTopic = _tabs.SelectedIndex switch
		{
			0 => "aca-ratings-text", 
			1 => "cva-attributes-and-levels", 
			2 => "aca-ratings-format", 
			3 => "aca-control-parameters", 
			4 => "no-skips-permitted", 
			_ => throw new NotImplementedException(), 
		};
		HelpProvider.ShowHelpTopic(helpTopic);
		// Marking the request handled stops it from being passed on to parent controls.
		hlpevent.Handled = true;
	}

	private void AnchorTextButton_Click(object sender, EventArgs e)
	{
		// A new dialog is built on each click and given the help id for the anchor text topic.
		AnchorTextForm anchorTextForm = new AnchorTextForm();
		// The anchors are edited on a clone, so cancelling the dialog leaves the template's
		// anchors untouched.
		anchorTextForm.Initialize(_lighthouseProject, Exercise.ACARatTemplate.Anchors.Clone(), "aca-ratings-anchor-text", true, "");
		if (LighthouseApplicationSingleton.Instance.DialogService.Show(anchorTextForm, true) == true)
		{
			// The whole Anchors object is replaced by the dialog's result, and only when Show
			// returns true.
			Exercise.ACARatTemplate.Anchors = anchorTextForm.Anchors;
		}
	}

	private void RenameButton_Click(object sender, EventArgs e)
	{
		// This throwaway question only carries the exercise name and type into RenameQuestion. The
		// title is then rebuilt from Exercise.Name, which assumes the rename updates the exercise
		// itself.
		AcaQuestion acaQuestion = new AcaQuestion
		{
			Name = Exercise.Name,
			QuestionType = QuestionType.AcaRating
		};
		// RenameQuestion receives the live project, because the temporary question is not part of
		// any project.
		acaQuestion.RenameQuestion(_lighthouseProject);
		base.Text = EnumerationExtensions.ToDescription(QuestionType.AcaRating) + " - " + Exercise.Name;
	}

	private void AdvancedButton_Click(object sender, EventArgs e)
	{
		AdvancedQuestionnaireSettingsForm advancedQuestionnaireSettingsForm = new AdvancedQuestionnaireSettingsForm();
		// The current error string is passed in so the dialog opens with it. The other arguments
		// are fixed.
		advancedQuestionnaireSettingsForm.Initialize(_lighthouseProject, true, false, false, Exercise.ACARatTemplate.ErrorString, "", false, JavaScriptVerificationCallOrder.AFTER, "");
		if (LighthouseApplicationSingleton.Instance.DialogService.Show(advancedQuestionnaireSettingsForm, true) == true)
		{
			// The error string is only replaced when Show returns true; otherwise the template
			// keeps its old value.
			Exercise.ACARatTemplate.ErrorString = advancedQuestionnaireSettingsForm.ErrorText;
		}
	}

	/// <summary>
	/// Preview saves the form into the exercise first, so the preview shows the current edits.
	/// Those edits stay applied even if the dialog is later cancelled.
	/// </summary>
	private void PreviewButton_Click(object sender, EventArgs e)
	{
		try
		{
			// A failed Verify only switches to the bad field and skips the preview, with no error
			// message here.
			if (Verify())
			{
				Save();
				ShowPreview();
			}
		}
		catch (Exception ex)
		{
			// Any exception from Verify, Save or the preview is shown as a message instead of
			// ending the handler. ShowPreview itself already swallows cancellation and
			// IgnoredException.
			LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
		}
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		// If Verify fails, the dialog stays open with focus on the field that failed.
		if (Verify())
		{
			Save();
			// DialogResult is set before Close so the caller sees OK. Cancel leaves the result at
			// Cancel through the button's DialogResult property.
			base.DialogResult = DialogResult.OK;
			Close();
		}
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		// Close does not undo changes already written to Exercise by the header callbacks, the
		// anchor or advanced dialogs, or a Save done by Preview.
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		// components is only disposed during explicit disposal and when it is not null; after that
		// the base form releases its own resources.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. The tab pages are added in the order Question Text, Attributes, Format,
	/// Design, Skip Logic, which is indexes 0 to 4 as used by the help handler. The main table puts
	/// the tabs in row 0 across all six columns and the buttons in row 1. Its percent-sized column
	/// 2 holds the note label and takes up any extra width when the form is resized. ControlBox is
	/// false, so the dialog is closed through its buttons. The skip logic text is loaded from the
	/// form's resources.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AcaRatingForm));
		this._header2FormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
		this._header1FormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
		this._scaleHeaderFormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
		this._footerFormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
		this._formatGroupBox = new System.Windows.Forms.GroupBox();
		this._levelTextFormatEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
		this._anchorTextFormatEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
		this._anchorTextButton = new System.Windows.Forms.Button();
		this._questionFormatGroupBox = new System.Windows.Forms.GroupBox();
		this._alternatingColor1ColorPickerView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
		this._alternatingColor2ColorPickerView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
		this._questionWidthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
		this._rowLabelWidthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
		this._cellPaddingNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
		this._cellPaddingLabel = new System.Windows.Forms.Label();
		this._rowLabelWidthLabel = new System.Windows.Forms.Label();
		this._questionWidthLabel = new System.Windows.Forms.Label();
		this._advancedButton = new System.Windows.Forms.Button();
		this._renameButton = new System.Windows.Forms.Button();
		this._cancelButton = new System.Windows.Forms.Button();
		this._okButton = new System.Windows.Forms.Button();
		this._previewButton = new System.Windows.Forms.Button();
		this._skipLogicLabel = new System.Windows.Forms.Label();
		this._tabs = new System.Windows.Forms.TabControl();
		this._questionTextTabPage = new System.Windows.Forms.TabPage();
		this._attributesTabPage = new System.Windows.Forms.TabPage();
		this._attributesView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AttributesView();
		this._formatTabPage = new System.Windows.Forms.TabPage();
		this._designTabPage = new System.Windows.Forms.TabPage();
		this._acaExerciseSettingsView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcaExerciseSettingsView();
		this._skipLogicTabPage = new System.Windows.Forms.TabPage();
		this._noteLabel = new System.Windows.Forms.Label();
		this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this._formatTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this._levelTextLabel = new System.Windows.Forms.Label();
		this._formatGroupBox.SuspendLayout();
		this._questionFormatGroupBox.SuspendLayout();
		this._tabs.SuspendLayout();
		this._questionTextTabPage.SuspendLayout();
		this._attributesTabPage.SuspendLayout();
		this._formatTabPage.SuspendLayout();
		this._designTabPage.SuspendLayout();
		this._skipLogicTabPage.SuspendLayout();
		this._mainTableLayoutPanel.SuspendLayout();
		this._questionTextTableLayoutPanel.SuspendLayout();
		this._formatTableLayoutPanel.SuspendLayout();
		base.SuspendLayout();
		this._header2FormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
		this._header2FormattedTextEditor.Label = "Header 2";
		this._header2FormattedTextEditor.Location = new System.Drawing.Point(3, 125);
		this._header2FormattedTextEditor.Name = "_header2FormattedTextEditor";
		this._header2FormattedTextEditor.Size = new System.Drawing.Size(754, 116);
		this._header2FormattedTextEditor.TabIndex = 1;
		this._header1FormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
		this._header1FormattedTextEditor.Label = "Header 1";
		this._header1FormattedTextEditor.Location = new System.Drawing.Point(3, 3);
		this._header1FormattedTextEditor.Name = "_header1FormattedTextEditor";
		this._header1FormattedTextEditor.Size = new System.Drawing.Size(754, 116);
		this._header1FormattedTextEditor.TabIndex = 0;
		this._scaleHeaderFormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
		this._scaleHeaderFormattedTextEditor.Label = "Scale Header";
		this._scaleHeaderFormattedTextEditor.Location = new System.Drawing.Point(3, 247);
		this._scaleHeaderFormattedTextEditor.Name = "_scaleHeaderFormattedTextEditor";
		this._scaleHeaderFormattedTextEditor.Size = new System.Drawing.Size(754, 116);
		this._scaleHeaderFormattedTextEditor.TabIndex = 2;
		this._footerFormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
		this._footerFormattedTextEditor.Label = "Footer";
		this._footerFormattedTextEditor.Location = new System.Drawing.Point(3, 369);
		this._footerFormattedTextEditor.Name = "_footerFormattedTextEditor";
		this._footerFormattedTextEditor.Size = new System.Drawing.Size(754, 116);
		this._footerFormattedTextEditor.TabIndex = 3;
		this._formatGroupBox.Controls.Add(this._levelTextLabel);
		this._formatGroupBox.Controls.Add(this._levelTextFormatEditor);
		this._formatGroupBox.Controls.Add(this._anchorTextFormatEditor);
		this._formatGroupBox.Controls.Add(this._anchorTextButton);
		this._formatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this._formatGroupBox.Location = new System.Drawing.Point(3, 154);
		this._formatGroupBox.Name = "_formatGroupBox";
		this._formatGroupBox.Size = new System.Drawing.Size(754, 137);
		this._formatGroupBox.TabIndex = 1;
		this._formatGroupBox.TabStop = false;
		this._formatGroupBox.Text = "ACA Rating Format";
		this._levelTextFormatEditor.AutoSize = true;
		this._levelTextFormatEditor.Label = "Level Text";
		this._levelTextFormatEditor.Location = new System.Drawing.Point(264, 71);
		this._levelTextFormatEditor.Name = "_levelTextFormatEditor";
		this._levelTextFormatEditor.ShowLabel = false;
		this._levelTextFormatEditor.Size = new System.Drawing.Size(33, 33);
		this._levelTextFormatEditor.TabIndex = 3;
		this._anchorTextFormatEditor.AutoSize = true;
		this._anchorTextFormatEditor.Label = "Anchor Text";
		this._anchorTextFormatEditor.Location = new System.Drawing.Point(264, 32);
		this._anchorTextFormatEditor.Name = "_anchorTextFormatEditor";
		this._anchorTextFormatEditor.ShowLabel = false;
		this._anchorTextFormatEditor.Size = new System.Drawing.Size(33, 33);
		this._anchorTextFormatEditor.TabIndex = 1;
		this._anchorTextButton.Location = new System.Drawing.Point(112, 36);
		this._anchorTextButton.Name = "_anchorTextButton";
		this._anchorTextButton.Size = new System.Drawing.Size(145, 25);
		this._anchorTextButton.TabIndex = 0;
		this._anchorTextButton.Text = "Specify Anchor Text...";
		this._anchorTextButton.UseVisualStyleBackColor = true;
		this._anchorTextButton.Click += new System.EventHandler(AnchorTextButton_Click);
		this._questionFormatGroupBox.Controls.Add(this._alternatingColor1ColorPickerView);
		this._questionFormatGroupBox.Controls.Add(this._alternatingColor2ColorPickerView);
		this._questionFormatGroupBox.Controls.Add(this._questionWidthNumericTextBox);
		this._questionFormatGroupBox.Controls.Add(this._rowLabelWidthNumericTextBox);
		this._questionFormatGroupBox.Controls.Add(this._cellPaddingNumericTextBox);
		this._questionFormatGroupBox.Controls.Add(this._cellPaddingLabel);
		this._questionFormatGroupBox.Controls.Add(this._rowLabelWidthLabel);
		this._questionFormatGroupBox.Controls.Add(this._questionWidthLabel);
		this._questionFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this._questionFormatGroupBox.Location = new System.Drawing.Point(3, 3);
		this._questionFormatGroupBox.Name = "_questionFormatGroupBox";
		this._questionFormatGroupBox.Size = new System.Drawing.Size(754, 145);
		this._questionFormatGroupBox.TabIndex = 0;
		this._questionFormatGroupBox.TabStop = false;
		this._questionFormatGroupBox.Text = "Question Format";
		this._alternatingColor1ColorPickerView.AutoSize = true;
		this._alternatingColor1ColorPickerView.Caption = "Alternating Concept Color 1";
		this._alternatingColor1ColorPickerView.Color = "";
		this._alternatingColor1ColorPickerView.Location = new System.Drawing.Point(376, 40);
		this._alternatingColor1ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
		this._alternatingColor1ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
		this._alternatingColor1ColorPickerView.Name = "_alternatingColor1ColorPickerView";
		this._alternatingColor1ColorPickerView.Size = new System.Drawing.Size(209, 32);
		this._alternatingColor1ColorPickerView.TabIndex = 6;
		this._alternatingColor2ColorPickerView.AutoSize = true;
		this._alternatingColor2ColorPickerView.Caption = "Alternating Color Concept 2";
		this._alternatingColor2ColorPickerView.Color = "";
		this._alternatingColor2ColorPickerView.Location = new System.Drawing.Point(376, 80);
		this._alternatingColor2ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
		this._alternatingColor2ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
		this._alternatingColor2ColorPickerView.Name = "_alternatingColor2ColorPickerView";
		this._alternatingColor2ColorPickerView.Size = new System.Drawing.Size(209, 32);
		this._alternatingColor2ColorPickerView.TabIndex = 7;
		this._questionWidthNumericTextBox.Location = new System.Drawing.Point(264, 32);
		this._questionWidthNumericTextBox.MaxLength = 4;
		this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
		this._questionWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
		this._questionWidthNumericTextBox.TabIndex = 1;
		this._questionWidthNumericTextBox.Text = "0";
		this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this._rowLabelWidthNumericTextBox.Location = new System.Drawing.Point(264, 64);
		this._rowLabelWidthNumericTextBox.MaxLength = 3;
		this._rowLabelWidthNumericTextBox.Name = "_rowLabelWidthNumericTextBox";
		this._rowLabelWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
		this._rowLabelWidthNumericTextBox.TabIndex = 3;
		this._rowLabelWidthNumericTextBox.Text = "0";
		this._rowLabelWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this._cellPaddingNumericTextBox.Location = new System.Drawing.Point(264, 96);
		this._cellPaddingNumericTextBox.MaxLength = 2;
		this._cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
		this._cellPaddingNumericTextBox.Size = new System.Drawing.Size(41, 20);
		this._cellPaddingNumericTextBox.TabIndex = 5;
		this._cellPaddingNumericTextBox.Text = "0";
		this._cellPaddingNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this._cellPaddingLabel.Location = new System.Drawing.Point(16, 96);
		this._cellPaddingLabel.Name = "_cellPaddingLabel";
		this._cellPaddingLabel.Size = new System.Drawing.Size(241, 20);
		this._cellPaddingLabel.TabIndex = 4;
		this._cellPaddingLabel.Text = "Cell Padding (pixels)";
		this._cellPaddingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this._rowLabelWidthLabel.Location = new System.Drawing.Point(16, 64);
		this._rowLabelWidthLabel.Name = "_rowLabelWidthLabel";
		this._rowLabelWidthLabel.Size = new System.Drawing.Size(241, 20);
		this._rowLabelWidthLabel.TabIndex = 2;
		this._rowLabelWidthLabel.Text = "Width of Labels Column (%)";
		this._rowLabelWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this._questionWidthLabel.Location = new System.Drawing.Point(16, 32);
		this._questionWidthLabel.Name = "_questionWidthLabel";
		this._questionWidthLabel.Size = new System.Drawing.Size(241, 20);
		this._questionWidthLabel.TabIndex = 0;
		this._questionWidthLabel.Text = "Question Width (pixels)";
		this._questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this._advancedButton.Location = new System.Drawing.Point(98, 523);
		this._advancedButton.Name = "_advancedButton";
		this._advancedButton.Size = new System.Drawing.Size(89, 25);
		this._advancedButton.TabIndex = 2;
		this._advancedButton.Text = "&Advanced...";
		this._advancedButton.UseVisualStyleBackColor = true;
		this._advancedButton.Click += new System.EventHandler(AdvancedButton_Click);
		this._renameButton.Location = new System.Drawing.Point(3, 523);
		this._renameButton.Name = "_renameButton";
		this._renameButton.Size = new System.Drawing.Size(89, 25);
		this._renameButton.TabIndex = 1;
		this._renameButton.Text = "&Rename...";
		this._renameButton.UseVisualStyleBackColor = true;
		this._renameButton.Click += new System.EventHandler(RenameButton_Click);
		this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this._cancelButton.Location = new System.Drawing.Point(675, 523);
		this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
		this._cancelButton.Name = "_cancelButton";
		this._cancelButton.Size = new System.Drawing.Size(89, 25);
		this._cancelButton.TabIndex = 6;
		this._cancelButton.Text = "&Cancel";
		this._cancelButton.UseVisualStyleBackColor = true;
		this._cancelButton.Click += new System.EventHandler(CancelButton_Click);
		this._okButton.Location = new System.Drawing.Point(580, 523);
		this._okButton.Name = "_okButton";
		this._okButton.Size = new System.Drawing.Size(89, 25);
		this._okButton.TabIndex = 5;
		this._okButton.Text = "&OK";
		this._okButton.UseVisualStyleBackColor = true;
		this._okButton.Click += new System.EventHandler(OkButton_Click);
		this._previewButton.Location = new System.Drawing.Point(478, 523);
		this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
		this._previewButton.Name = "_previewButton";
		this._previewButton.Size = new System.Drawing.Size(89, 25);
		this._previewButton.TabIndex = 4;
		this._previewButton.Text = "&Preview...";
		this._previewButton.UseVisualStyleBackColor = true;
		this._previewButton.Click += new System.EventHandler(PreviewButton_Click);
		this._skipLogicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._skipLogicLabel.Location = new System.Drawing.Point(0, 0);
		this._skipLogicLabel.Name = "_skipLogicLabel";
		this._skipLogicLabel.Padding = new System.Windows.Forms.Padding(10);
		this._skipLogicLabel.Size = new System.Drawing.Size(760, 488);
		this._skipLogicLabel.TabIndex = 0;
		this._skipLogicLabel.Text = componentResourceManager.GetString("_skipLogicLabel.Text");
		this._mainTableLayoutPanel.SetColumnSpan(this._tabs, 6);
		this._tabs.Controls.Add(this._questionTextTabPage);
		this._tabs.Controls.Add(this._attributesTabPage);
		this._tabs.Controls.Add(this._formatTabPage);
		this._tabs.Controls.Add(this._designTabPage);
		this._tabs.Controls.Add(this._skipLogicTabPage);
		this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
		this._tabs.Location = new System.Drawing.Point(3, 3);
		this._tabs.Name = "_tabs";
		this._tabs.SelectedIndex = 0;
		this._tabs.Size = new System.Drawing.Size(768, 514);
		this._tabs.TabIndex = 0;
		this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
		this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
		this._questionTextTabPage.Name = "_questionTextTabPage";
		this._questionTextTabPage.Size = new System.Drawing.Size(760, 488);
		this._questionTextTabPage.TabIndex = 0;
		this._questionTextTabPage.Text = "Question Text";
		this._attributesTabPage.Controls.Add(this._attributesView);
		this._attributesTabPage.Location = new System.Drawing.Point(4, 22);
		this._attributesTabPage.Name = "_attributesTabPage";
		this._attributesTabPage.Size = new System.Drawing.Size(760, 488);
		this._attributesTabPage.TabIndex = 1;
		this._attributesTabPage.Text = "Attributes";
		this._attributesView.Dock = System.Windows.Forms.DockStyle.Fill;
		this._attributesView.Location = new System.Drawing.Point(0, 0);
		this._attributesView.Name = "_attributesView";
		this._attributesView.Size = new System.Drawing.Size(760, 488);
		this._attributesView.TabIndex = 0;
		this._formatTabPage.Controls.Add(this._formatTableLayoutPanel);
		this._formatTabPage.Location = new System.Drawing.Point(4, 22);
		this._formatTabPage.Name = "_formatTabPage";
		this._formatTabPage.Size = new System.Drawing.Size(760, 488);
		this._formatTabPage.TabIndex = 2;
		this._formatTabPage.Text = "Format";
		this._designTabPage.Controls.Add(this._acaExerciseSettingsView);
		this._designTabPage.Location = new System.Drawing.Point(4, 22);
		this._designTabPage.Name = "_designTabPage";
		this._designTabPage.Size = new System.Drawing.Size(760, 488);
		this._designTabPage.TabIndex = 3;
		this._designTabPage.Text = "Design";
		this._acaExerciseSettingsView.AutoScroll = true;
		this._acaExerciseSettingsView.Dock = System.Windows.Forms.DockStyle.Fill;
		this._acaExerciseSettingsView.Location = new System.Drawing.Point(0, 0);
		this._acaExerciseSettingsView.Name = "_acaExerciseSettingsView";
		this._acaExerciseSettingsView.Size = new System.Drawing.Size(760, 488);
		this._acaExerciseSettingsView.TabIndex = 0;
		this._skipLogicTabPage.Controls.Add(this._skipLogicLabel);
		this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
		this._skipLogicTabPage.Name = "_skipLogicTabPage";
		this._skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
		this._skipLogicTabPage.TabIndex = 4;
		this._skipLogicTabPage.Text = "Skip Logic";
		this._noteLabel.AutoSize = true;
		this._noteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._noteLabel.Location = new System.Drawing.Point(193, 520);
		this._noteLabel.Name = "_noteLabel";
		this._noteLabel.Size = new System.Drawing.Size(279, 31);
		this._noteLabel.TabIndex = 3;
		this._noteLabel.Text = "Note:  Every ACA Rating question uses this same format.";
		this._noteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this._mainTableLayoutPanel.ColumnCount = 6;
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
		this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
		this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
		this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
		this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
		this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
		this._mainTableLayoutPanel.Controls.Add(this._noteLabel, 2, 1);
		this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
		this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
		this._mainTableLayoutPanel.RowCount = 2;
		this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
		this._mainTableLayoutPanel.TabIndex = 0;
		this._questionTextTableLayoutPanel.ColumnCount = 1;
		this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditor, 0, 0);
		this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditor, 0, 3);
		this._questionTextTableLayoutPanel.Controls.Add(this._scaleHeaderFormattedTextEditor, 0, 2);
		this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditor, 0, 1);
		this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
		this._questionTextTableLayoutPanel.RowCount = 4;
		this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25f));
		this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25f));
		this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25f));
		this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25f));
		this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
		this._questionTextTableLayoutPanel.TabIndex = 0;
		this._formatTableLayoutPanel.ColumnCount = 1;
		this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this._formatTableLayoutPanel.Controls.Add(this._questionFormatGroupBox, 0, 0);
		this._formatTableLayoutPanel.Controls.Add(this._formatGroupBox, 0, 1);
		this._formatTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._formatTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		this._formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
		this._formatTableLayoutPanel.RowCount = 3;
		this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this._formatTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
		this._formatTableLayoutPanel.TabIndex = 2;
		this._levelTextLabel.Location = new System.Drawing.Point(17, 77);
		this._levelTextLabel.Name = "_levelTextLabel";
		this._levelTextLabel.Size = new System.Drawing.Size(241, 20);
		this._levelTextLabel.TabIndex = 2;
		this._levelTextLabel.Text = "Level Text";
		this._levelTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		base.ClientSize = new System.Drawing.Size(784, 561);
		base.ControlBox = false;
		base.Controls.Add(this._mainTableLayoutPanel);
		base.MinimumSize = new System.Drawing.Size(800, 600);
		base.Name = "AcaRatingForm";
		base.Padding = new System.Windows.Forms.Padding(5);
		base.ShowInTaskbar = false;
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "ACA Rating Questions";
		this.HelpRequested += new System.Windows.Forms.HelpEventHandler(AcaRatingForm_HelpRequested);
		this._formatGroupBox.ResumeLayout(false);
		this._formatGroupBox.PerformLayout();
		this._questionFormatGroupBox.ResumeLayout(false);
		this._questionFormatGroupBox.PerformLayout();
		this._tabs.ResumeLayout(false);
		this._questionTextTabPage.ResumeLayout(false);
		this._attributesTabPage.ResumeLayout(false);
		this._formatTabPage.ResumeLayout(false);
		this._designTabPage.ResumeLayout(false);
		this._skipLogicTabPage.ResumeLayout(false);
		this._mainTableLayoutPanel.ResumeLayout(false);
		this._mainTableLayoutPanel.PerformLayout();
		this._questionTextTableLayoutPanel.ResumeLayout(false);
		this._formatTableLayoutPanel.ResumeLayout(false);
		base.ResumeLayout(false);
	}
}
