/*
 * Stores the layout, label, scale and text settings of a rating question and moves them between
 * four places: a settings view, a versioned study file, a question dictionary for the survey
 * writer, and script verification. GetSettingsUI creates the view, Populate fills it from the
 * properties, Verify checks it, and Save copies the edited values back, so Populate runs on a view
 * before the user edits it and Save runs after Verify passes. Load and Save on StudyFile read and
 * write the fields in one fixed order, keyed by a leading version number. GetQstObject and
 * StudyVerify both pass the text fields through the same symbol table and configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Models
{
	/// <summary>
	/// Acts as a leaf study node and a previewable template. The constructor gives every property a
	/// non-null value, so the export and save paths can call members on the FormattedText fields
	/// and the ScaleText list straight away.
	/// </summary>
	public class CAcbcCalibrationTemplate : StorableModel<CAcbcCalibrationTemplate>, IAcbcQuestionTemplate, IStudyNode, ISupportSurveyPreviewMode
	{
		//Constructors
		public CAcbcCalibrationTemplate()
		{
			// DEFAULT here means "defer": a DEFAULT TaskAlign emits no task_align key, and a
			// DEFAULT ShowAttributeColumn follows the exercise's ShowAttLabels flag in
			// GetQstObject.
			this.TaskAlign = EAlign.Enum.DEFAULT;
			this.ScaleDisplayDirection = ESequenceOrder.Enum.HIGH_TO_LOW;
			this.ScaleType = EInputType.Enum.RADIO;
			this.ShowAttributeColumn = EYesNo.Enum.DEFAULT;

			// An empty string means "not set": GetQstObject leaves the matching key out of the
			// dictionary instead of writing an empty value.
			this.AttColWidth = "";
			this.QuestionWidth = "";
			this.TaskWidth = "";
			this.CellBorder = "";
			this.CellPadding = "";
			this.ConceptBorder = "";

			this.AttLabels = new FormattedText();
			this.LevLabels = new FormattedText();
			// The labels run from lowest to highest intent. Entry i is exported with value i + 1,
			// so "Definitely Would Not" scores 1 and "Definitely Would" scores 5, whichever
			// display direction is chosen.
			this.ScaleText = new List<string>
				{
						"Definitely Would Not",
						"Probably Would Not",
						"Might or Might Not",
						"Probably Would",
						"Definitely Would"
				};
			this.ScaleTextFormatting = new FormattedText();

            this.ErrorText = "";
			this.FooterText = new FormattedText();
			// The header texts embed [%...%] script calls, which pass through the symbol table and
			// configuration when the question is exported.
			this.Header1Text = new FormattedText
				{ Text = "How likely would you be to purchase this XXXXXX?<br>[%ACBCCalibrationText()%]"};
			this.Header2Text = new FormattedText { Text = "([%ACBCCurrentCalibration()%] of [%ACBCNumCalibrations()%])" };

			// The concept texts are exported only when nonempty, as winner_text and byo_text.
			this.BestConceptText = "(This is the XXXXXX you selected as best among those I showed you.)";
			this.ByoConceptText = "(This is the original XXXXXX you configured)";
			this.ComboDefaultText = "Choose One";
		}

		//Methods
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			// Resets every property to the same values the constructor sets, so a preview shows
			// the default layout whatever the user has saved. Any change to the constructor
			// defaults has to be repeated here to keep the two in step.
			this.TaskAlign = EAlign.Enum.DEFAULT;
			this.ScaleDisplayDirection = ESequenceOrder.Enum.HIGH_TO_LOW;
			this.ScaleType = EInputType.Enum.RADIO;
			this.ShowAttributeColumn = EYesNo.Enum.DEFAULT;

			this.AttColWidth = "";
			this.QuestionWidth = "";
			this.TaskWidth = "";
			this.CellBorder = "";
			this.CellPadding = "";
			this.ConceptBorder = "";

			this.AttLabels = new FormattedText();
			this.LevLabels = new FormattedText();
			this.ScaleText = new List<string>
				{
						"Definitely Would Not",
						"Probably Would Not",
						"Might or Might Not",
						"Probably Would",
						"Definitely Would"
				};
			this.ScaleTextFormatting = new FormattedText();

            this.ErrorText = "";
			this.FooterText = new FormattedText();
			this.Header1Text = new FormattedText
				{ Text = "How likely would you be to purchase this XXXXXX?<br>[%ACBCCalibrationText()%]"};
			this.Header2Text = new FormattedText { Text = "([%ACBCCurrentCalibration()%] of [%ACBCNumCalibrations()%])" };

			this.BestConceptText = "(This is the XXXXXX you selected as best among those I showed you.)";
			this.ByoConceptText = "(This is the original XXXXXX you configured)";
			this.ComboDefaultText = "Choose One";
		}
		
		//File Version
		private const int CurrentFileVersion = 4;
		
		//IAcbcQuestionTemplate Properties
		public string HelpId
			{ get { return "acbc-calibration-question-settings"; } }
		//IAcbcQuestionTemplate Methods
		/// <summary>
		/// Returns the UserControl that will be used in the
		/// Attribute List's settings Dialog
		/// </summary>
		/// <returns>UserControl</returns>
		public UserControl GetSettingsUI(ILighthouseProject lighthouseProject, Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService)
		{
			// A fresh view is built and initialized on each call. Populate, Verify and Save all
			// cast their control argument back to this view type.
			var settingsView = new AcbcCalibrationSettingsView();
			settingsView.Initialize(lighthouseProject, dialogService);
			return settingsView;
		}

		/// <summary>
		/// method to populate question settings
		/// </summary>
		/// <param name="ctlSettingsUI">control to use to populate</param>
		/// <param name="oAttributeListManager">Attribute List Manager</param>
		public void Populate(
				ILighthouseProject lighthouseProject,
				Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService,
				UserControl ctlSettingsUI,
				AcbcAttributeListManager oAttributeListManager)
		{
			// The explicit cast throws InvalidCastException if the control is not an
			// AcbcCalibrationSettingsView, so the caller must pass the view from GetSettingsUI.
			var oSettingsUI = (AcbcCalibrationSettingsView)ctlSettingsUI;
			
			oSettingsUI.txtQuestionWidth.Text = this.QuestionWidth;
			oSettingsUI.txtTaskWidth.Text = this.TaskWidth;
			// Items are appended to whatever the combo already holds. The option list has to be
			// filled before SelectedIndex is set, because the index mapped from the enum points
			// into that list.
			oSettingsUI.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
			oSettingsUI.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(this.TaskAlign);
			oSettingsUI.txtCellPadding.Text = this.CellPadding;
			oSettingsUI.txtCellBorder.Text = this.CellBorder;
			oSettingsUI.txtConceptBorder.Text = this.ConceptBorder;

			oSettingsUI.ctlByoConceptText.Text = this.ByoConceptText;
			oSettingsUI.ctlBestConceptText.Text = this.BestConceptText;

            oSettingsUI.cboShowAttributeColumn.Items.AddRange(EYesNo.GetOptions());
			oSettingsUI.cboShowAttributeColumn.SelectedIndex = EYesNo.EnumToOption(this.ShowAttributeColumn);
			oSettingsUI.ctlAttColWidth.Text = this.AttColWidth;
			oSettingsUI.ctlAttLabels.FormattedText = this.AttLabels;
			oSettingsUI.ctlLevLabels.FormattedText = this.LevLabels;

			// Hands the view a new list, so the view and the model never share one List instance
			// while the user edits the scale.
			oSettingsUI.ScaleText = this.ScaleText.Select(x => x.Copy()).ToList();

			oSettingsUI.cboScaleDisplayDirection.Items.AddRange(ESequenceOrder.GetPurchaseIntentDisplayOptions());
			oSettingsUI.cboScaleDisplayDirection.SelectedIndex = ESequenceOrder.EnumToPurchaseIntentDisplayOption(this.ScaleDisplayDirection);
			oSettingsUI.cboScaleType.Items.AddRange(EInputType.GetOptions());
			oSettingsUI.cboScaleType.SelectedIndex = EInputType.EnumToOption(this.ScaleType);
			oSettingsUI.ctlScaleTextFormatting.FormattedText = this.ScaleTextFormatting;
			oSettingsUI.ctlComboDefaultText.Text = this.ComboDefaultText;
		}

		/// <summary>
		/// method to save question settings to the Attribute List
		/// </summary>
		/// <param name="ctlSettingsUI">control to use to save</param>
		public void Save(UserControl ctlSettingsUI)
		{
			// Reverses Populate field by field. Combo indexes go back through the inverse mapping
			// functions, for example LcrOptionToEnum for EnumToLcrOption.
			AcbcCalibrationSettingsView oSettingsUI = (AcbcCalibrationSettingsView)ctlSettingsUI;

			this.QuestionWidth = oSettingsUI.txtQuestionWidth.Text;
			this.TaskWidth = oSettingsUI.txtTaskWidth.Text;
			this.TaskAlign = EAlign.LcrOptionToEnum(oSettingsUI.cboTaskAlign.SelectedIndex);
			this.CellPadding = oSettingsUI.txtCellPadding.Text;
			this.CellBorder = oSettingsUI.txtCellBorder.Text;
			this.ConceptBorder = oSettingsUI.txtConceptBorder.Text;

			this.ByoConceptText = oSettingsUI.ctlByoConceptText.Text;
			this.BestConceptText = oSettingsUI.ctlBestConceptText.Text;

			this.ShowAttributeColumn = EYesNo.OptionToEnum(oSettingsUI.cboShowAttributeColumn.SelectedIndex);
			this.AttColWidth = oSettingsUI.ctlAttColWidth.Text;
			this.AttLabels = oSettingsUI.ctlAttLabels.FormattedText;
			this.LevLabels = oSettingsUI.ctlLevLabels.FormattedText;

			// Builds a new list again, so later edits in the view cannot change this model's
			// ScaleText through a shared list.
			this.ScaleText = oSettingsUI.ScaleText.Select(x => x.Copy()).ToList();

			this.ScaleDisplayDirection = ESequenceOrder.PurchaseIntentDisplayOptionToEnum(oSettingsUI.cboScaleDisplayDirection.SelectedIndex);
			this.ScaleType = EInputType.OptionToEnum(oSettingsUI.cboScaleType.SelectedIndex);
			this.ScaleTextFormatting = oSettingsUI.ctlScaleTextFormatting.FormattedText;
			this.ComboDefaultText = oSettingsUI.ctlComboDefaultText.Text;
		}

		/// <summary>
		/// method to load question settings to the Attribute List
		/// </summary>
		/// <param name="ctlSettingsUI">control to use to load</param>
		/// <param name="strSection">Section of File to Load From</param>
		/// <param name="strControlId">prefix to add in front of all read controls settings</param>
		public void LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
		{
			// Restores the open or closed state of the five setting groups from the application
			// settings, passing false as each value's default. When no settings object exists, the
			// groups keep their current state.
			if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
			{
				AcbcCalibrationSettingsView oSettingsUI = (AcbcCalibrationSettingsView)ctlSettingsUI;
				oSettingsUI.groupQuestionFormat.Closed =
					LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationQuestionFormatClosed", false);
				oSettingsUI.groupAttributeLabelsDisplay.Closed =
					LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationAttributeLabelsDisplayClosed", false);
				oSettingsUI.groupConceptText.Closed =
					LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationConceptTextClosed", false);
				oSettingsUI.groupLevelDisplay.Closed =
					LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationLevelDisplayClosed", false);
				oSettingsUI.groupScaleSettings.Closed =
					LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcCalibrationScaleSettingsClosed", false);
			}
		}

		/// <summary>
		/// method to save question settings to the Attribute List
		/// </summary>
		/// <param name="ctlSettingsUI">control to use to save</param>
		/// <param name="strSection">Section of File to Load From</param>
		/// <param name="strControlId">prefix to add in front of all read controls settings</param>
		public void SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
		{
			AcbcCalibrationSettingsView oSettingsUI = (AcbcCalibrationSettingsView)ctlSettingsUI;

			// Reloads the settings store before writing, then sets the five group states and
			// saves. The write therefore lands on top of the currently stored settings and not on
			// an older in-memory copy.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationQuestionFormatClosed", oSettingsUI.groupQuestionFormat.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(
					"AcbcCalibrationAttributeLabelsDisplayClosed",
					oSettingsUI.groupAttributeLabelsDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationConceptTextClosed", oSettingsUI.groupConceptText.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationLevelDisplayClosed", oSettingsUI.groupLevelDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcCalibrationScaleSettingsClosed", oSettingsUI.groupScaleSettings.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
		}

		/// <summary>
		/// method to verify question settings UI
		/// </summary>
		/// <param name="ctlSettingsUI">Settings UI</param>
		/// <param name="oFailedControl">Control that failed the validation</param>
		/// <param name="strReasonFailed">string explaining why the Control Failed its validation</param>
		public bool Verify(UserControl ctlSettingsUI, ref Control oFailedControl, ref string strReasonFailed)
		{
			AcbcCalibrationSettingsView oSettingsUI = (AcbcCalibrationSettingsView)ctlSettingsUI;

			// The attribute column width may be empty. Otherwise it must be a non-negative whole
			// number with no script. It is the only field checked here.
			var oValidator = new NumericValidator
			{
				AllowEmpty = true,
				AllowNegative = false,
				AllowDecimal = false,
				AllowScript = false,
				Text = oSettingsUI.ctlAttColWidth.Text,
				Description = oSettingsUI.lblAttColWidth.Text
			};
			// On failure the group holding the field has its Closed flag set to false, the failing
			// control and the validator's last error are returned through the ref parameters, and
			// the method reports false.
			if (!oValidator.VerifyBetween(0, 100))
			{
				oSettingsUI.groupAttributeLabelsDisplay.Closed = false;
				oFailedControl = oSettingsUI.ctlAttColWidth;
				strReasonFailed = oValidator.LastError;

				return false;
			}

			return true;
		}

		//Question Body Properties
		public string AttColWidth { get; set; }
		public FormattedText AttLabels { get; set; }

		public string BestConceptText { get; set; }
		public string ByoConceptText { get; set; }

		/// <summary>
		/// The cell and concept border and padding values are exported as cell_border, cellpadding
		/// and concept_border when nonempty.
		/// </summary>
		public string CellBorder { get; set; }
		public string CellPadding { get; set; }
		public string ConceptBorder { get; set; }

		/// <summary>
		/// Exported as the scale's default_text only when ScaleType is COMBO.
		/// </summary>
		public string ComboDefaultText { get; set; }

		/// <summary>
		/// Exported as errtxt when nonempty. Load leaves it unchanged for file versions 1 and 2,
		/// which do not store it.
		/// </summary>
		public string ErrorText { get; set; }
		public FormattedText FooterText { get; set; }
		public FormattedText Header1Text { get; set; }
		public FormattedText Header2Text { get; set; }

		/// <summary>
		/// Exported as levels on every call, unlike AttLabels, which depends on the attribute
		/// column setting.
		/// </summary>
		public FormattedText LevLabels { get; set; }

		public EAlign.Enum TaskAlign { get; set; }
		public string QuestionWidth { get; set; }

		/// <summary>
		/// Only LOW_TO_HIGH keeps the list order on export. Every other value lists the scale in
		/// reverse.
		/// </summary>
		public ESequenceOrder.Enum ScaleDisplayDirection { get; set; }
		/// <summary>
		/// Saved as a count followed by one text block per entry. StudyVerify checks at most the
		/// first nine entries.
		/// </summary>
		public List<string> ScaleText { get; set; }
		public FormattedText ScaleTextFormatting { get; set; }
		public EInputType.Enum ScaleType { get; set; }
		public EYesNo.Enum ShowAttributeColumn { get; set; }
		
		public string TaskWidth { get; set; }
		
		//IStudyNode Methods
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			// The template is a leaf and has no child nodes to visit.
			return Enumerable.Empty<IStudyNode>();
		}
		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			// Passes itself to the visitor so that the overload for this type runs.
			visitor.Visit(this);
		}

		public IQstItem GetQstObject(
				ILighthouseProject lighthouseProject,
				WritePerlSymbolTable symbolTable,
				ICalvaVelConfiguration configuration,
				AcbcExercise oExercise)
		{
			// Builds the question dictionary for the survey writer. Optional layout keys come
			// first, then skip_to, the scale dictionary, the concept and error texts, the headers
			// and footer, and finally labels and levels.
			var dictionary = new QstItemDictionary("ACBCCalibration", true);

			// Each width and border key is added only when its string is not empty, so unset
			// values fall back to whatever the survey side uses.
			if (this.QuestionWidth != "")
				dictionary.Add("quest_width", new QstString(this.QuestionWidth));
			if (this.AttColWidth != "")
				dictionary.Add("label_width", new QstString(this.AttColWidth));
			if (this.TaskWidth != "")
				dictionary.Add("task_width", new QstString(this.TaskWidth));

            // A DEFAULT alignment is left out. Any other value is written as its enum name in
            // lower case.
            if (this.TaskAlign != EAlign.Enum.DEFAULT) 
				dictionary.Add("task_align", new QstString(EAlign.EnumToString(this.TaskAlign).ToLower()));
			if (this.CellPadding != "")
				dictionary.Add("cellpadding", new QstString(this.CellPadding));
			if (this.CellBorder != "")
				dictionary.Add("cell_border", new QstString(this.CellBorder));
			if (this.ConceptBorder != "")
				dictionary.Add("concept_border", new QstString(this.ConceptBorder));

			// Finds the question after the last one with this exercise's calibration prefix.
			// skip_to is always added, and it stays empty when no prefixed question or no
			// following question is found.
			string skipTo = "";
			int prefixQuestionIdx = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(EQuestionType.Enum.ACBC_CALIBRATION.GetQuestionPrefix(oExercise.Name));
			if (prefixQuestionIdx > -1)
			{
				int nextQuestionIdx = lighthouseProject.QuestionManager.GetNextQuestionIdx(prefixQuestionIdx);
				if (nextQuestionIdx > -1)
				{
					skipTo = lighthouseProject.QuestionManager[nextQuestionIdx].Name;
					// When the prefixed question belongs to a block set, and the next question is
					// not in the same random block, "-2" replaces the next question's name.
					if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(prefixQuestionIdx)
						!= -1 && !lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(prefixQuestionIdx, nextQuestionIdx))
						skipTo = "-2";
				}
			}
			dictionary.Add("skip_to", new QstString(skipTo));

			var scaleDictionary = new QstItemDictionary("Scale", true);
			scaleDictionary.Add("options", GetScaleTextQstObject(symbolTable, configuration));
			string type;
			// RADIO maps to "radio" and every other ScaleType maps to "combo". default_text,
			// however, is added only for COMBO.
			if (this.ScaleType == EInputType.Enum.RADIO)
				type = "radio";
			else
				type = "combo";
			scaleDictionary.Add("type", new QstString(type));
			if (this.ScaleType == EInputType.Enum.COMBO)
				scaleDictionary.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ComboDefaultText, symbolTable, configuration)));
			// The formatting entry is always added, even when ScaleTextFormatting holds no
			// settings.
			scaleDictionary.Add("formatting", this.ScaleTextFormatting.GetQstObjectFormat());
			dictionary.Add("scale", scaleDictionary);

			if (this.ByoConceptText != "")
				dictionary.Add("byo_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ByoConceptText, symbolTable, configuration)));

			if (this.BestConceptText != "")
				dictionary.Add("winner_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.BestConceptText, symbolTable, configuration)));

			if (this.ErrorText != "")
				dictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ErrorText, symbolTable, configuration)));

			// The headers and footer are always exported, whether or not they hold text.
			dictionary.Add("header1", this.Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
			dictionary.Add("header2", this.Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
			dictionary.Add("footer", this.FooterText.GetQstObjectTextFormat(symbolTable, configuration));

			// YES always adds labels. DEFAULT adds them only when the exercise's ShowAttLabels is
			// true. Any other value leaves them out.
			if ((this.ShowAttributeColumn == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels) || this.ShowAttributeColumn == EYesNo.Enum.YES)
				dictionary.Add("labels", this.AttLabels.GetQstObjectFlagFormat());

			dictionary.Add("levels", this.LevLabels.GetQstObjectFlagFormat());
			return dictionary;
		}

		/// <summary>
		/// Builds the ordered list of scale options. Each option pairs its converted text with a
		/// value of its list index plus one, so a value follows its label and not its display
		/// position.
		/// </summary>
		private IQstItem GetScaleTextQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			QstItemDictionary dictionary;
			var scaleList = new QstItemList();

			// With the five default labels, LOW_TO_HIGH emits "Definitely Would Not"=1 first and
			// "Definitely Would"=5 last.
			if (this.ScaleDisplayDirection == ESequenceOrder.Enum.LOW_TO_HIGH)
			{
				for (int i = 0; i < (this.ScaleText.Count); ++i)
				{
					dictionary = new QstItemDictionary("", true)
					{
						{"text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ScaleText[i], symbolTable, configuration))},
						{"value", new QstInteger(i + 1)}
					};
					scaleList.Add(dictionary);
				}
			}
			else
			{
				// Walks the list backwards, so with the default labels the first option is
				// "Definitely Would" with value 5 and the last is value 1. An empty list yields an
				// empty option list.
				for (int i = this.ScaleText.Count - 1; i >= 0; --i)
				{
					dictionary = new QstItemDictionary("", true)
					{
						{"text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ScaleText[i], symbolTable, configuration))},
						{"value", new QstInteger(i + 1)}
					};
					scaleList.Add(dictionary);
				}
			}
			return scaleList;
		}

		/// <summary>
		/// Reads the fields back in the order Save wrote them. Fields a given file version does not
		/// store keep the values they had before the call.
		/// </summary>
		public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			// The version number is the first line of the block and selects which layout to read.
			int fileVer = studyFile.Stream.ReadLineInt32();

			// Older versions are read only after the conversion check passes. Otherwise loading
			// stops with a cancel exception before any field changes.
			if (fileVer < 4 && !studyFile.ShouldConvert(projectConversion))
				throw new StudyConversionCancelException("The study load has been canceled.");

			// The reader for the version is chosen first and run once after the switch, so an
			// unknown version throws before any field is read.
			Action readFile = null;
			switch (fileVer)
			{
				case 4:
					readFile =
						() =>
						{
							// Version 4 mirrors Save exactly: four enum ints, six plain lines, two
							// formatted label blocks, the scale, the concept texts, the footer and
							// headers, and then ErrorText.
							this.TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();

							this.ScaleDisplayDirection = (ESequenceOrder.Enum)studyFile.Stream.ReadLineInt32();
							this.ScaleType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
							this.ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();

							this.AttColWidth = studyFile.Stream.ReadLine();
							this.QuestionWidth = studyFile.Stream.ReadLine();
							this.TaskWidth = studyFile.Stream.ReadLine();
							this.ConceptBorder = studyFile.Stream.ReadLine();
							this.CellBorder = studyFile.Stream.ReadLine();
							this.CellPadding = studyFile.Stream.ReadLine();

							this.AttLabels.Load(studyFile, projectConversion, dependencies);
							this.LevLabels.Load(studyFile, projectConversion, dependencies);

							// The count line precedes the entries. Clear drops the constructor's
							// defaults, so a count of 0 leaves an empty scale.
							var lines = studyFile.Stream.ReadLineInt32();

							this.ScaleText.Clear();
							for (int i = 0; i <= lines - 1; i++)
								this.ScaleText.Add(studyFile.Stream.ReadTextBlock());

							this.ScaleTextFormatting.Load(studyFile, projectConversion, dependencies);

							this.BestConceptText = studyFile.Stream.ReadTextBlock();
							this.ByoConceptText = studyFile.Stream.ReadTextBlock();
							this.ComboDefaultText = studyFile.Stream.ReadTextBlock();

							this.FooterText.Load(studyFile, projectConversion, dependencies);
							this.Header1Text.Load(studyFile, projectConversion, dependencies);
							this.Header2Text.Load(studyFile, projectConversion, dependencies);

							this.ErrorText = studyFile.Stream.ReadLine();
						};
					break;
				case 3:
					readFile =
						() =>
						{
							// In versions 1 to 3 the first two ints are read and discarded, so
							// TaskAlign keeps its current value.
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.ScaleDisplayDirection = (ESequenceOrder.Enum)studyFile.Stream.ReadLineInt32();
							this.ScaleType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
							this.ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();

							// Six ints are read and discarded where version 4 stores the width and
							// border strings, so those properties keep their current values.
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.AttLabels.Load(studyFile, projectConversion, dependencies);
							this.LevLabels.Load(studyFile, projectConversion, dependencies);

							var lines = studyFile.Stream.ReadLineInt32();

							this.ScaleText.Clear();
							for (int i = 0; i <= lines - 1; i++)
								this.ScaleText.Add(studyFile.Stream.ReadTextBlock());

							this.ScaleTextFormatting.Load(studyFile, projectConversion, dependencies);

							this.BestConceptText = studyFile.Stream.ReadTextBlock();
							this.ByoConceptText = studyFile.Stream.ReadTextBlock();
							this.ComboDefaultText = studyFile.Stream.ReadTextBlock();

							// This extra line between the combo text and the footer is read and
							// discarded to stay aligned with the stream.
							studyFile.Stream.ReadLine();

							this.FooterText.Load(studyFile, projectConversion, dependencies);
							this.Header1Text.Load(studyFile, projectConversion, dependencies);
							this.Header2Text.Load(studyFile, projectConversion, dependencies);

							// Version 3 is the oldest layout that stores ErrorText.
							this.ErrorText = studyFile.Stream.ReadLine();
						};
					break;
				case 2:
					readFile =
						() =>
						{
							// Version 2 matches version 3 except that it stops after the headers
							// without an error text line.
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.ScaleDisplayDirection = (ESequenceOrder.Enum)studyFile.Stream.ReadLineInt32();
							this.ScaleType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
							this.ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();

							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.AttLabels.Load(studyFile, projectConversion, dependencies);
							this.LevLabels.Load(studyFile, projectConversion, dependencies);

							var lines = studyFile.Stream.ReadLineInt32();

							this.ScaleText.Clear();
							for (int i = 0; i <= lines - 1; i++)
								this.ScaleText.Add(studyFile.Stream.ReadTextBlock());

							this.ScaleTextFormatting.Load(studyFile, projectConversion, dependencies);

							this.BestConceptText = studyFile.Stream.ReadTextBlock();
							this.ByoConceptText = studyFile.Stream.ReadTextBlock();
							this.ComboDefaultText = studyFile.Stream.ReadTextBlock();

							studyFile.Stream.ReadLine();

							this.FooterText.Load(studyFile, projectConversion, dependencies);
							this.Header1Text.Load(studyFile, projectConversion, dependencies);
							this.Header2Text.Load(studyFile, projectConversion, dependencies);
						};
					break;
				case 1:
					readFile =
						() =>
						{
							// Version 1 matches version 2 except that it discards five ints
							// instead of six before the attribute labels.
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.ScaleDisplayDirection = (ESequenceOrder.Enum)studyFile.Stream.ReadLineInt32();
							this.ScaleType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
							this.ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();

							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();
							studyFile.Stream.ReadLineInt32();

							this.AttLabels.Load(studyFile, projectConversion, dependencies);
							this.LevLabels.Load(studyFile, projectConversion, dependencies);

							var lines = studyFile.Stream.ReadLineInt32();

							this.ScaleText.Clear();
							for (int i = 0; i <= lines - 1; i++)
								this.ScaleText.Add(studyFile.Stream.ReadTextBlock());

							this.ScaleTextFormatting.Load(studyFile, projectConversion, dependencies);

							this.BestConceptText = studyFile.Stream.ReadTextBlock();
							this.ByoConceptText = studyFile.Stream.ReadTextBlock();
							this.ComboDefaultText = studyFile.Stream.ReadTextBlock();

							studyFile.Stream.ReadLine();

							this.FooterText.Load(studyFile, projectConversion, dependencies);
							this.Header1Text.Load(studyFile, projectConversion, dependencies);
							this.Header2Text.Load(studyFile, projectConversion, dependencies);
						};
					break;
				default:
					// The message includes the stream's current line so the bad block can be
					// located in the file.
					throw new Exception("Invalid study file version on line " + studyFile.Stream.Line + ".");
			}
			readFile();
		}

		public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
		{
			// The version is written first, and the order below must match the case 4 reader line
			// for line.
			studyFile.Stream.WriteLine(CurrentFileVersion);

			studyFile.Stream.WriteLine((int)this.TaskAlign);

			studyFile.Stream.WriteLine((int)this.ScaleDisplayDirection);
			studyFile.Stream.WriteLine((int)this.ScaleType);
			studyFile.Stream.WriteLine((int)this.ShowAttributeColumn);

			studyFile.Stream.WriteLine(this.AttColWidth);
			studyFile.Stream.WriteLine(this.QuestionWidth);
			studyFile.Stream.WriteLine(this.TaskWidth);
			studyFile.Stream.WriteLine(this.ConceptBorder);
			studyFile.Stream.WriteLine(this.CellBorder);
			studyFile.Stream.WriteLine(this.CellPadding);

			this.AttLabels.Save(studyFile, dependencies);
			this.LevLabels.Save(studyFile, dependencies);

			// The count comes before the entries so that Load knows how many text blocks to read.
			// Entries use text blocks rather than single lines.
			studyFile.Stream.WriteLine(this.ScaleText.Count);
			for (int i = 0; i <= this.ScaleText.Count - 1; i++)
				studyFile.Stream.WriteTextBlock(this.ScaleText[i]);

			this.ScaleTextFormatting.Save(studyFile, dependencies);

			studyFile.Stream.WriteTextBlock(this.BestConceptText);
			studyFile.Stream.WriteTextBlock(this.ByoConceptText);
			studyFile.Stream.WriteTextBlock(this.ComboDefaultText);

			this.FooterText.Save(studyFile, dependencies);
			this.Header1Text.Save(studyFile, dependencies);
			this.Header2Text.Save(studyFile, dependencies);

			// ErrorText is written with WriteLine, as a single line, which matches the ReadLine in
			// Load.
			studyFile.Stream.WriteLine(this.ErrorText);
		}
		
		//Study Files
		public void StudyVerify(
				WritePerlSymbolTable symbolTable,
				ICalvaVelConfiguration configuration,
				ErrorQueryList oResults,
				string strPrefix)
		{
			// Every message prefix starts with the incoming prefix and the question type name.
			// Each check then adds the name of the section it covers.
			strPrefix = strPrefix + EQuestionType.EnumToString(EQuestionType.Enum.ACBC_CALIBRATION) + " Questions - ";

			//Question Setup
			this.Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
			this.Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
			this.FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
			ScriptMethods.VerifyScriptInText(this.ErrorText, symbolTable, configuration, oResults, strPrefix + "Error Text - ");

			//Question Body
			ScriptMethods.VerifyScriptInText(this.ByoConceptText, symbolTable, configuration, oResults, strPrefix + "Question Body - BYO Concept Text - ");
			ScriptMethods.VerifyScriptInText(this.BestConceptText, symbolTable, configuration, oResults, strPrefix + "Question Body - Best Concept Text - ");

			ScriptMethods.VerifyScriptInText(
					this.ComboDefaultText,
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale Settings - Default Text (Dropdown Input Only) - ");

			//Scale
			if (this.ScaleText.Count >= 1)
				ScriptMethods.VerifyScriptInText(this.ScaleText[0],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 1 (Low Purchase Intent) - ");
			if (this.ScaleText.Count >= 2)
				ScriptMethods.VerifyScriptInText(this.ScaleText[1],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 2 - ");
			if (this.ScaleText.Count >= 3)
				ScriptMethods.VerifyScriptInText(this.ScaleText[2],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 3 - ");
			if (this.ScaleText.Count >= 4)
				ScriptMethods.VerifyScriptInText(this.ScaleText[3],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 4 - ");
			if (this.ScaleText.Count >= 5)
				ScriptMethods.VerifyScriptInText(this.ScaleText[4],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 5 - ");
			if (this.ScaleText.Count >= 6)
				ScriptMethods.VerifyScriptInText(this.ScaleText[5],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 6 - ");
			if (this.ScaleText.Count >= 7)
				ScriptMethods.VerifyScriptInText(this.ScaleText[6],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 7 - ");
			if (this.ScaleText.Count >= 8)
				ScriptMethods.VerifyScriptInText(this.ScaleText[7],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 8 - ");
			if (this.ScaleText.Count >= 9)
				ScriptMethods.VerifyScriptInText(this.ScaleText[8],
					symbolTable,
					configuration,
					oResults,
					strPrefix + "Scale (Higher Number Indicates Higher Purchase Intent) - 9 - ");
		}

		/// <summary>
		/// The FormattedText fields are cloned and ScaleText gets a new list. Strings and enums are
		/// assigned directly.
		/// </summary>
		public override CAcbcCalibrationTemplate Clone()
		{
			return new CAcbcCalibrationTemplate
			{
				AttColWidth = this.AttColWidth,
				AttLabels = this.AttLabels.Clone(),
				LevLabels = this.LevLabels.Clone(),
				ScaleTextFormatting = this.ScaleTextFormatting.Clone(),
				CellBorder = this.CellBorder,
				CellPadding = this.CellPadding,
				ConceptBorder = this.ConceptBorder,
				ErrorText = this.ErrorText,
				FooterText = this.FooterText.Clone(),
				Header1Text = this.Header1Text.Clone(),
				Header2Text = this.Header2Text.Clone(),
				BestConceptText = this.BestConceptText,
				ByoConceptText = this.ByoConceptText,
				ComboDefaultText = this.ComboDefaultText,
				TaskAlign = this.TaskAlign,
				QuestionWidth = this.QuestionWidth,
				ScaleDisplayDirection = this.ScaleDisplayDirection,
				ScaleText = this.ScaleText.Select(x => x.Copy()).ToList(),
				ScaleType = this.ScaleType,
				ShowAttributeColumn = this.ShowAttributeColumn,
				TaskWidth = this.TaskWidth,
			};
		}
	}
}
