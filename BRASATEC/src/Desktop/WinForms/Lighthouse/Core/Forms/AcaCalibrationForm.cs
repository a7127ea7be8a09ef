/*
 * Shows a modal editor for the calibration template of one ACA exercise and writes the user's
 * edits back into that exercise. InitializeComponent builds the controls, and Initialize must then
 * be called to store the project and exercise and copy the template values into the controls.
 * Verify checks the numeric boxes and the Design view in order, and Save copies every control back
 * into Exercise.ACACalTemplate and the settings view. The OK and Preview buttons both run Verify
 * and then Save. Preview then builds a copy of the project with one question and renders it, while
 * the Help handler picks a topic from the selected tab.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using GroupBox = System.Windows.Forms.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	/// <summary>
	/// Editor dialog for the calibration template of one ACA exercise. Its edits go straight into
	/// Exercise.ACACalTemplate, so any change saved through Save stays on the exercise even if the
	/// dialog is later closed with Cancel.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class AcaCalibrationForm : Form, IAttributesUIConfiguration, IProhibitionsUIConfiguration, IPreviewableForm
	{
		#region Fields (1)

		/// <summary>
		/// Set only by Initialize. Initialize, ShowPreview, the rename handler and the Advanced
		/// handler all read it without a null check.
		/// </summary>
		private ILighthouseProject _lighthouseProject;

		#endregion Fields

		#region Constructors (1)

		public AcaCalibrationForm()
		{
			// Only builds and lays out the controls. No template value is shown until Initialize
			// runs.
			InitializeComponent();
		}

		#endregion Constructors

		#region Properties (1)

		/// <summary>
		/// Only Initialize assigns this inside the form. Save writes into Exercise.ACACalTemplate
		/// and into the view initialized with this exercise.
		/// </summary>
		public AcaExercise Exercise { get; private set; }

		#endregion Properties

		#region Public Methods (1)

		/// <summary>
		/// Must be called before the form is shown. Every later handler reads Exercise and
		/// _lighthouseProject, and nothing here checks them for null.
		/// </summary>
		public void Initialize(ILighthouseProject lighthouseProject, AcaExercise exercise)
		{
			_lighthouseProject = lighthouseProject;

			Exercise = exercise;

			// The title joins the calibration description and the exercise name with " - ".
			// RenameButton_Click rebuilds it the same way.
			Text = QuestionType.AcaCalibration.ToDescription() + " - " + Exercise.Name;

			//Text

			_header1FormattedTextEditor.Initialize(Exercise.ACACalTemplate.Header1Text, _lighthouseProject, this,
				newValue => Exercise.ACACalTemplate.Header1Text.Text = newValue);
			// Each lambda reads Exercise.ACACalTemplate when it runs, not when it is created.
			// After Save swaps in a new text object, a later change is written into that new
			// object.
			_header2FormattedTextHeader.Initialize(Exercise.ACACalTemplate.Header2Text, _lighthouseProject, this,
				newValue => Exercise.ACACalTemplate.Header2Text.Text = newValue);
			_footerFormattedTextEditor.Initialize(Exercise.ACACalTemplate.FooterText, _lighthouseProject, this,
				newValue => Exercise.ACACalTemplate.FooterText.Text = newValue);

			//Attributes

			_attributesView.Initialize(Exercise, _lighthouseProject, this, null, this);

			//Format 

			//Question

			_questionLayoutComboBox.SelectedIndex = Exercise.ACACalTemplate.Layout ==
													AcaCalibrationQuestionLayout.Horizontal
				? 0
				: 1;
			// AllowEmpty is set before Text so that an empty stored width is shown as empty. Save
			// writes the box text back unchanged, so an empty value is preserved.
			_questionWidthNumericTextBox.AllowEmpty = true;
			// The template stores these widths as strings, and the box shows them as they are. The
			// designer default of "0" is replaced here.
			_questionWidthNumericTextBox.Text = Exercise.ACACalTemplate.QuestWidth;
			_levelBorderNumericTextBox.AllowEmpty = true;
			_levelBorderNumericTextBox.Text = Exercise.ACACalTemplate.LevelBorder;
			_taskWidthNumericTextBox.AllowEmpty = true;
			_taskWidthNumericTextBox.Text = Exercise.ACACalTemplate.TaskWidth;
			_cellPaddingNumericTextBox.AllowEmpty = true;
			_cellPaddingNumericTextBox.Text = Exercise.ACACalTemplate.CellPadding;
			// The combo index must match the Items order set in InitializeComponent: "", Left,
			// Center, Right. Any other alignment value shows as index 0, and Save then writes it
			// back as DEFAULT.
			if (Exercise.ACACalTemplate.TaskAlign == ElementAlignment.DEFAULT)
			{
				_taskAlignComboBox.SelectedIndex = 0;
			}
			else if (Exercise.ACACalTemplate.TaskAlign == ElementAlignment.LEFT)
			{
				_taskAlignComboBox.SelectedIndex = 1;
			}
			else if (Exercise.ACACalTemplate.TaskAlign == ElementAlignment.CENTER)
			{
				_taskAlignComboBox.SelectedIndex = 2;
			}
			else if (Exercise.ACACalTemplate.TaskAlign == ElementAlignment.RIGHT)
			{
				_taskAlignComboBox.SelectedIndex = 3;
			}
			else
			{
				_taskAlignComboBox.SelectedIndex = 0;
			}

			// The picker is initialized before its Color is assigned, the same order used for both
			// alternating colours.
			_alternatingColor1ColorPickerView.Initialize();
			// The colour is a string, and the designer starts it as "". Whatever the template
			// holds is shown unchanged.
			_alternatingColor1ColorPickerView.Color = Exercise.ACACalTemplate.AltColor1;
			_alternatingColor2ColorPickerView.Initialize();
			_alternatingColor2ColorPickerView.Color = Exercise.ACACalTemplate.AltColor2;

			//Calibration

			_levelTextFormatEditor.Initialize(true, null);
			// The level text is one formatted-text value assigned after the editor is initialized.
			// Save reads the editor's FormattedText back.
			_levelTextFormatEditor.FormattedText = Exercise.ACACalTemplate.LevelText;

			// Uses the same index mapping as the task alignment above. Save reverses both mappings
			// in the same way.
			if (Exercise.ACACalTemplate.InputBoxAlign == ElementAlignment.DEFAULT)
			{
				_inputBoxAlignComboBox.SelectedIndex = 0;
			}
			else if (Exercise.ACACalTemplate.InputBoxAlign == ElementAlignment.LEFT)
			{
				_inputBoxAlignComboBox.SelectedIndex = 1;
			}
			else if (Exercise.ACACalTemplate.InputBoxAlign == ElementAlignment.CENTER)
			{
				_inputBoxAlignComboBox.SelectedIndex = 2;
			}
			else if (Exercise.ACACalTemplate.InputBoxAlign == ElementAlignment.RIGHT)
			{
				_inputBoxAlignComboBox.SelectedIndex = 3;
			}
			else
			{
				_inputBoxAlignComboBox.SelectedIndex = 0;
			}

			// The designer limits these boxes to 3 characters. Verify requires the maximum to be
			// greater than the minimum, for example min 0 and max 10.
			_minimumNumericTextBox.Value = Exercise.ACACalTemplate.CalAnchorMin;
			// These are set through Value, not Text, unlike the width boxes. Save converts them
			// back to int.
			_maximumNumericTextBox.Value = Exercise.ACACalTemplate.CalAnchorMax;

			//Design
			_acaExerciseSettingsView.Initialize(Exercise, _lighthouseProject, false, -1);
		}

		#endregion Public Methods

		#region IAttributesUIConfiguration Members

		/// <summary>
		/// The form passes itself as the configuration object to _attributesView.Initialize. These
		/// members answer with fixed help ids and flags.
		/// </summary>
		public string HelpIdEditAttribute => "aca-attribute-text";
		public string HelpIdEditLevel => "aca-level-text";

		/// <summary>
		/// These three flags are fixed at false for this exercise type.
		/// </summary>
		public bool AdvancedTab => false;

		public bool AllowProhibitAllLevels => false;

		public bool NullLevelsTab => false;

		#endregion IAttributesUIConfiguration Members

		#region IProhibitionsUIConfiguration Members

		/// <summary>
		/// A fixed help id for the prohibited-pairs tab.
		/// </summary>
		public string ProhibitedPairsTabHelpId => "aca-prohibitions";

		/// <summary>
		/// Zero is returned for the concepts-per-task limit.
		/// </summary>
		public int MaxConceptsPerTask => 0;

		/// <summary>
		/// Changing prohibitions here is allowed to invalidate the design file.
		/// </summary>
		public bool AllowProhibitionsInvalidateDesignFile => true;

		#endregion IProhibitionsUIConfiguration Members

		#region Methods (9)

		// Public Methods (3) 

		public bool Verify()
		{
			// Checks run in order and stop at the first failure, showing the tab that holds the
			// field. The minimum is checked before the maximum because its Value is cast to double
			// for the comparison.
			if (!_questionWidthNumericTextBox.VerifyIsNumeric(_questionWidthLabel.Text))
			{
				// The format checks stop at the first box that fails, so the user sees only one
				// error per Verify call. VerifyIsNumeric is given the label text to name the
				// field.
				_tabs.SelectedTab = _formatTabPage;
				_questionWidthNumericTextBox.Focus();
				return false;
			}

			if (!_taskWidthNumericTextBox.VerifyIsNumeric(_taskWidthLabel.Text))
			{
				_tabs.SelectedTab = _formatTabPage;
				_taskWidthNumericTextBox.Focus();
				return false;
			}

			if (!_levelBorderNumericTextBox.VerifyIsNumeric(_levelBorderLabel.Text))
			{
				_tabs.SelectedTab = _formatTabPage;
				_levelBorderNumericTextBox.Focus();
				return false;
			}

			if (!_cellPaddingNumericTextBox.VerifyIsNumeric(_cellPaddingLabel.Text))
			{
				_tabs.SelectedTab = _formatTabPage;
				_cellPaddingNumericTextBox.Focus();
				return false;
			}

			// The calibration boxes sit in the Format tab too, inside the second group box. That
			// is why their failures also select _formatTabPage.
			if (!_minimumNumericTextBox.VerifyIsNumeric(_minimumLabel.Text))
			{
				_tabs.SelectedTab = _formatTabPage;
				_minimumNumericTextBox.Focus();
				return false;
			}

			// The minimum's Value is passed as the lower bound. If the minimum box failed above,
			// this line is never reached.
			if (!_maximumNumericTextBox.VerifyGreaterThan(_maximumLabel.Text, (double)_minimumNumericTextBox.Value))
			{
				_tabs.SelectedTab = _formatTabPage;
				_maximumNumericTextBox.Focus();
				return false;
			}

			// The Design tab view checks its own settings last.
			if (!_acaExerciseSettingsView.Verify())
			{
				// Reached only when every numeric box has passed. The alignment combos and colour
				// pickers are never checked, because their values cannot be invalid.
				_tabs.SelectedTab = _designTabPage;
				_acaExerciseSettingsView.Focus();
				return false;
			}

			// True means Save can run: OkButton_Click and PreviewButton_Click both call Save only
			// after this.
			return true;
		}

		/// <summary>
		/// Call only after Verify has returned true. Width and padding texts are stored as typed,
		/// so they are not normalised.
		/// </summary>
		public void Save()
		{
			//Text

			Exercise.ACACalTemplate.Header1Text = _header1FormattedTextEditor.FormattedText;
			// These replace the template text objects with the editors' FormattedText. The change
			// callbacks given in Initialize wrote into the previous objects.
			Exercise.ACACalTemplate.Header2Text = _header2FormattedTextHeader.FormattedText;
			// The footer is replaced the same way as both headers.
			Exercise.ACACalTemplate.FooterText = _footerFormattedTextEditor.FormattedText;

			//Format

			//Question

			Exercise.ACACalTemplate.Layout = _questionLayoutComboBox.SelectedIndex == 0
				? AcaCalibrationQuestionLayout.Horizontal
				: AcaCalibrationQuestionLayout.Vertical;
			// The layout set just above maps index 0 to Horizontal and any other index to
			// Vertical. A layout that Initialize showed as index 1 therefore comes back as
			// Vertical.
			Exercise.ACACalTemplate.QuestWidth = _questionWidthNumericTextBox.Text;
			Exercise.ACACalTemplate.LevelBorder = _levelBorderNumericTextBox.Text;
			Exercise.ACACalTemplate.TaskWidth = _taskWidthNumericTextBox.Text;
			Exercise.ACACalTemplate.CellPadding = _cellPaddingNumericTextBox.Text;
			// The colour strings are copied from the pickers unchanged.
			Exercise.ACACalTemplate.AltColor1 = _alternatingColor1ColorPickerView.Color;
			Exercise.ACACalTemplate.AltColor2 = _alternatingColor2ColorPickerView.Color;
			// Index 0 and any index out of range both save as DEFAULT, which matches how
			// Initialize maps unknown values.
			if (_inputBoxAlignComboBox.SelectedIndex == 0)
			{
				Exercise.ACACalTemplate.InputBoxAlign = ElementAlignment.DEFAULT;
			}
			else if (_inputBoxAlignComboBox.SelectedIndex == 1)
			{
				Exercise.ACACalTemplate.InputBoxAlign = ElementAlignment.LEFT;
			}
			else if (_inputBoxAlignComboBox.SelectedIndex == 2)
			{
				Exercise.ACACalTemplate.InputBoxAlign = ElementAlignment.CENTER;
			}
			else if (_inputBoxAlignComboBox.SelectedIndex == 3)
			{
				Exercise.ACACalTemplate.InputBoxAlign = ElementAlignment.RIGHT;
			}
			else
			{
				Exercise.ACACalTemplate.InputBoxAlign = ElementAlignment.DEFAULT;
			}

			// Same mapping as the input box alignment: indices 1 to 3 give LEFT, CENTER and RIGHT,
			// and anything else gives DEFAULT.
			if (_taskAlignComboBox.SelectedIndex == 0)
			{
				Exercise.ACACalTemplate.TaskAlign = ElementAlignment.DEFAULT;
			}
			else if (_taskAlignComboBox.SelectedIndex == 1)
			{
				Exercise.ACACalTemplate.TaskAlign = ElementAlignment.LEFT;
			}
			else if (_taskAlignComboBox.SelectedIndex == 2)
			{
				Exercise.ACACalTemplate.TaskAlign = ElementAlignment.CENTER;
			}
			else if (_taskAlignComboBox.SelectedIndex == 3)
			{
				Exercise.ACACalTemplate.TaskAlign = ElementAlignment.RIGHT;
			}
			else
			{
				Exercise.ACACalTemplate.TaskAlign = ElementAlignment.DEFAULT;
			}

			//Calibration

			Exercise.ACACalTemplate.LevelText = _levelTextFormatEditor.FormattedText;
			// The designer MaxLength of 3 keeps the typed value short enough for Convert.ToInt32.
			// Verify has already checked that both boxes are numeric.
			Exercise.ACACalTemplate.CalAnchorMin = Convert.ToInt32(_minimumNumericTextBox.Value);
			Exercise.ACACalTemplate.CalAnchorMax = Convert.ToInt32(_maximumNumericTextBox.Value);

			//Design
			_acaExerciseSettingsView.Save();
		}

		/// <summary>
		/// Builds a copy of the project that holds only this exercise, plus one question, and
		/// previews it. Cancellation and IgnoredException end the preview silently.
		/// </summary>
		public void ShowPreview()
		{
			try
			{
				// The copy is built from the exercise as it stands now. In the Preview path that
				// means after Save has written the dialog's values.
				var fauxProject = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, true);
				// The prefix comes from the exercise name. The index is searched in the main
				// project's question list, not in the copy.
				var firstIndex = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaCalibration.GetQuestionPrefix(Exercise.Name));
				// A negative index means the main project has no question with this exercise's
				// calibration prefix, so there is nothing to render.
				if (firstIndex < 0)
				{
					((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
						$"The {QuestionType.AcaCalibration.ToDescription()} template cannot be previewed when there are no questions of this type included in the exercise. You may add questions by clicking on the \"Design\" tab.",
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
					return;
				}

				// A clone of the first matching question is added. It becomes index 0 of the copy,
				// which is the index passed to ShowPreview.
				var qtion = _lighthouseProject.QuestionManager[firstIndex];
				// Only the first question with the prefix is added, so the preview shows a single
				// question however many exist.
				fauxProject.QuestionManager.Add(qtion.Clone());
				fauxProject.ShowPreview(PreviewType.Question, 0, false);
			}
			catch (OperationCanceledException)
			{
			}
			catch (IgnoredException)
			{
			}
		}

		/// <summary>
		/// Maps the selected tab to a help topic id and opens it.
		/// </summary>
		private void AcaCalibrationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			string ids;
			// The cases follow the tab order added in InitializeComponent: Text, Attributes,
			// Format, Design, Skip Logic. Adding or reordering tabs needs a new case here, or the
			// default throws.
			switch (_tabs.SelectedIndex)
			{
				case 0:
					ids = "aca-calibrations-text";
					break;
				case 1:
					ids = "cva-attributes-and-levels";
					break;
				case 2:
					ids = "aca-calibrations-format";
					break;
				case 3:
					ids = "aca-control-parameters";
					break;
				case 4:
					ids = "no-skips-permitted";
					break;
				default:
					throw new NotImplementedException();
			}

			// Runs only after one of the cases has assigned ids. The default case throws instead
			// of reaching here.
			HelpProvider.ShowHelpTopic(ids);
			// Marking the event handled stops Windows Forms from passing the help request on to
			// parent controls.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Opens the rename flow for the calibration question named after this exercise, then
		/// refreshes the title.
		/// </summary>
		private void RenameButton_Click(object sender, EventArgs e)
		{
			// Renaming works on a temporary AcaQuestion built from the exercise name, so the
			// exercise name may change underneath.
			QuestionExtensions.RenameQuestion(new AcaQuestion { Name = Exercise.Name, QuestionType = QuestionType.AcaCalibration }, _lighthouseProject);
			// The title is rebuilt because Exercise.Name may have changed during the rename.
			Text = QuestionType.AcaCalibration.ToDescription() + " - " + Exercise.Name;
		}

		private void AdvancedButton_Click(object sender, EventArgs e)
		{
			// The dialog is seeded with the template's current error string. The other arguments
			// are fixed literals.
			var dialog = new AdvancedQuestionnaireSettingsForm();
			dialog.Initialize(_lighthouseProject, true, false, false, Exercise.ACACalTemplate.ErrorString, "", false, JavaScriptVerificationCallOrder.AFTER, "");
			// A null dialog result counts as not confirmed. The error string is only replaced when
			// the user accepts.
			if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true).GetValueOrDefault())
			{
				Exercise.ACACalTemplate.ErrorString = dialog.ErrorText;
			}
		}

		/// <summary>
		/// Unlike OK, this leaves the form open after saving, so later edits and previews build on
		/// the saved state.
		/// </summary>
		private void PreviewButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The preview renders the saved template, so entries are verified and written to
				// Exercise first. Any exception is shown as a message and does not close the form.
				if (Verify())
				{
					Save();
					// ShowPreview handles its own cancellation and IgnoredException, so only other
					// exceptions reach the catch below.
					ShowPreview();
				}
			}
			catch (Exception ex)
			{
				((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
					$"The following preview error occurred: {ex.Message}",
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
			}
		}

		/// <summary>
		/// If Verify fails, the form stays open with the failing field focused and nothing is
		/// saved.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			if (Verify())
			{
				Save();
				// DialogResult is set before Close so that the caller sees OK.
				DialogResult = DialogResult.OK;
				// Close on a form shown modally returns control to the caller with the result set
				// just above.
				Close();
			}
		}

		/// <summary>
		/// Changes already written by Preview or by the editor callbacks stay on the exercise.
		/// </summary>
		private void CancelButton_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel, so the caller sees Cancel. Nothing is rolled
			// back.
			Close();
		}

		#endregion Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Holds designer components. Dispose releases it only when it has been created.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// The three editors fill the three equal rows of the Question Text tab, and Initialize
		/// ties each to one template text.
		/// </summary>
		private FormattedTextEditorControl _header1FormattedTextEditor;
		private FormattedTextEditorControl _header2FormattedTextHeader;
		private FormattedTextEditorControl _footerFormattedTextEditor;
		private AttributesView _attributesView;
		private ComboBox _inputBoxAlignComboBox;
		/// <summary>
		/// The minimum and maximum boxes are limited to 3 characters and start as "0" until
		/// Initialize sets their Value.
		/// </summary>
		private NumericTextBox _minimumNumericTextBox;
		private NumericTextBox _maximumNumericTextBox;
		private Label _minimumLabel;
		private Label _maximumLabel;
		private Label _inputBoxAlignLabel;
		private GroupBox _calibrationFormatGroupBox;
		private ComboBox _questionLayoutComboBox;
		private ComboBox _taskAlignComboBox;
		/// <summary>
		/// The four format boxes allow 4 characters, start as "0", and are set to allow empty text
		/// in Initialize.
		/// </summary>
		private NumericTextBox _questionWidthNumericTextBox;
		private NumericTextBox _levelBorderNumericTextBox;
		private NumericTextBox _taskWidthNumericTextBox;
		private NumericTextBox _cellPaddingNumericTextBox;
		/// <summary>
		/// The two pickers show captions for alternating concept colours 1 and 2, and Initialize
		/// sets up each one before setting its Color.
		/// </summary>
		private ColorPickerView _alternatingColor1ColorPickerView;
		private ColorPickerView _alternatingColor2ColorPickerView;
		private Label _questionLayoutLabel;
		private Label _taskAlignLabel;
		private Label _cellPaddingLabel;
		private Label _taskWidthLabel;
		private Label _levelBorderLabel;
		private Label _questionWidthLabel;
		private GroupBox _questionFormatGroupBox;
		/// <summary>
		/// Hosts the Design tab. The form delegates its Initialize, Verify and Save to this view.
		/// </summary>
		private AcaExerciseSettingsView _acaExerciseSettingsView;
		private Button _renameButton;
		private Button _advancedButton;
		private Button _previewButton;
		private Button _okButton;
		private Button _cancelButton;
		private Label _skipLogicLabel;
		private TabPage _questionTextTabPage;
		private TabPage _attributesTabPage;
		private TabPage _formatTabPage;
		private TabPage _designTabPage;
		private TabPage _skipLogicTabPage;
		/// <summary>
		/// The tab pages are added in the order Question Text, Attributes, Format, Design, Skip
		/// Logic. The help handler's cases rely on that index order.
		/// </summary>
		private TabControl _tabs;
		private Label _noteLabel;
		/// <summary>
		/// Shows no label of its own, because the separate Level Text label sits beside it.
		/// </summary>
		private MiniFormattedTextEditorControl _levelTextFormatEditor;
		private Label _levelTextLabel;
		private TableLayoutPanel _mainTableLayoutPanel;
		private TableLayoutPanel _questionTextTableLayoutPanel;
		private TableLayoutPanel _formatTableLayoutPanel;

		/// <summary>
		/// Disposes the components container when disposing is true, then lets the base form
		/// dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out every control, fills the combo boxes in the order that Initialize
		/// and Save index into, and wires the button and help handlers. The Cancel button carries
		/// DialogResult.Cancel, and the form uses OK and Cancel as its accept and cancel buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaCalibrationForm));
			this._header1FormattedTextEditor = new FormattedTextEditorControl();
			this._header2FormattedTextHeader = new FormattedTextEditorControl();
			this._footerFormattedTextEditor = new FormattedTextEditorControl();
			this._attributesView = new AttributesView();
			this._calibrationFormatGroupBox = new System.Windows.Forms.GroupBox();
			this._levelTextLabel = new System.Windows.Forms.Label();
			this._inputBoxAlignComboBox = new System.Windows.Forms.ComboBox();
			this._levelTextFormatEditor = new MiniFormattedTextEditorControl();
			this._minimumNumericTextBox = new NumericTextBox();
			this._maximumNumericTextBox = new NumericTextBox();
			this._minimumLabel = new System.Windows.Forms.Label();
			this._maximumLabel = new System.Windows.Forms.Label();
			this._inputBoxAlignLabel = new System.Windows.Forms.Label();
			this._questionFormatGroupBox = new System.Windows.Forms.GroupBox();
			this._questionLayoutComboBox = new System.Windows.Forms.ComboBox();
			this._taskAlignComboBox = new System.Windows.Forms.ComboBox();
			this._questionWidthNumericTextBox = new NumericTextBox();
			this._levelBorderNumericTextBox = new NumericTextBox();
			this._taskWidthNumericTextBox = new NumericTextBox();
			this._cellPaddingNumericTextBox = new NumericTextBox();
			this._alternatingColor1ColorPickerView = new ColorPickerView();
			this._alternatingColor2ColorPickerView = new ColorPickerView();
			this._questionLayoutLabel = new System.Windows.Forms.Label();
			this._taskAlignLabel = new System.Windows.Forms.Label();
			this._cellPaddingLabel = new System.Windows.Forms.Label();
			this._taskWidthLabel = new System.Windows.Forms.Label();
			this._levelBorderLabel = new System.Windows.Forms.Label();
			this._questionWidthLabel = new System.Windows.Forms.Label();
			this._acaExerciseSettingsView = new AcaExerciseSettingsView();
			this._renameButton = new System.Windows.Forms.Button();
			this._advancedButton = new System.Windows.Forms.Button();
			this._previewButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._skipLogicLabel = new System.Windows.Forms.Label();
			this._tabs = new System.Windows.Forms.TabControl();
			this._questionTextTabPage = new System.Windows.Forms.TabPage();
			this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._attributesTabPage = new System.Windows.Forms.TabPage();
			this._formatTabPage = new System.Windows.Forms.TabPage();
			this._formatTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._designTabPage = new System.Windows.Forms.TabPage();
			this._skipLogicTabPage = new System.Windows.Forms.TabPage();
			this._noteLabel = new System.Windows.Forms.Label();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._calibrationFormatGroupBox.SuspendLayout();
			this._questionFormatGroupBox.SuspendLayout();
			this._tabs.SuspendLayout();
			this._questionTextTabPage.SuspendLayout();
			this._questionTextTableLayoutPanel.SuspendLayout();
			this._attributesTabPage.SuspendLayout();
			this._formatTabPage.SuspendLayout();
			this._formatTableLayoutPanel.SuspendLayout();
			this._designTabPage.SuspendLayout();
			this._skipLogicTabPage.SuspendLayout();
			this._mainTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _header1FormattedTextEditor
			// 
			this._header1FormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._header1FormattedTextEditor.Label = "Header 1";
			this._header1FormattedTextEditor.Location = new System.Drawing.Point(3, 3);
			this._header1FormattedTextEditor.Name = "_header1FormattedTextEditor";
			this._header1FormattedTextEditor.Size = new System.Drawing.Size(754, 156);
			this._header1FormattedTextEditor.TabIndex = 0;
			// 
			// _header2FormattedTextHeader
			// 
			this._header2FormattedTextHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this._header2FormattedTextHeader.Label = "Header 2";
			this._header2FormattedTextHeader.Location = new System.Drawing.Point(3, 165);
			this._header2FormattedTextHeader.Name = "_header2FormattedTextHeader";
			this._header2FormattedTextHeader.Size = new System.Drawing.Size(754, 156);
			this._header2FormattedTextHeader.TabIndex = 1;
			// 
			// _footerFormattedTextEditor
			// 
			this._footerFormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._footerFormattedTextEditor.Label = "Footer";
			this._footerFormattedTextEditor.Location = new System.Drawing.Point(3, 327);
			this._footerFormattedTextEditor.Name = "_footerFormattedTextEditor";
			this._footerFormattedTextEditor.Size = new System.Drawing.Size(754, 158);
			this._footerFormattedTextEditor.TabIndex = 2;
			// 
			// _attributesView
			// 
			this._attributesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._attributesView.Location = new System.Drawing.Point(0, 0);
			this._attributesView.Name = "_attributesView";
			this._attributesView.Size = new System.Drawing.Size(192, 74);
			this._attributesView.TabIndex = 0;
			// 
			// _calibrationFormatGroupBox
			// 
			this._calibrationFormatGroupBox.Controls.Add(this._levelTextLabel);
			this._calibrationFormatGroupBox.Controls.Add(this._inputBoxAlignComboBox);
			this._calibrationFormatGroupBox.Controls.Add(this._levelTextFormatEditor);
			this._calibrationFormatGroupBox.Controls.Add(this._minimumNumericTextBox);
			this._calibrationFormatGroupBox.Controls.Add(this._maximumNumericTextBox);
			this._calibrationFormatGroupBox.Controls.Add(this._minimumLabel);
			this._calibrationFormatGroupBox.Controls.Add(this._maximumLabel);
			this._calibrationFormatGroupBox.Controls.Add(this._inputBoxAlignLabel);
			this._calibrationFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._calibrationFormatGroupBox.Location = new System.Drawing.Point(3, 250);
			this._calibrationFormatGroupBox.Name = "_calibrationFormatGroupBox";
			this._calibrationFormatGroupBox.Size = new System.Drawing.Size(186, 185);
			this._calibrationFormatGroupBox.TabIndex = 1;
			this._calibrationFormatGroupBox.TabStop = false;
			this._calibrationFormatGroupBox.Text = "ACA Calibration Format";
			// 
			// _levelTextLabel
			// 
			this._levelTextLabel.Location = new System.Drawing.Point(200, 29);
			this._levelTextLabel.Name = "_levelTextLabel";
			this._levelTextLabel.Size = new System.Drawing.Size(57, 33);
			this._levelTextLabel.TabIndex = 0;
			this._levelTextLabel.Text = "Level Text";
			this._levelTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _inputBoxAlignComboBox
			// 
			this._inputBoxAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._inputBoxAlignComboBox.Items.AddRange(new object[] {
			"",
			"Left",
			"Center",
			"Right"});
			this._inputBoxAlignComboBox.Location = new System.Drawing.Point(264, 72);
			this._inputBoxAlignComboBox.Name = "_inputBoxAlignComboBox";
			this._inputBoxAlignComboBox.Size = new System.Drawing.Size(65, 21);
			this._inputBoxAlignComboBox.TabIndex = 3;
			// 
			// _levelTextFormatEditor
			// 
			this._levelTextFormatEditor.AutoSize = true;
			this._levelTextFormatEditor.Label = "Level Text";
			this._levelTextFormatEditor.Location = new System.Drawing.Point(264, 29);
			this._levelTextFormatEditor.Name = "_levelTextFormatEditor";
			this._levelTextFormatEditor.ShowLabel = false;
			this._levelTextFormatEditor.Size = new System.Drawing.Size(33, 33);
			this._levelTextFormatEditor.TabIndex = 1;
			// 
			// _minimumNumericTextBox
			// 
			this._minimumNumericTextBox.Location = new System.Drawing.Point(264, 112);
			this._minimumNumericTextBox.MaxLength = 3;
			this._minimumNumericTextBox.Name = "_minimumNumericTextBox";
			this._minimumNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._minimumNumericTextBox.TabIndex = 5;
			this._minimumNumericTextBox.Text = "0";
			this._minimumNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _maximumNumericTextBox
			// 
			this._maximumNumericTextBox.Location = new System.Drawing.Point(264, 144);
			this._maximumNumericTextBox.MaxLength = 3;
			this._maximumNumericTextBox.Name = "_maximumNumericTextBox";
			this._maximumNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._maximumNumericTextBox.TabIndex = 7;
			this._maximumNumericTextBox.Text = "0";
			this._maximumNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _minimumLabel
			// 
			this._minimumLabel.Location = new System.Drawing.Point(120, 112);
			this._minimumLabel.Name = "_minimumLabel";
			this._minimumLabel.Size = new System.Drawing.Size(137, 20);
			this._minimumLabel.TabIndex = 4;
			this._minimumLabel.Text = "Minimum Response";
			this._minimumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _maximumLabel
			// 
			this._maximumLabel.Location = new System.Drawing.Point(128, 144);
			this._maximumLabel.Name = "_maximumLabel";
			this._maximumLabel.Size = new System.Drawing.Size(129, 20);
			this._maximumLabel.TabIndex = 6;
			this._maximumLabel.Text = "Maximum Response";
			this._maximumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _inputBoxAlignLabel
			// 
			this._inputBoxAlignLabel.Location = new System.Drawing.Point(128, 72);
			this._inputBoxAlignLabel.Name = "_inputBoxAlignLabel";
			this._inputBoxAlignLabel.Size = new System.Drawing.Size(129, 21);
			this._inputBoxAlignLabel.TabIndex = 2;
			this._inputBoxAlignLabel.Text = "Input Box Justification";
			this._inputBoxAlignLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _questionFormatGroupBox
			// 
			this._questionFormatGroupBox.Controls.Add(this._questionLayoutComboBox);
			this._questionFormatGroupBox.Controls.Add(this._taskAlignComboBox);
			this._questionFormatGroupBox.Controls.Add(this._questionWidthNumericTextBox);
			this._questionFormatGroupBox.Controls.Add(this._levelBorderNumericTextBox);
			this._questionFormatGroupBox.Controls.Add(this._taskWidthNumericTextBox);
			this._questionFormatGroupBox.Controls.Add(this._cellPaddingNumericTextBox);
			this._questionFormatGroupBox.Controls.Add(this._alternatingColor1ColorPickerView);
			this._questionFormatGroupBox.Controls.Add(this._alternatingColor2ColorPickerView);
			this._questionFormatGroupBox.Controls.Add(this._questionLayoutLabel);
			this._questionFormatGroupBox.Controls.Add(this._taskAlignLabel);
			this._questionFormatGroupBox.Controls.Add(this._cellPaddingLabel);
			this._questionFormatGroupBox.Controls.Add(this._taskWidthLabel);
			this._questionFormatGroupBox.Controls.Add(this._levelBorderLabel);
			this._questionFormatGroupBox.Controls.Add(this._questionWidthLabel);
			this._questionFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._questionFormatGroupBox.Location = new System.Drawing.Point(3, 3);
			this._questionFormatGroupBox.Name = "_questionFormatGroupBox";
			this._questionFormatGroupBox.Size = new System.Drawing.Size(186, 241);
			this._questionFormatGroupBox.TabIndex = 0;
			this._questionFormatGroupBox.TabStop = false;
			this._questionFormatGroupBox.Text = "Question Format";
			// 
			// _questionLayoutComboBox
			// 
			this._questionLayoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._questionLayoutComboBox.Items.AddRange(new object[] {
			"Horizontal",
			"Vertical"});
			this._questionLayoutComboBox.Location = new System.Drawing.Point(264, 28);
			this._questionLayoutComboBox.Name = "_questionLayoutComboBox";
			this._questionLayoutComboBox.Size = new System.Drawing.Size(73, 21);
			this._questionLayoutComboBox.TabIndex = 1;
			// 
			// _taskAlignComboBox
			// 
			this._taskAlignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._taskAlignComboBox.Items.AddRange(new object[] {
			"",
			"Left",
			"Center",
			"Right"});
			this._taskAlignComboBox.Location = new System.Drawing.Point(264, 160);
			this._taskAlignComboBox.Name = "_taskAlignComboBox";
			this._taskAlignComboBox.Size = new System.Drawing.Size(65, 21);
			this._taskAlignComboBox.TabIndex = 9;
			// 
			// _questionWidthNumericTextBox
			// 
			this._questionWidthNumericTextBox.Location = new System.Drawing.Point(264, 64);
			this._questionWidthNumericTextBox.MaxLength = 4;
			this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
			this._questionWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._questionWidthNumericTextBox.TabIndex = 3;
			this._questionWidthNumericTextBox.Text = "0";
			this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _levelBorderNumericTextBox
			// 
			this._levelBorderNumericTextBox.Location = new System.Drawing.Point(264, 128);
			this._levelBorderNumericTextBox.MaxLength = 4;
			this._levelBorderNumericTextBox.Name = "_levelBorderNumericTextBox";
			this._levelBorderNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._levelBorderNumericTextBox.TabIndex = 7;
			this._levelBorderNumericTextBox.Text = "0";
			this._levelBorderNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _taskWidthNumericTextBox
			// 
			this._taskWidthNumericTextBox.Location = new System.Drawing.Point(264, 96);
			this._taskWidthNumericTextBox.MaxLength = 4;
			this._taskWidthNumericTextBox.Name = "_taskWidthNumericTextBox";
			this._taskWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._taskWidthNumericTextBox.TabIndex = 5;
			this._taskWidthNumericTextBox.Text = "0";
			this._taskWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _cellPaddingNumericTextBox
			// 
			this._cellPaddingNumericTextBox.Location = new System.Drawing.Point(264, 192);
			this._cellPaddingNumericTextBox.MaxLength = 4;
			this._cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
			this._cellPaddingNumericTextBox.Size = new System.Drawing.Size(41, 20);
			this._cellPaddingNumericTextBox.TabIndex = 11;
			this._cellPaddingNumericTextBox.Text = "0";
			this._cellPaddingNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _alternatingColor1ColorPickerView
			// 
			this._alternatingColor1ColorPickerView.AutoSize = true;
			this._alternatingColor1ColorPickerView.Caption = "Alternating Concept Color 1";
			this._alternatingColor1ColorPickerView.Color = "";
			this._alternatingColor1ColorPickerView.Location = new System.Drawing.Point(352, 40);
			this._alternatingColor1ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
			this._alternatingColor1ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
			this._alternatingColor1ColorPickerView.Name = "_alternatingColor1ColorPickerView";
			this._alternatingColor1ColorPickerView.Size = new System.Drawing.Size(233, 32);
			this._alternatingColor1ColorPickerView.TabIndex = 12;
			// 
			// _alternatingColor2ColorPickerView
			// 
			this._alternatingColor2ColorPickerView.AutoSize = true;
			this._alternatingColor2ColorPickerView.Caption = "Alternating Concept Color 2";
			this._alternatingColor2ColorPickerView.Color = "";
			this._alternatingColor2ColorPickerView.Location = new System.Drawing.Point(360, 80);
			this._alternatingColor2ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
			this._alternatingColor2ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
			this._alternatingColor2ColorPickerView.Name = "_alternatingColor2ColorPickerView";
			this._alternatingColor2ColorPickerView.Size = new System.Drawing.Size(225, 32);
			this._alternatingColor2ColorPickerView.TabIndex = 13;
			// 
			// _questionLayoutLabel
			// 
			this._questionLayoutLabel.Location = new System.Drawing.Point(96, 28);
			this._questionLayoutLabel.Name = "_questionLayoutLabel";
			this._questionLayoutLabel.Size = new System.Drawing.Size(161, 21);
			this._questionLayoutLabel.TabIndex = 0;
			this._questionLayoutLabel.Text = "Question Layout";
			this._questionLayoutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _taskAlignLabel
			// 
			this._taskAlignLabel.Location = new System.Drawing.Point(152, 160);
			this._taskAlignLabel.Name = "_taskAlignLabel";
			this._taskAlignLabel.Size = new System.Drawing.Size(105, 21);
			this._taskAlignLabel.TabIndex = 8;
			this._taskAlignLabel.Text = "Task Alignment";
			this._taskAlignLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _cellPaddingLabel
			// 
			this._cellPaddingLabel.Location = new System.Drawing.Point(144, 192);
			this._cellPaddingLabel.Name = "_cellPaddingLabel";
			this._cellPaddingLabel.Size = new System.Drawing.Size(113, 20);
			this._cellPaddingLabel.TabIndex = 10;
			this._cellPaddingLabel.Text = "Cell Padding (pixels)";
			this._cellPaddingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _taskWidthLabel
			// 
			this._taskWidthLabel.Location = new System.Drawing.Point(128, 96);
			this._taskWidthLabel.Name = "_taskWidthLabel";
			this._taskWidthLabel.Size = new System.Drawing.Size(129, 20);
			this._taskWidthLabel.TabIndex = 4;
			this._taskWidthLabel.Text = "Task Width (pixels)";
			this._taskWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _levelBorderLabel
			// 
			this._levelBorderLabel.Location = new System.Drawing.Point(88, 128);
			this._levelBorderLabel.Name = "_levelBorderLabel";
			this._levelBorderLabel.Size = new System.Drawing.Size(169, 20);
			this._levelBorderLabel.TabIndex = 6;
			this._levelBorderLabel.Text = "Level Border (pixels)";
			this._levelBorderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _questionWidthLabel
			// 
			this._questionWidthLabel.Location = new System.Drawing.Point(96, 64);
			this._questionWidthLabel.Name = "_questionWidthLabel";
			this._questionWidthLabel.Size = new System.Drawing.Size(161, 20);
			this._questionWidthLabel.TabIndex = 2;
			this._questionWidthLabel.Text = "Question Width (pixels)";
			this._questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _acaExerciseSettingsView
			// 
			this._acaExerciseSettingsView.AutoScroll = true;
			this._acaExerciseSettingsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._acaExerciseSettingsView.Location = new System.Drawing.Point(0, 0);
			this._acaExerciseSettingsView.Name = "_acaExerciseSettingsView";
			this._acaExerciseSettingsView.Size = new System.Drawing.Size(192, 74);
			this._acaExerciseSettingsView.TabIndex = 0;
			// 
			// _renameButton
			// 
			this._renameButton.Location = new System.Drawing.Point(3, 523);
			this._renameButton.Name = "_renameButton";
			this._renameButton.Size = new System.Drawing.Size(89, 25);
			this._renameButton.TabIndex = 1;
			this._renameButton.Text = "&Rename...";
			this._renameButton.UseVisualStyleBackColor = true;
			this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
			// 
			// _advancedButton
			// 
			this._advancedButton.Location = new System.Drawing.Point(98, 523);
			this._advancedButton.Name = "_advancedButton";
			this._advancedButton.Size = new System.Drawing.Size(89, 25);
			this._advancedButton.TabIndex = 2;
			this._advancedButton.Text = "&Advanced...";
			this._advancedButton.UseVisualStyleBackColor = true;
			this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
			// 
			// _previewButton
			// 
			this._previewButton.Location = new System.Drawing.Point(478, 523);
			this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._previewButton.Name = "_previewButton";
			this._previewButton.Size = new System.Drawing.Size(89, 25);
			this._previewButton.TabIndex = 4;
			this._previewButton.Text = "&Preview...";
			this._previewButton.UseVisualStyleBackColor = true;
			this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
			// 
			// _okButton
			// 
			this._okButton.Location = new System.Drawing.Point(580, 523);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(89, 25);
			this._okButton.TabIndex = 5;
			this._okButton.Text = "&OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(675, 523);
			this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(89, 25);
			this._cancelButton.TabIndex = 6;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// _skipLogicLabel
			// 
			this._skipLogicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._skipLogicLabel.Location = new System.Drawing.Point(0, 0);
			this._skipLogicLabel.Name = "_skipLogicLabel";
			this._skipLogicLabel.Padding = new System.Windows.Forms.Padding(10);
			this._skipLogicLabel.Size = new System.Drawing.Size(192, 74);
			this._skipLogicLabel.TabIndex = 0;
			this._skipLogicLabel.Text = resources.GetString("_skipLogicLabel.Text");
			// 
			// _tabs
			// 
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
			// 
			// _questionTextTabPage
			// 
			this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
			this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
			this._questionTextTabPage.Name = "_questionTextTabPage";
			this._questionTextTabPage.Size = new System.Drawing.Size(760, 488);
			this._questionTextTabPage.TabIndex = 0;
			this._questionTextTabPage.Text = "Question Text";
			// 
			// _questionTextTableLayoutPanel
			// 
			this._questionTextTableLayoutPanel.ColumnCount = 1;
			this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditor, 0, 0);
			this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditor, 0, 2);
			this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextHeader, 0, 1);
			this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
			this._questionTextTableLayoutPanel.RowCount = 3;
			this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
			this._questionTextTableLayoutPanel.TabIndex = 0;
			// 
			// _attributesTabPage
			// 
			this._attributesTabPage.Controls.Add(this._attributesView);
			this._attributesTabPage.Location = new System.Drawing.Point(4, 22);
			this._attributesTabPage.Name = "_attributesTabPage";
			this._attributesTabPage.Size = new System.Drawing.Size(192, 74);
			this._attributesTabPage.TabIndex = 1;
			this._attributesTabPage.Text = "Attributes";
			// 
			// _formatTabPage
			// 
			this._formatTabPage.Controls.Add(this._formatTableLayoutPanel);
			this._formatTabPage.Location = new System.Drawing.Point(4, 22);
			this._formatTabPage.Name = "_formatTabPage";
			this._formatTabPage.Size = new System.Drawing.Size(192, 74);
			this._formatTabPage.TabIndex = 2;
			this._formatTabPage.Text = "Format";
			// 
			// _formatTableLayoutPanel
			// 
			this._formatTableLayoutPanel.ColumnCount = 1;
			this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._formatTableLayoutPanel.Controls.Add(this._questionFormatGroupBox, 0, 0);
			this._formatTableLayoutPanel.Controls.Add(this._calibrationFormatGroupBox, 0, 1);
			this._formatTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._formatTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
			this._formatTableLayoutPanel.RowCount = 3;
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._formatTableLayoutPanel.Size = new System.Drawing.Size(192, 74);
			this._formatTableLayoutPanel.TabIndex = 2;
			// 
			// _designTabPage
			// 
			this._designTabPage.Controls.Add(this._acaExerciseSettingsView);
			this._designTabPage.Location = new System.Drawing.Point(4, 22);
			this._designTabPage.Name = "_designTabPage";
			this._designTabPage.Size = new System.Drawing.Size(192, 74);
			this._designTabPage.TabIndex = 3;
			this._designTabPage.Text = "Design";
			// 
			// _skipLogicTabPage
			// 
			this._skipLogicTabPage.Controls.Add(this._skipLogicLabel);
			this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
			this._skipLogicTabPage.Name = "_skipLogicTabPage";
			this._skipLogicTabPage.Size = new System.Drawing.Size(192, 74);
			this._skipLogicTabPage.TabIndex = 4;
			this._skipLogicTabPage.Text = "Skip Logic";
			// 
			// _noteLabel
			// 
			this._noteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._noteLabel.Location = new System.Drawing.Point(193, 520);
			this._noteLabel.Name = "_noteLabel";
			this._noteLabel.Size = new System.Drawing.Size(279, 31);
			this._noteLabel.TabIndex = 3;
			this._noteLabel.Text = "Note: Every ACA Calibration question uses this format.";
			this._noteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.ColumnCount = 6;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
			this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
			this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
			this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
			this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
			this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
			this._mainTableLayoutPanel.Controls.Add(this._noteLabel, 2, 1);
			this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 2;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
			this._mainTableLayoutPanel.TabIndex = 0;
			// 
			// AcaCalibrationForm
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.ControlBox = false;
			this.Controls.Add(this._mainTableLayoutPanel);
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "AcaCalibrationForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ACA Calibration Questions";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcaCalibrationForm_HelpRequested);
			this._calibrationFormatGroupBox.ResumeLayout(false);
			this._calibrationFormatGroupBox.PerformLayout();
			this._questionFormatGroupBox.ResumeLayout(false);
			this._questionFormatGroupBox.PerformLayout();
			this._tabs.ResumeLayout(false);
			this._questionTextTabPage.ResumeLayout(false);
			this._questionTextTableLayoutPanel.ResumeLayout(false);
			this._attributesTabPage.ResumeLayout(false);
			this._formatTabPage.ResumeLayout(false);
			this._formatTableLayoutPanel.ResumeLayout(false);
			this._designTabPage.ResumeLayout(false);
			this._skipLogicTabPage.ResumeLayout(false);
			this._mainTableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
