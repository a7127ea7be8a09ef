/*
 * Implements the editing behavior of a modal HTML text editor dialog. Toolbar and menu handlers
 * build markup strings and pass them to InsertTag, which replaces the current selection in the
 * editor. Free-format question variables fill a dropdown whose items carry the variable index in
 * their Name. ffButton_Click reads that index back and dispatches on the variable's input type to
 * one of the Make*Input builders, several of which show a dialog first and return an empty string
 * on cancel. SyntaxEditorForm_Load copies m_strText into the editor, and only the Save call from
 * cmdOK_Click copies the editor text back, so edits reach EditText only when OK is pressed.
 */
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using Microsoft.WindowsAPICodePack.Dialogs;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SyntaxEditorForm
    {
        /// <summary>
        /// Copies the editor contents into m_strText, which EditText returns and Modified compares
        /// with the text first assigned. It is called only from cmdOK_Click here, so cancelling the
        /// dialog leaves m_strText as it was loaded.
        /// </summary>
        private void Save()
        {
            m_strText = txtEditor.Text;
        }

        /// <summary>
        /// Assigns image keys by item name. Each Items[...] lookup expects a toolbar item with
        /// exactly that name, and each key must exist in imgButtons for an icon to show. Items not
        /// named here, such as color, image or wordwrap, are left untouched by this method.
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

        /// <summary>
        /// Replaces the current selection with the given text, or inserts it at the caret when
        /// nothing is selected. It then scrolls so the caret stays in view.
        /// </summary>
        private void InsertTag(string strTag)
        {
            txtEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Default, strTag,
                DocumentModificationOptions.None);
            txtEditor.SelectedView.ScrollToCaret();
        }

        /// <summary>
        /// Fills the freeform split button with one menu item per variable of a free-format
        /// question. For any other question, or none, only separator5 is hidden; the freeform
        /// button itself is hidden separately in SyntaxEditorForm_Load.
        /// </summary>
        private void InitFreeFormMenu()
        {

            ToolStripSplitButton freeFormButton = null;

            if (QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat)
            {
                FreeFormatQuestion freeFormatQson = (FreeFormatQuestion)QuestionBeingEdited;
                freeFormButton = (ToolStripSplitButton)tlbMain.Items["freeform"];
                // Each item's Name is "ffvar" plus the index, which ffButton_Click parses back.
                // With three variables the items are named ffvar0, ffvar1 and ffvar2, in
                // GetVariable order.
                for (var idx = 0; idx < freeFormatQson.VariableCount; idx++)
                {
                    freeFormButton.DropDownItems.Add(new ToolStripMenuItem(freeFormatQson.GetVariable(idx).Name, null,
                        ffButton_Click, "ffvar" + idx));
                }
            }
            else
            {
                tlbMain.Items["separator5"].Visible = false;
            }
        }

        /// <summary>
        /// Shows the table dialog and, unless it is cancelled, builds a table with one placeholder
        /// cell per row and column pair. The empty string returned on cancel tells table_Click to
        /// insert nothing.
        /// </summary>
        private string MakeTableTag()
        {
            var strTableTag = new StringBuilder();

            var dlgDialog = new frmTableTagDialog();

            if (JintMethods.ShowDialog(dlgDialog, this) == DialogResult.Cancel)
            {
                return "";
            }

            // Width is written as a percentage. Example: border 1, padding 2, spacing 0 and width
            // 100 give <table border="1" cellpadding="2" cellspacing="0" width="100%">.
            strTableTag = new StringBuilder("<table border=\"" + dlgDialog.Border + "\" cellpadding=\"" +
                                            dlgDialog.CellPadding + "\" cellspacing=\"" + dlgDialog.CellSpacing +
                                            "\" width=\"" + dlgDialog.TableWidth + "%\">" + Environment.NewLine);

            // Row and column numbers start at 1 and appear in the cell text. For example, 2 rows
            // by 2 columns yield cells Row_1_Col_1, Row_1_Col_2, Row_2_Col_1 and Row_2_Col_2,
            // while zero rows give an empty table element.
            for (var idxRow = 1; idxRow <= dlgDialog.NumRows; idxRow++)
            {
                strTableTag.Append("<tr>" + Environment.NewLine);
                for (var idxCol = 1; idxCol <= dlgDialog.NumCols; idxCol++)
                {
                    strTableTag.Append("  <td> Row_" + idxRow + "_Col_" + idxCol + " </td>" + Environment.NewLine);
                }

                strTableTag.Append("</tr>" + Environment.NewLine);
            }

            // Concatenating with the StringBuilder calls its ToString, so the closing tag ends the
            // result without a trailing newline.
            return (strTableTag + "</table>");
        }

        private string MakeImgTag()
        {
            // Stays empty when no file is added, which image_Click treats as nothing to insert.
            var strImgTag = "";
            var strImgFile = "";

            // AddToGraphicsFolder returns the chosen file name through the out parameter, and the
            // tag is built only when it returns true. The path is prefixed with the
            // [%GraphicsPath()%] token rather than a literal folder.
            if (StudyHelpers.AddToGraphicsFolder(LighthouseApplicationSingleton.Instance.DialogService, this, "Insert Graphic (in an HTML <IMG ...> tag)",
                "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg",
                out strImgFile))
            {
                strImgTag = "<img src=\"" + "[%GraphicsPath()%]" + strImgFile + "\" alt=\"\" border=\"0\">";
            }

            return strImgTag;
        }

        /// <summary>
        /// Asks for a number of options and builds a select element with a blank "Please select"
        /// option followed by numbered options. Cancel or an empty entry returns an empty string.
        /// Each invalid entry shows a message and calls this method again, which reopens the
        /// dialog, so the method returns only after valid, empty or cancelled input.
        /// </summary>
        private string MakeComboboxInput(FreeFormatVariableComboBox oSelectVar)
        {
            string response;

            var setupResponseOptionsForm = new SelectTagResponseOptionsForm();

            if (JintMethods.ShowDialog(setupResponseOptionsForm, this) != DialogResult.OK)
            {
                return string.Empty;
            }

            response = setupResponseOptionsForm.Response.Trim();
            if (response == "")
            {
                return "";
            }

            // IsDouble screens out non-numeric text such as "abc" before the length and
            // whole-number checks run.
            if (!response.IsDouble(false))
            {
                JintMethods.ShowMessageBox(this, "Please enter a numeric value.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return MakeComboboxInput(oSelectVar);
            }

            // Too many options is really a problem for data layout so throw
            // an error if the value is more than 4 digits.
            if (response.Length > 4)
            {
                JintMethods.ShowMessageBox(this, "Please enter a number no larger than 9999.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return MakeComboboxInput(oSelectVar);
            }

            // A short value that is not a whole number, such as "1.5", passes the checks above.
            if (!int.TryParse(response, out var nResponse))
            {
                JintMethods.ShowMessageBox(this, "Please enter a whole number.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return MakeComboboxInput(oSelectVar);
            }

            // Example: a variable named Q1 with response 2 yields a select named and identified
            // Q1. It contains the blank option, then options with values 1 and 2 labelled
            // Response_Option_1 and Response_Option_2.
            var strRadioSelect = new StringBuilder("<select name=\"" + oSelectVar.Name + "\" id=\"" +
                                                   oSelectVar.Name + "\">" + Environment.NewLine);
            strRadioSelect.Append("  <option selected value=\"\"> Please select </option>" + Environment.NewLine);
            // A response of 0, or a negative whole number such as -5, passes the checks above and
            // leaves only the blank option.
            for (var idx = 1; idx <= nResponse; idx++)
            {
                var strRadio = "  <option value=\"" + idx + "\"> Response_Option_" + idx + " </option>" +
                               Environment.NewLine;
                strRadioSelect.Append(strRadio);
            }

            return strRadioSelect + "</select>" + Environment.NewLine;
        }

        /// <summary>
        /// Builds a fixed 5-row, 80-column textarea whose name and id both come from the variable
        /// name; no dialog is shown.
        /// </summary>
        private string MakeTextAreaInput(FreeFormatVariableTextArea oTextAreaVar)
        {
            var textArea = "<textarea name=\"" + oTextAreaVar.Name + "\" id=\"" + oTextAreaVar.Name +
                           "\" rows=\"5\" cols=\"80\" wrap=\"virtual\"></textarea>";
            return textArea;
        }

        /// <summary>
        /// MaxChars sets both the input's maxlength and its visible size, so MaxChars 20 gives
        /// maxlength="20" size="20".
        /// </summary>
        private string MakeTextInput(FreeFormatVariableText oTextVar)
        {
            var textArea = "<input name=\"" + oTextVar.Name + "\" id=\"" + oTextVar.Name +
                           "\" type=\"text\" maxlength=\"" + oTextVar.MaxChars + "\" size=\"" + oTextVar.MaxChars +
                           "\">";
            return textArea;
        }

        /// <summary>
        /// Variables that allow decimals get type "text", and the others get type "tel". Both carry
        /// the class numeric_input and a size of 5.
        /// </summary>
        private string MakeNumericInput(FreeFormatVariableNumeric numericVariable)
        {
            return "<input name=\"" + numericVariable.Name +
                   "\" id=\"" + numericVariable.Name +
                   "\" class=\"numeric_input\" type=\"" + (numericVariable.AllowDecimals ? "text" : "tel") + "\" size=\"5\">";
        }

        /// <summary>
        /// Emits placeholder tokens of the form [%RadioSelect(name, value)%] or [%CheckSelect(name,
        /// value)%], one per option, instead of raw input elements. The dialog's TableLayout
        /// decides whether they go into a vertical table, a single-row table or plain divs. Radios
        /// take their option count from the dialog, check boxes from the variable's NumChecks, and
        /// cancel returns an empty string.
        /// </summary>
        private string CreateSelectTags(Interfaces.IFreeFormatVariable oSelectVar)
        {
            int nCount = 0;
            var strControlName = "";

            var dlgDialog = new dlgCreateFFSelectTags();
            dlgDialog.VarType = (EFreeFormatVariableType.Enum)oSelectVar.VariableType;

            if (JintMethods.ShowDialog(dlgDialog, this) == DialogResult.Cancel)
            {
                return "";
            }

            // Only text-typed radio variables quote the value; check boxes and other radios use a
            // bare number.
            var bUseValueText = false;
            // For any other variable type, nCount stays 0 and strControlName stays empty. The
            // table layouts then emit empty tables and the div layout emits nothing.
            switch (oSelectVar.VariableType)
            {
                case FreeFormatVariableInputType.RADIO:
                    bUseValueText = ((FreeFormatVariableRadio)oSelectVar).DataType == LegacyDataType.Text;
                    nCount = dlgDialog.NumOptions;
                    strControlName = "RadioSelect";
                    break;
                case FreeFormatVariableInputType.CHECK_BOX:
                    nCount = ((FreeFormatVariableCheckBox)oSelectVar).NumChecks;
                    strControlName = "CheckSelect";
                    break;
            }

            var strControls = new StringBuilder();
            switch (dlgDialog.TableLayout)
            {
                case ETableLayout.Enum.VERTICAL:
                    strControls.Append("<table>" + Environment.NewLine);
                    for (var idx = 0; idx < nCount; idx++)
                    {
                        // Values are 1-based. With name Q1 and three numeric options the tokens
                        // read [%RadioSelect(Q1, 1)%] through [%RadioSelect(Q1, 3)%], and a
                        // text-typed radio gets [%RadioSelect(Q1, "1")%].
                        var strValue = bUseValueText ? $"\"{idx+1}\"" : (idx + 1).ToString();
                        strControls.Append("\t<tr class=\"clickable\">" + Environment.NewLine);
                        strControls.Append("\t\t<td class=\"input_cell\">" + Environment.NewLine);
                        strControls.Append("\t\t\t[%" + strControlName + "(" + oSelectVar.Name + ", " + strValue + ")%]" + Environment.NewLine);
                        strControls.Append("\t\t</td>" + Environment.NewLine);
                        strControls.Append("\t\t<td>" + Environment.NewLine);
                        // The label's for attribute uses the response number without quotes,
                        // also for text-typed radios.
                        strControls.Append($"\t\t\t<label for=\"{oSelectVar.Name}_{idx + 1}\">ResponseOption_{idx + 1}</label>{Environment.NewLine}");
                        strControls.Append("\t\t</td>" + Environment.NewLine);
                        strControls.Append("\t</tr>" + Environment.NewLine);
                    }

                    strControls.Append("</table>" + Environment.NewLine);
                    break;
                // The horizontal layout puts every option cell in one row and adds no labels.
                case ETableLayout.Enum.HORIZONTAL:
                    strControls.Append("<table>" + Environment.NewLine);
                    strControls.Append("\t<tr>" + Environment.NewLine);
                    for (var idx = 0; idx < nCount; idx++)
                    {
                        var strValue = bUseValueText ? $"\"{idx + 1}\"" : (idx + 1).ToString();
                        strControls.Append("\t\t<td class=\"input_cell clickable\">" + Environment.NewLine);
                        strControls.Append("\t\t\t[%" + strControlName + "(" + oSelectVar.Name + ", " + strValue + ")%]" +
                                           Environment.NewLine);
                        strControls.Append("\t\t</td>" + Environment.NewLine);
                    }

                    strControls.Append("\t</tr>" + Environment.NewLine);
                    strControls.Append("</table>" + Environment.NewLine);
                    break;
                // Any layout other than vertical or horizontal produces a bare sequence of divs
                // with no table around them.
                default:
                    for (var idx = 0; idx < nCount; idx++)
                    {
                        var strValue = bUseValueText ? $"\"{idx + 1}\"" : (idx + 1).ToString();
                        strControls.Append("<div class=\"input_cell clickable\">" + Environment.NewLine);
                        strControls.Append("\t[%" + strControlName + "(" + oSelectVar.Name + ", " + strValue + ")%]" +
                                           Environment.NewLine);
                        strControls.Append("</div>" + Environment.NewLine);
                    }

                    break;
            }

            return strControls.ToString();
        }

        /// <summary>
        /// Wrapper that gives ffButton_Click one builder per input type; the count and layout are
        /// decided in CreateSelectTags.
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
        /// The hidden input starts with an empty value attribute.
        /// </summary>
        private string MakeHiddenInput(FreeFormatVariableHidden oHiddenVar)
        {
            var textArea = "<input name=\"" + oHiddenVar.Name + "\" id=\"" + oHiddenVar.Name +
                           "\" type=\"hidden\" value=\"\">";
            return textArea;
        }

        /// <summary>
        /// Flips between no wrapping and word wrapping, so any loaded mode other than None switches
        /// to None first. Unlike the autocomplete toggle, the new mode is stored only when
        /// SaveWinProperties runs.
        /// </summary>
        private void toggleWordwrap(object sender, EventArgs e)
        {
            m_enumWordWrap = m_enumWordWrap == WordWrapType.None ? WordWrapType.Word : WordWrapType.None;
            txtEditor.WordWrap = m_enumWordWrap;
        }

        /// <summary>
        /// This flag is written to the form settings right away. The settings are reloaded before
        /// the single value is set and saved.
        /// </summary>
        private void toggleAutocompleteEndTags(object sender, EventArgs e)
        {
            m_bAutocompleteOff = !m_bAutocompleteOff;
            autocomplete.Checked = !m_bAutocompleteOff;

            GlobalVariablesSingleton.FormSettings.Load();

            GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + M_TOGGLEAUTOCOMPLETE, m_bAutocompleteOff);
            
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Shows the topic named by HelpContextId and marks the event handled, so the form's
        /// default help handling does not also run.
        /// </summary>
        private void SyntaxEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Text, word wrap and checkbox states are applied before RefreshAutocomplete and the
        /// toolbar setup. Reparse runs last so the loaded text is parsed with the document's
        /// current language.
        /// </summary>
        private void SyntaxEditorForm_Load(object sender, EventArgs e)
        {
            var upperCaseCommand = new ChangeCharacterCasingCommand(CharacterCasing.Upper);
            var lowerCaseCommand = new ChangeCharacterCasingCommand(CharacterCasing.Lower);
            var normalCaseCommand = new ChangeCharacterCasingCommand(CharacterCasing.Normal);

            // The casing commands travel in the menu items' Tag properties, which
            // EditMenuItem_Click casts back to EditCommand.
            mnuLowerCase.Tag = lowerCaseCommand;
            mnuUpperCase.Tag = upperCaseCommand;
            mnuCapitalize.Tag = normalCaseCommand;

            cmdPreview.Visible = PreviewableForm != null;

            tlbMain.Visible = HtmlToolBar;

            cmdLanguageSettings.Visible = ShowColorOptions;

            tlbMain.Items["freeform"].Visible = QuestionBeingEdited != null &&
                                                QuestionBeingEdited.QuestionType == QuestionType.FreeFormat;

            // When the toolbar is hidden, the editor moves up into its place and grows by its
            // height.
            if (!HtmlToolBar)
            {
                txtEditor.Top = tlbMain.Top;
                txtEditor.Height += tlbMain.Height;
            }

            txtEditor.Text = m_strText;
            txtEditor.WordWrap = m_enumWordWrap;
            wordwrap.Checked = m_enumWordWrap != WordWrapType.None;
            autocomplete.Checked = !m_bAutocompleteOff;

            RefreshAutocomplete();
            InitToolbar();
            InitFreeFormMenu();
            txtEditor.Document.Reparse();
        }

        /// <summary>
        /// Recomputes item states on each click of the Edit menu, so they match the selection,
        /// clipboard and undo history at that moment.
        /// </summary>
        private void mnuEdit_Click(object sender, EventArgs e)
        {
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

            // Paste is enabled only when the clipboard holds non-empty text.
            if (Clipboard.ContainsText())
            {
                mnuEditPaste.Enabled = Clipboard.GetText().Length > 0;
            }
            else
            {
                mnuEditPaste.Enabled = false;
            }

            mnuEditRedo.Enabled = txtEditor.Document.UndoRedo.CanRedo;
            mnuEditUndo.Enabled = txtEditor.Document.UndoRedo.CanUndo;
        }

        /// <summary>
        /// Seeds the find/replace dialog with the options kept from the last use, which
        /// LoadWinProperties loads from the settings. Afterwards it copies the dialog's options
        /// back regardless of how the dialog closed, so the next search and SaveWinProperties see
        /// them.
        /// </summary>
        private void mnuEditFindReplace_Click(object sender, EventArgs e)
        {
            var findReplaceOptions = new FindReplaceOptions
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

            var findReplaceForm = new FindReplaceForm(txtEditor, findReplaceOptions);
            findReplaceForm.ShowDialog(this);
            m_strFindText = findReplaceForm.Options.FindText;
            m_bMatchCase = findReplaceForm.Options.MatchCase;
            m_bMatchWholeWord = findReplaceForm.Options.MatchWholeWord;
            m_strReplaceText = findReplaceForm.Options.ReplaceText;
            m_bSearchHiddenText = findReplaceForm.Options.SearchHiddenText;
            m_bSearchInSelection = findReplaceForm.Options.SearchInSelection;
            m_enumSearchType = findReplaceForm.Options.SearchType;
            m_bSearchUp = findReplaceForm.Options.SearchUp;
        }

        private void insertTagPair_Click(object sender, EventArgs e)
        {
            // The sender's Tag must be a string holding an opening and a closing tag separated by
            // '|', such as "<b>|</b>". Reading Tag through reflection lets any sender type with a
            // Tag property use this handler, and a Tag without '|' makes sta[1] throw.
            var sta = ((string)sender.GetType().GetProperty("Tag").GetValue(sender, null)).Split('|');
            txtEditor.ToggleTagsAroundSelection(sta[0], sta[1]);
        }

        private void insertTag_Click(object sender, EventArgs e)
        {
            // Inserts the sender's Tag string as it is, read through reflection so buttons and
            // menu items can share this handler.
            var oPropertyInfo = sender.GetType().GetProperty("Tag");
            InsertTag((string)oPropertyInfo.GetValue(sender, null));
        }

        /// <summary>
        /// Custom colors picked in the dialog replace m_customColors only when OK is pressed;
        /// SaveWinProperties later stores them.
        /// </summary>
        private void color_Click(object sender, EventArgs e)
        {
            var dlgColor = new ColorDialog
            {
                AllowFullOpen = true,
                AnyColor = true,
                CustomColors = m_customColors
            };

            if (dlgColor.ShowDialog(this) == DialogResult.OK)
            {
                m_customColors = dlgColor.CustomColors;
                InsertTag(ColorToHexString(dlgColor.Color));
            }
        }

        /// <summary>
        /// Lowercase hexadecimal digits, indexed by a 4-bit value from 0 to 15.
        /// </summary>
        private static readonly char[] hexDigits =
        {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'
        };

        /// <summary>
        /// Writes R, G and B as two hex digits each, high nibble first, and ignores alpha. Example:
        /// R=255, G=128, B=0 give ff, 80 and 00, so the result is #ff8000.
        /// </summary>
        private static string ColorToHexString(Color color)
        {
            var bytes = new byte[3];
            bytes[0] = color.R;
            bytes[1] = color.G;
            bytes[2] = color.B;
            var chars = new char[bytes.Length * 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                var b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }

            return "#" + new string(chars);
        }

        private void image_Click(object sender, EventArgs e)
        {
            var strTag = MakeImgTag();
            if (strTag != "")
            {
                InsertTag(strTag);
            }
        }

        private void table_Click(object sender, EventArgs e)
        {
            var strTag = MakeTableTag();
            if (strTag != "")
            {
                InsertTag(strTag);
            }
        }

        private void ffButton_Click(object sender, EventArgs e)
        {
            if (QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat)
            {
                var question = (FreeFormatQuestion)QuestionBeingEdited;
                // Skips the five-character "ffvar" prefix that InitFreeFormMenu put in the item
                // name, so ffvar3 gives index 3. Variable types without a case below insert
                // nothing.
                var idxVar = Convert.ToInt32(((ToolStripMenuItem)sender).Name.Substring(5));
                var oVar = question.GetVariable(idxVar);
                switch (oVar.VariableType)
                {
                    case FreeFormatVariableInputType.COMBO:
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
            // Save runs before DialogResult is set, so the edited text is already in EditText when
            // the modal dialog closes.
            Save();
            DialogResult = DialogResult.OK;
        }

        private void cmdGotoLine_Click(object sender, EventArgs e)
        {
            // Empty input only beeps.
            if (txtLineNum.Text.Length == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The entered number is 1-based and checked against the document's line count, while
            // GoToLine takes a 0-based index. Entering 1 therefore moves to index 0.
            if (!txtLineNum.VerifyBetween("Go To Line Number", 1, txtEditor.Document.Lines.Count))
            {
                txtLineNum.Focus();
                return;
            }

            txtEditor.SelectedView.GoToLine(txtLineNum.TextAsLong - 1);
        }

        private void EditMenuItem_Click(object sender, EventArgs e)
        {
            // The sender's Tag must hold an EditCommand, as SyntaxEditorForm_Load sets up for the
            // casing menu items.
            var oEditCommand = (EditCommand)(sender.GetType().GetProperty("Tag").GetValue(sender, null));
            txtEditor.SelectedView.RaiseEditCommand(oEditCommand);
        }

        /// <summary>
        /// Shows the line-number box and Go button on demand; nothing in this form hides them
        /// again.
        /// </summary>
        private void mnuGoToLine_Click(object sender, EventArgs e)
        {
            txtLineNum.Visible = true;
            cmdGotoLine.Visible = true;
            txtLineNum.Focus();
            txtLineNum.SelectAll();
        }

        private void txtLineNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the line box acts like the Go button. Passing null sender and args works
            // because cmdGotoLine_Click uses neither.
            if (e.KeyCode == Keys.Return)
            {
                cmdGotoLine_Click(null, null);
            }
        }

        private void TxtEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.B)
                {
                    txtEditor.ToggleTagsAroundSelection("<b>", "</b>");
                }
                else if (e.KeyCode == Keys.I)
                {
                    txtEditor.ToggleTagsAroundSelection("<i>", "</i>");
                }
                else if (e.KeyCode == Keys.U)
                {
                    txtEditor.ToggleTagsAroundSelection("<u>", "</u>");
                }
            }
        }

        private void cmdPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (PreviewableForm != null)
                {
                    // The owning form must verify before it is saved and the trimmed editor text
                    // is pushed through SaveValFunc. It is verified again before the preview is
                    // shown, so the second check covers the text just pushed. Any exception is
                    // shown as a message instead of propagating.
                    if (PreviewableForm.Verify())
                    {
                        PreviewableForm.Save();
                        SaveValFunc?.Invoke(txtEditor.Text.Trim());
                        if (PreviewableForm.Verify())
                        {
                            PreviewableForm.ShowPreview();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                JintMethods.ShowMessageBox(this,
                    "The following preview error occurred:\n\n" + exc.Message,
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
            }
        }

        private void cmdLanguageSettings_Click(object sender, EventArgs e)
        {
            var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.TextEditorOptions();
            // The options are saved and autocomplete is re-evaluated only when the dialog returns
            // true.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) != true)
            {
                return;
            }

            form.SaveWinProperties();
            RefreshAutocomplete();
        }

        /// <summary>
        /// Autocomplete is enabled only if neither the color prompt nor the HTML prompt is disabled
        /// in the shared TextEditorOptions section. The settings are reloaded first, so values just
        /// saved by the options dialog are read.
        /// </summary>
        private void RefreshAutocomplete()
        {
            GlobalVariablesSingleton.FormSettings.Load();
            autocomplete.Enabled = !GlobalVariablesSingleton.FormSettings.GetSetting<bool>(
                                       m_strSection + "." + m_strNoColorPrompt,
                                       false) &&
                                   !GlobalVariablesSingleton.FormSettings.GetSetting<bool>(
                                       m_strSection + "." + m_strNoHTMLPrompt,
                                       false);
        }
    }
}
