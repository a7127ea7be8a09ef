/*
 * Hosts a modal text and HTML editing dialog built around an Actipro SyntaxEditor control. The
 * caller fills EditText and optional settings such as QuestionBeingEdited, PreviewableForm,
 * SaveValFunc, HtmlToolBar and ShowColorOptions before showing it. The Load handler reads per-form
 * search, word wrap, autocomplete and colour settings, applies them, and builds the toolbar and
 * free-format menu. Toolbar and menu clicks either wrap the selection in an open and close tag
 * taken from the item's Tag, or build a snippet, sometimes after child dialogs shown through the
 * dialog service, and insert it through InsertTag. OK copies the editor text back into EditText,
 * and each close writes the settings back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using Convert = System.Convert;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[SavesWindowStateInfo]
public class SyntaxEditorForm : Form
{
    /// <summary>
    /// Setting key suffixes. LoadWinProperties and SaveWinProperties spell the same names as string
    /// literals after the form Name and a dot, so renaming a key means changing those literals as
    /// well.
    /// </summary>
    private const string M_FINDTEXT = "FindText";
    private const string M_REPLACETEXT = "ReplaceText";
    private const string M_MATCHCASEKEY = "MatchCase";
    private const string M_MATCHWHOLEWORDKEY = "MatchWholeWord";
    private const string M_SEARCHHIDDENTEXTKEY = "SearchHiddenText";
    private const string M_SEARCHINSELECTIONKEY = "SearchInSelection";
    private const string M_SEARCHTYPEKEY = "SearchType";
    private const string M_SEARCHUPKEY = "SearchUp";
    private const string M_TOGGLEWORDWRAP = "ToggleWordWrap";
    private const string M_TOGGLEAUTOCOMPLETE = "ToggleAutocomplete";
    private const string M_CUSTOMCOLORLIST = "CustomColorList";
    /// <summary>
    /// The section and prompt names join as "TextEditorOptions.DisableColorPrompt" and
    /// "TextEditorOptions.DisableHTMLPrompt", the same keys RefreshAutocomplete reads as literals.
    /// </summary>
    private const string m_strSection = "TextEditorOptions";
    private const string m_strNoColorPrompt = "DisableColorPrompt";
    private const string m_strNoHTMLPrompt = "DisableHTMLPrompt";
    /// <summary>
    /// This and the following search fields hold the find/replace state. LoadWinProperties fills
    /// them, mnuEditFindReplace_Click seeds the find dialog from them and reads them back, and
    /// SaveWinProperties writes them out on close.
    /// </summary>
    private string m_strFindText = "";
    private bool m_bMatchCase;
    private bool m_bMatchWholeWord;
    /// <summary>
    /// Baseline for Modified. Only the EditText setter writes it, so editing the text inside the
    /// dialog does not move it.
    /// </summary>
    private string m_strOrigText = "";
    private string m_strReplaceText = "";
    private bool m_bSearchHiddenText;
    private bool m_bSearchInSelection;
    private bool m_bSearchUp;
    /// <summary>
    /// Backing value of EditText. The setter writes it from outside, and Save overwrites it with
    /// the editor text when OK is pressed.
    /// </summary>
    private string m_strText = "";
    /// <summary>
    /// Stored in settings as an int and cast back to the enum on load.
    /// </summary>
    private FindReplaceSearchType m_enumSearchType;
    /// <summary>
    /// Lowercase digit lookup used by ColorToHexString. A nibble value from 0 to 15 indexes
    /// straight into it.
    /// </summary>
    private static readonly char[] hexDigits =
    {
        '0', '1', '2', '3', '4', '5', '6', '7',
        '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'
    };

    /// <summary>
    /// Custom colour slots for the colour dialog. They are loaded from settings, handed to each
    /// ColorDialog, replaced when a colour is accepted, and saved on close.
    /// </summary>
    private int[] m_customColors;
    /// <summary>
    /// Used only by MakeImgTag, to copy a chosen picture into the project's graphics folder.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Every child dialog and message box in this form goes through this service. Show returns a
    /// nullable bool that the callers read as accepted only when it is true.
    /// </summary>
    private IDialogService _dialogService;

    /// <summary>
    /// Owns the image list and tooltip, and is disposed in Dispose.
    /// </summary>
    private IContainer components;
    private ImageList imgButtons;
    private ToolStrip tlbMain;
    private ToolStripButton bold;
    private ToolStripButton italic;
    private ToolStripButton underline;
    private ToolStripSplitButton heading;
    private ToolStripMenuItem heading1;
    private ToolStripMenuItem heading2;
    private ToolStripMenuItem heading3;
    private ToolStripMenuItem heading4;
    private ToolStripMenuItem heading5;
    private ToolStripMenuItem heading6;
    private ToolStripButton font;
    private ToolStripSeparator separator1;
    private ToolStripButton linebreak;
    private ToolStripButton paragraph;
    private ToolStripButton space;
    private ToolStripButton rule;
    private ToolStripSeparator separator2;
    private ToolStripButton center;
    private ToolStripButton blockquote;
    private ToolStripButton preformat;
    private ToolStripSeparator separator3;
    private ToolStripButton color;
    private ToolStripButton image;
    private ToolStripSeparator separator4;
    private ToolStripButton anchor;
    private ToolStripButton comment;
    private ToolStripSplitButton specialchar;
    private ToolStripMenuItem copy;
    private ToolStripMenuItem registered;
    private ToolStripMenuItem trade;
    private ToolStripMenuItem spacebar;
    private ToolStripMenuItem bullet;
    private ToolStripMenuItem hyphen;
    private ToolStripMenuItem euro;
    private ToolStripMenuItem cent;
    private ToolStripMenuItem pound;
    private ToolStripMenuItem yen;
    private ToolStripMenuItem degree;
    private ToolStripMenuItem multiply;
    private ToolStripMenuItem divide;
    private ToolStripMenuItem quarter;
    private ToolStripMenuItem half;
    private ToolStripMenuItem threequarters;
    private ToolStripButton table;
    private ToolStripSeparator separator5;
    private ToolStripSplitButton freeform;
    private ToolStripSeparator separator6;
    private ToolStripButton script;
    private ToolStripButton css;
    private MenuStrip MainMenu1;
    private ToolStripMenuItem mnuEdit;
    private ToolStripMenuItem mnuEditCut;
    private ToolStripMenuItem mnuEditCopy;
    private ToolStripMenuItem mnuEditPaste;
    private ToolStripSeparator mnuEditSeparator00;
    private ToolStripMenuItem mnuEditFindReplace;
    private ToolTip ToolTipMain;
    private Button cmdPreview;
    private Button cmdCancel;
    private Button cmdOK;
    /// <summary>
    /// All text changes, tag toggles and edit commands act on this control's SelectedView and
    /// Document.
    /// </summary>
    private ActiproSoftware.SyntaxEditor.SyntaxEditor txtEditor;
    private NumericTextBox txtLineNum;
    private Button cmdGotoLine;
    private ToolStripMenuItem mnuEditRedo;
    private ToolStripMenuItem mnuGoToLine;
    private ToolStripMenuItem mnuEditUndo;
    private ToolStripMenuItem mnuEditSelectAll;
    private ToolStripMenuItem mnuCapitalize;
    private ToolStripMenuItem mnuUpperCase;
    private ToolStripMenuItem mnuLowerCase;
    private ToolStripButton wordwrap;
    private ToolStripSeparator toolStripSeparator1;
    private Button cmdLanguageSettings;
    private ToolStripButton autocomplete;

    /// <summary>
    /// Both services are stored before InitializeComponent runs; the shown code uses them only from
    /// event handlers, after construction has finished.
    /// </summary>
    public SyntaxEditorForm(ILighthouseProject lighthouseProject, IDialogService dialogService)
    {
        _lighthouseProject = lighthouseProject;
        _dialogService = dialogService;
        // InitializeComponent must come first because it creates txtEditor, which the binding
        // removal below needs.
        InitializeComponent();
        // Removes the editor's default lowercase key binding.
        txtEditor.RemoveDefaultLowerCaseBinding();
    
        // Both toolbar options default to shown; callers set them before the form loads, where
        // they are applied.
        HtmlToolBar = true;
        ShowColorOptions = true;
        // The help topic used by SyntaxEditorForm_HelpRequested unless the caller sets another.
        HelpContextId = "html-editor";
    }

    [Browsable(true)]
    [Category("Data")]
    [DefaultValue("")]
    public string EditText
    {
        // EditText holds the value given by the caller until OK copies the editor text back
        // through Save; cancelling leaves it unchanged.
        get => m_strText;
        // Because the setter writes both the text and the baseline, Modified reads false right
        // after any assignment, including assigning the same text again.
        set
        {
            m_strText = value;
            m_strOrigText = value;
        }
    }

    /// <summary>
    /// Decides whether the free-format button and its variable menu appear. It is read at Load and
    /// again in ffButton_Click, and is expected to be a FreeFormatQuestion whenever its type
    /// reports FreeFormat.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IQuestion QuestionBeingEdited { get; set; }

    [Browsable(true)]
    [Category("Behavior")]
    [DefaultValue("")]
    public string HelpContextId { get; set; }

    /// <summary>
    /// Read only in the Load handler, so changing it after the form has loaded has no visible
    /// effect.
    /// </summary>
    [Browsable(true)]
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool HtmlToolBar { get; set; }

    /// <summary>
    /// Read only in the Load handler, where it shows or hides the editor options button.
    /// </summary>
    [Browsable(true)]
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool ShowColorOptions { get; set; }

    /// <summary>
    /// Modified compares against the value last assigned to EditText, so it turns true only after
    /// OK stores different text.
    /// </summary>
    [Browsable(true)]
    [Category("Action")]
    public bool Modified => m_strText != m_strOrigText;

    /// <summary>
    /// When null, the Preview button is hidden at Load; otherwise cmdPreview_Click calls its
    /// Verify, Save and ShowPreview.
    /// </summary>
    public IPreviewableForm PreviewableForm { get; set; }

    /// <summary>
    /// Receives the trimmed editor text during preview. It may be left null, in which case the
    /// preview runs without pushing the text back.
    /// </summary>
    public Action<string> SaveValFunc { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SyntaxLanguage Language
    {
        get => txtEditor.Document.Language;
        // A null language falls back to plain text so the document never has no language.
        set => txtEditor.Document.Language = value ?? SyntaxLanguage.PlainText;
    }

    /// <summary>
    /// The word wrap mode, loaded from settings, flipped by the toolbar button, applied to the
    /// editor, and saved on close.
    /// </summary>
    private WordWrapType m_enumWordWrap { get; set; }

    /// <summary>
    /// Stored as an off flag, so the default false means autocomplete is on and the toolbar
    /// button's Checked state is its inverse.
    /// </summary>
    private bool m_bAutocompleteOff { get; set; }

    /// <summary>
    /// Every key is prefixed with the form's Name, so forms with different names keep separate
    /// settings.
    /// </summary>
    private void LoadWinProperties()
    {
        // The settings are reloaded first so the reads below see what other forms have most
        // recently saved.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        // For a form whose Name is "SyntaxEditorForm" this reads the key
        // "SyntaxEditorForm.FindText", falling back to an empty string when the key is absent.
        m_strFindText = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".FindText", string.Empty);
        m_strReplaceText = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".ReplaceText", string.Empty);
        m_bMatchCase = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".MatchCase", false);
        m_bMatchWholeWord = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".MatchWholeWord", false);
        m_bSearchHiddenText = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".SearchHiddenText", false);
        m_bSearchInSelection = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".SearchInSelection", false);
        m_bSearchUp = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".SearchUp", false);
        // The stored value is cast straight to WordWrapType, so it must match that enum's
        // numbering.
        m_enumWordWrap = (WordWrapType)LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".ToggleWordWrap", 3);
        m_bAutocompleteOff = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".ToggleAutocomplete", false);
        // A missing key gives 0, which the cast turns into the first value of
        // FindReplaceSearchType.
        m_enumSearchType = (FindReplaceSearchType)LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".SearchType", 0);
        // Custom colours are stored as strings and parsed back to ints; an unparsable entry throws
        // here.
        m_customColors = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(Name + ".CustomColorList", new string[]{})
            .Select(val => Convert.ToInt32(val)).ToArray();
    }

    /// <summary>
    /// Settings are reloaded before writing so values saved elsewhere since the last load are not
    /// overwritten when the file is saved.
    /// </summary>
    private void SaveWinProperties()
    {
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".FindText", m_strFindText);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".ReplaceText", m_strReplaceText);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".MatchCase", m_bMatchCase);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".MatchWholeWord", m_bMatchWholeWord);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".SearchHiddenText", m_bSearchHiddenText);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".SearchInSelection", m_bSearchInSelection);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".SearchUp", m_bSearchUp);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".SearchType", (int)m_enumSearchType);
        // The word wrap mode is passed as the enum, and LoadWinProperties reads the stored number
        // back by casting it.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".ToggleWordWrap", m_enumWordWrap);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".ToggleAutocomplete", m_bAutocompleteOff);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".CustomColorList", m_customColors);
        // The file is written only after every value above has been set, so a failure part way
        // through leaves the stored file as it was.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
    }

    private void Save()
    {
        m_strText = txtEditor.Text;
    }

    /// <summary>
    /// Binds each named toolbar item to the image of the same key in imgButtons. Items["name"]
    /// looks items up by their Name, so a renamed item returns null here and the assignment throws.
    /// The colour, image, anchor, script, word wrap and autocomplete buttons are left out because
    /// the designer gives them their own Image.
    /// </summary>
    private void InitToolbar()
    {
        tlbMain.ImageList = imgButtons;
        tlbMain.Items["bold"].ImageKey = "bold";
        tlbMain.Items["italic"].ImageKey = "italic";
        tlbMain.Items["underline"].ImageKey = "underline";
        tlbMain.Items["heading"].ImageKey = "heading";
        tlbMain.Items["font"].ImageKey = "font";
        tlbMain.Items["linebreak"].ImageKey = "linebreak";
        tlbMain.Items["paragraph"].ImageKey = "paragraph";
        tlbMain.Items["space"].ImageKey = "space";
        tlbMain.Items["rule"].ImageKey = "rule";
        tlbMain.Items["center"].ImageKey = "center";
        tlbMain.Items["blockquote"].ImageKey = "blockquote";
        tlbMain.Items["preformat"].ImageKey = "preformat";
        tlbMain.Items["comment"].ImageKey = "comment";
        tlbMain.Items["specialchar"].ImageKey = "specialchar";
        tlbMain.Items["table"].ImageKey = "table";
        tlbMain.Items["freeform"].ImageKey = "freeform";
        tlbMain.Items["css"].ImageKey = "css";
    }

    private void InsertTag(string strTag)
    {
        // Replaces the selection, or inserts at the caret when nothing is selected, as a user edit
        // that can be undone.
        txtEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.UserRequest, strTag);
        // Keeps the inserted text in view when the caret has moved past the visible area.
        txtEditor.SelectedView.ScrollToCaret();
    }

    private void InitFreeFormMenu()
    {
        // Only a free-format question gets one menu item per variable; otherwise the separator
        // before the free-format button is hidden too.
        if (QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat)
        {
            // The cast relies on the QuestionType check above; a question that reports FreeFormat
            // but is another class would throw here.
            FreeFormatQuestion q = (FreeFormatQuestion)QuestionBeingEdited;
            var ffbtn = (ToolStripSplitButton)tlbMain.Items["freeform"];
            // A question with no variables leaves the drop-down empty while the button still
            // shows.
            for (int i = 0; i < q.VariableCount; i++)
            {
                // Each variable's item is named "ffvar" + its index so ffButton_Click can recover
                // the index from the name; the order of q.GetVariable(i) must stay stable while
                // the dialog is open.
                ffbtn.DropDownItems.Add(new ToolStripMenuItem(q.GetVariable(i).Name, null, ffButton_Click, "ffvar" + i));
            }
        }
        else
        {
            tlbMain.Items["separator5"].Visible = false;
        }
    }


    /// <summary>
    /// Builds a placeholder table from TableSettingsForm. For example, Border 1, CellPadding 2,
    /// CellSpacing 0, TableWidth 100, 2 rows and 2 columns gives an opening tag with width="100%",
    /// then two tr blocks, each holding the cells Row_r_Col_1 and Row_r_Col_2, and a closing table
    /// tag. Each tag sits on its own line.
    /// </summary>
    private string MakeTableTag()
    {
        StringBuilder s = new StringBuilder();
        TableSettingsForm f = new TableSettingsForm();
        // GetValueOrDefault turns a null result into false, so a dialog closed without a result
        // counts as cancelled.
        if (!_dialogService.Show(f).GetValueOrDefault())
            return "";
        // TableWidth is written as a percentage; the other settings are written as plain numbers.
        s = new StringBuilder("<table border=\"" + f.Border + "\" cellpadding=\"" + f.CellPadding + "\" cellspacing=\"" + f.CellSpacing
                              + "\" width=\"" + f.TableWidth + "%\">" + Environment.NewLine);
        // Rows and columns are numbered from 1 in the placeholder cell text, e.g. Row_2_Col_3.
        for (int r = 1; r <= f.NumRows; r++)
        {
            s.Append("<tr>" + Environment.NewLine);
            for (int c = 1; c <= f.NumCols; c++)
            {
                s.Append("  <td> Row_" + r + "_Col_" + c + " </td>" + Environment.NewLine);
            }
            s.Append("</tr>" + Environment.NewLine);
        }
        // A cancelled settings dialog returns an empty string, which table_Click treats as nothing
        // to insert.
        return s + "</table>";
    }

    /// <summary>
    /// Returns an empty string when the picture was not added, which image_Click reads as nothing
    /// to insert.
    /// </summary>
    private string MakeImgTag()
    {
        string s = "";
        // The path is built from the GraphicsPath() function so the image resolves against the
        // project's graphics folder, not the local file location.
        if (_lighthouseProject.AddToGraphicsFolder("Insert Graphic (in an HTML <IMG ...> tag)", out var sFileName ))
        {
            // For a stored file named logo.png the result is an img tag whose src is
            // "[%GraphicsPath()%]logo.png", with an empty alt and border 0.
            s = "<img src=\"[%GraphicsPath()%]" + sFileName + "\" alt=\"\" border=\"0\">";
        }
        return s;
    }

    /// <summary>
    /// Asks for a number of options and builds a select element for the combo box variable. Every
    /// rejected entry shows a message and calls this method again, so each retry opens a fresh
    /// options dialog. The call chain grows by one level for each rejection until an accepted
    /// value, an empty value or a cancel ends it.
    /// </summary>
    private string MakeComboboxInput(FreeFormatVariableComboBox oSelectVar)
    {
        SelectTagResponseOptionsForm optionsForm = new SelectTagResponseOptionsForm();
        if (!_dialogService.Show(optionsForm).GetValueOrDefault())
            return string.Empty;
        // Surrounding spaces are dropped, so " 3 " is read as "3".
        string val = optionsForm.Response.Trim();
        // An empty response inserts nothing, the same as cancelling.
        if (val == "")
        {
            return "";
        }
        // Text such as "abc" fails this check and is asked for again before the length and
        // whole-number checks run.
        if (!NumericHelpers.IsDouble(val, false))
        {
            _dialogService.Present("Please enter a numeric value.", "Lighthouse Studio", UserInteractionOption.OK);
            return MakeComboboxInput(oSelectVar);
        }
        // Trimmed text longer than four characters is refused, which caps the count at 9999 for
        // plain integers; a failed check reopens the options dialog by recursion until the user
        // gives a valid value, an empty value or cancels.
        if (val.Length > 4)
        {
            _dialogService.Present("Please enter a number no larger than 9999.", "Lighthouse Studio", UserInteractionOption.OK);
            return MakeComboboxInput(oSelectVar);
        }
        // The count is parsed only after the numeric and length checks above; a value that is not
        // a whole number reopens the options dialog.
        if (!int.TryParse(val, out int iNumOptions))
        {
            _dialogService.Present("Please enter a whole number.", "Lighthouse Studio", UserInteractionOption.OK);
            return MakeComboboxInput(oSelectVar);
        }
        // For a variable named Q1 and a count of 3, this gives a select with name and id "Q1", the
        // placeholder option, then options with values 1, 2 and 3, labelled Response_Option_1 to
        // Response_Option_3.
        StringBuilder s = new StringBuilder("<select name=\"" + oSelectVar.Name + "\" id=\"" + oSelectVar.Name + "\">" + Environment.NewLine);
        // The first option has an empty value and is preselected, so the control starts with no
        // real answer chosen; options are then numbered from 1.
        s.Append("  <option selected value=\"\"> Please select </option>" + Environment.NewLine);
        // A count of 0 or less leaves only the placeholder option.
        for (int i = 1; i <= iNumOptions; i++)
        {
            string s2 = "  <option value=\"" + i + "\"> Response_Option_" + i + " </option>" + Environment.NewLine;
            s.Append(s2);
        }
        // Unlike the other input builders, this result ends with a line break.
        return s + "</select>" + Environment.NewLine;
    }

    /// <summary>
    /// The size is fixed at 5 rows by 80 columns, and both name and id take the variable name.
    /// </summary>
    private string MakeTextAreaInput(FreeFormatVariableTextArea oTextAreaVar)
    {
        return "<textarea name=\"" + oTextAreaVar.Name + "\" id=\"" + oTextAreaVar.Name + "\" rows=\"5\" cols=\"80\" wrap=\"virtual\"></textarea>";
    }

    private string MakeTextInput(FreeFormatVariableText oTextVar)
    {
        // MaxChars sets both the character limit and the visible width; for example, 20 gives a
        // box 20 characters wide that accepts up to 20 characters.
        return "<input name=\"" + oTextVar.Name + "\" id=\"" + oTextVar.Name + "\" type=\"text\" maxlength=\"" + oTextVar.MaxChars + "\" size=\"" + oTextVar.MaxChars + "\">";
    }

    private string MakeNumericInput(FreeFormatVariableNumeric numericVariable)
    {
        // Variables that allow decimals get a text input; the others get a tel input. Both carry
        // the numeric_input class and a width of 5.
        return "<input name=\"" + numericVariable.Name + "\" id=\"" + numericVariable.Name + "\" class=\"numeric_input\" type=\"" + (numericVariable.AllowDecimals ? "text" : "tel") + "\" size=\"5\">";
    }

    /// <summary>
    /// Builds the check box or radio markup for one variable, using the layout and option count
    /// from dlgCreateFFSelectTags. Each option becomes a [%Function(Name, value)%] call with values
    /// numbered from 1. A cancelled dialog returns an empty string.
    /// </summary>
    private string CreateSelectTags(IFreeFormatVariable oSelectVar)
    {
        int iNumOptions = 0;
        string sFuncName = "";
        // The variable type is handed to the dialog by casting between the two enums, so their
        // numeric values have to line up.
        var frm = new BRASATEC.ZaldeVia.Forms.dlgCreateFFSelectTags { VarType = (EFreeFormatVariableType.Enum)oSelectVar.VariableType };
        if (!_dialogService.Show(frm).GetValueOrDefault())
            return "";
        bool bNumberedList = false;
        // Any other variable type keeps a count of 0 and an empty function name. The table layouts
        // then produce an empty table, and the div layout produces an empty string.
        switch (oSelectVar.VariableType)
        {
            // For example, a check box named Q2 with NumChecks 3 in the vertical layout gives
            // three rows calling CheckSelect(Q2, 1) to CheckSelect(Q2, 3).
            case FreeFormatVariableInputType.CHECK_BOX:
                iNumOptions = ((FreeFormatVariableCheckBox)oSelectVar).NumChecks;
                sFuncName = "CheckSelect";
                break;
            case FreeFormatVariableInputType.RADIO:
                {
                    var radioVariable = (FreeFormatVariableRadio)oSelectVar;
                    // Only radio variables with the Text data type get quoted values; check boxes
                    // always pass bare numbers.
                    bNumberedList = radioVariable.DataType == LegacyDataType.Text;
                    // Check boxes take their option count from the variable, while radios take it
                    // from the count entered in the tags dialog.
                    iNumOptions = frm.NumOptions;
                    sFuncName = "RadioSelect";
                    break;
                }
        }
        StringBuilder tags = new StringBuilder();
        // Any layout other than vertical or horizontal falls through to a list of divs without a
        // table.
        switch (frm.TableLayout)
        {
            case ETableLayout.Enum.VERTICAL:
                tags.Append("<table>" + Environment.NewLine);
                for (int i = 0; i < iNumOptions; i++)
                {
                    // For text radio variables the value is quoted so the generated call passes a
                    // string; otherwise the bare number is passed. The label id uses the bare
                    // number in both cases, e.g. Q1_2.
                    string responseOptionValue = bNumberedList ? $"\"{i + 1}\"" : (i + 1).ToString();
                    tags.Append("\t<tr class=\"clickable\">" + Environment.NewLine);
                    tags.Append("\t\t<td class=\"input_cell\">" + Environment.NewLine);
                    tags.Append("\t\t\t[%" + sFuncName + "(" + oSelectVar.Name + ", " + responseOptionValue + ")%]" + Environment.NewLine);
                    tags.Append("\t\t</td>" + Environment.NewLine);
                    tags.Append("\t\t<td>" + Environment.NewLine);
                    // The label id adds "_label" to this id, so option 2 of Q1 gets the for
                    // attribute Q1_2 and the id Q1_2_label.
                    string id = oSelectVar.Name + "_" + (i + 1);
                    tags.Append($"\t\t\t<label for=\"{id}\" id=\"{id}_label\">ResponseOption_{i + 1}</label>{Environment.NewLine}");
                    tags.Append("\t\t</td>" + Environment.NewLine);
                    tags.Append("\t</tr>" + Environment.NewLine);
                }
                tags.Append("</table>" + Environment.NewLine);
                break;

            // All options sit in a single table row with no labels.
            case ETableLayout.Enum.HORIZONTAL:
                tags.Append("<table>" + Environment.NewLine);
                tags.Append("\t<tr>" + Environment.NewLine);
                for (int j = 0; j < iNumOptions; j++)
                {
                    string responseOptionValue = bNumberedList ? $"\"{j + 1}\"" : (j + 1).ToString();
                    tags.Append("\t\t<td class=\"input_cell clickable\">" + Environment.NewLine);
                    tags.Append("\t\t\t[%" + sFuncName + "(" + oSelectVar.Name + ", " + responseOptionValue + ")%]" + Environment.NewLine);
                    tags.Append("\t\t</td>" + Environment.NewLine);
                }
                tags.Append("\t</tr>" + Environment.NewLine);
                tags.Append("</table>" + Environment.NewLine);
                break;

            // Each option gets its own div with no label.
            default:
                {
                    for (int k = 0; k < iNumOptions; k++)
                    {
                        string responseOptionValue = bNumberedList ? $"\"{k + 1}\"" : (k + 1).ToString();
                        tags.Append("<div class=\"input_cell clickable\">" + Environment.NewLine);
                        tags.Append("\t[%" + sFuncName + "(" + oSelectVar.Name + ", " + responseOptionValue + ")%]" + Environment.NewLine);
                        tags.Append("</div>" + Environment.NewLine);
                    }
                    break;
                }
        }
        return tags.ToString();
    }

    /// <summary>
    /// Both this and the radio builder pass straight through to CreateSelectTags, which tells them
    /// apart by VariableType.
    /// </summary>
    private string MakeCheckBoxInput(FreeFormatVariableCheckBox oCheckboxVar)
    {
        return CreateSelectTags(oCheckboxVar);
    }

    private string MakeRadioInput(FreeFormatVariableRadio oRadioVar)
    {
        return CreateSelectTags(oRadioVar);
    }

    /// <summary>
    /// A hidden input that starts with an empty value.
    /// </summary>
    private string MakeHiddenInput(FreeFormatVariableHidden oHiddenVar)
    {
        return "<input name=\"" + oHiddenVar.Name + "\" id=\"" + oHiddenVar.Name + "\" type=\"hidden\" value=\"\">";
    }

    private void toggleWordwrap(object sender, EventArgs e)
    {
        // Any stored mode other than None toggles to None, and None always toggles to Word, so the
        // stored default of 3 is not restored once toggled off.
        m_enumWordWrap = m_enumWordWrap == WordWrapType.None ? WordWrapType.Word : WordWrapType.None;
        // The editor changes at once, but the mode is written to settings only when the form
        // closes. The button flips its own Checked state through CheckOnClick, so only the editor
        // needs updating here.
        txtEditor.WordWrap = m_enumWordWrap;
    }

    private void toggleAutocompleteEndTags(object sender, EventArgs e)
    {
        m_bAutocompleteOff = !m_bAutocompleteOff;
        // A checked button means autocomplete is on.
        autocomplete.Checked = !m_bAutocompleteOff;
        // The autocomplete choice is saved at once as well as on close, reloading first so other
        // settings are kept.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(Name + ".ToggleAutocomplete", m_bAutocompleteOff);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
    }

    // Event Handling Section
    private void SyntaxEditorForm_Load(object sender, EventArgs e)
    {
        // Runs first because the word wrap, autocomplete and colour values used below come from
        // it.
        LoadWinProperties();
        // Normal casing is the command the Capitalize item runs.
        ChangeCharacterCasingCommand uppercaseCommand = new ChangeCharacterCasingCommand(CharacterCasing.Upper);
        ChangeCharacterCasingCommand lowercaseCommand = new ChangeCharacterCasingCommand(CharacterCasing.Lower);
        ChangeCharacterCasingCommand capitalizeCommand = new ChangeCharacterCasingCommand(CharacterCasing.Normal);
        mnuLowerCase.Tag = lowercaseCommand;
        mnuUpperCase.Tag = uppercaseCommand;
        mnuCapitalize.Tag = capitalizeCommand;
        // Preview shows only when a previewable form was supplied.
        cmdPreview.Visible = PreviewableForm != null;
        tlbMain.Visible = HtmlToolBar;
        cmdLanguageSettings.Visible = ShowColorOptions;
        // The free-format button shows only for free-format questions; InitFreeFormMenu also hides
        // its separator in the other case.
        tlbMain.Items["freeform"].Visible = QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat;
        // Without the toolbar the editor moves up and grows by its height to fill the space left.
        if (!HtmlToolBar)
        {
            txtEditor.Top = tlbMain.Top;
            // This adjustment runs only when the toolbar is hidden, and it runs before the text is
            // loaded.
            txtEditor.Height = txtEditor.Height + tlbMain.Height;
        }
        // The text is loaded before the word wrap mode is applied and before the reparse below, so
        // both act on the loaded content.
        txtEditor.Text = m_strText;
        txtEditor.WordWrap = m_enumWordWrap;
        wordwrap.Checked = m_enumWordWrap != WordWrapType.None;
        autocomplete.Checked = !m_bAutocompleteOff;
        // May disable the autocomplete button, depending on the editor options read from settings.
        RefreshAutocomplete();
        InitToolbar();
        InitFreeFormMenu();
        txtEditor.Document.Reparse();                      // forces variable in edit frame to respect the current editor settings
    }

    private void SyntaxEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        // Marking the request as handled stops it from also being passed on to the parent form's
        // help handling.
        hlpevent.Handled = true;
    }

    private void SyntaxEditorForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Search, wrap, autocomplete and colour settings are saved on every close, whether by OK
        // or Cancel.
        SaveWinProperties();
    }

    /// <summary>
    /// Sets the enabled state of the Edit items each time the Edit menu is clicked, reading the
    /// current selection, clipboard and undo history.
    /// </summary>
    private void mnuEdit_Click(object sender, EventArgs e)
    {
        // Cut and copy are enabled only while something is selected, paste only while the
        // clipboard holds non-empty text.
        if (txtEditor.SelectedView.Selection.Length > 0)
        {
            mnuEditCut.Enabled = true;
            mnuEditCopy.Enabled = true;
        }
        else
        {
            mnuEditCut.Enabled = false;
            mnuEditCopy.Enabled = false;
        }
        if (Clipboard.ContainsText())
        {
            // The clipboard can report text that is empty, which also leaves Paste disabled.
            mnuEditPaste.Enabled = Clipboard.GetText().Length > 0;
        }
        else
        {
            mnuEditPaste.Enabled = false;
        }
        mnuEditRedo.Enabled = txtEditor.Document.UndoRedo.CanRedo;
        mnuEditUndo.Enabled = txtEditor.Document.UndoRedo.CanUndo;
    }

    private void mnuEditFindReplace_Click(object sender, EventArgs e)
    {
        // Find options are seeded from the values remembered between sessions and read back after
        // the dialog closes, so they persist on close.
        FindReplaceOptions findOptions = new FindReplaceOptions
        {
            FindText = m_strFindText,
            MatchCase = m_bMatchCase,
            MatchWholeWord = m_bMatchWholeWord,
            ReplaceText = m_strReplaceText,
            SearchHiddenText = m_bSearchHiddenText,
            SearchInSelection = m_bSearchInSelection,
            SearchType = m_enumSearchType,
            SearchUp = m_bSearchUp
        };
        // The find form is given the editor itself, so searches and replacements act on the live
        // document.
        FindReplaceForm findFrm = new FindReplaceForm(txtEditor, findOptions);
        // The dialog result is not checked, so the options are read back however the find form was
        // closed.
        _dialogService.Show(findFrm);
        m_strFindText = findFrm.Options.FindText;
        m_bMatchCase = findFrm.Options.MatchCase;
        m_bMatchWholeWord = findFrm.Options.MatchWholeWord;
        m_strReplaceText = findFrm.Options.ReplaceText;
        m_bSearchHiddenText = findFrm.Options.SearchHiddenText;
        m_bSearchInSelection = findFrm.Options.SearchInSelection;
        m_enumSearchType = findFrm.Options.SearchType;
        m_bSearchUp = findFrm.Options.SearchUp;
    }

    private void insertTagPair_Click(object sender, EventArgs e)
    {
        // Tag is read by reflection because the sender may be a ToolStripButton or a
        // ToolStripMenuItem, which share no typed Tag base here.
        var t = (string)sender.GetType().GetProperty("Tag").GetValue(sender, null);
        // Tags are "open|close"; an item whose Tag has no '|' would leave sTags with one element
        // and fail on sTags[1].
        string[] sTags = t.Split('|');
        // For example, "<b>|</b>" splits into "<b>" and "</b>"; the comment Tag "<!-- | -->" keeps
        // its inner spaces as "<!-- " and " -->", and the script and CSS Tags keep line breaks
        // inside each half.
        txtEditor.ToggleTagsAroundSelection(sTags[0], sTags[1]);
    }

    /// <summary>
    /// The whole Tag is inserted as it is, for example "&amp;nbsp;", with no splitting on '|'. This
    /// means items wired here must carry single snippets.
    /// </summary>
    private void insertTag_Click(object sender, EventArgs e)
    {
        // Reflection reads Tag from either a button or a menu item; a sender whose Tag is not a
        // string throws at the cast.
        PropertyInfo propertyInfo = sender.GetType().GetProperty("Tag");
        InsertTag((string)propertyInfo.GetValue(sender, null));
    }

    private void color_Click(object sender, EventArgs e)
    {
        ColorDialog dialog = new ColorDialog()
        {
            AllowFullOpen = true,
            AnyColor = true,
            CustomColors = m_customColors
        };
        if (_dialogService.Show(dialog).GetValueOrDefault())
        {
            // The custom colours are kept only when the dialog is accepted.
            m_customColors = dialog.CustomColors;
            // The colour is inserted as a bare hex string such as "#c810ff", not as a tag.
            InsertTag(ColorToHexString(dialog.Color));
        }
    }

    /// <summary>
    /// Produces a lowercase "#rrggbb" string from the red, green and blue channels only; alpha is
    /// dropped.
    /// </summary>
    private static string ColorToHexString(Color color)
    {
        // Only three bytes are taken, so the result is always "#" followed by six hex digits.
        var bytes = new byte[3];
        bytes[0] = color.R;
        bytes[1] = color.G;
        bytes[2] = color.B;
        var chars = new char[bytes.Length * 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            int b = bytes[i];
            // The high nibble picks the first hex digit and the low nibble the second; for example
            // R=200 (0xC8) gives "c8", so RGB(200,16,255) becomes "#c810ff".
            chars[i * 2] = hexDigits[b >> 4];
            chars[i * 2 + 1] = hexDigits[b & 0xF];
        }
        return "#" + (new string(chars));
    }

    private void image_Click(object sender, EventArgs e)
    {
        string s = MakeImgTag();
        // An empty string means the picture was not added, so nothing is inserted.
        if (s != "")
        {
            InsertTag(s);
        }
    }

    private void table_Click(object sender, EventArgs e)
    {
        // An empty string means the table settings dialog was cancelled.
        string s = MakeTableTag();
        if (s != "")
        {
            InsertTag(s);
        }
    }

    private void ffButton_Click(object sender, EventArgs e)
    {
        if (QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat)
        {
            FreeFormatQuestion q = (FreeFormatQuestion)QuestionBeingEdited;
            // The menu item name is "ffvar" followed by the variable index, as built in
            // InitFreeFormMenu; Substring(5) strips that five-character prefix, so renaming the
            // prefix there breaks parsing here.
            int iVarId = Convert.ToInt32(((ToolStripMenuItem)sender).Name.Substring(5));
            // The index parsed from the name picks the same variable that labelled the menu item.
            IFreeFormatVariable oVar = q.GetVariable(iVarId);
            // A variable type not listed below inserts nothing.
            switch (oVar.VariableType)
            {
                case FreeFormatVariableInputType.COMBO:
                    // The combo box builder may show several prompts before returning; its empty
                    // result is still passed to InsertTag.
                    InsertTag(MakeComboboxInput((FreeFormatVariableComboBox)oVar));
                    break;
                case FreeFormatVariableInputType.TEXT_AREA:
                    InsertTag(MakeTextAreaInput((FreeFormatVariableTextArea)oVar));
                    break;
                case FreeFormatVariableInputType.TEXT:
                    InsertTag(MakeTextInput((FreeFormatVariableText)oVar));
                    break;
                case FreeFormatVariableInputType.NUMERIC:
                    InsertTag(MakeNumericInput((FreeFormatVariableNumeric)oVar));
                    break;
                case FreeFormatVariableInputType.CHECK_BOX:
                    InsertTag(MakeCheckBoxInput((FreeFormatVariableCheckBox)oVar));
                    break;
                case FreeFormatVariableInputType.RADIO:
                    InsertTag(MakeRadioInput((FreeFormatVariableRadio)oVar));
                    break;
                case FreeFormatVariableInputType.Hidden:
                    InsertTag(MakeHiddenInput((FreeFormatVariableHidden)oVar));
                    break;
            }
        }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // The editor text is copied into EditText before closing with OK.
        Save();
        // Setting DialogResult closes the modal form, which raises FormClosing and saves the
        // settings.
        DialogResult = DialogResult.OK;
    }

    private void cmdGotoLine_Click(object sender, EventArgs e)
    {
        // An empty box only beeps, without a validation message.
        if (txtLineNum.Text.Length == 0)
        {
            // The beep is the only feedback; the caret stays where it was.
            SystemSounds.Beep.Play();
            return;
        }
        // Line numbers shown to the user start at 1 while GoToLine takes a zero-based index, hence
        // the subtraction below.
        if (txtLineNum.VerifyBetween("Go To Line Number", 1, txtEditor.Document.Lines.Count))
        {
            ((dynamic)txtEditor.SelectedView).GoToLine(Convert.ToInt32(txtLineNum.Value) - 1);
        }
        else
        {
            txtLineNum.Focus();
        }
    }

    /// <summary>
    /// Runs whichever EditCommand the clicked item carries; the undo, redo, clipboard and
    /// select-all items get theirs in InitializeComponent.
    /// </summary>
    private void EditMenuItem_Click(object sender, EventArgs e)
    {
        // Each edit menu item carries its EditCommand in Tag; the casing items get theirs in the
        // Load handler, so clicking them before Load would find no command.
        EditCommand cmd = (EditCommand)sender.GetType().GetProperty("Tag").GetValue(sender, null);
        txtEditor.SelectedView.RaiseEditCommand(cmd);
    }

    private void mnuGoToLine_Click(object sender, EventArgs e)
    {
        // The line box and its button start hidden and stay visible once shown.
        txtLineNum.Visible = true;
        cmdGotoLine.Visible = true;
        txtLineNum.Focus();
        txtLineNum.SelectAll();
    }

    private void txtLineNum_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter runs the same check and jump as the Go To Line button.
        if (e.KeyCode == Keys.Return)
        {
            // Null sender and args are acceptable because cmdGotoLine_Click uses neither.
            cmdGotoLine_Click(null, null);
        }
    }

    private void TxtEditor_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            switch (e.KeyCode)
            {
                case Keys.B:
                    txtEditor.ToggleTagsAroundSelection("<b>", "</b>");
                    break;

                case Keys.I:
                    txtEditor.ToggleTagsAroundSelection("<i>", "</i>");
                    break;

                case Keys.U:
                    txtEditor.ToggleTagsAroundSelection("<u>", "</u>");
                    break;
            }
        }
    }

    private void cmdPreview_Click(object sender, EventArgs e)
    {
        try
        {
            // Verify runs before Save so invalid input is never saved; it runs again after the
            // edited text is pushed back through SaveValFunc, because that text may itself fail
            // validation.
            if (PreviewableForm != null && PreviewableForm.Verify())
            {
                // The previewable form's own state is saved before the editor text is passed to
                // SaveValFunc.
                PreviewableForm.Save();
                // The text is trimmed before being handed to the caller, unlike the value kept by
                // Save.
                SaveValFunc?.Invoke(txtEditor.Text.Trim());
                if (PreviewableForm.Verify())
                {
                    PreviewableForm.ShowPreview();
                }
            }
        }
        catch (Exception ex)
        {
            // Any preview failure is shown to the user rather than closing the dialog.
            _dialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK);
        }
    }

    /// <summary>
    /// Opens the editor options. Only an accepted dialog saves them and refreshes the autocomplete
    /// button, whose enabled state depends on those options.
    /// </summary>
    private void cmdLanguageSettings_Click(object sender, EventArgs e)
    {
        TextEditorOptions textEditorOptions = new TextEditorOptions();
        if (_dialogService.Show(textEditorOptions).GetValueOrDefault())
        {
            textEditorOptions.SaveWinProperties();
            RefreshAutocomplete();
        }
    }

    private void RefreshAutocomplete()
    {
        // Settings are reloaded first so values that TextEditorOptions has just saved are read
        // here.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        // The autocomplete toggle is usable only while neither the colour prompt nor the HTML
        // prompt is disabled in the editor options.
        autocomplete.Enabled = !LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("TextEditorOptions.DisableColorPrompt", false) && !LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("TextEditorOptions.DisableHTMLPrompt", false);
    }

    /// <summary>
    /// Disposing components releases the image list and tooltip it was given in
    /// InitializeComponent.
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
    /// Creates every control and wires every handler. The Tag strings set here drive
    /// insertTag_Click and insertTagPair_Click, and the image key names set here must match the
    /// item names InitToolbar uses. The undo, redo, clipboard and select-all items receive their
    /// EditCommand objects here, while the three casing items receive theirs in the Load handler.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(SyntaxEditorForm));
        ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
        VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = new VisualStudio2005SyntaxEditorRenderer();
        UndoCommand undoCommand1 = new UndoCommand();
        RedoCommand redoCommand1 = new RedoCommand();
        CutToClipboardCommand cutToClipboardCommand1 = new CutToClipboardCommand();
        CopyToClipboardCommand copyToClipboardCommand1 = new CopyToClipboardCommand();
        PasteFromClipboardCommand pasteFromClipboardCommand1 = new PasteFromClipboardCommand();
        SelectAllCommand selectAllCommand1 = new SelectAllCommand();
        imgButtons = new ImageList(components);
        ToolTipMain = new ToolTip(components);
        cmdLanguageSettings = new Button();
        cmdGotoLine = new Button();
        txtLineNum = new NumericTextBox();
        txtEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
        cmdPreview = new Button();
        cmdCancel = new Button();
        cmdOK = new Button();
        tlbMain = new ToolStrip();
        bold = new ToolStripButton();
        italic = new ToolStripButton();
        underline = new ToolStripButton();
        heading = new ToolStripSplitButton();
        heading1 = new ToolStripMenuItem();
        heading2 = new ToolStripMenuItem();
        heading3 = new ToolStripMenuItem();
        heading4 = new ToolStripMenuItem();
        heading5 = new ToolStripMenuItem();
        heading6 = new ToolStripMenuItem();
        font = new ToolStripButton();
        separator1 = new ToolStripSeparator();
        linebreak = new ToolStripButton();
        paragraph = new ToolStripButton();
        space = new ToolStripButton();
        rule = new ToolStripButton();
        separator2 = new ToolStripSeparator();
        center = new ToolStripButton();
        blockquote = new ToolStripButton();
        preformat = new ToolStripButton();
        separator3 = new ToolStripSeparator();
        color = new ToolStripButton();
        image = new ToolStripButton();
        separator4 = new ToolStripSeparator();
        anchor = new ToolStripButton();
        comment = new ToolStripButton();
        specialchar = new ToolStripSplitButton();
        copy = new ToolStripMenuItem();
        registered = new ToolStripMenuItem();
        trade = new ToolStripMenuItem();
        spacebar = new ToolStripMenuItem();
        bullet = new ToolStripMenuItem();
        hyphen = new ToolStripMenuItem();
        euro = new ToolStripMenuItem();
        cent = new ToolStripMenuItem();
        pound = new ToolStripMenuItem();
        yen = new ToolStripMenuItem();
        degree = new ToolStripMenuItem();
        multiply = new ToolStripMenuItem();
        divide = new ToolStripMenuItem();
        quarter = new ToolStripMenuItem();
        half = new ToolStripMenuItem();
        threequarters = new ToolStripMenuItem();
        table = new ToolStripButton();
        separator5 = new ToolStripSeparator();
        freeform = new ToolStripSplitButton();
        separator6 = new ToolStripSeparator();
        script = new ToolStripButton();
        css = new ToolStripButton();
        toolStripSeparator1 = new ToolStripSeparator();
        wordwrap = new ToolStripButton();
        autocomplete = new ToolStripButton();
        MainMenu1 = new MenuStrip();
        mnuEdit = new ToolStripMenuItem();
        mnuEditUndo = new ToolStripMenuItem();
        mnuEditRedo = new ToolStripMenuItem();
        mnuEditCut = new ToolStripMenuItem();
        mnuEditCopy = new ToolStripMenuItem();
        mnuEditPaste = new ToolStripMenuItem();
        mnuEditSelectAll = new ToolStripMenuItem();
        mnuEditSeparator00 = new ToolStripSeparator();
        mnuEditFindReplace = new ToolStripMenuItem();
        mnuGoToLine = new ToolStripMenuItem();
        mnuCapitalize = new ToolStripMenuItem();
        mnuUpperCase = new ToolStripMenuItem();
        mnuLowerCase = new ToolStripMenuItem();
        tlbMain.SuspendLayout();
        MainMenu1.SuspendLayout();
        SuspendLayout();
        //
        // imgButtons
        //
        imgButtons.ImageStream = (ImageListStreamer)resources.GetObject("imgButtons.ImageStream");
        imgButtons.TransparentColor = Color.Silver;
        imgButtons.Images.SetKeyName(0, "bold");
        imgButtons.Images.SetKeyName(1, "italic");
        imgButtons.Images.SetKeyName(2, "underline");
        imgButtons.Images.SetKeyName(3, "heading");
        imgButtons.Images.SetKeyName(4, "font");
        imgButtons.Images.SetKeyName(5, "linebreak");
        imgButtons.Images.SetKeyName(6, "paragraph");
        imgButtons.Images.SetKeyName(7, "rule");
        imgButtons.Images.SetKeyName(8, "center");
        imgButtons.Images.SetKeyName(9, "blockquote");
        imgButtons.Images.SetKeyName(10, "preformat");
        imgButtons.Images.SetKeyName(11, "color");
        imgButtons.Images.SetKeyName(12, "anchor");
        imgButtons.Images.SetKeyName(13, "image");
        imgButtons.Images.SetKeyName(14, "comment");
        imgButtons.Images.SetKeyName(15, "space");
        imgButtons.Images.SetKeyName(16, "specialchar");
        imgButtons.Images.SetKeyName(17, "table");
        imgButtons.Images.SetKeyName(18, "freeform");
        imgButtons.Images.SetKeyName(19, "script");
        imgButtons.Images.SetKeyName(20, "css");
        imgButtons.Images.SetKeyName(21, "WordWrap16.ico");
        imgButtons.Images.SetKeyName(22, "Link16.ico");
        imgButtons.Images.SetKeyName(23, "WordWrap16.png");
        imgButtons.Images.SetKeyName(24, "Link16.png");
        //
        // cmdLanguageSettings
        //
        cmdLanguageSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmdLanguageSettings.AutoSize = true;
        cmdLanguageSettings.BackColor = Color.Transparent;
        cmdLanguageSettings.Image = global::LighthouseStudio.Core.Properties.Resources.gear_16;
        cmdLanguageSettings.Location = new Point(547, 0);
        cmdLanguageSettings.Name = "cmdLanguageSettings";
        cmdLanguageSettings.Size = new Size(24, 24);
        cmdLanguageSettings.TabIndex = 9;
        cmdLanguageSettings.UseVisualStyleBackColor = false;
        cmdLanguageSettings.Click += cmdLanguageSettings_Click;
        //
        // cmdGotoLine
        //
        cmdGotoLine.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        cmdGotoLine.AutoSize = true;
        cmdGotoLine.Location = new Point(116, 436);
        cmdGotoLine.Margin = new Padding(2);
        cmdGotoLine.Name = "cmdGotoLine";
        cmdGotoLine.Size = new Size(70, 23);
        cmdGotoLine.TabIndex = 8;
        cmdGotoLine.Text = "Go To Line";
        cmdGotoLine.UseVisualStyleBackColor = true;
        cmdGotoLine.Visible = false;
        cmdGotoLine.Click += cmdGotoLine_Click;
        //
        // txtLineNum
        //
        txtLineNum.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtLineNum.HideSelection = false;
        txtLineNum.Location = new Point(25, 436);
        txtLineNum.Margin = new Padding(2);
        txtLineNum.Name = "txtLineNum";
        txtLineNum.Size = new Size(72, 20);
        txtLineNum.TabIndex = 7;
        txtLineNum.Visible = false;
        txtLineNum.WordWrap = false;
        txtLineNum.KeyDown += txtLineNum_KeyDown;
        //
        // txtEditor
        //
        txtEditor.AllowDrop = true;
        txtEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        txtEditor.BracketHighlightingInclusive = true;
        txtEditor.BracketHighlightingVisible = true;
        txtEditor.CurrentLineHighlightingVisible = true;
        document1.LineModificationMarkingEnabled = true;
        document1.Outlining.Mode = OutliningMode.Automatic;
        txtEditor.Document = document1;
        txtEditor.IndicatorMarginVisible = false;
        txtEditor.IntelliPrompt.DropShadowEnabled = true;
        txtEditor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
        txtEditor.LineNumberMarginVisible = true;
        txtEditor.Location = new Point(11, 48);
        txtEditor.Margin = new Padding(2);
        txtEditor.Name = "txtEditor";
        visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
        txtEditor.Renderer = visualStudio2005SyntaxEditorRenderer1;
        txtEditor.SelectionMarginWidth = 15;
        txtEditor.Size = new Size(561, 375);
        txtEditor.TabIndex = 2;
        txtEditor.VerticalScrollBarHintEnabled = true;
        txtEditor.KeyDown += TxtEditor_KeyDown;
        //
        // cmdPreview
        //
        cmdPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdPreview.Location = new Point(229, 434);
        cmdPreview.Margin = new Padding(2);
        cmdPreview.Name = "cmdPreview";
        cmdPreview.Size = new Size(97, 25);
        cmdPreview.TabIndex = 3;
        cmdPreview.TabStop = false;
        cmdPreview.Text = "&Preview";
        cmdPreview.UseVisualStyleBackColor = true;
        cmdPreview.Click += cmdPreview_Click;
        //
        // cmdCancel
        //
        cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdCancel.DialogResult = DialogResult.Cancel;
        cmdCancel.Location = new Point(459, 434);
        cmdCancel.Margin = new Padding(2);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new Size(97, 25);
        cmdCancel.TabIndex = 5;
        cmdCancel.TabStop = false;
        cmdCancel.Text = "&Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        //
        // cmdOK
        //
        cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdOK.Location = new Point(344, 434);
        cmdOK.Margin = new Padding(2);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new Size(97, 25);
        cmdOK.TabIndex = 4;
        cmdOK.TabStop = false;
        cmdOK.Text = "&OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdOK.Click += cmdOK_Click;
        //
        // tlbMain
        //
        tlbMain.GripStyle = ToolStripGripStyle.Hidden;
        tlbMain.Items.AddRange(new ToolStripItem[]
        {
            bold, italic, underline, heading, font, separator1, linebreak, paragraph, space, rule, separator2, center, blockquote, preformat, separator3,
            color, image, separator4, anchor, comment, specialchar, table, separator5, freeform, separator6, script, css, toolStripSeparator1, wordwrap, autocomplete
        });
        tlbMain.Location = new Point(0, 24);
        tlbMain.Name = "tlbMain";
        tlbMain.Padding = new Padding(15, 0, 1, 5);
        tlbMain.Size = new Size(583, 28);
        tlbMain.TabIndex = 1;
        //
        // bold
        //
        bold.ImageScaling = ToolStripItemImageScaling.None;
        bold.Name = "bold";
        bold.Size = new Size(23, 20);
        bold.Tag = "<b>|</b>";
        bold.TextImageRelation = TextImageRelation.ImageAboveText;
        bold.ToolTipText = "Bold";
        bold.Click += insertTagPair_Click;
        //
        // italic
        //
        italic.ImageScaling = ToolStripItemImageScaling.None;
        italic.Name = "italic";
        italic.Size = new Size(23, 20);
        italic.Tag = "<i>|</i>";
        italic.TextImageRelation = TextImageRelation.ImageAboveText;
        italic.ToolTipText = "Italic";
        italic.Click += insertTagPair_Click;
        //
        // underline
        //
        underline.ImageScaling = ToolStripItemImageScaling.None;
        underline.Name = "underline";
        underline.Size = new Size(23, 20);
        underline.Tag = "<u>|</u>";
        underline.TextImageRelation = TextImageRelation.ImageAboveText;
        underline.ToolTipText = "Underline";
        underline.Click += insertTagPair_Click;
        //
        // heading
        //
        heading.DropDownItems.AddRange(new ToolStripItem[] { heading1, heading2, heading3, heading4, heading5, heading6 });
        heading.Name = "heading";
        heading.Size = new Size(16, 20);
        heading.TextImageRelation = TextImageRelation.ImageAboveText;
        heading.ToolTipText = "Heading";
        //
        // heading1
        //
        heading1.Name = "heading1";
        heading1.Size = new Size(128, 22);
        heading1.Tag = "<h1>|</h1>";
        heading1.Text = "Heading 1";
        heading1.Click += insertTagPair_Click;
        //
        // heading2
        //
        heading2.Name = "heading2";
        heading2.Size = new Size(128, 22);
        heading2.Tag = "<h2>|</h2>";
        heading2.Text = "Heading 2";
        heading2.Click += insertTagPair_Click;
        //
        // heading3
        //
        heading3.Name = "heading3";
        heading3.Size = new Size(128, 22);
        heading3.Tag = "<h3>|</h3>";
        heading3.Text = "Heading 3";
        heading3.Click += insertTagPair_Click;
        //
        // heading4
        //
        heading4.Name = "heading4";
        heading4.Size = new Size(128, 22);
        heading4.Tag = "<h4>|</h4>";
        heading4.Text = "Heading 4";
        heading4.Click += insertTagPair_Click;
        //
        // heading5
        //
        heading5.Name = "heading5";
        heading5.Size = new Size(128, 22);
        heading5.Tag = "<h5>|</h5>";
        heading5.Text = "Heading 5";
        heading5.Click += insertTagPair_Click;
        //
        // heading6
        //
        heading6.Name = "heading6";
        heading6.Size = new Size(128, 22);
        heading6.Tag = "<h6>|</h6>";
        heading6.Text = "Heading 6";
        heading6.Click += insertTagPair_Click;
        //
        // font
        //
        font.ImageScaling = ToolStripItemImageScaling.None;
        font.Name = "font";
        font.Size = new Size(23, 20);
        font.Tag = "<font size=\"\" color=\"\">|</font>";
        font.TextImageRelation = TextImageRelation.ImageAboveText;
        font.ToolTipText = "Font";
        font.Click += insertTagPair_Click;
        //
        // separator1
        //
        separator1.Name = "separator1";
        separator1.Size = new Size(6, 23);
        //
        // linebreak
        //
        linebreak.ImageScaling = ToolStripItemImageScaling.None;
        linebreak.Name = "linebreak";
        linebreak.Size = new Size(23, 20);
        linebreak.Tag = "<br />";
        linebreak.TextImageRelation = TextImageRelation.ImageAboveText;
        linebreak.ToolTipText = "Break";
        linebreak.Click += insertTag_Click;
        //
        // paragraph
        //
        paragraph.ImageScaling = ToolStripItemImageScaling.None;
        paragraph.Name = "paragraph";
        paragraph.Size = new Size(23, 20);
        paragraph.Tag = "<p>|</p>";
        paragraph.TextImageRelation = TextImageRelation.ImageAboveText;
        paragraph.ToolTipText = "Paragraph";
        paragraph.Click += insertTagPair_Click;
        //
        // space
        //
        space.ImageScaling = ToolStripItemImageScaling.None;
        space.Name = "space";
        space.Size = new Size(23, 20);
        space.Tag = "&nbsp;";
        space.TextImageRelation = TextImageRelation.ImageAboveText;
        space.ToolTipText = "Non Breaking Space";
        space.Click += insertTag_Click;
        //
        // rule
        //
        rule.ImageScaling = ToolStripItemImageScaling.None;
        rule.Name = "rule";
        rule.Size = new Size(23, 20);
        rule.Tag = "<hr>";
        rule.TextImageRelation = TextImageRelation.ImageAboveText;
        rule.ToolTipText = "Horizontal Rule";
        rule.Click += insertTag_Click;
        //
        // separator2
        //
        separator2.Name = "separator2";
        separator2.Size = new Size(6, 23);
        //
        // center
        //
        center.ImageScaling = ToolStripItemImageScaling.None;
        center.Name = "center";
        center.Size = new Size(23, 20);
        center.Tag = "<center>|</center>";
        center.TextImageRelation = TextImageRelation.ImageAboveText;
        center.ToolTipText = "Center";
        center.Click += insertTagPair_Click;
        //
        // blockquote
        //
        blockquote.ImageScaling = ToolStripItemImageScaling.None;
        blockquote.Name = "blockquote";
        blockquote.Size = new Size(23, 20);
        blockquote.Tag = "<blockquote>|</blockquote>";
        blockquote.TextImageRelation = TextImageRelation.ImageAboveText;
        blockquote.ToolTipText = "Block Quote";
        blockquote.Click += insertTagPair_Click;
        //
        // preformat
        //
        preformat.ImageScaling = ToolStripItemImageScaling.None;
        preformat.Name = "preformat";
        preformat.Size = new Size(23, 20);
        preformat.Tag = "<pre>|</pre>";
        preformat.TextImageRelation = TextImageRelation.ImageAboveText;
        preformat.ToolTipText = "Preformat";
        preformat.Click += insertTagPair_Click;
        //
        // separator3
        //
        separator3.Name = "separator3";
        separator3.Size = new Size(6, 23);
        //
        // color
        //
        color.Image = global::LighthouseStudio.Core.Properties.Resources.color_16;
        color.ImageScaling = ToolStripItemImageScaling.None;
        color.Name = "color";
        color.Size = new Size(23, 20);
        color.TextImageRelation = TextImageRelation.ImageAboveText;
        color.ToolTipText = "Color";
        color.Click += color_Click;
        //
        // image
        //
        image.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
        image.ImageScaling = ToolStripItemImageScaling.None;
        image.Name = "image";
        image.Size = new Size(23, 20);
        image.TextImageRelation = TextImageRelation.ImageAboveText;
        image.ToolTipText = "Image";
        image.Click += image_Click;
        //
        // separator4
        //
        separator4.Name = "separator4";
        separator4.Size = new Size(6, 23);
        //
        // anchor
        //
        anchor.Image = global::LighthouseStudio.Core.Properties.Resources.link_16;
        anchor.ImageScaling = ToolStripItemImageScaling.None;
        anchor.Name = "anchor";
        anchor.Size = new Size(23, 20);
        anchor.Tag = "<a href=\"\">|</a>";
        anchor.TextImageRelation = TextImageRelation.ImageAboveText;
        anchor.ToolTipText = "Anchor";
        anchor.Click += insertTagPair_Click;
        //
        // comment
        //
        comment.ImageScaling = ToolStripItemImageScaling.None;
        comment.Name = "comment";
        comment.Size = new Size(23, 20);
        comment.Tag = "<!-- | -->";
        comment.TextImageRelation = TextImageRelation.ImageAboveText;
        comment.ToolTipText = "Comment";
        comment.Click += insertTagPair_Click;
        //
        // specialchar
        //
        specialchar.DropDownItems.AddRange(new ToolStripItem[]
        {
            copy, registered, trade, spacebar, bullet, hyphen, euro, cent, pound, yen, degree, multiply, divide, quarter, half, threequarters
        });
        specialchar.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
        specialchar.Name = "specialchar";
        specialchar.Size = new Size(16, 20);
        specialchar.TextImageRelation = TextImageRelation.ImageAboveText;
        specialchar.ToolTipText = "Special Character";
        //
        // copy
        //
        copy.Name = "copy";
        copy.Size = new Size(113, 22);
        copy.Tag = "&copy;";
        copy.Text = "©";
        copy.Click += insertTag_Click;
        //
        // registered
        //
        registered.Name = "registered";
        registered.Size = new Size(113, 22);
        registered.Tag = "&reg;";
        registered.Text = "®";
        registered.Click += insertTag_Click;
        //
        // trade
        //
        trade.Name = "trade";
        trade.Size = new Size(113, 22);
        trade.Tag = "&#153;";
        trade.Text = "™";
        trade.Click += insertTag_Click;
        //
        // spacebar
        //
        spacebar.Name = "spacebar";
        spacebar.Size = new Size(113, 22);
        spacebar.Tag = "&nbsp;";
        spacebar.Text = "[space]";
        spacebar.Click += insertTag_Click;
        //
        // bullet
        //
        bullet.Name = "bullet";
        bullet.Size = new Size(113, 22);
        bullet.Tag = "&#149;";
        bullet.Text = "•";
        bullet.Click += insertTag_Click;
        //
        // hyphen
        //
        hyphen.Name = "hyphen";
        hyphen.Size = new Size(113, 22);
        hyphen.Tag = "&#151;";
        hyphen.Text = "—";
        hyphen.Click += insertTag_Click;
        //
        // euro
        //
        euro.Name = "euro";
        euro.Size = new Size(113, 22);
        euro.Tag = "&euro;";
        euro.Text = "€";
        euro.Click += insertTag_Click;
        //
        // cent
        //
        cent.Name = "cent";
        cent.Size = new Size(113, 22);
        cent.Tag = "&cent;";
        cent.Text = "¢";
        cent.Click += insertTag_Click;
        //
        // pound
        //
        pound.Name = "pound";
        pound.Size = new Size(113, 22);
        pound.Tag = "&pound;";
        pound.Text = "£";
        pound.Click += insertTag_Click;
        //
        // yen
        //
        yen.Name = "yen";
        yen.Size = new Size(113, 22);
        yen.Tag = "&yen;";
        yen.Text = "¥";
        yen.Click += insertTag_Click;
        //
        // degree
        //
        degree.Name = "degree";
        degree.Size = new Size(113, 22);
        degree.Tag = "&deg;";
        degree.Text = "°";
        degree.Click += insertTag_Click;
        //
        // multiply
        //
        multiply.Name = "multiply";
        multiply.Size = new Size(113, 22);
        multiply.Tag = "&times;";
        multiply.Text = "×";
        multiply.Click += insertTag_Click;
        //
        // divide
        //
        divide.Name = "divide";
        divide.Size = new Size(113, 22);
        divide.Tag = "&divide;";
        divide.Text = "÷";
        divide.Click += insertTag_Click;
        //
        // quarter
        //
        quarter.Name = "quarter";
        quarter.Size = new Size(113, 22);
        quarter.Tag = "&frac14;";
        quarter.Text = "¼";
        quarter.Click += insertTag_Click;
        //
        // half
        //
        half.Name = "half";
        half.Size = new Size(113, 22);
        half.Tag = "&frac12;";
        half.Text = "½";
        half.Click += insertTag_Click;
        //
        // threequarters
        //
        threequarters.Name = "threequarters";
        threequarters.Size = new Size(113, 22);
        threequarters.Tag = "&frac34;";
        threequarters.Text = "¾";
        threequarters.Click += insertTag_Click;
        //
        // table
        //
        table.ImageScaling = ToolStripItemImageScaling.None;
        table.Name = "table";
        table.Size = new Size(23, 20);
        table.Tag = "";
        table.TextImageRelation = TextImageRelation.ImageAboveText;
        table.ToolTipText = "Table";
        table.Click += table_Click;
        //
        // separator5
        //
        separator5.Name = "separator5";
        separator5.Size = new Size(6, 23);
        //
        // freeform
        //
        freeform.Name = "freeform";
        freeform.Size = new Size(16, 20);
        freeform.TextImageRelation = TextImageRelation.ImageAboveText;
        freeform.ToolTipText = "Free Format Controls";
        //
        // separator6
        //
        separator6.Name = "separator6";
        separator6.Size = new Size(6, 23);
        //
        // script
        //
        script.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_edit_16;
        script.Name = "script";
        script.Size = new Size(23, 20);
        script.Tag = "<script type=\"text/javascript\">\r\n|\r\n</script>";
        script.TextImageRelation = TextImageRelation.ImageAboveText;
        script.ToolTipText = "JavaScript";
        script.Click += insertTagPair_Click;
        //
        // css
        //
        css.Name = "css";
        css.Size = new Size(23, 20);
        css.Tag = "<style type=\"text/css\">\r\n|\r\n</style>";
        css.ToolTipText = "CSS";
        css.Click += insertTagPair_Click;
        //
        // toolStripSeparator1
        //
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new Size(6, 23);
        //
        // wordwrap
        //
        wordwrap.CheckOnClick = true;
        wordwrap.Image = (Image)resources.GetObject("wordwrap.Image");
        wordwrap.Name = "wordwrap";
        wordwrap.Size = new Size(23, 20);
        wordwrap.Tag = "";
        wordwrap.ToolTipText = "Word Wrap";
        wordwrap.Click += toggleWordwrap;
        //
        // autocomplete
        //
        autocomplete.DisplayStyle = ToolStripItemDisplayStyle.Image;
        autocomplete.Image = (Image)resources.GetObject("autocomplete.Image");
        autocomplete.ImageTransparentColor = Color.Magenta;
        autocomplete.Name = "autocomplete";
        autocomplete.Size = new Size(23, 20);
        autocomplete.ToolTipText = "Toggle Autocomplete HTML End Tags";
        autocomplete.Click += toggleAutocompleteEndTags;
        //
        // MainMenu1
        //
        MainMenu1.Items.AddRange(new ToolStripItem[] { mnuEdit });
        MainMenu1.Location = new Point(0, 0);
        MainMenu1.Name = "MainMenu1";
        MainMenu1.Size = new Size(583, 24);
        MainMenu1.TabIndex = 0;
        //
        // mnuEdit
        //
        mnuEdit.DropDownItems.AddRange(new ToolStripItem[]
        {
            mnuEditUndo, mnuEditRedo, mnuEditCut, mnuEditCopy, mnuEditPaste, mnuEditSelectAll, mnuEditSeparator00, mnuEditFindReplace, mnuGoToLine, mnuCapitalize, mnuUpperCase, mnuLowerCase
        });
        mnuEdit.Name = "mnuEdit";
        mnuEdit.Size = new Size(39, 20);
        mnuEdit.Text = "&Edit";
        mnuEdit.Click += mnuEdit_Click;
        //
        // mnuEditUndo
        //
        mnuEditUndo.Name = "mnuEditUndo";
        mnuEditUndo.ShortcutKeys = Keys.Z | Keys.Control;
        mnuEditUndo.Size = new Size(192, 22);
        mnuEditUndo.Tag = undoCommand1;
        mnuEditUndo.Text = "&Undo";
        mnuEditUndo.Click += EditMenuItem_Click;
        //
        // mnuEditRedo
        //
        mnuEditRedo.Name = "mnuEditRedo";
        mnuEditRedo.ShortcutKeys = Keys.Y | Keys.Control;
        mnuEditRedo.Size = new Size(192, 22);
        mnuEditRedo.Tag = redoCommand1;
        mnuEditRedo.Text = "&Redo";
        mnuEditRedo.Click += EditMenuItem_Click;
        //
        // mnuEditCut
        //
        mnuEditCut.Name = "mnuEditCut";
        mnuEditCut.ShortcutKeys = Keys.X | Keys.Control;
        mnuEditCut.Size = new Size(192, 22);
        mnuEditCut.Tag = cutToClipboardCommand1;
        mnuEditCut.Text = "Cu&t";
        mnuEditCut.Click += EditMenuItem_Click;
        //
        // mnuEditCopy
        //
        mnuEditCopy.Name = "mnuEditCopy";
        mnuEditCopy.ShortcutKeys = Keys.C | Keys.Control;
        mnuEditCopy.Size = new Size(192, 22);
        mnuEditCopy.Tag = copyToClipboardCommand1;
        mnuEditCopy.Text = "Co&py";
        mnuEditCopy.Click += EditMenuItem_Click;
        //
        // mnuEditPaste
        //
        mnuEditPaste.Name = "mnuEditPaste";
        mnuEditPaste.ShortcutKeys = Keys.V | Keys.Control;
        mnuEditPaste.Size = new Size(192, 22);
        mnuEditPaste.Tag = pasteFromClipboardCommand1;
        mnuEditPaste.Text = "&Paste";
        mnuEditPaste.Click += EditMenuItem_Click;
        //
        // mnuEditSelectAll
        //
        mnuEditSelectAll.Name = "mnuEditSelectAll";
        mnuEditSelectAll.ShortcutKeys = Keys.A | Keys.Control;
        mnuEditSelectAll.Size = new Size(192, 22);
        mnuEditSelectAll.Tag = selectAllCommand1;
        mnuEditSelectAll.Text = "Select &All";
        mnuEditSelectAll.Click += EditMenuItem_Click;
        //
        // mnuEditSeparator00
        //
        mnuEditSeparator00.Name = "mnuEditSeparator00";
        mnuEditSeparator00.Size = new Size(189, 6);
        //
        // mnuEditFindReplace
        //
        mnuEditFindReplace.Name = "mnuEditFindReplace";
        mnuEditFindReplace.ShortcutKeys = Keys.F | Keys.Control;
        mnuEditFindReplace.Size = new Size(192, 22);
        mnuEditFindReplace.Text = "&Find/Replace...";
        mnuEditFindReplace.Click += mnuEditFindReplace_Click;
        //
        // mnuGoToLine
        //
        mnuGoToLine.Name = "mnuGoToLine";
        mnuGoToLine.ShortcutKeys = Keys.G | Keys.Control;
        mnuGoToLine.Size = new Size(192, 22);
        mnuGoToLine.Text = "&Go To Line";
        mnuGoToLine.Click += mnuGoToLine_Click;
        //
        // mnuCapitalize
        //
        mnuCapitalize.Name = "mnuCapitalize";
        mnuCapitalize.Size = new Size(192, 22);
        mnuCapitalize.Text = "&Capitalize";
        mnuCapitalize.Click += EditMenuItem_Click;
        //
        // mnuUpperCase
        //
        mnuUpperCase.Name = "mnuUpperCase";
        mnuUpperCase.Size = new Size(192, 22);
        mnuUpperCase.Text = "&UpperCase";
        mnuUpperCase.Click += EditMenuItem_Click;
        //
        // mnuLowerCase
        //
        mnuLowerCase.Name = "mnuLowerCase";
        mnuLowerCase.Size = new Size(192, 22);
        mnuLowerCase.Text = "&LowerCase";
        mnuLowerCase.Click += EditMenuItem_Click;
        //
        // SyntaxEditorForm
        //
        AcceptButton = cmdOK;
        AutoScaleMode = AutoScaleMode.Inherit;
        CancelButton = cmdCancel;
        ClientSize = new Size(583, 468);
        Controls.Add(cmdLanguageSettings);
        Controls.Add(cmdGotoLine);
        Controls.Add(txtLineNum);
        Controls.Add(txtEditor);
        Controls.Add(cmdPreview);
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        Controls.Add(tlbMain);
        Controls.Add(MainMenu1);
        Margin = new Padding(2);
        MinimizeBox = false;
        MinimumSize = new Size(500, 200);
        Name = "SyntaxEditorForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Text Editor";
        FormClosing += SyntaxEditorForm_FormClosing;
        Load += SyntaxEditorForm_Load;
        HelpRequested += SyntaxEditorForm_HelpRequested;
        tlbMain.ResumeLayout(false);
        tlbMain.PerformLayout();
        MainMenu1.ResumeLayout(false);
        MainMenu1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
