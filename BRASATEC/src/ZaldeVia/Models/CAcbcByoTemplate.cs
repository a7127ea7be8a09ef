/*
 * Holds the settings of one ACBC build-your-own question and moves them between a settings view,
 * the study file, language files and the dictionary used for Perl writing. In the editor,
 * GetSettingsUI creates the view, Populate fills it, Verify checks the two width fields and Save
 * copies the edits back into the properties. The collapsed state of each group in the view is kept
 * separately, in application settings. Load and Save stream the properties in one fixed order, and
 * Load can also read three older layouts. GetQstObject leaves out empty or default settings, and
 * it includes price and panel entries only when the exercise's attributes, price adjustments or
 * conditional relationships call for them.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Progress;
using Dictionary = System.Collections.Generic.Dictionary<object, object>;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
#endregion

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// Settings such as widths, borders and colors are kept as raw strings, and an empty string
    /// means "not set". The constructor gives every string property "" for this reason, because the
    /// emission checks in GetQstObject and the WriteLine calls in Save compare against or write
    /// those values directly.
    /// </summary>
    public class CAcbcByoTemplate : StorableModel<CAcbcByoTemplate>, IAcbcQuestionTemplate, IStudyNode, ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Save always writes this number as the first line of the block, and Load accepts versions
        /// 1 through 4. Raising it needs a new case in Load whose reads match whatever Save writes.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #region Public Properties

        /// <summary>
        /// This value is the same for every instance and does not depend on any setting.
        /// </summary>
        public string HelpId
        {
            get 
            {
                return "acbc-byo-question-settings";
            }
        }

        #endregion

        #region UI to Model

        /// <summary>
        /// Each call creates a new view. The same control must then be passed to Populate, Verify
        /// and Save, and each of them casts it to AcbcByoSettingsView, so a control of any other
        /// type throws InvalidCastException.
        /// </summary>
        public UserControl GetSettingsUI(ILighthouseProject lighthouseProject, IDialogService dialogService)
        {
            AcbcByoSettingsView view = new AcbcByoSettingsView();
            view.Initialize(lighthouseProject, dialogService);
            return view;
        }

        /// <summary>
        /// Copies each property into its control. Every combo gets its option list through AddRange
        /// before SelectedIndex is set, because selecting an index that is not yet in Items throws.
        /// The lists are appended each time, so calling this twice on one view duplicates the
        /// options and shifts nothing else. The header, footer and error texts are not part of this
        /// view.
        /// </summary>
        public void Populate(ILighthouseProject lighthouseProject, IDialogService dialogService, UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager)
        {
            AcbcByoSettingsView ctlUI = (AcbcByoSettingsView)ctlSettingsUI;
            // The enum is mapped to a list position by the same helper type that supplied the
            // options. Save uses the reverse mapping, OptionToEnum, so the two must stay paired.
            ctlUI.cboLayout.Items.AddRange(EInputType.GetOptions());
            ctlUI.cboLayout.SelectedIndex = EInputType.EnumToOption(Layout);
            ctlUI.txtQuestionWidth.Text = QuestionWidth;
            ctlUI.txtTaskWidth.Text = TaskWidth;
            ctlUI.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlUI.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(TaskAlign);
            ctlUI.txtCellPadding.Text = CellPadding;
            ctlUI.txtCellBorder.Text = CellBorder;
            ctlUI.txtConceptBorder.Text = ConceptBorder;
            ctlUI.ctlHeaderRowBackColor.Color = HeaderRowBackColor;
            ctlUI.ctlProhibErrorColor.Color = ProhibErrorColor;
            ctlUI.cboShowAttributeColumn.Items.AddRange(EYesNo.GetOptions());
            ctlUI.cboShowAttributeColumn.SelectedIndex = EYesNo.EnumToOption(ShowAttributeColumn);
            ctlUI.ctlAttColLabel.Text = AttColLabel;
            ctlUI.cboAttColLabelAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlUI.cboAttColLabelAlign.SelectedIndex = EAlign.EnumToLcrOption(AttColLabelAlign);
            ctlUI.ctlAttColWidth.Text = AttColWidth;
            ctlUI.ctlAttLabels.FormattedText = AttLabels;
            ctlUI.ctlLevColLabel.Text = LevColLabel;
            ctlUI.cboLevColLabelAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlUI.cboLevColLabelAlign.SelectedIndex = EAlign.EnumToLcrOption(LevColLabelAlign);
            ctlUI.ctlLevDefaultText.Text = LevDefaultText;
            ctlUI.ctlLevLabels.FormattedText = LevLabels;
            ctlUI.ctlPriceColLabel.Text = PriceColLabel;
            ctlUI.cboPriceColLabelAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlUI.cboPriceColLabelAlign.SelectedIndex = EAlign.EnumToLcrOption(PriceColLabelAlign);       
            ctlUI.ctlPositivePrice.Text = PositivePrice;
            ctlUI.ctlNegativePrice.Text = NegativePrice;
            ctlUI.ctlNeutralPrice.Text = NeutralPrice;
            ctlUI.ctlTotalLabel.Text = TotalLabel;
            ctlUI.ctlPriceBoxWidth.Text = PriceBoxWidth;
            ctlUI.ctlTotalRowBackColor.Color = TotalRowBackColor;
            ctlUI.ctlPriceAdjustmentWarningColor.Color = PriceAdjustmentWarningColor;
            // TopPanel and BottomPanel are FormattedText objects with a single Alignment.
            // LeftPanel and RightPanel are AcbcByoPanel objects that also carry a vertical
            // alignment and a width.
            ctlUI.ctlTopPanelText.Text = TopPanel.Text;
            ctlUI.cboTopPanelHorizontalPosition.Items.AddRange(EAlign.GetLcrOptions());            
            ctlUI.cboTopPanelHorizontalPosition.SelectedIndex = EAlign.EnumToLcrOption(TopPanel.Alignment);
            ctlUI.ctlBottomPanelText.Text = BottomPanel.Text;
            ctlUI.cboBottomPanelHorizontalPosition.Items.AddRange(EAlign.GetLcrOptions());
            ctlUI.cboBottomPanelHorizontalPosition.SelectedIndex = EAlign.EnumToLcrOption(BottomPanel.Alignment);
            ctlUI.ctlLeftPanelText.Text = LeftPanel.Text;
            ctlUI.cboLeftPanelHorizontalPosition.Items.AddRange(EAlign.GetLcrOptions());            
            ctlUI.cboLeftPanelHorizontalPosition.SelectedIndex = EAlign.EnumToLcrOption(LeftPanel.HAlignment);
            // Vertical positions use a separate option list and mapping (Tcb) from the horizontal
            // ones (Lcr), so an index from one list must not be converted with the other.
            ctlUI.cboLeftPanelVerticalPosition.Items.AddRange(EAlign.GetTcbOptions());            
            ctlUI.cboLeftPanelVerticalPosition.SelectedIndex = EAlign.EnumToTcbOption(LeftPanel.VAlignment);
            ctlUI.ctlLeftPanelWidth.Text = LeftPanel.Width;
            ctlUI.ctlRightPanelText.Text = RightPanel.Text;
            ctlUI.cboRightPanelHorizontalPosition.Items.AddRange(EAlign.GetLcrOptions());            
            ctlUI.cboRightPanelHorizontalPosition.SelectedIndex = EAlign.EnumToLcrOption(RightPanel.HAlignment);
            ctlUI.cboRightPanelVerticalPosition.Items.AddRange(EAlign.GetTcbOptions());            
            ctlUI.cboRightPanelVerticalPosition.SelectedIndex = EAlign.EnumToTcbOption(RightPanel.VAlignment);
            ctlUI.ctlRightPanelWidth.Text = RightPanel.Width;
        }

        /// <summary>
        /// Reverses Populate: each combo index goes back through its OptionToEnum partner, and each
        /// text or color is copied back as typed. The panels are updated in place rather than
        /// replaced, so any other state they hold is kept. No checks happen here, because
        /// validation lives in Verify.
        /// </summary>
        public void Save(UserControl ctlSettingsUI)
        {
            AcbcByoSettingsView ctlUI = (AcbcByoSettingsView)ctlSettingsUI;
            Layout = EInputType.OptionToEnum(ctlUI.cboLayout.SelectedIndex);
            QuestionWidth = ctlUI.txtQuestionWidth.Text;
            TaskWidth = ctlUI.txtTaskWidth.Text;
            TaskAlign = EAlign.LcrOptionToEnum(ctlUI.cboTaskAlign.SelectedIndex);
            CellPadding = ctlUI.txtCellPadding.Text;
            CellBorder = ctlUI.txtCellBorder.Text;
            ConceptBorder = ctlUI.txtConceptBorder.Text;
            HeaderRowBackColor = ctlUI.ctlHeaderRowBackColor.Color;
            ProhibErrorColor = ctlUI.ctlProhibErrorColor.Color;
            ShowAttributeColumn = EYesNo.OptionToEnum(ctlUI.cboShowAttributeColumn.SelectedIndex);
            AttColLabel = ctlUI.ctlAttColLabel.Text;
            AttColLabelAlign = EAlign.LcrOptionToEnum(ctlUI.cboAttColLabelAlign.SelectedIndex);
            AttColWidth = ctlUI.ctlAttColWidth.Text;
            AttLabels = ctlUI.ctlAttLabels.FormattedText;
            LevColLabel = ctlUI.ctlLevColLabel.Text;
            LevColLabelAlign = EAlign.LcrOptionToEnum(ctlUI.cboLevColLabelAlign.SelectedIndex);
            LevDefaultText = ctlUI.ctlLevDefaultText.Text;
            LevLabels = ctlUI.ctlLevLabels.FormattedText;
            PriceColLabel = ctlUI.ctlPriceColLabel.Text;
            PriceColLabelAlign = EAlign.LcrOptionToEnum(ctlUI.cboPriceColLabelAlign.SelectedIndex);
            PositivePrice = ctlUI.ctlPositivePrice.Text;
            NegativePrice = ctlUI.ctlNegativePrice.Text;
            NeutralPrice = ctlUI.ctlNeutralPrice.Text;
            TotalLabel = ctlUI.ctlTotalLabel.Text;
            PriceBoxWidth = ctlUI.ctlPriceBoxWidth.Text;
            TotalRowBackColor = ctlUI.ctlTotalRowBackColor.Color;
            PriceAdjustmentWarningColor = ctlUI.ctlPriceAdjustmentWarningColor.Color;
            // Only Text and Alignment are written back for the top and bottom panels. The rest of
            // the FormattedText object is left as it was.
            TopPanel.Text = ctlUI.ctlTopPanelText.Text;
            TopPanel.Alignment = EAlign.LcrOptionToEnum(ctlUI.cboTopPanelHorizontalPosition.SelectedIndex);
            BottomPanel.Text = ctlUI.ctlBottomPanelText.Text;
            BottomPanel.Alignment = EAlign.LcrOptionToEnum(ctlUI.cboBottomPanelHorizontalPosition.SelectedIndex);
            LeftPanel.Text = ctlUI.ctlLeftPanelText.Text;
            LeftPanel.HAlignment = EAlign.LcrOptionToEnum(ctlUI.cboLeftPanelHorizontalPosition.SelectedIndex);
            LeftPanel.VAlignment = EAlign.TcbOptionToEnum(ctlUI.cboLeftPanelVerticalPosition.SelectedIndex);
            LeftPanel.Width = ctlUI.ctlLeftPanelWidth.Text;
            RightPanel.Text = ctlUI.ctlRightPanelText.Text;
            RightPanel.HAlignment = EAlign.LcrOptionToEnum(ctlUI.cboRightPanelHorizontalPosition.SelectedIndex);
            RightPanel.VAlignment = EAlign.TcbOptionToEnum(ctlUI.cboRightPanelVerticalPosition.SelectedIndex);
            RightPanel.Width = ctlUI.ctlRightPanelWidth.Text;
        }

        /// <summary>
        /// Restores whether each of the eight collapsible groups is closed. A missing setting reads
        /// as false, which means open. If ApplicationSettings is null, nothing is restored and
        /// every group keeps the state the view gave it. The section and control id arguments are
        /// not used.
        /// </summary>
        public void LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            ILighthouseApplicationSingleton app = LighthouseApplicationSingleton.Instance;
            if (app.ApplicationSettings != null)
            {
                AcbcByoSettingsView ctlUI = (AcbcByoSettingsView)ctlSettingsUI;
                // The key strings here must match the ones written in SaveControlProperties, or
                // the saved state will not be found on the next load.
                ctlUI.groupAttributeLabelsDisplay.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoAttributeLabelsDisplayClosed", false);
                ctlUI.groupPriceDisplay.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoPriceDisplayClosed", false);
                ctlUI.groupQuestionFormat.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoQuestionFormatClosed", false);
                ctlUI.groupLevelDisplay.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoLevelDisplayClosed", false);
                ctlUI.groupTopPanel.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoTopPanelClosed", false);
                ctlUI.groupRightPanel.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoRightPanelClosed", false);
                ctlUI.groupLeftPanel.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoLeftPanelClosed", false);
                ctlUI.groupBottomPanel.Closed = app.ApplicationSettings.GetSetting<bool>("AcbcByoBottomPanelClosed", false);
            }
        }

        /// <summary>
        /// Writes the same eight keys that LoadControlProperties reads. Load is called first, so
        /// the settings store is read fresh before these eight values are set and the whole store
        /// is saved back.
        /// </summary>
        public void SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
            AcbcByoSettingsView ctlUI = (AcbcByoSettingsView)ctlSettingsUI;
            ILighthouseApplicationSingleton app = LighthouseApplicationSingleton.Instance;
            app.ApplicationSettings.Load();
            app.ApplicationSettings.SetSetting<bool>("AcbcByoAttributeLabelsDisplayClosed", ctlUI.groupAttributeLabelsDisplay.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoPriceDisplayClosed", ctlUI.groupPriceDisplay.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoQuestionFormatClosed", ctlUI.groupQuestionFormat.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoLevelDisplayClosed", ctlUI.groupLevelDisplay.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoTopPanelClosed", ctlUI.groupTopPanel.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoRightPanelClosed", ctlUI.groupRightPanel.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoLeftPanelClosed", ctlUI.groupLeftPanel.Closed);
            app.ApplicationSettings.SetSetting<bool>("AcbcByoBottomPanelClosed", ctlUI.groupBottomPanel.Closed);
            app.ApplicationSettings.Save();
        }

        /// <summary>
        /// Checks the fields in order and stops at the first failure. It sets oFailedControl and
        /// strReasonFailed, and returns false. If both fields are valid it returns true and leaves
        /// the ref arguments unchanged. Example: an attribute column width of "150" is outside the
        /// range 0 to 100, so the attribute group is opened, ctlAttColWidth is reported, and the
        /// price box width is never examined.
        /// </summary>
        public bool Verify(UserControl ctlSettingsUI, ref Control oFailedControl,
            ref string strReasonFailed)
        {
            AcbcByoSettingsView ctlUI = (AcbcByoSettingsView)ctlSettingsUI;
            // One validator instance serves both checks. Empty input is allowed, and negative or
            // decimal values are refused for both fields, because these flags are set once and
            // never changed.
            NumericValidator oValidator = new NumericValidator();
            oValidator.AllowEmpty = true;
            oValidator.AllowNegative = false;
            oValidator.AllowDecimal = false;
            oValidator.AllowScript = false;
            oValidator.Text = ctlUI.ctlAttColWidth.Text;
            oValidator.Description = ctlUI.lblAttColWidth.Text;
            if (!oValidator.VerifyBetween(0, 100))
            {
                // The group holding the failing control is opened, so the control reported back is
                // not hidden inside a collapsed section.
                ctlUI.groupAttributeLabelsDisplay.Closed = false;
                oFailedControl = ctlUI.ctlAttColWidth;
                strReasonFailed = oValidator.LastError;
                return false;
            }
            // Only the script flag changes for the second field, so the price box width may hold
            // script while the attribute column width may not. Its range is also wider, 0 to 1000.
            oValidator.AllowScript = true;
            oValidator.Text = ctlUI.ctlPriceBoxWidth.Text;
            oValidator.Description = ctlUI.lblPriceBoxWidth.Text;
            if (!oValidator.VerifyBetween(0, 1000))
            {
                ctlUI.groupPriceDisplay.Closed = false;
                oFailedControl = ctlUI.ctlPriceBoxWidth;
                strReasonFailed = oValidator.LastError;
                return false;
            }
            return true;
        }

        #endregion

        #region Category Properties

        /// <summary>
        /// Validated in Verify as a whole number from 0 to 100, or empty. It is written to the Qst
        /// dictionary as "label_width" only when it is non-empty.
        /// </summary>
        public string AttColWidth { get; set; }
        public string AttColLabel { get; set; }
        public EAlign.Enum AttColLabelAlign { get; set; }
        public FormattedText AttLabels { get; set; }
        public FormattedText BottomPanel { get; set; }
        public string CellBorder { get; set; }
        public string CellPadding { get; set; }
        public string ConceptBorder { get; set; }
        /// <summary>
        /// ErrorText is not shown in the settings view. It is set by the constructor, Load
        /// (versions 3 and 4), language import and Clone, and it is written to the dictionary as
        /// "errtxt" only when it is non-empty.
        /// </summary>
        public string ErrorText { get; set; }
        /// <summary>
        /// The footer and the two headers are also left out of the settings view. They are always
        /// added to the dictionary, even when empty, unlike most of the string settings.
        /// </summary>
        public FormattedText FooterText { get; set; }       
        public FormattedText Header1Text { get; set; }        
        public FormattedText Header2Text { get; set; }
        public string HeaderRowBackColor { get; set; }
        public EInputType.Enum Layout { get; set; }
        /// <summary>
        /// An AcbcByoPanel rather than a FormattedText, so the left and right panels add vertical
        /// alignment and width. They are emitted with GetQstObject instead of
        /// GetQstObjectFlagTextFormat.
        /// </summary>
        public AcbcByoPanel LeftPanel { get; set; }
        public string LevColLabel { get; set; }
        public EAlign.Enum LevColLabelAlign { get; set; }
        public string LevDefaultText { get; set; }
        public FormattedText LevLabels { get; set; }
        public string NegativePrice { get; set; }
        public string NeutralPrice { get; set; }
        public string PositivePrice { get; set; }
        public string PriceAdjustmentWarningColor { get; set; }
        public string PriceColLabel { get; set; }
        public EAlign.Enum PriceColLabelAlign { get; set; }        
        public string ProhibErrorColor { get; set; }
        public string QuestionWidth { get; set; }
        public AcbcByoPanel RightPanel { get; set; }
        public EYesNo.Enum ShowAttributeColumn { get; set; }
        public EAlign.Enum TaskAlign { get; set; }
        public string TaskWidth { get; set; }
        public FormattedText TopPanel { get; set; }
        public string TotalLabel { get; set; }
        /// <summary>
        /// Unlike the label texts, this value may be a script expression. It is converted with
        /// ScriptToEmbeddedPerl rather than EmbeddedScriptToEmbeddedPerl, and it is checked with
        /// VerifyScriptInText in StudyVerify.
        /// </summary>
        public string PriceBoxWidth { get; set; }
		public string TotalRowBackColor { get; set; }
		
        #endregion
        /// <summary>
        /// This question has no child nodes, so a walk of the study tree stops here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() { return Enumerable.Empty<IStudyNode>(); }

        /// <summary>
        /// Double dispatch: the visitor receives this exact type, so it can pick its overload for
        /// this template without a type check.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #region Language File Interoperability

        /// <summary>
        /// Brings in the same sixteen texts that SaveToLangFile exports, using identical ids. Each
        /// call receives the current value along with a readable label, and its result replaces the
        /// property. Example: with strPrefix "Q1_", the first header uses the id "Q1_BYOHeader1".
        /// The labels are built from strHrPrefix plus the question type name, plus " Question - ",
        /// plus the field name. The panels have only their Text replaced, while their alignment and
        /// width are kept.
        /// </summary>
        public void LoadFromLangFile(IDialogService dialogService, ILanguageFile oLangFile, System.Collections.Generic.Dictionary<string, string> dictUnusedTransIds, IReportProgress oCallback, string strPrefix, string strHrPrefix)
        {
            // The argument is extended locally, so the caller's own prefix string stays unchanged.
            strHrPrefix += EQuestionType.EnumToString(EQuestionType.Enum.ACBC_BYO) + " Question - ";
            Header1Text.Text = oLangFile.ImportLanguage(strPrefix + "BYOHeader1", Header1Text.Text, strHrPrefix + "Header 1 - ", dictUnusedTransIds, oCallback, dialogService);
            Header2Text.Text = oLangFile.ImportLanguage(strPrefix + "BYOHeader2", Header2Text.Text, strHrPrefix + "Header 2 - ", dictUnusedTransIds, oCallback, dialogService);
            FooterText.Text = oLangFile.ImportLanguage(strPrefix + "BYOFooter", FooterText.Text, strHrPrefix + "Footer - ", dictUnusedTransIds, oCallback, dialogService);
            ErrorText = oLangFile.ImportLanguage(strPrefix + "BYOError", ErrorText, strHrPrefix + "Error Text - ", dictUnusedTransIds, oCallback, dialogService);
            TopPanel.Text = oLangFile.ImportLanguage(strPrefix + "BYOTopPanel", TopPanel.Text, strHrPrefix + "Top Panel - ", dictUnusedTransIds, oCallback, dialogService);
            BottomPanel.Text = oLangFile.ImportLanguage(strPrefix + "BYOBottomPanel", BottomPanel.Text, strHrPrefix + "Bottom Panel - ", dictUnusedTransIds, oCallback, dialogService);
            LeftPanel.Text = oLangFile.ImportLanguage(strPrefix + "BYOLeftPanel", LeftPanel.Text, strHrPrefix + "Left Panel - ", dictUnusedTransIds, oCallback, dialogService);
            RightPanel.Text = oLangFile.ImportLanguage(strPrefix + "BYORightPanel", RightPanel.Text, strHrPrefix + "Right Panel - ", dictUnusedTransIds, oCallback, dialogService);
            AttColLabel = oLangFile.ImportLanguage(strPrefix + "BYOAttColLabel", AttColLabel, strHrPrefix + "Attribute Labels Display - Attribute Header Label - ", dictUnusedTransIds, oCallback, dialogService);
            LevColLabel = oLangFile.ImportLanguage(strPrefix + "BYOLevColLabel", LevColLabel, strHrPrefix + "Level Display - Level Header Label - ", dictUnusedTransIds, oCallback, dialogService);
            LevDefaultText = oLangFile.ImportLanguage(strPrefix + "BYOLevDefaultText", LevDefaultText, strHrPrefix + "Level Display - Option Default Text - ", dictUnusedTransIds, oCallback, dialogService);
            PriceColLabel = oLangFile.ImportLanguage(strPrefix + "BYOPriceColLabel", PriceColLabel, strHrPrefix + "Price Display - Price Header Label - ", dictUnusedTransIds, oCallback, dialogService);
            PositivePrice = oLangFile.ImportLanguage(strPrefix + "BYOPositivePrice", PositivePrice, strHrPrefix + "Price Display - Positive Price Label - ", dictUnusedTransIds, oCallback, dialogService);
            NegativePrice = oLangFile.ImportLanguage(strPrefix + "BYONegativePrice", NegativePrice, strHrPrefix + "Price Display - Negative Price Label - ", dictUnusedTransIds, oCallback, dialogService);
            NeutralPrice = oLangFile.ImportLanguage(strPrefix + "BYONeutralPrice", NeutralPrice, strHrPrefix + "Price Display - \"No Price Change\" Label - ", dictUnusedTransIds, oCallback, dialogService);
            TotalLabel = oLangFile.ImportLanguage(strPrefix + "BYOTotalLabel", TotalLabel, strHrPrefix + "Price Display - Total Label - ", dictUnusedTransIds, oCallback, dialogService);
        }

        /// <summary>
        /// Exports one translation unit per translatable text, under strPrefix plus a fixed suffix.
        /// The suffixes must stay equal to those in LoadFromLangFile, or imported translations will
        /// not match. Widths, colors, alignments and the attribute and level label lists are not
        /// exported. The progress callback is not used.
        /// </summary>
        public void SaveToLangFile(ILanguageFile oLangFile, IReportProgress oCallback, string strPrefix)
        {
            oLangFile.AddTranslationUnit(strPrefix + "BYOHeader1", Header1Text.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOHeader2", Header2Text.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOFooter", FooterText.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOError", ErrorText);
            oLangFile.AddTranslationUnit(strPrefix + "BYOTopPanel", TopPanel.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOBottomPanel", BottomPanel.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOLeftPanel", LeftPanel.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYORightPanel", RightPanel.Text);
            oLangFile.AddTranslationUnit(strPrefix + "BYOAttColLabel", AttColLabel);
            oLangFile.AddTranslationUnit(strPrefix + "BYOLevColLabel", LevColLabel);
            oLangFile.AddTranslationUnit(strPrefix + "BYOLevDefaultText", LevDefaultText);
            oLangFile.AddTranslationUnit(strPrefix + "BYOPriceColLabel", PriceColLabel);
            oLangFile.AddTranslationUnit(strPrefix + "BYOPositivePrice", PositivePrice);
            oLangFile.AddTranslationUnit(strPrefix + "BYONegativePrice", NegativePrice);
            oLangFile.AddTranslationUnit(strPrefix + "BYONeutralPrice", NeutralPrice);
            oLangFile.AddTranslationUnit(strPrefix + "BYOTotalLabel", TotalLabel);
        }

        #endregion
        #region Perl Writing

        /// <summary>
        /// Builds the "ACBCBYO" dictionary in a fixed order of keys. Most width, border and label
        /// settings are added only when non-empty or not DEFAULT, so the runtime falls back to its
        /// own defaults for them. Texts pass through EmbeddedScriptToEmbeddedPerl, using the symbol
        /// table and configuration. Price-related keys depend on the exercise: whether any
        /// attribute is SUMMED_PRICE, and whether price adjustments exist. Panels depend on their
        /// text and on the exercise's conditional relationships.
        /// </summary>
        public IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, AcbcExercise oExercise)
        {
            QstItemDictionary oQstItemDictionary = new QstItemDictionary("ACBCBYO", true);
            // Only RADIO gives "radio", and every other layout value is written as "combo". The
            // level labels near the end are also added only for RADIO.
            if (Layout == EInputType.Enum.RADIO)
            {
                oQstItemDictionary.Add("type", new QstString("radio"));
            }
            else
            {
                oQstItemDictionary.Add("type", new QstString("combo"));
            }
            if (QuestionWidth != "")
            {
                oQstItemDictionary.Add("quest_width", new QstString(QuestionWidth));
            }
            if (AttColWidth != "")
            {
                oQstItemDictionary.Add("label_width", new QstString(AttColWidth));
            }
            if (TaskWidth != "")
            {
                oQstItemDictionary.Add("task_width", new QstString(TaskWidth));
            }
            // Alignments are written as their EnumToString name in lower case, so a name such as
            // "Left" becomes "left". DEFAULT writes nothing.
            if (TaskAlign != EAlign.Enum.DEFAULT)
            {
                oQstItemDictionary.Add("task_align", new QstString(EAlign.EnumToString(TaskAlign).ToLower()));
            }
            if (CellPadding != "")
            {
                oQstItemDictionary.Add("cellpadding", new QstString(CellPadding));
            }
            if (CellBorder != "")
            {
                oQstItemDictionary.Add("cell_border", new QstString(CellBorder));
            }
            if (ConceptBorder != "")
            {
                oQstItemDictionary.Add("concept_border", new QstString(ConceptBorder));
            }
            // The default option text is always added, even when it is empty, unlike the other
            // texts in this block.
            oQstItemDictionary.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(LevDefaultText, symbolTable, configuration)));
            if (ErrorText != "")
            {
                oQstItemDictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, symbolTable, configuration)));
            }
            // The flag is added only when the price column is not needed, as decided by
            // IncludeQstObjectPriceColumn.
            if (!IncludeQstObjectPriceColumn(oExercise))
            {
                oQstItemDictionary.Add("remove_price_column", new QstInteger(1, -1));
            }
            // The prohibition color, header row color and total row color are always added, even
            // when the stored color string is empty. How an empty value is represented is left to
            // GetNewColor.
            oQstItemDictionary.Add("prohibitions_error_color", QstItemExtensions.GetNewColor(ProhibErrorColor));
            // The warning color is added only when both conditions hold: at least one SUMMED_PRICE
            // attribute and at least one price adjustment. With no adjustments the key is omitted,
            // even if a color is set.
            if (oExercise.AttributeListManager.Attributes.Any(x => x.AttributeType == EAttributeType.Enum.SUMMED_PRICE)
                && oExercise.AttributeListManager.PriceAdjustments.Count > 0)
            {                
                oQstItemDictionary.Add("cond_price_warning_color", QstItemExtensions.GetNewColor(PriceAdjustmentWarningColor));
            }
            oQstItemDictionary.Add("column_headers_bgcolor", QstItemExtensions.GetNewColor(HeaderRowBackColor));
            oQstItemDictionary.Add("total_row_bgcolor", QstItemExtensions.GetNewColor(TotalRowBackColor));
            // The attribute column is shown when ShowAttributeColumn is YES, or when it is DEFAULT
            // and the exercise's ShowAttLabels is set. With NO, or with DEFAULT while
            // ShowAttLabels is false, neither the header nor the labels are added.
            if ((ShowAttributeColumn == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels) ||
                (ShowAttributeColumn == EYesNo.Enum.YES))
            {
                // The header alignment is nested under the label check, so an alignment without a
                // label is dropped. The attribute labels themselves are added whenever the column
                // is shown.
                if (AttColLabel != "")
                {                    
                    oQstItemDictionary.Add("attributes_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(AttColLabel, symbolTable, configuration)));
                    if (AttColLabelAlign != EAlign.Enum.DEFAULT)
                    {
                        oQstItemDictionary.Add("attributes_header_align", new QstString(EAlign.EnumToString(AttColLabelAlign).ToLower()));
                    }
                }
                oQstItemDictionary.Add("labels", AttLabels.GetQstObjectFlagFormat());
            }
            // The level column header does not depend on the attribute column setting. It follows
            // the same rule as the attribute header: the alignment is written only alongside a
            // non-empty label.
            if (LevColLabel != "")
            {
                oQstItemDictionary.Add("levels_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(LevColLabel, symbolTable, configuration)));
                if (LevColLabelAlign != EAlign.Enum.DEFAULT)
                {
                    oQstItemDictionary.Add("levels_header_align", new QstString(EAlign.EnumToString(LevColLabelAlign).ToLower()));
                }
            }
            // Without a SUMMED_PRICE attribute, none of the total, price box, price header or
            // price label keys are written, even if they are filled in.
            if (oExercise.AttributeListManager.Attributes.Any(x => x.AttributeType == EAttributeType.Enum.SUMMED_PRICE))
            {
                if (TotalLabel != "")
                {
                    oQstItemDictionary.Add("total_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(TotalLabel, symbolTable, configuration)));
                }
                if (PriceBoxWidth != "")
                {
                    oQstItemDictionary.Add("price_box_width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(PriceBoxWidth, symbolTable, configuration)));
                }
                if (PriceColLabel != "")
                {
                    oQstItemDictionary.Add("price_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(PriceColLabel, symbolTable, configuration)));
                    if (PriceColLabelAlign != EAlign.Enum.DEFAULT)
                    {
                        oQstItemDictionary.Add("price_header_align", new QstString(EAlign.EnumToString(PriceColLabelAlign).ToLower()));
                    }
                }
                if (PositivePrice != "")
                {
                    oQstItemDictionary.Add("positive_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(PositivePrice, symbolTable, configuration)));
                }
                if (NegativePrice != "")
                {
                    oQstItemDictionary.Add("negative_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(NegativePrice, symbolTable, configuration)));
                }
                if (NeutralPrice != "")
                {
                    oQstItemDictionary.Add("neutral_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(NeutralPrice, symbolTable, configuration)));
                }
            }
            // The three text blocks are always written, whatever their content.
            oQstItemDictionary.Add("header1", Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
            oQstItemDictionary.Add("header2", Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
            oQstItemDictionary.Add("footer", FooterText.GetQstObjectTextFormat(symbolTable, configuration));
            // A panel is included when its own text is non-empty, or when any conditional
            // relationship is set to display in that position. So a panel with empty text still
            // appears when conditional text targets it.
            if (IncludePanelInQstObject(EConditionalTextPosition.Enum.TOP, TopPanel.Text, oExercise.AttributeListManager.CondRelManager))
            {
                oQstItemDictionary.Add("task_header", TopPanel.GetQstObjectFlagTextFormat(symbolTable, configuration));
            }
            if (IncludePanelInQstObject(EConditionalTextPosition.Enum.BOTTOM, BottomPanel.Text, oExercise.AttributeListManager.CondRelManager))
            {
                oQstItemDictionary.Add("task_footer", BottomPanel.GetQstObjectFlagTextFormat(symbolTable, configuration));
            }
            if (IncludePanelInQstObject(EConditionalTextPosition.Enum.RIGHT, RightPanel.Text, oExercise.AttributeListManager.CondRelManager))
            {                
                oQstItemDictionary.Add("task_right_panel", RightPanel.GetQstObject(symbolTable, configuration));
            }
            if (IncludePanelInQstObject(EConditionalTextPosition.Enum.LEFT, LeftPanel.Text, oExercise.AttributeListManager.CondRelManager))
            {
                oQstItemDictionary.Add("task_left_panel", LeftPanel.GetQstObject(symbolTable, configuration));
            }
            // Level labels are used only by the radio layout. The combo layout gets none.
            if (Layout == EInputType.Enum.RADIO)
            {
                oQstItemDictionary.Add("levels", LevLabels.GetQstObjectFlagFormat());
            }
            return oQstItemDictionary;
        }

        /// <summary>
        /// Returns true as soon as the panel text is non-empty, without scanning any relationships.
        /// Otherwise it walks every relationship, and each one is cast to ConditionalDisplayAcbc,
        /// so an entry of another type throws InvalidCastException. Example: empty top text and a
        /// single relationship with DisplayInByo set and position TOP gives true for TOP and false
        /// for BOTTOM, LEFT and RIGHT.
        /// </summary>
        private static bool IncludePanelInQstObject(EConditionalTextPosition.Enum enumPanelPosition, string strPanelText, ConditionalRelationshipManager oCondRelMgr)
        {
            if (strPanelText != "")
            {
                return true;
            }
            for (int i = 0; i < oCondRelMgr.Count; i++)
            {
                ConditionalDisplayAcbc oCondRel = (ConditionalDisplayAcbc)oCondRelMgr[i];
                if (oCondRel.DisplayInByo && oCondRel.DisplayInByoPosition == enumPanelPosition)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The price column is kept only when at least one SUMMED_PRICE attribute exists and some
        /// price actually changes. That means either a price adjustment that is a non-zero number
        /// or a non-empty non-number, or an ACBC attribute with non-zero level prices. Example:
        /// adjustments "0", " 0.0 " and "" all pass over, and the attribute loop then decides. An
        /// adjustment holding text that does not parse returns true at once.
        /// </summary>
        private static bool IncludeQstObjectPriceColumn(AcbcExercise oExercise)
        {
            if (oExercise.AttributeListManager.Attributes.Any(x => x.AttributeType == EAttributeType.Enum.SUMMED_PRICE))
            {
                for (int i = 0; i < oExercise.AttributeListManager.PriceAdjustments.Count; i++)
                {
                    // Trimming makes a blank adjustment count as empty. It also lets surrounding
                    // spaces around a number still parse.
                    string strPrice = oExercise.AttributeListManager.PriceAdjustments[i].Price.Trim();
                    double dblPrice;
                    // A value that parses to zero is skipped rather than rejected, so the loop
                    // moves on to the next adjustment.
                    if (NumericHelpers.IsDouble(strPrice, out dblPrice, false))
                    {
                        if (dblPrice != 0)
                        {
                            return true;
                        }
                    }
                    else if (strPrice != "")
                    {
                        return true;
                    }
                }
                // Only attributes of type ACBC are checked for level prices, and each one is cast
                // to AcbcAttribute before HasNonZeroLevelPrices is called.
                for (int i = 0; i < oExercise.AttributeListManager.Attributes.Count; i++)
                {
                    IAttribute oAttr = oExercise.AttributeListManager.Attributes[i];
                    if (oAttr.AttributeType == EAttributeType.Enum.ACBC)
                    {
                        AcbcAttribute oAcbcAttr = (AcbcAttribute)oAttr;
                        if (oAcbcAttr.HasNonZeroLevelPrices())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region File IO

        /// <summary>
        /// The first line gives the block's version. An older version is loaded only after
        /// ShouldConvert agrees; otherwise StudyConversionCancelException stops the load. Each case
        /// reads the exact sequence of lines that version wrote, including reads whose result is
        /// discarded, so the stream stays aligned for whatever follows this block. Properties that
        /// a version does not supply keep the values the object already held. Unknown versions,
        /// such as 0 or 5, throw with the current stream line.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int nFileVersion = studyFile.Stream.ReadLineInt32();
            if (nFileVersion < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
                throw new StudyConversionCancelException("The study load has been canceled.");
            switch (nFileVersion)
            {
                // This case must mirror Save line for line. Reordering either one shifts every
                // later field and misreads the rest of the study file.
                case 4:
                    Layout = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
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
                    AttColLabel = studyFile.Stream.ReadTextBlock();
                    AttColLabelAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                    HeaderRowBackColor = studyFile.Stream.ReadLine();
                    LevColLabel = studyFile.Stream.ReadTextBlock();
                    LevColLabelAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                    LevDefaultText = studyFile.Stream.ReadTextBlock();
                    PriceColLabel = studyFile.Stream.ReadTextBlock();
                    PriceColLabelAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                    NegativePrice = studyFile.Stream.ReadTextBlock();
                    NeutralPrice = studyFile.Stream.ReadTextBlock();
                    PositivePrice = studyFile.Stream.ReadTextBlock();
                    ProhibErrorColor = studyFile.Stream.ReadLine();
                    TotalLabel = studyFile.Stream.ReadTextBlock();
                    TotalRowBackColor = studyFile.Stream.ReadLine();
                    PriceBoxWidth = studyFile.Stream.ReadTextBlock();
                    PriceAdjustmentWarningColor = studyFile.Stream.ReadLine();
                    FooterText.Load(studyFile, projectConversion, dependencies);
                    Header1Text.Load(studyFile, projectConversion, dependencies);
                    Header2Text.Load(studyFile, projectConversion, dependencies);
                    TopPanel.Load(studyFile, projectConversion, dependencies);
                    BottomPanel.Load(studyFile, projectConversion, dependencies);
                    LeftPanel.Load(studyFile, projectConversion, dependencies);
                    RightPanel.Load(studyFile, projectConversion, dependencies);
                    ErrorText = studyFile.Stream.ReadLine();
                    break;
                // Same positions as version 4, but task alignment, widths, borders, padding,
                // alignments and colors are read and thrown away, so those properties keep their
                // prior values. The two reads before TotalLabel take up a line that version 4 no
                // longer has.
                case 3:
                    Layout = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLine();
                    studyFile.Stream.ReadLine();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    AttLabels.Load(studyFile, projectConversion, dependencies);
                    LevLabels.Load(studyFile, projectConversion, dependencies);
                    AttColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLine();
                    LevColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    LevDefaultText = studyFile.Stream.ReadTextBlock();
                    PriceColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    NegativePrice = studyFile.Stream.ReadTextBlock();
                    NeutralPrice = studyFile.Stream.ReadTextBlock();
                    PositivePrice = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    studyFile.Stream.ReadLine();
                    TotalLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    PriceBoxWidth = studyFile.Stream.ReadTextBlock();
                    // After reading, the price box width is cleared whenever the script-free
                    // numeric validator's Verify returns true. Only values it rejects survive the
                    // conversion. Example: if Verify accepts "250", the width becomes "".
                    if (new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }.Verify())
                    {
                        PriceBoxWidth = "";
                    }
                    studyFile.Stream.ReadLine();
                    FooterText.Load(studyFile, projectConversion, dependencies);
                    Header1Text.Load(studyFile, projectConversion, dependencies);
                    Header2Text.Load(studyFile, projectConversion, dependencies);
                    TopPanel.Load(studyFile, projectConversion, dependencies);
                    BottomPanel.Load(studyFile, projectConversion, dependencies);
                    LeftPanel.Load(studyFile, projectConversion, dependencies);
                    RightPanel.Load(studyFile, projectConversion, dependencies);
                    ErrorText = studyFile.Stream.ReadLine();
                    break;
                // Like version 3, except that six integers are read where version 3 mixed integers
                // and lines. This layout has no trailing error text, so ErrorText keeps its
                // existing value.
                case 2:
                    Layout = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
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
                    AttColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLine();
                    LevColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    LevDefaultText = studyFile.Stream.ReadTextBlock();
                    PriceColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    NegativePrice = studyFile.Stream.ReadTextBlock();
                    NeutralPrice = studyFile.Stream.ReadTextBlock();
                    PositivePrice = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    studyFile.Stream.ReadLine();
                    TotalLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    PriceBoxWidth = studyFile.Stream.ReadTextBlock();
                    if (new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }.Verify())
                    {
                        PriceBoxWidth = "";
                    }
                    studyFile.Stream.ReadLine();
                    FooterText.Load(studyFile, projectConversion, dependencies);
                    Header1Text.Load(studyFile, projectConversion, dependencies);
                    Header2Text.Load(studyFile, projectConversion, dependencies);
                    TopPanel.Load(studyFile, projectConversion, dependencies);
                    BottomPanel.Load(studyFile, projectConversion, dependencies);
                    LeftPanel.Load(studyFile, projectConversion, dependencies);
                    RightPanel.Load(studyFile, projectConversion, dependencies);
                    break;
                // Starts with a boolean that is discarded, and reads one integer fewer before the
                // label lists. It has no line after the price box width and no panels or error
                // text. Only the footer and the two headers are loaded, so all four panels keep
                // their existing objects.
                case 1:
                    studyFile.Stream.ReadLineBoolean();
                    Layout = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    ShowAttributeColumn = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLineInt32();
                    AttLabels.Load(studyFile, projectConversion, dependencies);
                    LevLabels.Load(studyFile, projectConversion, dependencies);
                    AttColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    studyFile.Stream.ReadLine();
                    LevColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    LevDefaultText = studyFile.Stream.ReadTextBlock();
                    PriceColLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLineInt32();
                    NegativePrice = studyFile.Stream.ReadTextBlock();
                    NeutralPrice = studyFile.Stream.ReadTextBlock();
                    PositivePrice = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    studyFile.Stream.ReadLine();
                    TotalLabel = studyFile.Stream.ReadTextBlock();
                    studyFile.Stream.ReadLine();
                    PriceBoxWidth = studyFile.Stream.ReadTextBlock();
                    if (new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }.Verify())
                    {
                        PriceBoxWidth = "";
                    }
                    FooterText.Load(studyFile, projectConversion, dependencies);
                    Header1Text.Load(studyFile, projectConversion, dependencies);
                    Header2Text.Load(studyFile, projectConversion, dependencies);
                    break;
                // Reached for any version other than 1 to 4. The message includes the stream's
                // current line, which sits just after the version number.
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
        }

        /// <summary>
        /// Always writes the version 4 layout, in exactly the order case 4 of Load reads it.
        /// Multi-line-capable labels go through WriteTextBlock, while widths, colors and the enums
        /// cast to int are single lines. The nested text objects and panels write their own parts
        /// in sequence, and ErrorText comes last.
        /// </summary>
        public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);
            studyFile.Stream.WriteLine((int)Layout);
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
            studyFile.Stream.WriteTextBlock(AttColLabel);
            studyFile.Stream.WriteLine((int)AttColLabelAlign);
            studyFile.Stream.WriteLine(HeaderRowBackColor);
            studyFile.Stream.WriteTextBlock(LevColLabel);
            studyFile.Stream.WriteLine((int)LevColLabelAlign);
            studyFile.Stream.WriteTextBlock(LevDefaultText);
            studyFile.Stream.WriteTextBlock(PriceColLabel);
            studyFile.Stream.WriteLine((int)PriceColLabelAlign);
            studyFile.Stream.WriteTextBlock(NegativePrice);
            studyFile.Stream.WriteTextBlock(NeutralPrice);
            studyFile.Stream.WriteTextBlock(PositivePrice);
            studyFile.Stream.WriteLine(ProhibErrorColor);
            studyFile.Stream.WriteTextBlock(TotalLabel);
            studyFile.Stream.WriteLine(TotalRowBackColor);
            studyFile.Stream.WriteTextBlock(PriceBoxWidth);
            studyFile.Stream.WriteLine(PriceAdjustmentWarningColor);
            FooterText.Save(studyFile, dependencies);
            Header1Text.Save(studyFile, dependencies);
            Header2Text.Save(studyFile, dependencies);
            TopPanel.Save(studyFile, dependencies);
            BottomPanel.Save(studyFile, dependencies);
            LeftPanel.Save(studyFile, dependencies);
            RightPanel.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(ErrorText);
        }
        
        /// <summary>
        /// Adds problems to oResults, each under a readable prefix built the same way as in
        /// LoadFromLangFile. The headers, footer and panels verify themselves, and every label
        /// text, including PriceBoxWidth, is checked for script. Adding a new scripted text means
        /// adding it here as well as to the language methods.
        /// </summary>
        public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strPrefix)
        {
            strPrefix += EQuestionType.EnumToString(EQuestionType.Enum.ACBC_BYO) + " Question - ";
            Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
            Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
            FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
            TopPanel.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Top Panel - ");
            BottomPanel.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Bottom Panel - ");
            LeftPanel.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Left Panel - ");
            RightPanel.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Right Panel - ");
            ScriptMethods.VerifyScriptInText(ErrorText, symbolTable, configuration, oResults, strPrefix + "Error Text - ");
            ScriptMethods.VerifyScriptInText(AttColLabel, symbolTable, configuration, oResults, strPrefix + "Attribute Labels Display - Attribute Header Label - ");
            ScriptMethods.VerifyScriptInText(LevColLabel, symbolTable, configuration, oResults, strPrefix + "Level Display - Level Header Label - ");
            ScriptMethods.VerifyScriptInText(LevDefaultText, symbolTable, configuration, oResults, strPrefix + "Level Display - Option Default Text - ");
            ScriptMethods.VerifyScriptInText(PriceColLabel, symbolTable, configuration, oResults, strPrefix + "Price Display - Price Header Label - ");
            ScriptMethods.VerifyScriptInText(PositivePrice, symbolTable, configuration, oResults, strPrefix + "Price Display - Positive Price Label - ");
            ScriptMethods.VerifyScriptInText(NegativePrice, symbolTable, configuration, oResults, strPrefix + "Price Display - Negative Price Label - ");
            ScriptMethods.VerifyScriptInText(NeutralPrice, symbolTable, configuration, oResults, strPrefix + "Price Display - \"No Price Change\" Label - ");
            ScriptMethods.VerifyScriptInText(TotalLabel, symbolTable, configuration, oResults, strPrefix + "Price Display - Total Label - ");
            ScriptMethods.VerifyScriptInText(PriceBoxWidth, symbolTable, configuration, oResults, strPrefix + "Price Display - Price Box Width (pixels) - ");
        }
        #endregion

        #region Properties

        /// <summary>
        /// Copies all thirty-five properties. The text and panel objects are cloned through their
        /// own Clone, so edits to the copy's texts do not reach the original, while strings and
        /// enums are assigned directly. A new property must be added here, or the clone keeps the
        /// constructor's default for it.
        /// </summary>
        public override CAcbcByoTemplate Clone()
        {
            CAcbcByoTemplate oClone = new CAcbcByoTemplate();
            oClone.AttColLabel = this.AttColLabel;
            oClone.AttColLabelAlign = this.AttColLabelAlign;
            oClone.AttColWidth = this.AttColWidth;
            oClone.AttLabels = this.AttLabels.Clone();
            oClone.LevLabels = this.LevLabels.Clone();
            oClone.CellBorder = this.CellBorder;
            oClone.CellPadding = this.CellPadding;
            oClone.ConceptBorder = this.ConceptBorder;
            oClone.ErrorText = this.ErrorText;
            oClone.FooterText = this.FooterText.Clone();            
            oClone.Header1Text = this.Header1Text.Clone();            
            oClone.Header2Text = this.Header2Text.Clone();
            oClone.LeftPanel = this.LeftPanel.Clone();
            oClone.RightPanel = this.RightPanel.Clone();
            oClone.TopPanel = this.TopPanel.Clone();
            oClone.BottomPanel = this.BottomPanel.Clone();
            oClone.HeaderRowBackColor = this.HeaderRowBackColor;
            oClone.Layout = this.Layout;
            oClone.LevColLabel = this.LevColLabel;            
            oClone.LevColLabelAlign = this.LevColLabelAlign;
            oClone.LevDefaultText = this.LevDefaultText;            
            oClone.NegativePrice = this.NegativePrice;
            oClone.NeutralPrice = this.NeutralPrice;
            oClone.PositivePrice = this.PositivePrice;
            oClone.PriceAdjustmentWarningColor = this.PriceAdjustmentWarningColor;
            oClone.PriceColLabel = this.PriceColLabel;
            oClone.PriceColLabelAlign = this.PriceColLabelAlign;
            oClone.ProhibErrorColor = this.ProhibErrorColor;
            oClone.TaskAlign = this.TaskAlign;
            oClone.QuestionWidth = this.QuestionWidth;
            oClone.ShowAttributeColumn = this.ShowAttributeColumn;
            oClone.TaskWidth = this.TaskWidth;
            oClone.TotalLabel = this.TotalLabel;
            oClone.PriceBoxWidth = this.PriceBoxWidth;
            oClone.TotalRowBackColor = this.TotalRowBackColor;            
            return oClone;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Sets every string to a non-null value, so the checks against "" and the WriteLine calls
        /// in Save work without null handling. The default layout is RADIO, all alignments and the
        /// attribute column setting are DEFAULT, and the labels are given starting texts. The price
        /// labels embed the [%ACBCPriceLevelText()%] call, which GetQstObject later converts with
        /// EmbeddedScriptToEmbeddedPerl. NeutralPrice starts empty, so no neutral price key is
        /// written until it is filled in.
        /// </summary>
        public CAcbcByoTemplate()
        {
            AttColLabelAlign = EAlign.Enum.DEFAULT;
            Layout = EInputType.Enum.RADIO;
            LevColLabelAlign = EAlign.Enum.DEFAULT;
            PriceColLabelAlign = EAlign.Enum.DEFAULT;
            TaskAlign = EAlign.Enum.DEFAULT;
            ShowAttributeColumn = EYesNo.Enum.DEFAULT;
            AttColWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            QuestionWidth = "";
            TaskWidth = "";
            AttLabels = new FormattedText();
            LevLabels = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            Header1Text = new FormattedText();
            Header1Text.Text = "Please select the XXXXXX you'd be most likely to purchase. For each feature, select your preferred level."; 
            Header2Text = new FormattedText();
            TopPanel = new FormattedText();
            BottomPanel = new FormattedText();
            LeftPanel = new AcbcByoPanel();
            RightPanel = new AcbcByoPanel();
            AttColLabel = "Feature";
            HeaderRowBackColor = "";
            LevColLabel = "Select Feature";
            LevDefaultText = "Select Feature";
            PriceColLabel = "Cost for Feature";
            NegativePrice = "(- [%ACBCPriceLevelText()%])";
            NeutralPrice = "";
            PositivePrice = "(+ [%ACBCPriceLevelText()%])";
            PriceAdjustmentWarningColor = "";
            ProhibErrorColor = "";
            TotalLabel = "Total";
            TotalRowBackColor = "";
            PriceBoxWidth = "";
        }
        #endregion
        #region Convert

        /// <summary>
        /// Resets every property to the same values the constructor sets, discarding the current
        /// settings. It also replaces every text and panel object with a new instance, so
        /// references held elsewhere to the old objects no longer affect this template. A change to
        /// any default has to be made both here and in the constructor. The dependencies argument
        /// is not used.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            AttColLabelAlign = EAlign.Enum.DEFAULT;
            Layout = EInputType.Enum.RADIO;
            LevColLabelAlign = EAlign.Enum.DEFAULT;
            PriceColLabelAlign = EAlign.Enum.DEFAULT;
            TaskAlign = EAlign.Enum.DEFAULT;
            ShowAttributeColumn = EYesNo.Enum.DEFAULT;
            AttColWidth = "";
            CellBorder = "";
            CellPadding = "";
            ConceptBorder = "";
            QuestionWidth = "";
            TaskWidth = "";
            AttLabels = new FormattedText();
            LevLabels = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            Header1Text = new FormattedText();
            Header1Text.Text = "Please select the XXXXXX you'd be most likely to purchase. For each feature, select your preferred level."; 
            Header2Text = new FormattedText();
            TopPanel = new FormattedText();
            BottomPanel = new FormattedText();
            LeftPanel = new AcbcByoPanel();
            RightPanel = new AcbcByoPanel();
            AttColLabel = "Feature";
            HeaderRowBackColor = "";
            LevColLabel = "Select Feature";
            LevDefaultText = "Select Feature";
            PriceColLabel = "Cost for Feature";
            NegativePrice = "(- [%ACBCPriceLevelText()%])";
            NeutralPrice = "";
            PositivePrice = "(+ [%ACBCPriceLevelText()%])";
            PriceAdjustmentWarningColor = "";
            ProhibErrorColor = "";
            TotalLabel = "Total";
            TotalRowBackColor = "";
            PriceBoxWidth = "";
        }

        #endregion

    }
}
