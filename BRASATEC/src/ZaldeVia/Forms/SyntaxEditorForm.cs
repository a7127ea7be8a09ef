/*
 * Declares the editor dialog's state, designer controls and public configuration. It also persists
 * the find/replace options, word wrap, autocomplete flag and custom colors through the shared form
 * settings, under keys prefixed with the form's Name. A caller sets EditText, and optionally the
 * question, language, preview target and toolbar flags, before showing the dialog, then reads
 * EditText and Modified afterwards. LoadWinProperties and SaveWinProperties override base-class
 * hooks and call the base first, and the save path reloads the settings before writing its values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using LighthouseStudio.Core.Properties;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Classes.JintClasses;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Application;
using AldeTix.Wcf.Interfaces;
using File = System.IO.File;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SyntaxEditorForm : BRASATECMemoryForm, IJintControlProviderForm, IJintControlProvider
    {
        /// <summary>
        /// Key suffixes appended to Name plus "." to form the settings keys. For example, a form
        /// named Editor stores the match-case option under "Editor.MatchCase".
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
        /// These three build keys in the fixed TextEditorOptions section rather than under Name.
        /// RefreshAutocomplete therefore reads keys such as TextEditorOptions.DisableColorPrompt no
        /// matter which form instance asks.
        /// </summary>
        private const string m_strSection = "TextEditorOptions";
        private const string m_strNoColorPrompt = "DisableColorPrompt";
        private const string m_strNoHTMLPrompt = "DisableHTMLPrompt";

        /// <summary>
        /// Find/replace state that passes between the settings, the find/replace dialog and back
        /// again.
        /// </summary>
        private bool m_bMatchCase;
        private bool m_bMatchWholeWord;
        private bool m_bSearchHiddenText;
        private bool m_bSearchInSelection;
        private bool m_bSearchUp;
        private FindReplaceSearchType m_enumSearchType;
        private string m_strFindText = "";
        private string m_strReplaceText = "";
        /// <summary>
        /// m_strOrigText holds the text given through EditText and is the baseline for Modified.
        /// m_strText is the working copy that Save updates.
        /// </summary>
        private string m_strOrigText = "";
        private string m_strText = "";
        /// <summary>
        /// Custom colors handed to the color dialog in color_Click and taken back from it there.
        /// </summary>
        private int[] m_customColors;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imgButtons;
        private System.Windows.Forms.ToolStrip tlbMain;
        private System.Windows.Forms.ToolStripButton bold;
        private System.Windows.Forms.ToolStripButton italic;
        private System.Windows.Forms.ToolStripButton underline;
        private System.Windows.Forms.ToolStripSplitButton heading;
        private System.Windows.Forms.ToolStripMenuItem heading1;
        private System.Windows.Forms.ToolStripMenuItem heading2;
        private System.Windows.Forms.ToolStripMenuItem heading3;
        private System.Windows.Forms.ToolStripMenuItem heading4;
        private System.Windows.Forms.ToolStripMenuItem heading5;
        private System.Windows.Forms.ToolStripMenuItem heading6;
        private System.Windows.Forms.ToolStripButton font;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripButton linebreak;
        private System.Windows.Forms.ToolStripButton paragraph;
        private System.Windows.Forms.ToolStripButton space;
        private System.Windows.Forms.ToolStripButton rule;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripButton center;
        private System.Windows.Forms.ToolStripButton blockquote;
        private System.Windows.Forms.ToolStripButton preformat;
        private System.Windows.Forms.ToolStripSeparator separator3;
        private System.Windows.Forms.ToolStripButton color;
        private System.Windows.Forms.ToolStripButton image;
        private System.Windows.Forms.ToolStripSeparator separator4;
        private System.Windows.Forms.ToolStripButton anchor;
        private System.Windows.Forms.ToolStripButton comment;
        private System.Windows.Forms.ToolStripSplitButton specialchar;
        private System.Windows.Forms.ToolStripMenuItem copy;
        private System.Windows.Forms.ToolStripMenuItem registered;
        private System.Windows.Forms.ToolStripMenuItem trade;
        private System.Windows.Forms.ToolStripMenuItem spacebar;
        private System.Windows.Forms.ToolStripMenuItem bullet;
        private System.Windows.Forms.ToolStripMenuItem hyphen;
        private System.Windows.Forms.ToolStripMenuItem euro;
        private System.Windows.Forms.ToolStripMenuItem cent;
        private System.Windows.Forms.ToolStripMenuItem pound;
        private System.Windows.Forms.ToolStripMenuItem yen;
        private System.Windows.Forms.ToolStripMenuItem degree;
        private System.Windows.Forms.ToolStripMenuItem multiply;
        private System.Windows.Forms.ToolStripMenuItem divide;
        private System.Windows.Forms.ToolStripMenuItem quarter;
        private System.Windows.Forms.ToolStripMenuItem half;
        private System.Windows.Forms.ToolStripMenuItem threequarters;
        private System.Windows.Forms.ToolStripButton table;
        private System.Windows.Forms.ToolStripSeparator separator5;
        private System.Windows.Forms.ToolStripSplitButton freeform;
        private System.Windows.Forms.ToolStripSeparator separator6;
        private System.Windows.Forms.ToolStripButton script;
        private System.Windows.Forms.ToolStripButton css;
        private System.Windows.Forms.MenuStrip MainMenu1;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCut;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCopy;
        private System.Windows.Forms.ToolStripMenuItem mnuEditPaste;
        private System.Windows.Forms.ToolStripSeparator mnuEditSeparator00;
        private System.Windows.Forms.ToolStripMenuItem mnuEditFindReplace;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private Button cmdPreview;
        private Button cmdCancel;
        private Button cmdOK;
        private SyntaxEditor txtEditor;
        private Components.NumericTextBox txtLineNum;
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
        /// RemoveDefaultLowerCaseBinding runs right after InitializeComponent, once txtEditor
        /// exists. The toolbar and color options default to shown, and the help topic id is set
        /// here.
        /// </summary>
        public SyntaxEditorForm()
        {
            InitializeComponent();
            SyntaxEditorExtensions.RemoveDefaultLowerCaseBinding(txtEditor);
            HtmlToolBar = true;
            ShowColorOptions = true;
            HelpContextId = "HID_WEB_EDITOR";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting EditText resets both the working text and the baseline, so Modified reads false
        /// until Save changes m_strText.
        /// </summary>
        [Browsable(true), Category("Data"), DefaultValue("")]
        public string EditText
        {
            get => m_strText;
            set
            {
                m_strText = value;
                m_strOrigText = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Interfaces.IQuestion QuestionBeingEdited { get; set; }

        [Browsable(true), Category("Behavior"), DefaultValue("")]
        public string HelpContextId { get; set; }

        [Browsable(true), Category("Behavior"), DefaultValue(true)]
        public bool HtmlToolBar { get; set; }

        [Browsable(true), Category("Behavior"), DefaultValue(true)]
        public bool ShowColorOptions { get; set; }

        /// <summary>
        /// Compares the strings by value, so text edited back to its original content reports as
        /// unmodified.
        /// </summary>
        [Browsable(true), Category("Action")]
        public bool Modified => m_strText != m_strOrigText;

        public IPreviewableForm PreviewableForm { get; set; }
        public Action<string> SaveValFunc { get; set; }

        /// <summary>
        /// Assigning null falls back to plain text, so this setter never leaves the document's
        /// language null.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyntaxLanguage Language
        {
            get => txtEditor.Document.Language;
            set => txtEditor.Document.Language = value ?? SyntaxLanguage.PlainText;
        }

        /// <summary>
        /// Each value falls back to the second argument of GetSetting when its key is missing.
        /// </summary>
        protected override void LoadWinProperties()
        {
            base.LoadWinProperties();

            m_strFindText = GlobalVariablesSingleton.FormSettings.GetSetting<string>(Name + "." + M_FINDTEXT,
                string.Empty);
            m_strReplaceText = GlobalVariablesSingleton.FormSettings.GetSetting<string>(Name + "." + M_REPLACETEXT,
                string.Empty);
            m_bMatchCase =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_MATCHCASEKEY, false);
            m_bMatchWholeWord =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_MATCHWHOLEWORDKEY, false);
            m_bSearchHiddenText =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_SEARCHHIDDENTEXTKEY, false);
            m_bSearchInSelection =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_SEARCHINSELECTIONKEY, false);
            m_bSearchUp =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_SEARCHUPKEY, false);
            // The stored int is cast straight to WordWrapType without a range check.
            m_enumWordWrap =
                (WordWrapType)GlobalVariablesSingleton.FormSettings.GetSetting<int>(Name + "." + M_TOGGLEWORDWRAP, 3);
            m_bAutocompleteOff =
                GlobalVariablesSingleton.FormSettings.GetSetting<bool>(Name + "." + M_TOGGLEAUTOCOMPLETE, false);

            // The search type is read with the non-generic GetSetting and cast through int to the
            // enum.
            m_enumSearchType = (FindReplaceSearchType)(int)GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + M_SEARCHTYPEKEY,
                0);

            // Custom colors are read as strings and converted to ints, and a missing key yields an
            // empty array. An entry that is not a number makes Convert.ToInt32 throw.
            m_customColors = GlobalVariablesSingleton.FormSettings.GetSetting<string[]>(Name + "." + M_CUSTOMCOLORLIST,
                new string[0]).Select(val=>Convert.ToInt32(val)).ToArray();
        }

        /// <summary>
        /// Word-wrap and autocomplete state: loaded above, flipped by the toolbar toggles and
        /// applied to the editor in SyntaxEditorForm_Load.
        /// </summary>
        private WordWrapType m_enumWordWrap { get; set; }
        
        private bool m_bAutocompleteOff { get; set; }

        /// <summary>
        /// Writes every persisted value under the same keys LoadWinProperties reads. The
        /// autocomplete key is also written immediately by toggleAutocompleteEndTags.
        /// </summary>
        protected override void SaveWinProperties()
        {
            base.SaveWinProperties();

            // Reloads the settings before setting values, the same load-set-save order used in
            // toggleAutocompleteEndTags.
            GlobalVariablesSingleton.FormSettings.Load();

            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_FINDTEXT,
                m_strFindText);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_REPLACETEXT,
                m_strReplaceText);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_MATCHCASEKEY, m_bMatchCase);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_MATCHWHOLEWORDKEY,
                m_bMatchWholeWord);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_SEARCHHIDDENTEXTKEY,
                m_bSearchHiddenText);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_SEARCHINSELECTIONKEY,
                m_bSearchInSelection);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_SEARCHTYPEKEY,
                (int)m_enumSearchType);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_SEARCHUPKEY, m_bSearchUp);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_TOGGLEWORDWRAP, m_enumWordWrap);
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_TOGGLEAUTOCOMPLETE, m_bAutocompleteOff);

            // Stores the colors last taken from the color dialog, or the loaded list if the dialog
            // was never confirmed.
            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_CUSTOMCOLORLIST, m_customColors);

            // Persists all the values set above.
            GlobalVariablesSingleton.FormSettings.Save();
        }
    }
}
