/*
 * Holds the layout and wording settings for an ACBC screener question and moves them between four
 * places: a WinForms settings panel, the versioned study file, a question dictionary for the
 * generated survey, and the study verification report. The panel is created by GetSettingsUI,
 * filled by Populate, checked by Verify and read back by Save, while the open or closed state of
 * its groups is kept in application settings. Load and Save use a line-oriented format led by a
 * version number, and Load still reads versions 1 to 3. Empty strings and DEFAULT enum values mean
 * "not set" throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Models 
{
	public class CAcbcScreenerTemplate : StorableModel<CAcbcScreenerTemplate>, IAcbcQuestionTemplate, IStudyNode, ISupportSurveyPreviewMode
  {
    /// <summary>
    /// Save writes this number first and Load treats any lower number as a file that needs
    /// conversion. Raising it needs a matching new case in Load, because Load's default case throws
    /// for any version it does not list.
    /// </summary>
    private const int CurrentFileVersion = 4;
 		
		/// <summary>
		/// An empty width or border string and a DEFAULT alignment count as unset, so GetQstObject
		/// leaves those keys out. PrepareForPreview repeats these same values, so a change here
		/// should be made there as well.
		/// </summary>
		public CAcbcScreenerTemplate()
		{
			TaskAlign = EAlign.Enum.DEFAULT;
			ShowAttributeColumn = EYesNo.Enum.DEFAULT;
			AttColWidth = "";
			QuestionWidth = "";
			TaskWidth = "";
			CellBorder = "";
      ConceptBorder = "";
			AttLabels = new FormattedText();
      LevLabels = new FormattedText();
			ErrorText = "";
			FooterText = new FormattedText();			
			Header1Text = new FormattedText() { Text = "Here are a few XXXXXXs you might like.  For each one, indicate whether it is a possibility or not." };
			Header2Text = new FormattedText() { Text = "([%ACBCCurrentScreener()%] of [%ACBCNumScreeners()%])" };
			
			AcceptanceLabel = "A possibility";
			RejectionLabel = "Won't work for me";			
		}


    #region Properties
    public string AcceptanceLabel { get; set; }
    public string AttColWidth { get; set; }
    public FormattedText AttLabels { get; set; }
    public string CellBorder { get; set; }
    public string ConceptBorder { get; set; }
    public string ErrorText { get; set; }
    public FormattedText FooterText { get; set; }
    public FormattedText Header1Text { get; set; }
    public FormattedText Header2Text { get; set; }
    public FormattedText LevLabels { get; set; }
    public EAlign.Enum TaskAlign { get; set; }
    public string QuestionWidth { get; set; }
    public string RejectionLabel { get; set; }
    public EYesNo.Enum ShowAttributeColumn { get; set; }
    public string TaskWidth { get; set; }
    /// <summary>
    /// These explicit interface members forward to the public properties, so code that uses the
    /// interface and code that uses the class read and write the same values.
    /// </summary>
    string IAcbcQuestionTemplate.ErrorText  { get { return ErrorText; } set { ErrorText = value; } }
    FormattedText IAcbcQuestionTemplate.FooterText { get { return FooterText; } set { FooterText = value; } }
    FormattedText IAcbcQuestionTemplate.Header1Text { get { return Header1Text; } set { Header1Text = value; } }
    FormattedText IAcbcQuestionTemplate.Header2Text { get { return Header2Text; } set { Header2Text = value; } }
    #endregion

    #region UI Methods
    public string HelpId
    {
        get
        {
            return "acbc-screener-question-settings";
        }
    }

		public System.Windows.Forms.UserControl GetSettingsUI(ILighthouseProject lighthouseProject, IDialogService dialogService)
		{
			var ctlSettingsUI = new AcbcScreenerSettingsView();
			ctlSettingsUI.Initialize(lighthouseProject, dialogService);
			return ctlSettingsUI;
		}
		/// <summary>
		/// The cast throws InvalidCastException unless the control came from GetSettingsUI. Each
		/// combo index is mapped from its enum here, and Save maps it back with the matching
		/// inverse function.
		/// </summary>
		public void Populate(ILighthouseProject lighthouseProject, IDialogService dialogService, System.Windows.Forms.UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager) 
		{
			var ctlUI = (AcbcScreenerSettingsView)ctlSettingsUI;
					
			ctlUI.txtQuestionWidth.Text = QuestionWidth;
			ctlUI.txtTaskWidth.Text = TaskWidth;
			// The option lists must be added before SelectedIndex is set, because a ComboBox
			// rejects an index beyond its item count.
			ctlUI.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
			ctlUI.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(TaskAlign);
			ctlUI.txtCellBorder.Text = CellBorder;			
			ctlUI.txtConceptBorder.Text = ConceptBorder;
			ctlUI.ctlAcceptanceLabel.Text = AcceptanceLabel;
			ctlUI.ctlRejectionLabel.Text = RejectionLabel;
			ctlUI.cboShowAttributeColumn.Items.AddRange(EYesNo.GetOptions());
			ctlUI.cboShowAttributeColumn.SelectedIndex = EYesNo.EnumToOption(ShowAttributeColumn);
			ctlUI.ctlAttColWidth.Text = AttColWidth;
			ctlUI.ctlAttLabels.FormattedText = AttLabels;
      ctlUI.ctlLevLabels.FormattedText = LevLabels;
		}
    /// <summary>
    /// Reverses Populate field by field and keeps whatever FormattedText objects the label controls
    /// expose.
    /// </summary>
    public void Save(System.Windows.Forms.UserControl ctlSettingsUI) 
		{
			var ctlUI = (AcbcScreenerSettingsView)ctlSettingsUI;
					
			QuestionWidth = ctlUI.txtQuestionWidth.Text;
			TaskWidth = ctlUI.txtTaskWidth.Text;
			TaskAlign = EAlign.LcrOptionToEnum(ctlUI.cboTaskAlign.SelectedIndex);
			CellBorder = ctlUI.txtCellBorder.Text;			
			ConceptBorder = ctlUI.txtConceptBorder.Text;
			AcceptanceLabel = ctlUI.ctlAcceptanceLabel.Text;
			RejectionLabel = ctlUI.ctlRejectionLabel.Text;
			ShowAttributeColumn = EYesNo.OptionToEnum(ctlUI.cboShowAttributeColumn.SelectedIndex);
			AttColWidth = ctlUI.ctlAttColWidth.Text;
			AttLabels = ctlUI.ctlAttLabels.FormattedText;
      LevLabels = ctlUI.ctlLevLabels.FormattedText;
		}
	
		/// <summary>
		/// If no application settings object exists, this does nothing and the groups keep their
		/// designer state. The three keys are the ones SaveControlProperties writes.
		/// </summary>
		public void LoadControlProperties(System.Windows.Forms.UserControl ctlSettingsUI, string strSection, string strControlId)
    {
		 	if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
		 	{
		 		var ctlUI = (AcbcScreenerSettingsView)ctlSettingsUI;
		 		ctlUI.groupAttributeLabelsDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerAttributeLabelsDisplayClosed", false);
		 		ctlUI.groupLevelDisplay.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerLevelDisplayClosed", false);
		 		ctlUI.groupQuestionFormat.Closed = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("AcbcScreenerQuestionFormatClosed", false);
		 	}
		}

		public void SaveControlProperties(System.Windows.Forms.UserControl ctlSettingsUI, string strSection, string strControlId)
		{
			var ctlUI = (AcbcScreenerSettingsView) ctlSettingsUI;
			// Reloads the stored settings, changes only the three group-state keys, and then saves
			// them.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerAttributeLabelsDisplayClosed", ctlUI.groupAttributeLabelsDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerLevelDisplayClosed", ctlUI.groupLevelDisplay.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("AcbcScreenerQuestionFormatClosed", ctlUI.groupQuestionFormat.Closed);
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
		}

	  /// <summary>
	  /// Checks only the attribute column width. It may be empty, and otherwise it must be a
	  /// non-negative whole number with no script that passes VerifyBetween(0, 100). For example,
	  /// "" passes, while "-5", "2.5" and "150" fail.
	  /// </summary>
	  public bool Verify(System.Windows.Forms.UserControl ctlSettingsUI, ref System.Windows.Forms.Control oFailedControl, ref string strReasonFailed)
		{
			var ctlUI = (AcbcScreenerSettingsView) ctlSettingsUI;
			var oValidator = new NumericValidator	{
        AllowEmpty = true, AllowNegative = false, AllowDecimal = false, AllowScript = false,
        Text = ctlUI.ctlAttColWidth.Text, Description = ctlUI.lblAttColWidth.Text
      };
			if (! oValidator.VerifyBetween(0, 100)) 
			{
        // The group that holds the failing field is expanded so the control handed back to the
        // caller can be seen.
        ctlUI.groupAttributeLabelsDisplay.Closed = false;
				oFailedControl = ctlUI.ctlAttColWidth;
				strReasonFailed = oValidator.LastError;
				return false;
			}

			return true;
		}
    #endregion

    #region Interface members
    /// <summary>
    /// A screener template is a leaf in the study tree: it has no children, and a visitor is simply
    /// applied to the template itself.
    /// </summary>
    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
      return Enumerable.Empty<IStudyNode>();
    }
    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
      visitor.Visit(this);
    }

    #endregion

		#region Qst Methods
    /// <summary>
    /// Builds the "ACBCScreener" dictionary. Width, alignment and border keys are added only when
    /// set, and the accept and reject texts are always added after their embedded script has been
    /// converted to Perl. TaskAlign is written as its lowercased enum string.
    /// </summary>
    public IQstItem GetQstObject(ILighthouseProject lighthouseProject, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, AcbcExercise oExercise)
		{
			var oQstDictionary = new QstItemDictionary("ACBCScreener", true);
			
			if (QuestionWidth != "") oQstDictionary.Add("quest_width", new QstString(QuestionWidth));
			if (AttColWidth != "") oQstDictionary.Add("label_width", new QstString(AttColWidth));
			if (TaskWidth != "") oQstDictionary.Add("task_width", new QstString(TaskWidth));
			if (TaskAlign != EAlign.Enum.DEFAULT) oQstDictionary.Add("task_align", new QstString(EAlign.EnumToString(TaskAlign).ToLower()));
			if (CellBorder != "") oQstDictionary.Add("cell_border", new QstString(CellBorder));
			if (ConceptBorder != "") oQstDictionary.Add("concept_border", new QstString(ConceptBorder));
			
			oQstDictionary.Add("accept_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(AcceptanceLabel, symbolTable, configuration)));
			oQstDictionary.Add("reject_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(RejectionLabel, symbolTable, configuration)));

			//screener is never last.  Screen selection happens in the algorithm
			string strSkipTo = "";
			// Finds the last question whose name carries this exercise's screener prefix. skip_to
			// becomes the name of the question after it. It stays empty when no such question
			// exists or nothing follows it.
			int idx = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(QuestionTypeExtensions.GetQuestionPrefix(ZaldeVia.Modules.EQuestionType.Enum.ACBC_SCREENING, oExercise.Name));
			if (idx > -1)
			{
				int idx2 = lighthouseProject.QuestionManager.GetNextQuestionIdx(idx);
				if (idx2 > -1)
				{
					strSkipTo = lighthouseProject.QuestionManager[idx2].Name;
					// When the last screener belongs to a block set and the next question is not
					// in the same random block, skip_to is given the literal "-2" in place of a
					// name.
					if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(idx) != -1 && ! lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(idx, idx2))
						strSkipTo = "-2";
				}
			}
			oQstDictionary.Add("skip_to", new QstString(strSkipTo));
			
			// The error text is added only when it is non-empty. Both headers and the footer are
			// always added, even when their text is empty.
			if (ErrorText != "") oQstDictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, symbolTable, configuration)));
			oQstDictionary.Add("header1", Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
			oQstDictionary.Add("header2", Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
			oQstDictionary.Add("footer", FooterText.GetQstObjectTextFormat(symbolTable, configuration));
			// The labels key depends on ShowAttributeColumn. YES always adds it, DEFAULT adds it
			// only when the exercise shows attribute labels, and NO never adds it. The levels key
			// is added in every case.
			if ((ShowAttributeColumn == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels) || ShowAttributeColumn == EYesNo.Enum.YES)
				oQstDictionary.Add("labels", AttLabels.GetQstObjectFlagFormat());
			oQstDictionary.Add("levels", LevLabels.GetQstObjectFlagFormat());
			return oQstDictionary;
			
		}
		#endregion
	
		#region IO methods
		/// <summary>
		/// The version number is read first. A version lower than 4 whose conversion is declined
		/// throws a cancel exception before anything else is read, and versions with no case, such
		/// as 0 or 5, throw with the stream's line number. The switch only picks a reader; the
		/// reading itself happens at the end.
		/// </summary>
		public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
      var version = studyFile.Stream.ReadLineInt32();

      // A version above 4 does not trigger the conversion check here, but it still reaches the
      // default case and throws.
      if (version < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
        throw new StudyConversionCancelException("The study load has been canceled.");

      Action action;
      switch (version)
      {
        default:
          throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");

        case 4:
          action = () =>
          {
            // The order of these reads must match Save exactly. Each ReadLine or ReadTextBlock
            // takes the next entry in the stream, so a swap would shift every later field.
            TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
            ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
            AttColWidth = studyFile.Stream.ReadLine();
            QuestionWidth = studyFile.Stream.ReadLine();
            TaskWidth = studyFile.Stream.ReadLine();
            ConceptBorder = studyFile.Stream.ReadLine();
            CellBorder = studyFile.Stream.ReadLine();
            AttLabels.Load(studyFile, projectConversion, dependencies);
            LevLabels.Load(studyFile, projectConversion, dependencies);
            AcceptanceLabel = studyFile.Stream.ReadTextBlock();
            RejectionLabel = studyFile.Stream.ReadTextBlock();
            FooterText.Load(studyFile, projectConversion, dependencies);
            Header1Text.Load(studyFile, projectConversion, dependencies);
            Header2Text.Load(studyFile, projectConversion, dependencies);
            ErrorText = studyFile.Stream.ReadLine();
          };
          break;

        // In version 3 the first integer is read and thrown away, so TaskAlign keeps its
        // constructor default. Six more integers are skipped, so the widths and borders stay
        // empty, and an extra line after the rejection label is skipped. Only ShowAttributeColumn,
        // the labels, the header and footer texts and the error text are kept.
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
            AcceptanceLabel = studyFile.Stream.ReadTextBlock();
            RejectionLabel = studyFile.Stream.ReadTextBlock();
            studyFile.Stream.ReadLine();
            FooterText.Load(studyFile, projectConversion, dependencies);
            Header1Text.Load(studyFile, projectConversion, dependencies);
            Header2Text.Load(studyFile, projectConversion, dependencies);
            ErrorText = studyFile.Stream.ReadLine();
          };
          break;

        // Version 2 has the same layout as version 3 but ends without an error text line, so
        // ErrorText stays "".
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
            AcceptanceLabel = studyFile.Stream.ReadTextBlock();
            RejectionLabel = studyFile.Stream.ReadTextBlock();
            studyFile.Stream.ReadLine();
            FooterText.Load(studyFile, projectConversion, dependencies);
            Header1Text.Load(studyFile, projectConversion, dependencies);
            Header2Text.Load(studyFile, projectConversion, dependencies);
          };
          break;

        // In version 1, after ShowAttributeColumn, two text lines and three integers are skipped,
        // which is five entries where versions 2 and 3 skip six. The rest is read as in version 2.
        case 1:
          action = () =>
          {
            studyFile.Stream.ReadLineInt32();
            ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLine();
            studyFile.Stream.ReadLine();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            AttLabels.Load(studyFile, projectConversion, dependencies);
            LevLabels.Load(studyFile, projectConversion, dependencies);
            AcceptanceLabel = studyFile.Stream.ReadTextBlock();
            RejectionLabel = studyFile.Stream.ReadTextBlock();
            studyFile.Stream.ReadLine();
            FooterText.Load(studyFile, projectConversion, dependencies);
            Header1Text.Load(studyFile, projectConversion, dependencies);
            Header2Text.Load(studyFile, projectConversion, dependencies);
          };
          break;
      }

      // This line is reached only when a case assigned a reader, because the default case throws.
      action();
    }
		
		/// <summary>
		/// Always writes the version 4 layout. Any change to the order or set of entries needs a
		/// higher CurrentFileVersion and a new Load case that reads the new layout.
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
			AttLabels.Save(studyFile, dependencies);
      LevLabels.Save(studyFile, dependencies);
			studyFile.Stream.WriteTextBlock(AcceptanceLabel);
			studyFile.Stream.WriteTextBlock(RejectionLabel);
			FooterText.Save(studyFile, dependencies);
			Header1Text.Save(studyFile, dependencies);
			Header2Text.Save(studyFile, dependencies);
			studyFile.Stream.WriteLine(ErrorText);
		}
		#endregion
		
		#region Study Verify Methods
    /// <summary>
    /// Each error message is prefixed with the caller's prefix, the screener type name, " Questions
    /// - " and a section name, so a problem can be traced to a field. For example, a faulty
    /// acceptance label is reported under "... Questions - Question Format - Concept Acceptance
    /// Label - ".
    /// </summary>
    public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strPrefix)
		{
			strPrefix = strPrefix + EQuestionType.EnumToString(EQuestionType.Enum.ACBC_SCREENING) + " Questions - ";
			Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
			Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
			FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
			ScriptMethods.VerifyScriptInText(ErrorText, symbolTable, configuration, oResults, strPrefix + "Error Text - ");
			ScriptMethods.VerifyScriptInText(AcceptanceLabel, symbolTable, configuration, oResults, strPrefix + "Question Format - Concept Acceptance Label - ");
			ScriptMethods.VerifyScriptInText(RejectionLabel, symbolTable, configuration, oResults, strPrefix + "Question Format - Concept Rejection Label - ");
		}
		#endregion
		
		/// <summary>
		/// Every one of the 15 properties is set here, so the constructor's defaults are always
		/// replaced. FormattedText members get their own Clone, while strings and enums are
		/// assigned directly. A new property must be added here or the copy silently keeps the
		/// default.
		/// </summary>
		public override CAcbcScreenerTemplate Clone()
		{
			return new CAcbcScreenerTemplate() 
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
				TaskWidth = TaskWidth
			};
		}

    /// <summary>
    /// Replaces every setting with the constructor's values, which throws away the user's layout
    /// and wording. The two lists must be kept in step.
    /// </summary>
    public void PrepareForPreview(IDictionary<string, object> dependencies)
    {
      TaskAlign = EAlign.Enum.DEFAULT;
			ShowAttributeColumn = EYesNo.Enum.DEFAULT;
			AttColWidth = "";
			QuestionWidth = "";
			TaskWidth = "";
			CellBorder = "";
      ConceptBorder = "";
			AttLabels = new FormattedText();
      LevLabels = new FormattedText();
			ErrorText = "";
			FooterText = new FormattedText();			
			Header1Text = new FormattedText() { Text = "Here are a few XXXXXXs you might like.  For each one, indicate whether it is a possibility or not." };
			Header2Text = new FormattedText() { Text = "([%ACBCCurrentScreener()%] of [%ACBCNumScreeners()%])" };
			
			AcceptanceLabel = "A possibility";
			RejectionLabel = "Won't work for me";		
    }
  }
}
