/*
 * Edits one RankingQuestion: the Load handler copies the question's values into controls spread
 * over four tabs (question text, response options, settings, skip logic), and Save copies the
 * control values back into the same object. The caller must assign ListManager, QuestionNames,
 * QuestionTypes and RankQuest before the form loads, because Load reads all of them without null
 * checks. OK, Preview and the skip editor's QueryVerify event each call Verify first and call Save
 * only when it returns true. A failed check selects the tab that holds the error and stops. The
 * ranking-format radio buttons decide which sample graphic and which settings page are shown, and
 * RankTypeToEnum turns the checked button back into the stored rank type. ShowPreview temporarily
 * puts this form's list manager into the global study and restores the previous one in a finally
 * block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ZalmeRex.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms;

/// <summary>
/// Dialog for a ranking question. It implements the previewable-form interface used by the
/// formatted text editors and the Jint provider interfaces, whose ShowDialog and Name members are
/// forwarded explicitly at the bottom of the class.
/// </summary>
internal class RankingForm : Form, IJintControlProviderForm, IJintControlProvider, IPreviewableForm
{
    /// <summary>
    /// Index of the question text page in tabSettings. tabSettings_SelectedIndexChanged and Verify
    /// use the same index values as literals, so changing the page order means updating those
    /// switch cases and SelectedIndex assignments too.
    /// </summary>
    private const int m_lQuestionTextTab = 0;

    /// <summary>
    /// Index of the response options page. Verify selects it when the list control fails its own
    /// check.
    /// </summary>
    private const int m_lResponseOptionsTab = 1;

    /// <summary>
    /// Index of the settings page. Entering it refreshes the displayed option count, and most of
    /// Verify's failures select it.
    /// </summary>
    private const int m_lSettingsTab = 2;

    /// <summary>
    /// Index of the skip logic page. Verify selects it only after every other check has passed.
    /// </summary>
    private const int m_lSkipLogicTab = 3;

    /// <summary>
    /// The question text, response options and settings pages share one help topic. Only the skip
    /// logic page has its own, which matches the HelpContextId values assigned in
    /// tabSettings_SelectedIndexChanged.
    /// </summary>
    private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPRANK";

    private const string m_strResponseOptionsTabHelpId = "HID_WEB_COMPRANK";

    private const string m_strSettingsTabHelpId = "HID_WEB_COMPRANK";

    private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";

    /// <summary>
    /// Names of the study's questions. This list is handed to the skip editor in Load and is not
    /// read anywhere else in this form.
    /// </summary>
    private List<string> m_colQuestionNames;

    /// <summary>
    /// Question types, handed to the skip editor alongside m_colQuestionNames in Load.
    /// </summary>
    private List<EQuestionType.Enum> m_colQuestionTypes;

    /// <summary>
    /// List manager shared with the response options list control. GetRespNumOpts and VerifyNumCols
    /// use it to find the parent of a constructed list, and ShowPreview installs it in the global
    /// study while the preview runs.
    /// </summary>
    private ListManager m_oListManager;

    /// <summary>
    /// Question being edited. Save, the Advanced dialog handler, the Format Settings handler and
    /// the text editor delegates all write straight into this object, so edits made before a later
    /// Cancel stay on it.
    /// </summary>
    private RankingQuestion m_oRankQuest;

    /// <summary>
    /// Dialog service passed to the skip editor's Initialize during Load.
    /// </summary>
    private readonly IDialogService _dialogService;

    /// <summary>
    /// License manager passed to the skip editor and to the PreviewManager created in ShowPreview.
    /// </summary>
    private readonly ILicenseManager _licenseManager;

    private ToolTip ToolTipMain;

    private SkipEditor ctrlSkipLogic;

    private TabPage _tabSettings_Tab1;

    private TabPage _tabSettings_Tab2;

    private TabPage _tabSettings_Tab3;

    private TabPage _tabSettings_Tab4;

    private TabControl tabSettings;

    private FormattedTextEditor ctrlFooter;

    private FormattedTextEditor ctrlHeader2;

    private FormattedTextEditor ctrlHeader1;

    private FormattedTextEditor ctrlQuestion;

    private GroupBox fraRespOptFormat;

    private FormatEditor ctlRespOptFormat;

    private GroupBox fraRandomizeRespOpts;

    private Label lblRandomizationHelp;

    private QuestionListManager ctrlRespOptsList;

    private Label lblQuestWidth;

    private CheckBox chkRequire;

    private Button cmdRename;

    private Button cmdOK;

    private Button cmdCancel;

    private Button cmdPreview;

    private Button cmdAdvanced;

    private NumericTextBox ctlQuestWidth;

    private Label lblNoteExclusiveRespSpecifyNotRand;

    private CheckBox chkRandomizeRespOpts;

    private IContainer components;

    private PictureBox picRandRespOpts;

    private MultiPanel multiPanelSettings;

    private MultiPanelPage multiPanelPageSettingsTraditional;

    private GroupBox fraNumericAndComboBoxSettings;

    private NumericTextBox txtNumColumns;

    private GroupBox fraNumResps;

    private Label lblMaxRankNumItems;

    private Label lblMinRankNumItems;

    private ScriptTextBox txtMaxRankNumItems;

    private ScriptTextBox txtMinRankNumItems;

    private RadioButton optRankAllItems;

    private RadioButton optRankSomeItems;

    private TextBox txtNumRespOpts;

    private Label lblNumRespOpts;

    private Label lblNumColumns;

    private SyntaxEditor txtComboDefaultText;

    private Label lblComboDefaultText;

    private MultiPanelPage multiPanelPageSettingsDragAndDrop;

    private GroupBox fraDragDropSettings;

    private CheckBox chkOneClickRank;

    private ScriptTextBox txtDragAndDropRightSideBottomLabel;

    private FormatEditorSmall ctlDragAndDropRightSideBottomFormat;

    private ScriptTextBox txtDragAndDropRightSideTopLabel;

    private FormatEditorSmall ctlDragAndDropRightSideTopFormat;

    private ScriptTextBox txtDragAndDropLeftSideLabel;

    private GroupBox fraDragDropNumItems;

    private ScriptTextBox txtDragDropRankNumItems;

    private RadioButton optDragDropRankAll;

    private RadioButton optDragDropRankPartial;

    private Button cmdDragDropAdditionalSettings;

    private FormatEditorSmall ctlDragAndDropLeftSideFormat;

    private GroupBox fraRankFormat;

    private Label label3;

    private Label label2;

    private RadioButton optDragAndDropHorizontal;

    private RadioButton optDragAndDropVertical;

    private RadioButton optDragAndDropContainer;

    private RadioButton optNumericType;

    private RadioButton optComboType;

    private Label lblDragAndDropRightSideBottomLabel;

    private Label lblDragAndDropRightSideTopLabel;

    private Label lblDragAndDropLeftSideLabel;

    private GroupBox fraQuestionWidth;

    private MultiPanel multiPanelRankingGraphic;

    private MultiPanelPage multiPanelPageContainerGraphic;

    private MultiPanelPage multiPanelPageSortVerticalGraphic;

    private MultiPanelPage multiPanelPageSortHorizontalGraphic;

    private MultiPanelPage multiPanelPageNumericGraphic;

    private MultiPanelPage multiPanelPageComboGraphic;

    /// <summary>
    /// Must be set before the form loads. Load gives it to the list control, and constructed-list
    /// counts are resolved through it.
    /// </summary>
    public ListManager ListManager
    {
        get
        {
            return m_oListManager;
        }
        set
        {
            m_oListManager = value;
        }
    }

    /// <summary>
    /// Write-only. The value is read once, in Load, when it is passed to the skip editor.
    /// </summary>
    public List<string> QuestionNames
    {
        set
        {
            m_colQuestionNames = value;
        }
    }

    /// <summary>
    /// Write-only. Like QuestionNames, it is consumed only by the skip editor setup in Load.
    /// </summary>
    public List<EQuestionType.Enum> QuestionTypes
    {
        set
        {
            m_colQuestionTypes = value;
        }
    }

    /// <summary>
    /// The question the form edits. Load dereferences it immediately, so it must be non-null before
    /// the form is shown.
    /// </summary>
    public RankingQuestion RankQuest
    {
        get
        {
            return m_oRankQuest;
        }
        set
        {
            m_oRankQuest = value;
        }
    }

    /// <summary>
    /// Help topic for F1. It is set by the tab handler and read by frmRANKINGForm_HelpRequested.
    /// </summary>
    public string HelpContextId { get; set; }

    /// <summary>
    /// Stores the services and builds the controls. The controls are only filled from the question
    /// later, in the Load handler.
    /// </summary>
    public RankingForm(IDialogService dialogService, ILicenseManager licenseManager)
    {
        _dialogService = dialogService;
        _licenseManager = licenseManager;
        InitializeComponent();
    }

    /// <summary>
    /// Advanced settings are copied back only on OK, so cancelling that dialog leaves the question
    /// unchanged.
    /// </summary>
    private void cmdAdvanced_Click(object sender, EventArgs e)
    {
        using AdvancedCiWSettingsForm advancedCiWSettingsForm = new AdvancedCiWSettingsForm();
        advancedCiWSettingsForm.ErrorString = m_oRankQuest.ErrorString;
        advancedCiWSettingsForm.HtmlHead = m_oRankQuest.HtmlHead;
        advancedCiWSettingsForm.CallJavaScript = m_oRankQuest.CallJavaScript;
        advancedCiWSettingsForm.JavaScriptCallOrder = m_oRankQuest.JavaScriptCallOrder;
        advancedCiWSettingsForm.JavaScript = m_oRankQuest.JavaScript;
        // The using declaration disposes the dialog when this method returns, which is after the
        // five values have been read back.
        if (JintMethods.ShowDialog(advancedCiWSettingsForm, null) == DialogResult.OK)
        {
            m_oRankQuest.ErrorString = advancedCiWSettingsForm.ErrorString;
            m_oRankQuest.HtmlHead = advancedCiWSettingsForm.HtmlHead;
            m_oRankQuest.CallJavaScript = advancedCiWSettingsForm.CallJavaScript;
            m_oRankQuest.JavaScriptCallOrder = advancedCiWSettingsForm.JavaScriptCallOrder;
            m_oRankQuest.JavaScript = advancedCiWSettingsForm.JavaScript;
        }
    }

    /// <summary>
    /// Cancel only closes the form. The designer also gives this button DialogResult.Cancel, but
    /// anything already written by Preview, the skip editor or a settings dialog stays on
    /// m_oRankQuest.
    /// </summary>
    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Format settings are copied back only on OK. The current rank type is passed in so the dialog
    /// can match the chosen format.
    /// </summary>
    private void cmdDragDropAdditionalSettings_Click(object sender, EventArgs e)
    {
        AdditionalDragAndDropRankingSettings val = new AdditionalDragAndDropRankingSettings();
        // RankTypeToEnum reads the radio buttons, so the dialog sees the format currently checked
        // on screen, even if it is not yet saved.
        val.RankType = RankTypeToEnum();
        val.DragAndDropResponseOptionHeight = m_oRankQuest.DragAndDropResponseOptionHeight;
        val.DragAndDropResponseOptionWidth = m_oRankQuest.DragAndDropResponseOptionWidth;
        val.DragAndDropResponseOptionPadding = m_oRankQuest.DragAndDropResponseOptionPadding;
        val.DragAndDropResponseOptionJustification = m_oRankQuest.DragAndDropResponseOptionJustification;
        val.DragAndDropUnrankedOpacity = m_oRankQuest.DragAndDropUnrankedOpacity;
        val.DragAndDropDisplayRankNumber = m_oRankQuest.DragAndDropDisplayRankNumber;
        val.DragAndDropRankNumberTextColor = m_oRankQuest.DragAndDropRankNumberTextColor;
        val.DragAndDropRankNumberBackgroundColor = m_oRankQuest.DragAndDropRankNumberBackgroundColor;
        val.DragAndDropRankNumberBorderColor = m_oRankQuest.DragAndDropRankNumberBorderColor;
        val.DragAndDropRankNumberBorderWidth = m_oRankQuest.DragAndDropRankNumberBorderWidth;
        val.DragAndDropDisplayItemBackgroundBorder = m_oRankQuest.DragAndDropDisplayItemBackgroundBorder;
        val.DragAndDropItemBackgroundColor = m_oRankQuest.DragAndDropItemBackgroundColor;
        val.DragAndDropItemBorderColor = m_oRankQuest.DragAndDropItemBorderColor;
        val.DragAndDropItemBorderWidth = m_oRankQuest.DragAndDropItemBorderWidth;
        val.DragAndDropDisplayLeftContainerBackgroundBorder = m_oRankQuest.DragAndDropDisplayLeftContainerBackgroundBorder;
        val.DragAndDropLeftContainerBackgroundColor = m_oRankQuest.DragAndDropLeftContainerBackgroundColor;
        val.DragAndDropLeftContainerBorderColor = m_oRankQuest.DragAndDropLeftContainerBorderColor;
        val.DragAndDropLeftContainerBorderWidth = m_oRankQuest.DragAndDropLeftContainerBorderWidth;
        val.DragAndDropDisplayRightContainerBackgroundBorder = m_oRankQuest.DragAndDropDisplayRightContainerBackgroundBorder;
        val.DragAndDropRightContainerBackgroundColor = m_oRankQuest.DragAndDropRightContainerBackgroundColor;
        val.DragAndDropRightContainerBorderColor = m_oRankQuest.DragAndDropRightContainerBorderColor;
        val.DragAndDropRightContainerBorderWidth = m_oRankQuest.DragAndDropRightContainerBorderWidth;
        val.DragAndDropContainerWidth = m_oRankQuest.DragAndDropContainerWidth;
        // The dialog is shown modally with this form as owner, and its DialogResult property is
        // checked afterwards instead of the return value.
        val.ShowDialog(this);
        if (val.DialogResult == DialogResult.OK)
        {
            m_oRankQuest.DragAndDropResponseOptionHeight = val.DragAndDropResponseOptionHeight;
            m_oRankQuest.DragAndDropResponseOptionWidth = val.DragAndDropResponseOptionWidth;
            m_oRankQuest.DragAndDropResponseOptionPadding = val.DragAndDropResponseOptionPadding;
            m_oRankQuest.DragAndDropResponseOptionJustification = val.DragAndDropResponseOptionJustification;
            m_oRankQuest.DragAndDropUnrankedOpacity = val.DragAndDropUnrankedOpacity;
            m_oRankQuest.DragAndDropDisplayRankNumber = val.DragAndDropDisplayRankNumber;
            m_oRankQuest.DragAndDropRankNumberTextColor = val.DragAndDropRankNumberTextColor;
            m_oRankQuest.DragAndDropRankNumberBackgroundColor = val.DragAndDropRankNumberBackgroundColor;
            m_oRankQuest.DragAndDropRankNumberBorderColor = val.DragAndDropRankNumberBorderColor;
            m_oRankQuest.DragAndDropRankNumberBorderWidth = val.DragAndDropRankNumberBorderWidth;
            m_oRankQuest.DragAndDropDisplayItemBackgroundBorder = val.DragAndDropDisplayItemBackgroundBorder;
            m_oRankQuest.DragAndDropItemBackgroundColor = val.DragAndDropItemBackgroundColor;
            m_oRankQuest.DragAndDropItemBorderColor = val.DragAndDropItemBorderColor;
            m_oRankQuest.DragAndDropItemBorderWidth = val.DragAndDropItemBorderWidth;
            m_oRankQuest.DragAndDropDisplayLeftContainerBackgroundBorder = val.DragAndDropDisplayLeftContainerBackgroundBorder;
            m_oRankQuest.DragAndDropLeftContainerBackgroundColor = val.DragAndDropLeftContainerBackgroundColor;
            m_oRankQuest.DragAndDropLeftContainerBorderColor = val.DragAndDropLeftContainerBorderColor;
            m_oRankQuest.DragAndDropLeftContainerBorderWidth = val.DragAndDropLeftContainerBorderWidth;
            m_oRankQuest.DragAndDropDisplayRightContainerBackgroundBorder = val.DragAndDropDisplayRightContainerBackgroundBorder;
            m_oRankQuest.DragAndDropRightContainerBackgroundColor = val.DragAndDropRightContainerBackgroundColor;
            m_oRankQuest.DragAndDropRightContainerBorderColor = val.DragAndDropRightContainerBorderColor;
            m_oRankQuest.DragAndDropRightContainerBorderWidth = val.DragAndDropRightContainerBorderWidth;
            m_oRankQuest.DragAndDropContainerWidth = val.DragAndDropContainerWidth;
        }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // Verify runs before Save so invalid input never reaches the question object. Close
        // happens only after both succeed.
        if (Verify())
        {
            Save();
            // Setting DialogResult tells the caller of ShowDialog that the edit was accepted.
            // Close then ends the modal loop.
            base.DialogResult = DialogResult.OK;
            Close();
        }
    }

    private void cmdPreview_Click(object sender, EventArgs e)
    {
        // Any exception from Verify, Save or ShowPreview is caught here and reported in a message
        // box, so a failed preview does not escape the click handler.
        try
        {
            // Preview goes through the same Verify and Save as OK, so the edits are written to
            // m_oRankQuest even if the dialog is later cancelled.
            if (Verify())
            {
                Save();
                ShowPreview();
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is shown. The form stays open and keeps whatever Save
            // already wrote.
            MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    /// <summary>
    /// After renaming, the caption, the list control's question name and the skip logic all take
    /// the new name so later saves use it.
    /// </summary>
    private void cmdRename_Click(object sender, EventArgs e)
    {
        // The name is read back from m_oRankQuest after this call, so whatever name the helper
        // leaves on the question is the one the caption, list control and skip editor receive.
        StudyHelpers.RenameQuestion(this, m_oRankQuest);
        base.Text = "Ranking Question - " + m_oRankQuest.Name;
        ctrlRespOptsList.QuestionName = m_oRankQuest.Name;
        // The skip editor updates its own reference to this question to the new name.
        ctrlSkipLogic.RenameQuestion(m_oRankQuest.Name);
    }

    /// <summary>
    /// Only the list type matters here. It decides whether randomization applies.
    /// </summary>
    private void ctrlRespOptsList_ListChange(object Sender, QuestionListManager.ListChangeEventArgs e)
    {
        EListType.Enum enumNewListType = e.enumNewListType;
        _ = e.lNewListSize;
        _ = e.strNewListName;
        // A list switch can change between constructed and non-constructed types, so the
        // randomization controls are refreshed on every change.
        RefreshRandomization(enumNewListType);
    }

    /// <summary>
    /// The skip editor asks for verification before its own work. The form's values are saved into
    /// the question only when everything verifies; the cancel flag is not set here.
    /// </summary>
    private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
    {
        _ = e.bCancel;
        if (Verify())
        {
            // The skip editor's work then sees the question with the form's current values already
            // applied.
            Save();
        }
        else
        {
            // Reporting cancel back to the skip editor stops its action. Verify has already moved
            // to the tab that holds the error.
            e.bCancel = true;
        }
    }

    /// <summary>
    /// Fills the controls from m_oRankQuest. ListManager, QuestionNames, QuestionTypes and
    /// RankQuest must be assigned before the form loads.
    /// </summary>
    private void frmRANKINGForm_Load(object sender, EventArgs e)
    {
        // The default-text box for dropdowns uses the global HTML language for highlighting.
        txtComboDefaultText.Document.Language = (SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;
        // The caption carries the question name. cmdRename_Click rebuilds it the same way after a
        // rename.
        base.Text = "Ranking Question - " + m_oRankQuest.Name;
        HelpContextId = "HID_WEB_COMPRANK";
        // Each text editor receives the question's text object, this form as its previewable form,
        // and a delegate that writes edited text straight into that object's Text. Save later
        // replaces the whole text object with the editor's FormattedText.
        ctrlHeader1.Initialize(m_oRankQuest.Header1Text, this, delegate(string newValue)
        {
            m_oRankQuest.Header1Text.Text = newValue;
        });
        ctrlHeader2.Initialize(m_oRankQuest.Header2Text, this, delegate(string newValue)
        {
            m_oRankQuest.Header2Text.Text = newValue;
        });
        ctrlQuestion.Initialize(m_oRankQuest.QuestionText, this, delegate(string newValue)
        {
            m_oRankQuest.QuestionText.Text = newValue;
        });
        ctrlFooter.Initialize(m_oRankQuest.FooterText, this, delegate(string newValue)
        {
            m_oRankQuest.FooterText.Text = newValue;
        });
        // The list control is given its manager, question name and suffix before ListName, so the
        // list can be resolved when the name is set.
        ctrlRespOptsList.UserControl_Initialize(0, "");
        ctrlRespOptsList.HelpContextId = "HID_WEB_COMPRANK";
        ctrlRespOptsList.ListManager = m_oListManager;
        ctrlRespOptsList.QuestionName = m_oRankQuest.Name;
        ctrlRespOptsList.ListSuffix = "List";
        ctrlRespOptsList.ListName = m_oRankQuest.RespOptsListName;
        // Randomization visibility depends on the list just loaded, so it is set only after
        // ListName.
        RefreshRandomization(ctrlRespOptsList.List.ListType);
        // The response option format editor works on the question's format object. Save reads its
        // FormattedText back.
        ctlRespOptFormat.FormattedText = m_oRankQuest.RespOptFormat;
        // The checkbox is loaded for every list type. Save writes it back only for non-constructed
        // lists.
        chkRandomizeRespOpts.Checked = m_oRankQuest.RandomizeRespOpts;
        // Checking a format option raises its CheckedChanged handler, which picks the matching
        // graphic and settings page. An unrecognised RankType checks no option and leaves the
        // designer defaults showing.
        if (m_oRankQuest.RankType == ERankingType.Enum.COMBO)
        {
            optComboType.Checked = true;
        }
        else if (m_oRankQuest.RankType == ERankingType.Enum.NUMERIC)
        {
            optNumericType.Checked = true;
        }
        else if (m_oRankQuest.RankType == ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
        {
            optDragAndDropContainer.Checked = true;
        }
        else if (m_oRankQuest.RankType == ERankingType.Enum.DRAG_AND_DROP_VERTICAL)
        {
            optDragAndDropVertical.Checked = true;
        }
        else if (m_oRankQuest.RankType == ERankingType.Enum.DRAG_AND_DROP_HORIZONTAL)
        {
            optDragAndDropHorizontal.Checked = true;
        }
        // Require-response is shared by all formats. Verify reads it only in the range checks for
        // dropdowns and input boxes.
        chkRequire.Checked = m_oRankQuest.RequireResponse;
        // Question width is kept as text on both sides. There is no conversion and no check in
        // Verify.
        ctlQuestWidth.Text = m_oRankQuest.QuestWidth;
        // The numeric column count is shown as text. It is parsed back with TextAsLong only for
        // dropdown and input-box formats.
        txtNumColumns.Text = m_oRankQuest.NumColumns.ToString();
        // Checking an option here also runs its handler, which enables or disables the minimum and
        // maximum boxes.
        if (m_oRankQuest.RankAllItems)
        {
            optRankAllItems.Checked = true;
        }
        else
        {
            optRankSomeItems.Checked = true;
        }
        // The minimum and maximum are loaded even when "All" is selected. The boxes are disabled,
        // not cleared.
        txtMinRankNumItems.Text = m_oRankQuest.MinRankNumItems;
        txtMaxRankNumItems.Text = m_oRankQuest.MaxRankNumItems;
        txtComboDefaultText.Text = m_oRankQuest.ComboDefaultText;
        chkOneClickRank.Checked = m_oRankQuest.DragAndDropOneClickRank;
        // Checking either drag-and-drop option runs its handler, which enables or disables the
        // partial count box.
        if (m_oRankQuest.DragAndDropRankAllItems)
        {
            optDragDropRankAll.Checked = true;
        }
        else
        {
            optDragDropRankPartial.Checked = true;
        }
        // The partial count is a string, so Verify checks it as text against the option count
        // instead of parsing it here.
        txtDragDropRankNumItems.Text = m_oRankQuest.DragAndDropRankPartialItemsCount;
        // Each container label is split in two: its text goes into the script box and the whole
        // label object into the small format editor. Save joins them back in that order.
        txtDragAndDropLeftSideLabel.Text = m_oRankQuest.DragAndDropLeftSideLabel.Text;
        // The HTML toolbar is turned on here at run time. The designer leaves it off for these
        // three boxes.
        txtDragAndDropLeftSideLabel.HtmlToolbar = true;
        ctlDragAndDropLeftSideFormat.FormattedText = m_oRankQuest.DragAndDropLeftSideLabel;
        txtDragAndDropRightSideTopLabel.Text = m_oRankQuest.DragAndDropRightSideTopLabel.Text;
        txtDragAndDropRightSideTopLabel.HtmlToolbar = true;
        ctlDragAndDropRightSideTopFormat.FormattedText = m_oRankQuest.DragAndDropRightSideTopLabel;
        txtDragAndDropRightSideBottomLabel.Text = m_oRankQuest.DragAndDropRightSideBottomLabel.Text;
        txtDragAndDropRightSideBottomLabel.HtmlToolbar = true;
        ctlDragAndDropRightSideBottomFormat.FormattedText = m_oRankQuest.DragAndDropRightSideBottomLabel;
        // The skip editor gets its help topic, the question lists, the question's skips and this
        // question's name. Initialize is called only after all of these are assigned.
        ctrlSkipLogic.HelpContextId = "HID_WEB_SKIPS";
        ctrlSkipLogic.QuestionNames = m_colQuestionNames;
        ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
        ctrlSkipLogic.Skips = m_oRankQuest.Skips;
        ctrlSkipLogic.QuestionView = m_oRankQuest.Name;
        ctrlSkipLogic.Initialize(_dialogService, _licenseManager);
        // Runs the tab handler once by hand, because SelectedIndexChanged does not fire for the
        // initial tab. This sets the help topic for the starting page.
        tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
    }

    /// <summary>
    /// Vertical sorting shows the drag-and-drop settings page and the one-click option, but hides
    /// the container labels.
    /// </summary>
    private void optDragAndDropVertical_CheckedChanged(object sender, EventArgs e)
    {
        if (optDragAndDropVertical.Checked)
        {
            multiPanelRankingGraphic.SelectedPage = multiPanelPageSortVerticalGraphic;
            multiPanelSettings.SelectedPage = multiPanelPageSettingsDragAndDrop;
            chkOneClickRank.Visible = true;
            ShowDragAndDropContainerLabels(bShow: false);
        }
    }

    /// <summary>
    /// The three container labels and their format editors apply only to the drag-to-container
    /// format. Every other format handler hides them.
    /// </summary>
    private void ShowDragAndDropContainerLabels(bool bShow)
    {
        // The label captions, text boxes and format editors are toggled together, so a row is
        // never partly visible.
        lblDragAndDropLeftSideLabel.Visible = bShow;
        txtDragAndDropLeftSideLabel.Visible = bShow;
        ctlDragAndDropLeftSideFormat.Visible = bShow;
        lblDragAndDropRightSideTopLabel.Visible = bShow;
        txtDragAndDropRightSideTopLabel.Visible = bShow;
        ctlDragAndDropRightSideTopFormat.Visible = bShow;
        lblDragAndDropRightSideBottomLabel.Visible = bShow;
        txtDragAndDropRightSideBottomLabel.Visible = bShow;
        ctlDragAndDropRightSideBottomFormat.Visible = bShow;
    }

    /// <summary>
    /// Horizontal sorting shows the same page and one-click option as vertical sorting. Only the
    /// sample graphic differs.
    /// </summary>
    private void optDragAndDropHorizontal_CheckedChanged(object sender, EventArgs e)
    {
        if (optDragAndDropHorizontal.Checked)
        {
            multiPanelRankingGraphic.SelectedPage = multiPanelPageSortHorizontalGraphic;
            multiPanelSettings.SelectedPage = multiPanelPageSettingsDragAndDrop;
            chkOneClickRank.Visible = true;
            ShowDragAndDropContainerLabels(bShow: false);
        }
    }

    /// <summary>
    /// The container format hides the one-click option, which the sort formats show.
    /// </summary>
    private void optDragAndDropContainer_CheckedChanged(object sender, EventArgs e)
    {
        if (optDragAndDropContainer.Checked)
        {
            multiPanelRankingGraphic.SelectedPage = multiPanelPageContainerGraphic;
            multiPanelSettings.SelectedPage = multiPanelPageSettingsDragAndDrop;
            chkOneClickRank.Visible = false;
            ShowDragAndDropContainerLabels(bShow: true);
        }
    }

    /// <summary>
    /// Input boxes and dropdowns share one settings page. Only the caption and the default-text row
    /// differ between them.
    /// </summary>
    private void optNumericType_CheckedChanged(object sender, EventArgs e)
    {
        if (optNumericType.Checked)
        {
            multiPanelRankingGraphic.SelectedPage = multiPanelPageNumericGraphic;
            multiPanelSettings.SelectedPage = multiPanelPageSettingsTraditional;
            fraNumericAndComboBoxSettings.Text = "Input Boxes";
            lblComboDefaultText.Visible = false;
            txtComboDefaultText.Visible = false;
            ShowDragAndDropContainerLabels(bShow: false);
        }
    }

    /// <summary>
    /// Disabling the boxes does not clear them. Save ignores their text while "All" is selected.
    /// </summary>
    private void optRankAllItems_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankAllItems.Checked)
        {
            lblMinRankNumItems.Enabled = false;
            lblMaxRankNumItems.Enabled = false;
            txtMinRankNumItems.Enabled = false;
            txtMaxRankNumItems.Enabled = false;
        }
    }

    /// <summary>
    /// Range enables the minimum and maximum boxes that "All" disabled. Verify checks them only
    /// while Range is checked.
    /// </summary>
    private void optRankSomeItems_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankSomeItems.Checked)
        {
            lblMinRankNumItems.Enabled = true;
            lblMaxRankNumItems.Enabled = true;
            txtMinRankNumItems.Enabled = true;
            txtMaxRankNumItems.Enabled = true;
        }
    }

    /// <summary>
    /// With "All" the partial count box is disabled, and Save then leaves
    /// DragAndDropRankPartialItemsCount as it was.
    /// </summary>
    private void optDragDropRankAll_CheckedChanged(object sender, EventArgs e)
    {
        if (optDragDropRankAll.Checked)
        {
            txtDragDropRankNumItems.Enabled = false;
        }
    }

    /// <summary>
    /// Partial enables the count box. Verify checks it only under the container format.
    /// </summary>
    private void optDragDropRankPartial_CheckedChanged(object sender, EventArgs e)
    {
        if (optDragDropRankPartial.Checked)
        {
            txtDragDropRankNumItems.Enabled = true;
        }
    }

    /// <summary>
    /// Dropdowns use the shared traditional settings page and show the default-text row that input
    /// boxes hide.
    /// </summary>
    private void optComboType_CheckedChanged(object sender, EventArgs e)
    {
        if (optComboType.Checked)
        {
            multiPanelRankingGraphic.SelectedPage = multiPanelPageComboGraphic;
            multiPanelSettings.SelectedPage = multiPanelPageSettingsTraditional;
            fraNumericAndComboBoxSettings.Text = "Dropdowns";
            lblComboDefaultText.Visible = true;
            txtComboDefaultText.Visible = true;
            ShowDragAndDropContainerLabels(bShow: false);
        }
    }

    /// <summary>
    /// Indexes match the tab constants at the top of the class. Entering the settings tab refreshes
    /// the displayed option count, since the list may have changed on tab 1.
    /// </summary>
    private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
    {
        switch (tabSettings.SelectedIndex)
        {
            case 0:
                HelpContextId = "HID_WEB_COMPRANK";
                break;
            case 1:
                HelpContextId = "HID_WEB_COMPRANK";
                break;
            case 2:
                // The option count comes from GetRespNumOpts. For example, a constructed list
                // whose parent has 7 items shows 7.
                txtNumRespOpts.Text = GetRespNumOpts().ToString();
                HelpContextId = "HID_WEB_COMPRANK";
                break;
            case 3:
                HelpContextId = "HID_WEB_SKIPS";
                break;
        }
    }

    /// <summary>
    /// F1 opens the topic chosen by the current tab. Setting Handled stops the event from being
    /// passed on.
    /// </summary>
    private void frmRANKINGForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        hlpevent.Handled = true;
    }

    /// <summary>
    /// Returns how many response options the question will show. A constructed list is counted
    /// through its parent predefined list, for example a constructed list built from a 6-item
    /// parent returns 6. It returns 0 when no list is found.
    /// </summary>
    private int GetRespNumOpts()
    {
        PredefinedList predefinedList = null;
        // A non-constructed list is cast directly to PredefinedList. A constructed list is looked
        // up by name through the list manager, which may return null.
        predefinedList = ((ctrlRespOptsList.List.ListType != EListType.Enum.CONSTRUCTED) ? ((PredefinedList)ctrlRespOptsList.List) : m_oListManager.GetParentListByName(ctrlRespOptsList.List.Name));
        if (predefinedList != null)
        {
            return predefinedList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Only non-constructed lists expose the randomize checkbox. Every other list type hides it and
    /// shows a note built from the group box caption.
    /// </summary>
    private void RefreshRandomization(EListType.Enum enumListType)
    {
        // Only NONCONSTRUCTED shows the randomize panel. Every other value falls to the default
        // branch.
        switch (enumListType)
        {
            case EListType.Enum.NONCONSTRUCTED:
                picRandRespOpts.Visible = true;
                lblRandomizationHelp.Visible = false;
                break;
            default:
                picRandRespOpts.Visible = false;
                lblRandomizationHelp.Visible = true;
                // The note starts with the group box caption, so with the designer caption it
                // begins "Response Option Randomization (This Question Only) does not apply to
                // constructed lists."
                lblRandomizationHelp.Text = fraRandomizeRespOpts.Text + " does not apply to constructed lists.  To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
                break;
        }
    }

    /// <summary>
    /// Copies every control value back into m_oRankQuest. Some fields are written only when their
    /// controls apply, so values for hidden or unselected modes keep whatever the question already
    /// held.
    /// </summary>
    public void Save()
    {
        // The four text blocks are replaced by the editors' FormattedText objects rather than
        // copied field by field.
        m_oRankQuest.Header1Text = ctrlHeader1.FormattedText;
        m_oRankQuest.Header2Text = ctrlHeader2.FormattedText;
        m_oRankQuest.QuestionText = ctrlQuestion.FormattedText;
        m_oRankQuest.FooterText = ctrlFooter.FormattedText;
        // The list control saves its list before its name is read, so the question records the
        // name of the list that was just saved.
        ctrlRespOptsList.Save();
        m_oRankQuest.RespOptsListName = ctrlRespOptsList.ListName;
        m_oRankQuest.RespOptFormat = ctlRespOptFormat.FormattedText;
        // Randomization is stored only for non-constructed lists. For constructed lists the
        // checkbox is not applied, and the question keeps its previous RandomizeRespOpts value.
        if (ctrlRespOptsList.List.ListType == EListType.Enum.NONCONSTRUCTED)
        {
            m_oRankQuest.RandomizeRespOpts = chkRandomizeRespOpts.Checked;
        }
        m_oRankQuest.RequireResponse = chkRequire.Checked;
        m_oRankQuest.QuestWidth = ctlQuestWidth.Text;
        // Rank type is always written. If no format is checked, RankTypeToEnum falls back to a new
        // question's default.
        m_oRankQuest.RankType = RankTypeToEnum();
        // Column count is taken only for dropdown and input-box formats, because drag-and-drop
        // formats do not verify the field. TextAsLong has already passed VerifyIsNumeric in Verify
        // for these formats.
        if (optComboType.Checked || optNumericType.Checked)
        {
            m_oRankQuest.NumColumns = txtNumColumns.TextAsLong;
        }
        // Default text is stored for every format, even when its row is hidden.
        m_oRankQuest.ComboDefaultText = txtComboDefaultText.Text;
        if (optRankAllItems.Checked)
        {
            // Choosing "All" leaves MinRankNumItems and MaxRankNumItems as they were on the
            // question.
            m_oRankQuest.RankAllItems = true;
        }
        else
        {
            m_oRankQuest.RankAllItems = false;
            m_oRankQuest.MinRankNumItems = txtMinRankNumItems.Text;
            m_oRankQuest.MaxRankNumItems = txtMaxRankNumItems.Text;
        }
        // The one-click flag is saved even under the container format, where its checkbox is
        // hidden.
        m_oRankQuest.DragAndDropOneClickRank = chkOneClickRank.Checked;
        if (optDragDropRankAll.Checked)
        {
            // As with the range, choosing "All" leaves the stored partial count untouched.
            m_oRankQuest.DragAndDropRankAllItems = true;
        }
        else
        {
            m_oRankQuest.DragAndDropRankAllItems = false;
            m_oRankQuest.DragAndDropRankPartialItemsCount = txtDragDropRankNumItems.Text;
        }
        // The same replace-then-set-text order applies to all three drag-and-drop labels below.
        m_oRankQuest.DragAndDropLeftSideLabel = ctlDragAndDropLeftSideFormat.FormattedText;
        // The format editor's FormattedText replaces the whole label object, so the text box value
        // has to be written after it. Swapping these two lines would drop the label text the user
        // typed.
        m_oRankQuest.DragAndDropLeftSideLabel.Text = txtDragAndDropLeftSideLabel.Text;
        // The right-top label follows the same replace-then-set-text order as the left label.
        m_oRankQuest.DragAndDropRightSideTopLabel = ctlDragAndDropRightSideTopFormat.FormattedText;
        m_oRankQuest.DragAndDropRightSideTopLabel.Text = txtDragAndDropRightSideTopLabel.Text;
        // The right-bottom label uses that order as well.
        m_oRankQuest.DragAndDropRightSideBottomLabel = ctlDragAndDropRightSideBottomFormat.FormattedText;
        m_oRankQuest.DragAndDropRightSideBottomLabel.Text = txtDragAndDropRightSideBottomLabel.Text;
    }

    /// <summary>
    /// Previews the question inside a preview clone of the global study. The global list manager is
    /// swapped for this form's manager so that unsaved list edits are visible to the preview.
    /// </summary>
    public void ShowPreview()
    {
        // Holds the global list manager seen before the swap. It stays null until the swap is
        // about to happen.
        IListManager listManager = null;
        try
        {
            // The preview study is a clone taken from the global study, so adding a question to it
            // leaves the open study's question list unchanged.
            Study previewClone = GlobalVariablesSingleton.Study.GetPreviewClone();
            // A clone is added, so the preview study does not share this question instance with
            // the open editor.
            previewClone.QuestionManager.Add(m_oRankQuest.Clone());
            // The current global manager is captured before the swap so the finally block can put
            // it back even when the preview throws.
            listManager = GlobalVariablesSingleton.Study.ListManager;
            GlobalVariablesSingleton.Study.ListManager = m_oListManager;
            // The preview runs in question mode on the clone, while the global study still points
            // at this form's list manager.
            new PreviewManager(_licenseManager).PreviewStudy(previewClone, EPreviewType.Enum.QUESTION, 0);
        }
        finally
        {
            // Restoration happens only if the capture ran. If GetPreviewClone or Add throws first,
            // listManager is still null and the global manager was never replaced.
            if (listManager != null)
            {
                GlobalVariablesSingleton.Study.ListManager = listManager;
            }
        }
    }

    /// <summary>
    /// Checks run in tab order, and the first failure selects the offending tab (1 = response
    /// options, 2 = settings, 3 = skip logic) and stops. Save must run only after this returns
    /// true.
    /// </summary>
    public bool Verify()
    {
        // The list control checks itself first. On failure the response options tab is shown.
        if (!ctrlRespOptsList.Verify())
        {
            tabSettings.SelectedIndex = 1;
            return false;
        }
        // Column and range rules apply only to dropdown and input-box formats. Drag-and-drop
        // formats skip them.
        if (optNumericType.Checked || optComboType.Checked)
        {
            // The label caption is passed to the check, for use in its message. Text that does not
            // parse fails here, before TextAsLong is read.
            if (!txtNumColumns.VerifyIsNumeric(lblNumColumns.Text))
            {
                tabSettings.SelectedIndex = 2;
                txtNumColumns.Focus();
                return false;
            }
            // TextAsLong is read only after VerifyIsNumeric passed. VerifyNumCols then checks the
            // range 1 to the option count.
            if (!VerifyNumCols(txtNumColumns.TextAsLong))
            {
                tabSettings.SelectedIndex = 2;
                txtNumColumns.Focus();
                return false;
            }
            if (optRankSomeItems.Checked)
            {
                // A range needs at least one response option. Otherwise the upper bounds below
                // would be 0 and no maximum of at least 1 could pass.
                if (GetRespNumOpts() == 0)
                {
                    tabSettings.SelectedIndex = 2;
                    optRankSomeItems.Focus();
                    MessageBox.Show(optRankSomeItems.Text + " cannot be selected when there are no response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // A required question with a minimum of zero is rejected before the range checks.
                // The test compares trimmed text to "0" only.
                if (chkRequire.Checked && txtMinRankNumItems.Text.Trim() == "0")
                {
                    tabSettings.SelectedIndex = 2;
                    chkRequire.Focus();
                    MessageBox.Show(chkRequire.Text + " cannot be checked when the minimum number of items to rank is 0.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // With 4 options the minimum may be 0 to 4 and the maximum 1 to 4.
                if (!txtMinRankNumItems.VerifyBetween(lblMinRankNumItems.Text, 0.0, GetRespNumOpts()))
                {
                    tabSettings.SelectedIndex = 2;
                    txtMinRankNumItems.Focus();
                    return false;
                }
                // The maximum's lower bound is 1, not 0. With 4 options a maximum of 0 fails,
                // while a minimum of 0 passes.
                if (!txtMaxRankNumItems.VerifyBetween(lblMaxRankNumItems.Text, 1.0, GetRespNumOpts()))
                {
                    tabSettings.SelectedIndex = 2;
                    txtMaxRankNumItems.Focus();
                    return false;
                }
                // The maximum box may hold non-numeric text, so min is compared with max only when
                // max parses as a number. Example: min 3 with max 2 fails, and focus moves to the
                // minimum.
                if (NumericHelpers.IsDouble(txtMaxRankNumItems.Text, false) && !txtMinRankNumItems.VerifyLessThanOrEqual(lblMinRankNumItems.Text, NumericHelpers.StringToDouble(txtMaxRankNumItems.Text, false)))
                {
                    tabSettings.SelectedIndex = 2;
                    txtMinRankNumItems.Focus();
                    return false;
                }
            }
        }
        // The partial count is checked only for the container format with partial ranking.
        // Vertical and horizontal sorting skip this check.
        if (optDragAndDropContainer.Checked && optDragDropRankPartial.Checked)
        {
            // With zero options, a partial count between 1 and 0 could never pass, so this case
            // gets its own message first.
            if (GetRespNumOpts() == 0)
            {
                tabSettings.SelectedIndex = 2;
                optDragDropRankPartial.Focus();
                MessageBox.Show(optDragDropRankPartial.Text + " cannot be selected when there are no response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Partial count must lie between 1 and the option count, for example 1 to 8 for 8
            // options.
            if (!txtDragDropRankNumItems.VerifyBetween(fraDragDropNumItems.Text, 1.0, GetRespNumOpts()))
            {
                tabSettings.SelectedIndex = 2;
                txtDragDropRankNumItems.Focus();
                return false;
            }
        }
        // Skip logic is verified last, so errors on the other tabs are reported first.
        if (!ctrlSkipLogic.Verify())
        {
            tabSettings.SelectedIndex = 3;
            return false;
        }
        // Reaching here means every check that applies to the selected format passed, so Save may
        // run.
        return true;
    }

    /// <summary>
    /// Accepts a column count from 1 to the number of response options. With 5 options, 1 to 5 pass
    /// and 0 or 6 fail. The field's MaxLength of 2 keeps input at 99 or below.
    /// </summary>
    private bool VerifyNumCols(int lNumCols)
    {
        PredefinedList predefinedList = null;
        int responseOptionCount = 0;
        // The list is resolved the same way as in GetRespNumOpts: directly for non-constructed
        // lists, through the parent list for constructed ones.
        predefinedList = ((ctrlRespOptsList.List.ListType != EListType.Enum.CONSTRUCTED) ? ((PredefinedList)ctrlRespOptsList.List) : m_oListManager.GetParentListByName(ctrlRespOptsList.List.Name));
        // A missing parent list counts as zero options, which makes every column count fail below.
        responseOptionCount = ((predefinedList == null) ? 0 : predefinedList.Count);
        if (lNumCols < 1 || lNumCols > responseOptionCount)
        {
            // With no response options every count fails, so a different message asks for options
            // instead of naming a range.
            if (responseOptionCount == 0)
            {
                MessageBox.Show("Please specify the response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // The message names 1 to 99, but the check is only against 1 and the option count. The
            // upper limit of 99 comes from the field's two-character limit.
            MessageBox.Show("The value for \"" + lblNumColumns.Text + "\" must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps the checked format option to its enum. If no option is checked, the default RankType of
    /// a new RankingQuestion is used.
    /// </summary>
    private ERankingType.Enum RankTypeToEnum()
    {
        // The buttons are tested in a fixed order, with dropdowns first. Because they share one
        // group box, at most one is checked.
        if (optComboType.Checked)
        {
            return ERankingType.Enum.COMBO;
        }
        if (optNumericType.Checked)
        {
            return ERankingType.Enum.NUMERIC;
        }
        if (optDragAndDropContainer.Checked)
        {
            return ERankingType.Enum.DRAG_AND_DROP_CONTAINER;
        }
        if (optDragAndDropVertical.Checked)
        {
            return ERankingType.Enum.DRAG_AND_DROP_VERTICAL;
        }
        if (optDragAndDropHorizontal.Checked)
        {
            return ERankingType.Enum.DRAG_AND_DROP_HORIZONTAL;
        }
        // A new RankingQuestion is built only to read its default RankType, so the fallback
        // follows whatever that class's constructor sets.
        return new RankingQuestion().RankType;
    }

    /// <summary>
    /// Returns null rather than an empty sequence.
    /// </summary>
    public IEnumerable<IJintControl> GetControls()
    {
        return null;
    }

    /// <summary>
    /// This override only forwards to Form.Dispose with the same flag.
    /// </summary>
    protected override void Dispose(bool Disposing)
    {
        base.Dispose(Disposing);
    }

    /// <summary>
    /// Builds and places every control and hooks up the event handlers, including the
    /// CheckedChanged handlers that Load triggers by setting Checked. The designer selects the
    /// dropdown graphic and the drag-and-drop settings page at first. ControlBox is off, so the
    /// form closes only through its buttons.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRASATEC.ZaldeVia.Forms.RankingForm));
        ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
        this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
        this.cmdRename = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdPreview = new System.Windows.Forms.Button();
        this.cmdAdvanced = new System.Windows.Forms.Button();
        this.tabSettings = new System.Windows.Forms.TabControl();
        this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
        this.ctrlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
        this.ctrlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
        this.ctrlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
        this.ctrlQuestion = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
        this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
        this.fraRespOptFormat = new System.Windows.Forms.GroupBox();
        this.ctlRespOptFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
        this.fraRandomizeRespOpts = new System.Windows.Forms.GroupBox();
        this.picRandRespOpts = new System.Windows.Forms.PictureBox();
        this.chkRandomizeRespOpts = new System.Windows.Forms.CheckBox();
        this.lblNoteExclusiveRespSpecifyNotRand = new System.Windows.Forms.Label();
        this.lblRandomizationHelp = new System.Windows.Forms.Label();
        this.ctrlRespOptsList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
        this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
        this.multiPanelRankingGraphic = new BRASATEC.ZaldeVia.Components.MultiPanel();
        this.multiPanelPageContainerGraphic = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.multiPanelPageSortVerticalGraphic = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.multiPanelPageSortHorizontalGraphic = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.multiPanelPageNumericGraphic = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.multiPanelPageComboGraphic = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.fraQuestionWidth = new System.Windows.Forms.GroupBox();
        this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
        this.lblQuestWidth = new System.Windows.Forms.Label();
        this.fraRankFormat = new System.Windows.Forms.GroupBox();
        this.label3 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.optDragAndDropHorizontal = new System.Windows.Forms.RadioButton();
        this.optDragAndDropVertical = new System.Windows.Forms.RadioButton();
        this.optDragAndDropContainer = new System.Windows.Forms.RadioButton();
        this.optNumericType = new System.Windows.Forms.RadioButton();
        this.optComboType = new System.Windows.Forms.RadioButton();
        this.chkRequire = new System.Windows.Forms.CheckBox();
        this.multiPanelSettings = new BRASATEC.ZaldeVia.Components.MultiPanel();
        this.multiPanelPageSettingsTraditional = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.fraNumericAndComboBoxSettings = new System.Windows.Forms.GroupBox();
        this.txtNumColumns = new BRASATEC.ZaldeVia.Components.NumericTextBox();
        this.fraNumResps = new System.Windows.Forms.GroupBox();
        this.lblMaxRankNumItems = new System.Windows.Forms.Label();
        this.lblMinRankNumItems = new System.Windows.Forms.Label();
        this.txtMaxRankNumItems = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.txtMinRankNumItems = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.optRankAllItems = new System.Windows.Forms.RadioButton();
        this.optRankSomeItems = new System.Windows.Forms.RadioButton();
        this.txtNumRespOpts = new System.Windows.Forms.TextBox();
        this.lblNumRespOpts = new System.Windows.Forms.Label();
        this.lblNumColumns = new System.Windows.Forms.Label();
        this.txtComboDefaultText = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
        this.lblComboDefaultText = new System.Windows.Forms.Label();
        this.multiPanelPageSettingsDragAndDrop = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
        this.fraDragDropSettings = new System.Windows.Forms.GroupBox();
        this.lblDragAndDropRightSideBottomLabel = new System.Windows.Forms.Label();
        this.lblDragAndDropRightSideTopLabel = new System.Windows.Forms.Label();
        this.chkOneClickRank = new System.Windows.Forms.CheckBox();
        this.lblDragAndDropLeftSideLabel = new System.Windows.Forms.Label();
        this.fraDragDropNumItems = new System.Windows.Forms.GroupBox();
        this.txtDragDropRankNumItems = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.optDragDropRankAll = new System.Windows.Forms.RadioButton();
        this.optDragDropRankPartial = new System.Windows.Forms.RadioButton();
        this.txtDragAndDropRightSideTopLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.cmdDragDropAdditionalSettings = new System.Windows.Forms.Button();
        this.txtDragAndDropLeftSideLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.ctlDragAndDropRightSideTopFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
        this.txtDragAndDropRightSideBottomLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
        this.ctlDragAndDropRightSideBottomFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
        this.ctlDragAndDropLeftSideFormat = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
        this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
        this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
        this.tabSettings.SuspendLayout();
        this._tabSettings_Tab1.SuspendLayout();
        this._tabSettings_Tab2.SuspendLayout();
        this.fraRespOptFormat.SuspendLayout();
        this.fraRandomizeRespOpts.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) this.picRandRespOpts).BeginInit();
        this.picRandRespOpts.SuspendLayout();
        this._tabSettings_Tab3.SuspendLayout();
        this.multiPanelRankingGraphic.SuspendLayout();
        this.fraQuestionWidth.SuspendLayout();
        this.fraRankFormat.SuspendLayout();
        this.multiPanelSettings.SuspendLayout();
        this.multiPanelPageSettingsTraditional.SuspendLayout();
        this.fraNumericAndComboBoxSettings.SuspendLayout();
        this.fraNumResps.SuspendLayout();
        this.multiPanelPageSettingsDragAndDrop.SuspendLayout();
        this.fraDragDropSettings.SuspendLayout();
        this.fraDragDropNumItems.SuspendLayout();
        this._tabSettings_Tab4.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmdRename
        // 
        this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
        this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
        this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdRename.Location = new System.Drawing.Point(8, 544);
        this.cmdRename.Name = "cmdRename";
        this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.cmdRename.Size = new System.Drawing.Size(89, 25);
        this.cmdRename.TabIndex = 1;
        this.cmdRename.Text = "&Rename";
        this.cmdRename.UseVisualStyleBackColor = true;
        this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
        this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
        this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdOK.Location = new System.Drawing.Point(592, 544);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.cmdOK.Size = new System.Drawing.Size(89, 25);
        this.cmdOK.TabIndex = 4;
        this.cmdOK.Text = "&OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // cmdCancel
        // 
        this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
        this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdCancel.Location = new System.Drawing.Point(696, 544);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.cmdCancel.Size = new System.Drawing.Size(89, 25);
        this.cmdCancel.TabIndex = 5;
        this.cmdCancel.Text = "&Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdPreview
        // 
        this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
        this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
        this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdPreview.Location = new System.Drawing.Point(488, 544);
        this.cmdPreview.Name = "cmdPreview";
        this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.cmdPreview.Size = new System.Drawing.Size(89, 25);
        this.cmdPreview.TabIndex = 3;
        this.cmdPreview.Text = "&Preview";
        this.cmdPreview.UseVisualStyleBackColor = true;
        this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
        // 
        // cmdAdvanced
        // 
        this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
        this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
        this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
        this.cmdAdvanced.Name = "cmdAdvanced";
        this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
        this.cmdAdvanced.TabIndex = 2;
        this.cmdAdvanced.Text = "&Advanced...";
        this.cmdAdvanced.UseVisualStyleBackColor = true;
        this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
        // 
        // tabSettings
        // 
        this.tabSettings.Controls.Add(this._tabSettings_Tab1);
        this.tabSettings.Controls.Add(this._tabSettings_Tab2);
        this.tabSettings.Controls.Add(this._tabSettings_Tab3);
        this.tabSettings.Controls.Add(this._tabSettings_Tab4);
        this.tabSettings.Location = new System.Drawing.Point(8, 8);
        this.tabSettings.Name = "tabSettings";
        this.tabSettings.SelectedIndex = 0;
        this.tabSettings.Size = new System.Drawing.Size(777, 529);
        this.tabSettings.TabIndex = 0;
        this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
        // 
        // _tabSettings_Tab1
        // 
        this._tabSettings_Tab1.Controls.Add(this.ctrlFooter);
        this._tabSettings_Tab1.Controls.Add(this.ctrlHeader2);
        this._tabSettings_Tab1.Controls.Add(this.ctrlHeader1);
        this._tabSettings_Tab1.Controls.Add(this.ctrlQuestion);
        this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
        this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
        this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
        this._tabSettings_Tab1.TabIndex = 0;
        this._tabSettings_Tab1.Text = "Question Text";
        // 
        // ctrlFooter
        // 
        this.ctrlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlFooter.Label = "Footer";
        this.ctrlFooter.Location = new System.Drawing.Point(4, 383);
        this.ctrlFooter.Name = "ctrlFooter";
        this.ctrlFooter.PreviewableForm = null;
        this.ctrlFooter.SaveValFunc = null;
        this.ctrlFooter.Size = new System.Drawing.Size(760, 105);
        this.ctrlFooter.TabIndex = 3;
        // 
        // ctrlHeader2
        // 
        this.ctrlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlHeader2.Label = "Header 2";
        this.ctrlHeader2.Location = new System.Drawing.Point(4, 143);
        this.ctrlHeader2.Name = "ctrlHeader2";
        this.ctrlHeader2.PreviewableForm = null;
        this.ctrlHeader2.SaveValFunc = null;
        this.ctrlHeader2.Size = new System.Drawing.Size(760, 105);
        this.ctrlHeader2.TabIndex = 1;
        // 
        // ctrlHeader1
        // 
        this.ctrlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlHeader1.Label = "Header 1";
        this.ctrlHeader1.Location = new System.Drawing.Point(4, 15);
        this.ctrlHeader1.Name = "ctrlHeader1";
        this.ctrlHeader1.PreviewableForm = null;
        this.ctrlHeader1.SaveValFunc = null;
        this.ctrlHeader1.Size = new System.Drawing.Size(760, 105);
        this.ctrlHeader1.TabIndex = 0;
        // 
        // ctrlQuestion
        // 
        this.ctrlQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlQuestion.Label = "Question";
        this.ctrlQuestion.Location = new System.Drawing.Point(4, 263);
        this.ctrlQuestion.Name = "ctrlQuestion";
        this.ctrlQuestion.PreviewableForm = null;
        this.ctrlQuestion.SaveValFunc = null;
        this.ctrlQuestion.Size = new System.Drawing.Size(760, 105);
        this.ctrlQuestion.TabIndex = 2;
        // 
        // _tabSettings_Tab2
        // 
        this._tabSettings_Tab2.Controls.Add(this.fraRespOptFormat);
        this._tabSettings_Tab2.Controls.Add(this.fraRandomizeRespOpts);
        this._tabSettings_Tab2.Controls.Add(this.ctrlRespOptsList);
        this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
        this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
        this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
        this._tabSettings_Tab2.TabIndex = 1;
        this._tabSettings_Tab2.Text = "Response Options";
        // 
        // fraRespOptFormat
        // 
        this.fraRespOptFormat.Controls.Add(this.ctlRespOptFormat);
        this.fraRespOptFormat.Location = new System.Drawing.Point(428, 115);
        this.fraRespOptFormat.Name = "fraRespOptFormat";
        this.fraRespOptFormat.Size = new System.Drawing.Size(337, 73);
        this.fraRespOptFormat.TabIndex = 1;
        this.fraRespOptFormat.TabStop = false;
        this.fraRespOptFormat.Text = "Response Option Format";
        // 
        // ctlRespOptFormat
        // 
        this.ctlRespOptFormat.AutoSize = true;
        this.ctlRespOptFormat.Location = new System.Drawing.Point(24, 24);
        this.ctlRespOptFormat.Name = "ctlRespOptFormat";
        this.ctlRespOptFormat.ShowAlign = false;
        this.ctlRespOptFormat.ShowLabel = false;
        this.ctlRespOptFormat.Size = new System.Drawing.Size(33, 33);
        this.ctlRespOptFormat.TabIndex = 0;
        // 
        // fraRandomizeRespOpts
        // 
        this.fraRandomizeRespOpts.Controls.Add(this.picRandRespOpts);
        this.fraRandomizeRespOpts.Controls.Add(this.lblRandomizationHelp);
        this.fraRandomizeRespOpts.Location = new System.Drawing.Point(428, 195);
        this.fraRandomizeRespOpts.Name = "fraRandomizeRespOpts";
        this.fraRandomizeRespOpts.Size = new System.Drawing.Size(337, 185);
        this.fraRandomizeRespOpts.TabIndex = 2;
        this.fraRandomizeRespOpts.TabStop = false;
        this.fraRandomizeRespOpts.Text = "Response Option Randomization (This Question Only)";
        // 
        // picRandRespOpts
        // 
        this.picRandRespOpts.BackColor = System.Drawing.SystemColors.Control;
        this.picRandRespOpts.Controls.Add(this.chkRandomizeRespOpts);
        this.picRandRespOpts.Controls.Add(this.lblNoteExclusiveRespSpecifyNotRand);
        this.picRandRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
        this.picRandRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.picRandRespOpts.Location = new System.Drawing.Point(16, 24);
        this.picRandRespOpts.Name = "picRandRespOpts";
        this.picRandRespOpts.Size = new System.Drawing.Size(305, 145);
        this.picRandRespOpts.TabIndex = 26;
        this.picRandRespOpts.TabStop = false;
        // 
        // chkRandomizeRespOpts
        // 
        this.chkRandomizeRespOpts.BackColor = System.Drawing.SystemColors.Control;
        this.chkRandomizeRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
        this.chkRandomizeRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.chkRandomizeRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
        this.chkRandomizeRespOpts.Location = new System.Drawing.Point(32, 16);
        this.chkRandomizeRespOpts.Name = "chkRandomizeRespOpts";
        this.chkRandomizeRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkRandomizeRespOpts.Size = new System.Drawing.Size(225, 17);
        this.chkRandomizeRespOpts.TabIndex = 27;
        this.chkRandomizeRespOpts.Text = "Randomize Response Options";
        this.chkRandomizeRespOpts.UseVisualStyleBackColor = true;
        // 
        // lblNoteExclusiveRespSpecifyNotRand
        // 
        this.lblNoteExclusiveRespSpecifyNotRand.BackColor = System.Drawing.SystemColors.Control;
        this.lblNoteExclusiveRespSpecifyNotRand.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblNoteExclusiveRespSpecifyNotRand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblNoteExclusiveRespSpecifyNotRand.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblNoteExclusiveRespSpecifyNotRand.Location = new System.Drawing.Point(32, 56);
        this.lblNoteExclusiveRespSpecifyNotRand.Name = "lblNoteExclusiveRespSpecifyNotRand";
        this.lblNoteExclusiveRespSpecifyNotRand.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblNoteExclusiveRespSpecifyNotRand.Size = new System.Drawing.Size(249, 41);
        this.lblNoteExclusiveRespSpecifyNotRand.TabIndex = 28;
        this.lblNoteExclusiveRespSpecifyNotRand.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the li" +
            "st will not be randomized.";
        // 
        // lblRandomizationHelp
        // 
        this.lblRandomizationHelp.BackColor = System.Drawing.SystemColors.Control;
        this.lblRandomizationHelp.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblRandomizationHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblRandomizationHelp.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblRandomizationHelp.Location = new System.Drawing.Point(16, 32);
        this.lblRandomizationHelp.Name = "lblRandomizationHelp";
        this.lblRandomizationHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblRandomizationHelp.Size = new System.Drawing.Size(305, 137);
        this.lblRandomizationHelp.TabIndex = 0;
        this.lblRandomizationHelp.Text = "Randomization Helper Notes...";
        // 
        // ctrlRespOptsList
        // 
        this.ctrlRespOptsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlRespOptsList.HelpContextId = null;
        this.ctrlRespOptsList.Location = new System.Drawing.Point(4, 11);
        this.ctrlRespOptsList.Name = "ctrlRespOptsList";
        this.ctrlRespOptsList.Size = new System.Drawing.Size(409, 481);
        this.ctrlRespOptsList.TabIndex = 0;
        this.ctrlRespOptsList.ListChange += new BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeHandler(this.ctrlRespOptsList_ListChange);
        // 
        // _tabSettings_Tab3
        // 
        this._tabSettings_Tab3.Controls.Add(this.multiPanelRankingGraphic);
        this._tabSettings_Tab3.Controls.Add(this.fraQuestionWidth);
        this._tabSettings_Tab3.Controls.Add(this.fraRankFormat);
        this._tabSettings_Tab3.Controls.Add(this.chkRequire);
        this._tabSettings_Tab3.Controls.Add(this.multiPanelSettings);
        this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
        this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
        this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
        this._tabSettings_Tab3.TabIndex = 2;
        this._tabSettings_Tab3.Text = "Settings";
        // 
        // multiPanelRankingGraphic
        // 
        this.multiPanelRankingGraphic.Controls.Add(this.multiPanelPageContainerGraphic);
        this.multiPanelRankingGraphic.Controls.Add(this.multiPanelPageSortVerticalGraphic);
        this.multiPanelRankingGraphic.Controls.Add(this.multiPanelPageSortHorizontalGraphic);
        this.multiPanelRankingGraphic.Controls.Add(this.multiPanelPageNumericGraphic);
        this.multiPanelRankingGraphic.Controls.Add(this.multiPanelPageComboGraphic);
        this.multiPanelRankingGraphic.Location = new System.Drawing.Point(294, 18);
        this.multiPanelRankingGraphic.Name = "multiPanelRankingGraphic";
        this.multiPanelRankingGraphic.SelectedPage = this.multiPanelPageComboGraphic;
        this.multiPanelRankingGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelRankingGraphic.TabIndex = 4;
        // 
        // multiPanelPageContainerGraphic
        // 
        this.multiPanelPageContainerGraphic.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("multiPanelPageContainerGraphic.BackgroundImage")));
        this.multiPanelPageContainerGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.multiPanelPageContainerGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageContainerGraphic.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageContainerGraphic.Name = "multiPanelPageContainerGraphic";
        this.multiPanelPageContainerGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelPageContainerGraphic.TabIndex = 0;
        this.multiPanelPageContainerGraphic.Text = "";
        // 
        // multiPanelPageSortVerticalGraphic
        // 
        this.multiPanelPageSortVerticalGraphic.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("multiPanelPageSortVerticalGraphic.BackgroundImage")));
        this.multiPanelPageSortVerticalGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.multiPanelPageSortVerticalGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageSortVerticalGraphic.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageSortVerticalGraphic.Name = "multiPanelPageSortVerticalGraphic";
        this.multiPanelPageSortVerticalGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelPageSortVerticalGraphic.TabIndex = 1;
        this.multiPanelPageSortVerticalGraphic.Text = "";
        // 
        // multiPanelPageSortHorizontalGraphic
        // 
        this.multiPanelPageSortHorizontalGraphic.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("multiPanelPageSortHorizontalGraphic.BackgroundImage")));
        this.multiPanelPageSortHorizontalGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.multiPanelPageSortHorizontalGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageSortHorizontalGraphic.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageSortHorizontalGraphic.Name = "multiPanelPageSortHorizontalGraphic";
        this.multiPanelPageSortHorizontalGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelPageSortHorizontalGraphic.TabIndex = 2;
        this.multiPanelPageSortHorizontalGraphic.Text = "";
        // 
        // multiPanelPageNumericGraphic
        // 
        this.multiPanelPageNumericGraphic.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("multiPanelPageNumericGraphic.BackgroundImage")));
        this.multiPanelPageNumericGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.multiPanelPageNumericGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageNumericGraphic.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageNumericGraphic.Name = "multiPanelPageNumericGraphic";
        this.multiPanelPageNumericGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelPageNumericGraphic.TabIndex = 3;
        this.multiPanelPageNumericGraphic.Text = "";
        // 
        // multiPanelPageComboGraphic
        // 
        this.multiPanelPageComboGraphic.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("multiPanelPageComboGraphic.BackgroundImage")));
        this.multiPanelPageComboGraphic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.multiPanelPageComboGraphic.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageComboGraphic.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageComboGraphic.Name = "multiPanelPageComboGraphic";
        this.multiPanelPageComboGraphic.Size = new System.Drawing.Size(302, 170);
        this.multiPanelPageComboGraphic.TabIndex = 4;
        this.multiPanelPageComboGraphic.Text = "";
        // 
        // fraQuestionWidth
        // 
        this.fraQuestionWidth.Controls.Add(this.ctlQuestWidth);
        this.fraQuestionWidth.Controls.Add(this.lblQuestWidth);
        this.fraQuestionWidth.Location = new System.Drawing.Point(12, 381);
        this.fraQuestionWidth.Name = "fraQuestionWidth";
        this.fraQuestionWidth.Size = new System.Drawing.Size(247, 74);
        this.fraQuestionWidth.TabIndex = 2;
        this.fraQuestionWidth.TabStop = false;
        this.fraQuestionWidth.Text = "Question Width";
        // 
        // ctlQuestWidth
        // 
        this.ctlQuestWidth.Location = new System.Drawing.Point(163, 28);
        this.ctlQuestWidth.MaxLength = 4;
        this.ctlQuestWidth.Name = "ctlQuestWidth";
        this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
        this.ctlQuestWidth.TabIndex = 1;
        this.ctlQuestWidth.Text = "0";
        // 
        // lblQuestWidth
        // 
        this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
        this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblQuestWidth.Location = new System.Drawing.Point(11, 31);
        this.lblQuestWidth.Name = "lblQuestWidth";
        this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
        this.lblQuestWidth.TabIndex = 0;
        this.lblQuestWidth.Text = "Question Width (pixels)";
        this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // fraRankFormat
        // 
        this.fraRankFormat.Controls.Add(this.label3);
        this.fraRankFormat.Controls.Add(this.label2);
        this.fraRankFormat.Controls.Add(this.optDragAndDropHorizontal);
        this.fraRankFormat.Controls.Add(this.optDragAndDropVertical);
        this.fraRankFormat.Controls.Add(this.optDragAndDropContainer);
        this.fraRankFormat.Controls.Add(this.optNumericType);
        this.fraRankFormat.Controls.Add(this.optComboType);
        this.fraRankFormat.Location = new System.Drawing.Point(12, 14);
        this.fraRankFormat.Name = "fraRankFormat";
        this.fraRankFormat.Size = new System.Drawing.Size(276, 174);
        this.fraRankFormat.TabIndex = 0;
        this.fraRankFormat.TabStop = false;
        this.fraRankFormat.Text = "Ranking Format";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(13, 106);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(46, 13);
        this.label3.TabIndex = 4;
        this.label3.Text = "Numeric";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(13, 21);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(77, 13);
        this.label2.TabIndex = 0;
        this.label2.Text = "Drag and Drop";
        // 
        // optDragAndDropHorizontal
        // 
        this.optDragAndDropHorizontal.AutoSize = true;
        this.optDragAndDropHorizontal.BackColor = System.Drawing.SystemColors.Control;
        this.optDragAndDropHorizontal.Cursor = System.Windows.Forms.Cursors.Default;
        this.optDragAndDropHorizontal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optDragAndDropHorizontal.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optDragAndDropHorizontal.Location = new System.Drawing.Point(24, 83);
        this.optDragAndDropHorizontal.Name = "optDragAndDropHorizontal";
        this.optDragAndDropHorizontal.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optDragAndDropHorizontal.Size = new System.Drawing.Size(101, 17);
        this.optDragAndDropHorizontal.TabIndex = 3;
        this.optDragAndDropHorizontal.Text = "Sort Horizontally";
        this.optDragAndDropHorizontal.UseVisualStyleBackColor = true;
        this.optDragAndDropHorizontal.CheckedChanged += new System.EventHandler(this.optDragAndDropHorizontal_CheckedChanged);
        // 
        // optDragAndDropVertical
        // 
        this.optDragAndDropVertical.AutoSize = true;
        this.optDragAndDropVertical.BackColor = System.Drawing.SystemColors.Control;
        this.optDragAndDropVertical.Cursor = System.Windows.Forms.Cursors.Default;
        this.optDragAndDropVertical.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optDragAndDropVertical.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optDragAndDropVertical.Location = new System.Drawing.Point(24, 60);
        this.optDragAndDropVertical.Name = "optDragAndDropVertical";
        this.optDragAndDropVertical.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optDragAndDropVertical.Size = new System.Drawing.Size(89, 17);
        this.optDragAndDropVertical.TabIndex = 2;
        this.optDragAndDropVertical.Text = "Sort Vertically";
        this.optDragAndDropVertical.UseVisualStyleBackColor = true;
        this.optDragAndDropVertical.CheckedChanged += new System.EventHandler(this.optDragAndDropVertical_CheckedChanged);
        // 
        // optDragAndDropContainer
        // 
        this.optDragAndDropContainer.AutoSize = true;
        this.optDragAndDropContainer.BackColor = System.Drawing.SystemColors.Control;
        this.optDragAndDropContainer.Cursor = System.Windows.Forms.Cursors.Default;
        this.optDragAndDropContainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optDragAndDropContainer.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optDragAndDropContainer.Location = new System.Drawing.Point(24, 37);
        this.optDragAndDropContainer.Name = "optDragAndDropContainer";
        this.optDragAndDropContainer.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optDragAndDropContainer.Size = new System.Drawing.Size(108, 17);
        this.optDragAndDropContainer.TabIndex = 1;
        this.optDragAndDropContainer.Text = "Drag to Container";
        this.optDragAndDropContainer.UseVisualStyleBackColor = true;
        this.optDragAndDropContainer.CheckedChanged += new System.EventHandler(this.optDragAndDropContainer_CheckedChanged);
        // 
        // optNumericType
        // 
        this.optNumericType.AutoSize = true;
        this.optNumericType.BackColor = System.Drawing.SystemColors.Control;
        this.optNumericType.Cursor = System.Windows.Forms.Cursors.Default;
        this.optNumericType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optNumericType.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optNumericType.Location = new System.Drawing.Point(24, 122);
        this.optNumericType.Name = "optNumericType";
        this.optNumericType.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optNumericType.Size = new System.Drawing.Size(81, 17);
        this.optNumericType.TabIndex = 5;
        this.optNumericType.Text = "Input Boxes";
        this.optNumericType.UseVisualStyleBackColor = true;
        this.optNumericType.CheckedChanged += new System.EventHandler(this.optNumericType_CheckedChanged);
        // 
        // optComboType
        // 
        this.optComboType.AutoSize = true;
        this.optComboType.BackColor = System.Drawing.SystemColors.Control;
        this.optComboType.Cursor = System.Windows.Forms.Cursors.Default;
        this.optComboType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optComboType.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optComboType.Location = new System.Drawing.Point(24, 145);
        this.optComboType.Name = "optComboType";
        this.optComboType.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optComboType.Size = new System.Drawing.Size(90, 17);
        this.optComboType.TabIndex = 6;
        this.optComboType.TabStop = true;
        this.optComboType.Text = "Dropdowns";
        this.optComboType.UseVisualStyleBackColor = true;
        this.optComboType.CheckedChanged += new System.EventHandler(this.optComboType_CheckedChanged);
        // 
        // chkRequire
        // 
        this.chkRequire.BackColor = System.Drawing.SystemColors.Control;
        this.chkRequire.Cursor = System.Windows.Forms.Cursors.Default;
        this.chkRequire.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.chkRequire.ForeColor = System.Drawing.SystemColors.ControlText;
        this.chkRequire.Location = new System.Drawing.Point(12, 473);
        this.chkRequire.Name = "chkRequire";
        this.chkRequire.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.chkRequire.Size = new System.Drawing.Size(177, 17);
        this.chkRequire.TabIndex = 3;
        this.chkRequire.Text = "Require Response to Question";
        this.chkRequire.UseVisualStyleBackColor = true;
        // 
        // multiPanelSettings
        // 
        this.multiPanelSettings.Controls.Add(this.multiPanelPageSettingsTraditional);
        this.multiPanelSettings.Controls.Add(this.multiPanelPageSettingsDragAndDrop);
        this.multiPanelSettings.Location = new System.Drawing.Point(12, 194);
        this.multiPanelSettings.Name = "multiPanelSettings";
        this.multiPanelSettings.SelectedPage = this.multiPanelPageSettingsDragAndDrop;
        this.multiPanelSettings.Size = new System.Drawing.Size(754, 187);
        this.multiPanelSettings.TabIndex = 1;
        // 
        // multiPanelPageSettingsTraditional
        // 
        this.multiPanelPageSettingsTraditional.Controls.Add(this.fraNumericAndComboBoxSettings);
        this.multiPanelPageSettingsTraditional.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageSettingsTraditional.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageSettingsTraditional.Name = "multiPanelPageSettingsTraditional";
        this.multiPanelPageSettingsTraditional.Size = new System.Drawing.Size(754, 187);
        this.multiPanelPageSettingsTraditional.TabIndex = 0;
        this.multiPanelPageSettingsTraditional.Text = "multiPanelPage1";
        // 
        // fraNumericAndComboBoxSettings
        // 
        this.fraNumericAndComboBoxSettings.Controls.Add(this.txtNumColumns);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.fraNumResps);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.txtNumRespOpts);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.lblNumRespOpts);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.lblNumColumns);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.txtComboDefaultText);
        this.fraNumericAndComboBoxSettings.Controls.Add(this.lblComboDefaultText);
        this.fraNumericAndComboBoxSettings.Location = new System.Drawing.Point(0, 0);
        this.fraNumericAndComboBoxSettings.Name = "fraNumericAndComboBoxSettings";
        this.fraNumericAndComboBoxSettings.Size = new System.Drawing.Size(584, 181);
        this.fraNumericAndComboBoxSettings.TabIndex = 0;
        this.fraNumericAndComboBoxSettings.TabStop = false;
        this.fraNumericAndComboBoxSettings.Text = "Dropdown Settings";
        // 
        // txtNumColumns
        // 
        this.txtNumColumns.Location = new System.Drawing.Point(413, 64);
        this.txtNumColumns.MaxLength = 2;
        this.txtNumColumns.Name = "txtNumColumns";
        this.txtNumColumns.Size = new System.Drawing.Size(33, 20);
        this.txtNumColumns.TabIndex = 4;
        this.txtNumColumns.Text = "0";
        // 
        // fraNumResps
        // 
        this.fraNumResps.Controls.Add(this.lblMaxRankNumItems);
        this.fraNumResps.Controls.Add(this.lblMinRankNumItems);
        this.fraNumResps.Controls.Add(this.txtMaxRankNumItems);
        this.fraNumResps.Controls.Add(this.txtMinRankNumItems);
        this.fraNumResps.Controls.Add(this.optRankAllItems);
        this.fraNumResps.Controls.Add(this.optRankSomeItems);
        this.fraNumResps.Location = new System.Drawing.Point(9, 19);
        this.fraNumResps.Name = "fraNumResps";
        this.fraNumResps.Size = new System.Drawing.Size(238, 132);
        this.fraNumResps.TabIndex = 0;
        this.fraNumResps.TabStop = false;
        this.fraNumResps.Text = "Number of Items to Rank";
        // 
        // lblMaxRankNumItems
        // 
        this.lblMaxRankNumItems.AutoSize = true;
        this.lblMaxRankNumItems.Location = new System.Drawing.Point(37, 103);
        this.lblMaxRankNumItems.Name = "lblMaxRankNumItems";
        this.lblMaxRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblMaxRankNumItems.Size = new System.Drawing.Size(51, 13);
        this.lblMaxRankNumItems.TabIndex = 4;
        this.lblMaxRankNumItems.Text = "Maximum";
        // 
        // lblMinRankNumItems
        // 
        this.lblMinRankNumItems.AutoSize = true;
        this.lblMinRankNumItems.Location = new System.Drawing.Point(37, 73);
        this.lblMinRankNumItems.Name = "lblMinRankNumItems";
        this.lblMinRankNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblMinRankNumItems.Size = new System.Drawing.Size(48, 13);
        this.lblMinRankNumItems.TabIndex = 2;
        this.lblMinRankNumItems.Text = "Minimum";
        // 
        // txtMaxRankNumItems
        // 
        this.txtMaxRankNumItems.AllowDecimal = false;
        this.txtMaxRankNumItems.AllowEmpty = false;
        this.txtMaxRankNumItems.AllowNegative = true;
        this.txtMaxRankNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtMaxRankNumItems.HtmlToolbar = false;
        this.txtMaxRankNumItems.Location = new System.Drawing.Point(102, 97);
        this.txtMaxRankNumItems.Margin = new System.Windows.Forms.Padding(0);
        this.txtMaxRankNumItems.Name = "txtMaxRankNumItems";
        this.txtMaxRankNumItems.Numeric = false;
        this.txtMaxRankNumItems.Size = new System.Drawing.Size(129, 25);
        this.txtMaxRankNumItems.TabIndex = 5;
        // 
        // txtMinRankNumItems
        // 
        this.txtMinRankNumItems.AllowDecimal = false;
        this.txtMinRankNumItems.AllowEmpty = false;
        this.txtMinRankNumItems.AllowNegative = true;
        this.txtMinRankNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtMinRankNumItems.HtmlToolbar = false;
        this.txtMinRankNumItems.Location = new System.Drawing.Point(102, 66);
        this.txtMinRankNumItems.Margin = new System.Windows.Forms.Padding(0);
        this.txtMinRankNumItems.Name = "txtMinRankNumItems";
        this.txtMinRankNumItems.Numeric = false;
        this.txtMinRankNumItems.Size = new System.Drawing.Size(129, 25);
        this.txtMinRankNumItems.TabIndex = 3;
        // 
        // optRankAllItems
        // 
        this.optRankAllItems.BackColor = System.Drawing.SystemColors.Control;
        this.optRankAllItems.Cursor = System.Windows.Forms.Cursors.Default;
        this.optRankAllItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optRankAllItems.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optRankAllItems.Location = new System.Drawing.Point(24, 19);
        this.optRankAllItems.Name = "optRankAllItems";
        this.optRankAllItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optRankAllItems.Size = new System.Drawing.Size(82, 17);
        this.optRankAllItems.TabIndex = 0;
        this.optRankAllItems.TabStop = true;
        this.optRankAllItems.Text = "All";
        this.optRankAllItems.UseVisualStyleBackColor = true;
        this.optRankAllItems.CheckedChanged += new System.EventHandler(this.optRankAllItems_CheckedChanged);
        // 
        // optRankSomeItems
        // 
        this.optRankSomeItems.BackColor = System.Drawing.SystemColors.Control;
        this.optRankSomeItems.Cursor = System.Windows.Forms.Cursors.Default;
        this.optRankSomeItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optRankSomeItems.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optRankSomeItems.Location = new System.Drawing.Point(24, 43);
        this.optRankSomeItems.Name = "optRankSomeItems";
        this.optRankSomeItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optRankSomeItems.Size = new System.Drawing.Size(153, 17);
        this.optRankSomeItems.TabIndex = 1;
        this.optRankSomeItems.TabStop = true;
        this.optRankSomeItems.Text = "Range";
        this.optRankSomeItems.UseVisualStyleBackColor = true;
        this.optRankSomeItems.CheckedChanged += new System.EventHandler(this.optRankSomeItems_CheckedChanged);
        // 
        // txtNumRespOpts
        // 
        this.txtNumRespOpts.AcceptsReturn = true;
        this.txtNumRespOpts.BackColor = System.Drawing.SystemColors.Menu;
        this.txtNumRespOpts.Cursor = System.Windows.Forms.Cursors.IBeam;
        this.txtNumRespOpts.Enabled = false;
        this.txtNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtNumRespOpts.ForeColor = System.Drawing.SystemColors.WindowText;
        this.txtNumRespOpts.Location = new System.Drawing.Point(413, 35);
        this.txtNumRespOpts.MaxLength = 0;
        this.txtNumRespOpts.Name = "txtNumRespOpts";
        this.txtNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.txtNumRespOpts.Size = new System.Drawing.Size(33, 20);
        this.txtNumRespOpts.TabIndex = 2;
        // 
        // lblNumRespOpts
        // 
        this.lblNumRespOpts.AutoSize = true;
        this.lblNumRespOpts.BackColor = System.Drawing.SystemColors.Control;
        this.lblNumRespOpts.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblNumRespOpts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblNumRespOpts.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblNumRespOpts.Location = new System.Drawing.Point(280, 38);
        this.lblNumRespOpts.Name = "lblNumRespOpts";
        this.lblNumRespOpts.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblNumRespOpts.Size = new System.Drawing.Size(104, 13);
        this.lblNumRespOpts.TabIndex = 1;
        this.lblNumRespOpts.Text = "# Response Options";
        this.lblNumRespOpts.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // lblNumColumns
        // 
        this.lblNumColumns.AutoSize = true;
        this.lblNumColumns.BackColor = System.Drawing.SystemColors.Control;
        this.lblNumColumns.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblNumColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblNumColumns.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblNumColumns.Location = new System.Drawing.Point(280, 67);
        this.lblNumColumns.Name = "lblNumColumns";
        this.lblNumColumns.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblNumColumns.Size = new System.Drawing.Size(99, 13);
        this.lblNumColumns.TabIndex = 3;
        this.lblNumColumns.Text = "Number of Columns";
        this.lblNumColumns.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // txtComboDefaultText
        // 
        this.txtComboDefaultText.AcceptsTab = false;
        this.txtComboDefaultText.BracketHighlightingInclusive = true;
        this.txtComboDefaultText.BracketHighlightingVisible = true;
        document1.Multiline = false;
        this.txtComboDefaultText.Document = document1;
        this.txtComboDefaultText.HideSelection = true;
        this.txtComboDefaultText.IndicatorMarginVisible = false;
        this.txtComboDefaultText.Location = new System.Drawing.Point(413, 92);
        this.txtComboDefaultText.Name = "txtComboDefaultText";
        this.txtComboDefaultText.ScrollBarType = (ActiproSoftware.SyntaxEditor.ScrollBarType) 6;
        this.txtComboDefaultText.SelectionMarginWidth = 5;
        this.txtComboDefaultText.Size = new System.Drawing.Size(147, 22);
        this.txtComboDefaultText.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
        this.txtComboDefaultText.TabIndex = 6;
        // 
        // lblComboDefaultText
        // 
        this.lblComboDefaultText.AutoSize = true;
        this.lblComboDefaultText.BackColor = System.Drawing.SystemColors.Control;
        this.lblComboDefaultText.Cursor = System.Windows.Forms.Cursors.Default;
        this.lblComboDefaultText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.lblComboDefaultText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblComboDefaultText.Location = new System.Drawing.Point(280, 97);
        this.lblComboDefaultText.Name = "lblComboDefaultText";
        this.lblComboDefaultText.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lblComboDefaultText.Size = new System.Drawing.Size(65, 13);
        this.lblComboDefaultText.TabIndex = 5;
        this.lblComboDefaultText.Text = "Default Text";
        // 
        // multiPanelPageSettingsDragAndDrop
        // 
        this.multiPanelPageSettingsDragAndDrop.Controls.Add(this.fraDragDropSettings);
        this.multiPanelPageSettingsDragAndDrop.Dock = System.Windows.Forms.DockStyle.Fill;
        this.multiPanelPageSettingsDragAndDrop.Location = new System.Drawing.Point(0, 0);
        this.multiPanelPageSettingsDragAndDrop.Name = "multiPanelPageSettingsDragAndDrop";
        this.multiPanelPageSettingsDragAndDrop.Size = new System.Drawing.Size(754, 187);
        this.multiPanelPageSettingsDragAndDrop.TabIndex = 1;
        this.multiPanelPageSettingsDragAndDrop.Text = "multiPanelPage2";
        // 
        // fraDragDropSettings
        // 
        this.fraDragDropSettings.Controls.Add(this.lblDragAndDropRightSideBottomLabel);
        this.fraDragDropSettings.Controls.Add(this.lblDragAndDropRightSideTopLabel);
        this.fraDragDropSettings.Controls.Add(this.chkOneClickRank);
        this.fraDragDropSettings.Controls.Add(this.lblDragAndDropLeftSideLabel);
        this.fraDragDropSettings.Controls.Add(this.fraDragDropNumItems);
        this.fraDragDropSettings.Controls.Add(this.txtDragAndDropRightSideTopLabel);
        this.fraDragDropSettings.Controls.Add(this.cmdDragDropAdditionalSettings);
        this.fraDragDropSettings.Controls.Add(this.txtDragAndDropLeftSideLabel);
        this.fraDragDropSettings.Controls.Add(this.ctlDragAndDropRightSideTopFormat);
        this.fraDragDropSettings.Controls.Add(this.txtDragAndDropRightSideBottomLabel);
        this.fraDragDropSettings.Controls.Add(this.ctlDragAndDropRightSideBottomFormat);
        this.fraDragDropSettings.Controls.Add(this.ctlDragAndDropLeftSideFormat);
        this.fraDragDropSettings.Location = new System.Drawing.Point(0, 0);
        this.fraDragDropSettings.Name = "fraDragDropSettings";
        this.fraDragDropSettings.Size = new System.Drawing.Size(584, 181);
        this.fraDragDropSettings.TabIndex = 1;
        this.fraDragDropSettings.TabStop = false;
        this.fraDragDropSettings.Text = "Drag and Drop";
        // 
        // lblDragAndDropRightSideBottomLabel
        // 
        this.lblDragAndDropRightSideBottomLabel.AutoSize = true;
        this.lblDragAndDropRightSideBottomLabel.Location = new System.Drawing.Point(286, 125);
        this.lblDragAndDropRightSideBottomLabel.Name = "lblDragAndDropRightSideBottomLabel";
        this.lblDragAndDropRightSideBottomLabel.Size = new System.Drawing.Size(196, 13);
        this.lblDragAndDropRightSideBottomLabel.TabIndex = 9;
        this.lblDragAndDropRightSideBottomLabel.Text = "Right Side Bottom Label (Ranked Items)";
        // 
        // lblDragAndDropRightSideTopLabel
        // 
        this.lblDragAndDropRightSideTopLabel.AutoSize = true;
        this.lblDragAndDropRightSideTopLabel.Location = new System.Drawing.Point(286, 73);
        this.lblDragAndDropRightSideTopLabel.Name = "lblDragAndDropRightSideTopLabel";
        this.lblDragAndDropRightSideTopLabel.Size = new System.Drawing.Size(182, 13);
        this.lblDragAndDropRightSideTopLabel.TabIndex = 6;
        this.lblDragAndDropRightSideTopLabel.Text = "Right Side Top Label (Ranked Items)";
        // 
        // chkOneClickRank
        // 
        this.chkOneClickRank.AutoSize = true;
        this.chkOneClickRank.Location = new System.Drawing.Point(9, 141);
        this.chkOneClickRank.Name = "chkOneClickRank";
        this.chkOneClickRank.Size = new System.Drawing.Size(147, 17);
        this.chkOneClickRank.TabIndex = 2;
        this.chkOneClickRank.Text = "First Click Ranks All Items";
        this.chkOneClickRank.UseVisualStyleBackColor = true;
        // 
        // lblDragAndDropLeftSideLabel
        // 
        this.lblDragAndDropLeftSideLabel.AutoSize = true;
        this.lblDragAndDropLeftSideLabel.Location = new System.Drawing.Point(286, 22);
        this.lblDragAndDropLeftSideLabel.Name = "lblDragAndDropLeftSideLabel";
        this.lblDragAndDropLeftSideLabel.Size = new System.Drawing.Size(162, 13);
        this.lblDragAndDropLeftSideLabel.TabIndex = 3;
        this.lblDragAndDropLeftSideLabel.Text = "Left Side Label (Unranked Items)";
        // 
        // fraDragDropNumItems
        // 
        this.fraDragDropNumItems.Controls.Add(this.txtDragDropRankNumItems);
        this.fraDragDropNumItems.Controls.Add(this.optDragDropRankAll);
        this.fraDragDropNumItems.Controls.Add(this.optDragDropRankPartial);
        this.fraDragDropNumItems.Location = new System.Drawing.Point(9, 19);
        this.fraDragDropNumItems.Name = "fraDragDropNumItems";
        this.fraDragDropNumItems.Size = new System.Drawing.Size(267, 73);
        this.fraDragDropNumItems.TabIndex = 0;
        this.fraDragDropNumItems.TabStop = false;
        this.fraDragDropNumItems.Text = "Number of Items to Rank";
        // 
        // txtDragDropRankNumItems
        // 
        this.txtDragDropRankNumItems.AllowDecimal = false;
        this.txtDragDropRankNumItems.AllowEmpty = false;
        this.txtDragDropRankNumItems.AllowNegative = true;
        this.txtDragDropRankNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtDragDropRankNumItems.HtmlToolbar = false;
        this.txtDragDropRankNumItems.Location = new System.Drawing.Point(88, 37);
        this.txtDragDropRankNumItems.Margin = new System.Windows.Forms.Padding(0);
        this.txtDragDropRankNumItems.Name = "txtDragDropRankNumItems";
        this.txtDragDropRankNumItems.Numeric = false;
        this.txtDragDropRankNumItems.Size = new System.Drawing.Size(150, 25);
        this.txtDragDropRankNumItems.TabIndex = 2;
        // 
        // optDragDropRankAll
        // 
        this.optDragDropRankAll.BackColor = System.Drawing.SystemColors.Control;
        this.optDragDropRankAll.Cursor = System.Windows.Forms.Cursors.Default;
        this.optDragDropRankAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optDragDropRankAll.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optDragDropRankAll.Location = new System.Drawing.Point(24, 19);
        this.optDragDropRankAll.Name = "optDragDropRankAll";
        this.optDragDropRankAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optDragDropRankAll.Size = new System.Drawing.Size(40, 17);
        this.optDragDropRankAll.TabIndex = 0;
        this.optDragDropRankAll.TabStop = true;
        this.optDragDropRankAll.Text = "All";
        this.optDragDropRankAll.UseVisualStyleBackColor = true;
        this.optDragDropRankAll.CheckedChanged += new System.EventHandler(this.optDragDropRankAll_CheckedChanged);
        // 
        // optDragDropRankPartial
        // 
        this.optDragDropRankPartial.BackColor = System.Drawing.SystemColors.Control;
        this.optDragDropRankPartial.Cursor = System.Windows.Forms.Cursors.Default;
        this.optDragDropRankPartial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.optDragDropRankPartial.ForeColor = System.Drawing.SystemColors.ControlText;
        this.optDragDropRankPartial.Location = new System.Drawing.Point(24, 43);
        this.optDragDropRankPartial.Name = "optDragDropRankPartial";
        this.optDragDropRankPartial.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.optDragDropRankPartial.Size = new System.Drawing.Size(62, 17);
        this.optDragDropRankPartial.TabIndex = 1;
        this.optDragDropRankPartial.TabStop = true;
        this.optDragDropRankPartial.Text = "Partial";
        this.optDragDropRankPartial.UseVisualStyleBackColor = true;
        this.optDragDropRankPartial.CheckedChanged += new System.EventHandler(this.optDragDropRankPartial_CheckedChanged);
        // 
        // txtDragAndDropRightSideTopLabel
        // 
        this.txtDragAndDropRightSideTopLabel.AllowDecimal = false;
        this.txtDragAndDropRightSideTopLabel.AllowEmpty = false;
        this.txtDragAndDropRightSideTopLabel.AllowNegative = true;
        this.txtDragAndDropRightSideTopLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtDragAndDropRightSideTopLabel.HtmlToolbar = false;
        this.txtDragAndDropRightSideTopLabel.Location = new System.Drawing.Point(289, 89);
        this.txtDragAndDropRightSideTopLabel.Margin = new System.Windows.Forms.Padding(0);
        this.txtDragAndDropRightSideTopLabel.Name = "txtDragAndDropRightSideTopLabel";
        this.txtDragAndDropRightSideTopLabel.Numeric = false;
        this.txtDragAndDropRightSideTopLabel.Size = new System.Drawing.Size(251, 25);
        this.txtDragAndDropRightSideTopLabel.TabIndex = 7;
        // 
        // cmdDragDropAdditionalSettings
        // 
        this.cmdDragDropAdditionalSettings.Location = new System.Drawing.Point(9, 106);
        this.cmdDragDropAdditionalSettings.Name = "cmdDragDropAdditionalSettings";
        this.cmdDragDropAdditionalSettings.Size = new System.Drawing.Size(145, 23);
        this.cmdDragDropAdditionalSettings.TabIndex = 1;
        this.cmdDragDropAdditionalSettings.Text = "Format Settings...";
        this.cmdDragDropAdditionalSettings.UseVisualStyleBackColor = true;
        this.cmdDragDropAdditionalSettings.Click += new System.EventHandler(this.cmdDragDropAdditionalSettings_Click);
        // 
        // txtDragAndDropLeftSideLabel
        // 
        this.txtDragAndDropLeftSideLabel.AllowDecimal = false;
        this.txtDragAndDropLeftSideLabel.AllowEmpty = false;
        this.txtDragAndDropLeftSideLabel.AllowNegative = true;
        this.txtDragAndDropLeftSideLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtDragAndDropLeftSideLabel.HtmlToolbar = false;
        this.txtDragAndDropLeftSideLabel.Location = new System.Drawing.Point(289, 38);
        this.txtDragAndDropLeftSideLabel.Margin = new System.Windows.Forms.Padding(0);
        this.txtDragAndDropLeftSideLabel.Name = "txtDragAndDropLeftSideLabel";
        this.txtDragAndDropLeftSideLabel.Numeric = false;
        this.txtDragAndDropLeftSideLabel.Size = new System.Drawing.Size(251, 25);
        this.txtDragAndDropLeftSideLabel.TabIndex = 4;
        // 
        // ctlDragAndDropRightSideTopFormat
        // 
        this.ctlDragAndDropRightSideTopFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctlDragAndDropRightSideTopFormat.FormattedText = null;
        this.ctlDragAndDropRightSideTopFormat.Label = "";
        this.ctlDragAndDropRightSideTopFormat.Location = new System.Drawing.Point(455, 89);
        this.ctlDragAndDropRightSideTopFormat.Name = "ctlDragAndDropRightSideTopFormat";
        this.ctlDragAndDropRightSideTopFormat.Size = new System.Drawing.Size(119, 25);
        this.ctlDragAndDropRightSideTopFormat.TabIndex = 8;
        // 
        // txtDragAndDropRightSideBottomLabel
        // 
        this.txtDragAndDropRightSideBottomLabel.AllowDecimal = false;
        this.txtDragAndDropRightSideBottomLabel.AllowEmpty = false;
        this.txtDragAndDropRightSideBottomLabel.AllowNegative = true;
        this.txtDragAndDropRightSideBottomLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.txtDragAndDropRightSideBottomLabel.HtmlToolbar = false;
        this.txtDragAndDropRightSideBottomLabel.Location = new System.Drawing.Point(289, 141);
        this.txtDragAndDropRightSideBottomLabel.Margin = new System.Windows.Forms.Padding(0);
        this.txtDragAndDropRightSideBottomLabel.Name = "txtDragAndDropRightSideBottomLabel";
        this.txtDragAndDropRightSideBottomLabel.Numeric = false;
        this.txtDragAndDropRightSideBottomLabel.Size = new System.Drawing.Size(251, 25);
        this.txtDragAndDropRightSideBottomLabel.TabIndex = 10;
        // 
        // ctlDragAndDropRightSideBottomFormat
        // 
        this.ctlDragAndDropRightSideBottomFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctlDragAndDropRightSideBottomFormat.FormattedText = null;
        this.ctlDragAndDropRightSideBottomFormat.Label = "";
        this.ctlDragAndDropRightSideBottomFormat.Location = new System.Drawing.Point(455, 141);
        this.ctlDragAndDropRightSideBottomFormat.Name = "ctlDragAndDropRightSideBottomFormat";
        this.ctlDragAndDropRightSideBottomFormat.Size = new System.Drawing.Size(119, 25);
        this.ctlDragAndDropRightSideBottomFormat.TabIndex = 11;
        // 
        // ctlDragAndDropLeftSideFormat
        // 
        this.ctlDragAndDropLeftSideFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctlDragAndDropLeftSideFormat.FormattedText = null;
        this.ctlDragAndDropLeftSideFormat.Label = "";
        this.ctlDragAndDropLeftSideFormat.Location = new System.Drawing.Point(455, 38);
        this.ctlDragAndDropLeftSideFormat.Name = "ctlDragAndDropLeftSideFormat";
        this.ctlDragAndDropLeftSideFormat.Size = new System.Drawing.Size(119, 25);
        this.ctlDragAndDropLeftSideFormat.TabIndex = 5;
        // 
        // _tabSettings_Tab4
        // 
        this._tabSettings_Tab4.Controls.Add(this.ctrlSkipLogic);
        this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
        this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
        this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
        this._tabSettings_Tab4.TabIndex = 3;
        this._tabSettings_Tab4.Text = "Skip Logic";
        // 
        // ctrlSkipLogic
        // 
        this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.ctrlSkipLogic.HelpContextId = null;
        this.ctrlSkipLogic.Location = new System.Drawing.Point(5, 3);
        this.ctrlSkipLogic.Name = "ctrlSkipLogic";
        this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
        this.ctrlSkipLogic.TabIndex = 0;
        this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
        // 
        // RankingForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.SystemColors.Control;
        this.ClientSize = new System.Drawing.Size(795, 575);
        this.ControlBox = false;
        this.Controls.Add(this.cmdRename);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdPreview);
        this.Controls.Add(this.cmdAdvanced);
        this.Controls.Add(this.tabSettings);
        this.Cursor = System.Windows.Forms.Cursors.Default;
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "RankingForm";
        this.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Ranking Question";
        this.Load += new System.EventHandler(this.frmRANKINGForm_Load);
        this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRANKINGForm_HelpRequested);
        this.tabSettings.ResumeLayout(false);
        this._tabSettings_Tab1.ResumeLayout(false);
        this._tabSettings_Tab2.ResumeLayout(false);
        this.fraRespOptFormat.ResumeLayout(false);
        this.fraRespOptFormat.PerformLayout();
        this.fraRandomizeRespOpts.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize) this.picRandRespOpts).EndInit();
        this.picRandRespOpts.ResumeLayout(false);
        this._tabSettings_Tab3.ResumeLayout(false);
        this.multiPanelRankingGraphic.ResumeLayout(false);
        this.fraQuestionWidth.ResumeLayout(false);
        this.fraQuestionWidth.PerformLayout();
        this.fraRankFormat.ResumeLayout(false);
        this.fraRankFormat.PerformLayout();
        this.multiPanelSettings.ResumeLayout(false);
        this.multiPanelPageSettingsTraditional.ResumeLayout(false);
        this.fraNumericAndComboBoxSettings.ResumeLayout(false);
        this.fraNumericAndComboBoxSettings.PerformLayout();
        this.fraNumResps.ResumeLayout(false);
        this.fraNumResps.PerformLayout();
        this.multiPanelPageSettingsDragAndDrop.ResumeLayout(false);
        this.fraDragDropSettings.ResumeLayout(false);
        this.fraDragDropSettings.PerformLayout();
        this.fraDragDropNumItems.ResumeLayout(false);
        this._tabSettings_Tab4.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Explicit interface member that forwards to Form.ShowDialog with no owner.
    /// </summary>
    DialogResult IJintControlProviderForm.ShowDialog()
    {
        return ShowDialog();
    }

    /// <summary>
    /// Explicit interface member that forwards to Form.ShowDialog with the given owner window.
    /// </summary>
    DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
    {
        return ShowDialog(parent);
    }

    /// <summary>
    /// Returns the control's Name, which InitializeComponent sets to "RankingForm".
    /// </summary>
    string IJintControlProvider.Name => Name;
}
