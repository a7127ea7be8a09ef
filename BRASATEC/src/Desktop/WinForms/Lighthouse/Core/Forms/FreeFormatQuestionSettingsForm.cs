/*
 * Lets a user edit one free format question in a modal dialog: its header and footer text, its
 * list of input variables, its custom HTML body and its skip logic. Initialize must run first,
 * because every handler reads the Question and the project it stores. Variable operations (add,
 * duplicate, edit, delete, move, cut, copy, paste) change Question at once and then rebuild the
 * list view from it. The text editors and the HTML editor are copied into Question only by Save,
 * EditQuestionHtml_Click or the preview paths, after Verify has passed. The dialog also builds
 * starter HTML snippets for a chosen variable for the advanced HTML editor, and repairs
 * inconsistent min/max settings after variables are edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

#pragma warning disable 1591

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class FreeFormatQuestionSettingsForm : Form, IPreviewableForm, ISyntaxEditorAdvancedFunctions
    {
        /// <summary>
        /// Name of the root element that wraps copied variables on the clipboard; copy writes it
        /// and paste accepts data only when exactly one element with this name is present.
        /// </summary>
        private const string ClipboardXmlElementName = "freeformatvariables";

        /// <summary>
        /// Project the question belongs to; set by Initialize and used for name checks, previews,
        /// dialogs and the skip editor.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Type offered by default in the next Add dialog; after each successful add it becomes the
        /// type the user just chose.
        /// </summary>
        private FreeFormatVariableInputType _lastAddedVariableType = FreeFormatVariableInputType.RADIO;
        /// <summary>
        /// Base name offered in the next Add dialog, without the question prefix; MangleName makes
        /// it unique before use, and a successful add replaces it with the name part the user
        /// chose.
        /// </summary>
        private string _lastAddedVariableName = "NewVar";

        /// <summary>
        /// Only builds the controls; the form has no question until Initialize is called.
        /// </summary>
        public FreeFormatQuestionSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the dialog to a question and project and fills every tab from the question. It
        /// must be called once before the form is shown, since the other methods dereference
        /// Question and _lighthouseProject.
        /// </summary>
        public void Initialize(FreeFormatQuestion freeFormatQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Question = freeFormatQuestion;
            // The skip editor gets a callback that runs the same Verify-then-Save sequence as OK
            // and reports through the task result whether the question could be saved, so it can
            // refuse to go on when validation fails.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, () =>
            {
                if (Verify())
                {
                    Save();
                    return Task.FromResult(true);
                }
                return Task.FromResult(false);
            });

            Text = "Free Format Question - " + Question.Name;

            // The HTML language is set on the document before text is loaded, so the question HTML
            // is shown with HTML highlighting.
            _questionHtmlSyntaxEditor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            // Each header/footer editor also gets a callback that writes edited text straight into
            // the matching FormattedText of the question; Save later replaces the whole
            // FormattedText objects from the editors.
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => { Question.Header1Text.Text = newValue; });
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => { Question.Header2Text.Text = newValue; });
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => { Question.FooterText.Text = newValue; });
            _questionHtmlSyntaxEditor.Text = Question.UserHTML;

            // The list is built without restoring a selection, because nothing was selected yet;
            // the first variable is then selected so the edit and delete buttons start enabled
            // when variables exist.
            RefreshVariablesListView(false);
            if (_variablesListView.Items.Count > 0)
            {
                _variablesListView.Items[0].Selected = true;
            }
            // Runs after the selection is set, so the enabled state of the buttons matches the
            // initial selection and the 850-variable cap.
            UpdateVariableButtons();
        }

        public FreeFormatQuestion Question { get; private set; }

        /// <summary>
        /// Checks the HTML first and then the skip logic, stops at the first failure and switches
        /// to the tab holding the problem so the user sees it; true only when both checks pass.
        /// </summary>
        public bool Verify()
        {
            if (!CheckForBadTag(_questionHtmlSyntaxEditor))
            {
                _tabs.SelectedTab = _variablesTabPage;
                return false;
            }

            if (!_skipEditorView.Verify())
            {
                _tabs.SelectedTab = _skipLogicTabPage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the edited header, footer and HTML editor contents into Question. Variables and
        /// advanced settings are not handled here because their handlers already wrote them into
        /// Question.
        /// </summary>
        public void Save()
        {
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;
            Question.UserHTML = _questionHtmlSyntaxEditor.Text;
        }

        /// <summary>
        /// Previews the question alone: a copy of the project with no questions gets a clone of
        /// this question, which is then at position 0, the index handed to ShowPreview. Cloning
        /// keeps the preview from changing the real project or question.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                // A cancelled preview and an IgnoredException are swallowed here; any other
                // exception goes up to the caller, which shows it in a message.
                var project = _lighthouseProject.GetCloneWithEmptyQuestionList();
                project.QuestionManager.Add(Question.Clone());
                project.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
                // ignore user break
            }
            catch (IgnoredException)
            {
            }
        }

        bool ISyntaxEditorAdvancedFunctions.SupportsPreview => true;

        /// <summary>
        /// Preview request from the advanced HTML editor. The current form state is verified and
        /// saved first, then the editor's text replaces the question HTML in both Question and the
        /// form's editor, and Verify runs again because the new text may contain forbidden tags
        /// before the preview is shown.
        /// </summary>
        void ISyntaxEditorAdvancedFunctions.PreviewExecute(string text)
        {
            try
            {
                if (Verify())
                {
                    Save();
                    Question.UserHTML = text;
                    _questionHtmlSyntaxEditor.Text = text;
                    if (Verify())
                    {
                        ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in verifying, saving or previewing is reported as a message rather
                // than passed back to the editor.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
            }
        }

        #region FreeFormat Insert

        bool ISyntaxEditorAdvancedFunctions.SupportsFreeFormat => true;

        /// <summary>
        /// Yields the full names of the variables in question order; the position of a name here is
        /// the index later passed to CreateTagForVariable.
        /// </summary>
        IEnumerable<string> ISyntaxEditorAdvancedFunctions.GetFreeFormatVariableNames()
        {
            for (int i = 0; i < Question.VariableCount; i++)
            {
                yield return Question.GetVariable(i).Name;
            }
        }

        /// <summary>
        /// Builds an HTML snippet for the variable at variableIndex for insertion into the question
        /// HTML. Text, text area, numeric and hidden variables give a fixed tag; combo, check box
        /// and radio variables first ask the user for details, and null is returned when that
        /// dialog is cancelled. An unknown variable type throws NotImplementedException.
        /// </summary>
        string ISyntaxEditorAdvancedFunctions.CreateTagForVariable(int variableIndex)
        {
            // Shared by check box and radio variables: asks for the table layout (and, for radio,
            // the option count) and writes one script tag per response, numbered from 1.
            string CreateSelectTags(IFreeFormatVariable freeFormatVariable)
            {
                // The dialog is given the variable's type, cast to the type the dialog expects, so
                // it can offer the settings that fit that type.
                var createTagsForm = new BRASATEC.ZaldeVia.Forms.dlgCreateFFSelectTags {VarType = (EFreeFormatVariableType.Enum)freeFormatVariable.VariableType};
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(createTagsForm, true) != true)
                {
                    return null;
                }

                // For types other than check box or radio the switch below sets nothing, leaving
                // zero responses and an empty type name.
                var numResponses = 0;
                var typeName = string.Empty;
                var needsSpecialNumericFormatting = false;

                switch (freeFormatVariable.VariableType)
                {
                    // A check box variable already knows its number of checks, so the option count
                    // from the dialog is not used for it.
                    case FreeFormatVariableInputType.CHECK_BOX:
                        var freeFormatVariableCheckBox = (FreeFormatVariableCheckBox)freeFormatVariable;
                        numResponses = freeFormatVariableCheckBox.NumChecks;
                        typeName = "CheckSelect";
                        break;
                    case FreeFormatVariableInputType.RADIO:
                        var freeFormatVariableRadio = (FreeFormatVariableRadio)freeFormatVariable;
                        // Radio variables whose data type is Text get quoted response values, so
                        // the second response is written as "2" with quotes, while numeric data
                        // keeps a bare 2.
                        needsSpecialNumericFormatting = freeFormatVariableRadio.DataType == LegacyDataType.Text;
                        numResponses = createTagsForm.NumOptions;
                        typeName = "RadioSelect";
                        break;
                }

                var output = new System.Text.StringBuilder();
                // Vertical gives one table row per response with a label cell, Horizontal gives
                // one row with an input cell per response, and any other layout gives a plain div
                // per response.
                switch ((FreeFormatTableLayoutDirection)createTagsForm.TableLayout)
                {
                    case FreeFormatTableLayoutDirection.Vertical:
                        output.AppendLine("<table>");

                        for (var i = 0; i < numResponses; i++)
                        {
                            var responseValue = !needsSpecialNumericFormatting ? (i+1).ToString() : string.Format("\"{0}\"", (i + 1));
                            output.AppendLine("\t<tr class=\"clickable\">");
                            output.AppendLine("\t\t<td class=\"input_cell\">");
                            // For a radio named Q1_Color with text data, the first row holds
                            // [%RadioSelect(Q1_Color, "1")%].
                            output.AppendLine("\t\t\t[%" + typeName + "(" + freeFormatVariable.Name + ", " + responseValue + ")%]");
                            output.AppendLine("\t\t</td>");
                            output.AppendLine("\t\t<td>");
                            // The label's for attribute joins the variable name and the response
                            // number, so it matches the id of the input generated by the script
                            // tag; the number is used without quotes even for quoted values.
                            var inputId = freeFormatVariable.Name + "_" + (i + 1);
                            output.AppendLine(string.Format("\t\t\t<label for=\"{0}\" id=\"{1}_label\">ResponseOption_{2}</label>", inputId, inputId, i + 1));
                            output.AppendLine("\t\t</td>");
                            output.AppendLine("\t</tr>");
                        }

                        output.AppendLine("</table>");
                        break;
                    case FreeFormatTableLayoutDirection.Horizontal:
                        output.AppendLine("<table>");
                        output.AppendLine("\t<tr>");
                        for (var i = 0; i < numResponses; i++)
                        {
                            // Same response value rule as the vertical layout; horizontal cells
                            // carry no label.
                            var responseValue = !needsSpecialNumericFormatting ? (i+1).ToString() : string.Format("\"{0}\"", (i + 1));
                            output.AppendLine("\t\t<td class=\"input_cell clickable\">");
                            output.AppendLine("\t\t\t[%" + typeName + "(" + freeFormatVariable.Name + ", " + responseValue + ")%]");
                            output.AppendLine("\t\t</td>");
                        }
                        output.AppendLine("\t</tr>");
                        output.AppendLine("</table>");
                        break;
                    default:
                        for (var i = 0; i < numResponses; i++)
                        {
                            var responseValue = !needsSpecialNumericFormatting ? (i+1).ToString() : string.Format("\"{0}\"", (i + 1));
                            output.AppendLine("<div class=\"input_cell clickable\">");
                            output.AppendLine("\t[%" + typeName + "(" + freeFormatVariable.Name + ", " + responseValue + ")%]");
                            output.AppendLine("</div>");
                        }
                        break;
                }

                return output.ToString();
            }

            // Asks how many options the select box should have. Cancel, or an empty or blank
            // answer, returns null; an answer that is not an integer or is longer than four
            // characters shows a message and calls this method again, so the user is asked until a
            // valid count or a cancel.
            string MakeComboboxInput(FreeFormatVariableComboBox freeFormatVariableComboBox)
            {
                var form = new SelectTagResponseOptionsForm();
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) != true)
                {
                    return null;
                }
                var responseOptions = form.Response.Trim();
                if (string.IsNullOrWhiteSpace(responseOptions))
                {
                    return null;
                }
                if (!int.TryParse(responseOptions, out _))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter a numeric value.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    return MakeComboboxInput(freeFormatVariableComboBox);
                }
                // The length check caps the count at four digits, so 9999 is accepted and 10000 is
                // rejected.
                if (responseOptions.Length > 4)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter a number no larger than 9999.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    return MakeComboboxInput(freeFormatVariableComboBox);
                }
                var responseCount = int.Parse(responseOptions);
                var output = new System.Text.StringBuilder();
                // The select's name and id are both the full variable name. For a count of 2 the
                // output has an empty-valued "Please select" option first, then options with
                // values 1 and 2.
                output.AppendLine("<select name=\"" + freeFormatVariableComboBox.Name + "\" id=\"" + freeFormatVariableComboBox.Name + "\">");
                output.AppendLine("  <option selected value=\"\"> Please select </option>");
                for (var i = 0; i < responseCount; i++)
                {
                    output.AppendLine(string.Format("  <option value=\"{0}\"> Response_Option_{1} </option>", i + 1, i + 1));
                }
                output.AppendLine("</select>");
                return output.ToString();
            }

            string MakeTextAreaInput(FreeFormatVariableTextArea freeFormatVariableTextArea)
            {
                // Name and id are both the full variable name; the size of the text area is fixed.
                return "<textarea name=\"" + freeFormatVariableTextArea.Name + "\" id=\"" + freeFormatVariableTextArea.Name + "\" rows=\"5\" cols=\"80\" wrap=\"virtual\"></textarea>";
            }

            string MakeTextInput(FreeFormatVariableText freeFormatVariableText)
            {
                // MaxChars is used both as maxlength and as the visible size of the box.
                return "<input name=\"" + freeFormatVariableText.Name + "\" id=\"" + freeFormatVariableText.Name + "\" type=\"text\" maxlength=\"" + freeFormatVariableText.MaxChars + "\" size=\"" + freeFormatVariableText.MaxChars + "\">";
            }

            string MakeNumericInput(FreeFormatVariableNumeric freeFormatVariableNumeric)
            {
                // Integer-only variables get type tel and variables that allow decimals get type
                // text; both carry the numeric_input class.
                return "<input name=\"" + freeFormatVariableNumeric.Name + "\" id=\"" + freeFormatVariableNumeric.Name + "\" class=\"numeric_input\" type=\"" + (freeFormatVariableNumeric.AllowDecimals ? "text" : "tel") + "\" size=\"5\">";
            }

            string MakeCheckBoxInput(FreeFormatVariableCheckBox freeFormatVariableCheckBox)
            {
                return CreateSelectTags(freeFormatVariableCheckBox);
            }

            string MakeRadioInput(FreeFormatVariableRadio freeFormatVariableRadio)
            {
                return CreateSelectTags(freeFormatVariableRadio);
            }

            string MakeHiddenInput(FreeFormatVariableHidden freeFormatVariableHidden)
            {
                // The hidden input starts with an empty value.
                return "<input name=\"" + freeFormatVariableHidden.Name + "\" id=\"" + freeFormatVariableHidden.Name + "\" type=\"hidden\" value=\"\">";
            }

            // The variable's own type decides which builder runs; each case casts to the class
            // that matches that type.
            var freeFormatVariable = Question.GetVariable(variableIndex);
            switch (freeFormatVariable.VariableType)
            {
                case FreeFormatVariableInputType.COMBO:
                    return MakeComboboxInput((FreeFormatVariableComboBox)freeFormatVariable);
                case FreeFormatVariableInputType.TEXT_AREA:
                    return MakeTextAreaInput((FreeFormatVariableTextArea)freeFormatVariable);
                case FreeFormatVariableInputType.TEXT:
                    return MakeTextInput((FreeFormatVariableText)freeFormatVariable);
                case FreeFormatVariableInputType.NUMERIC:
                    return MakeNumericInput((FreeFormatVariableNumeric)freeFormatVariable);
                case FreeFormatVariableInputType.CHECK_BOX:
                    return MakeCheckBoxInput((FreeFormatVariableCheckBox)freeFormatVariable);
                case FreeFormatVariableInputType.RADIO:
                    return MakeRadioInput((FreeFormatVariableRadio)freeFormatVariable);
                case FreeFormatVariableInputType.Hidden:
                    return MakeHiddenInput((FreeFormatVariableHidden)freeFormatVariable);
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Routes the F1 help request to the same topic logic as the help button and marks it
        /// handled so the default help behaviour does not also run.
        /// </summary>
        private void FreeFormatQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpButton_Click(sender, hlpevent);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Keeps the enabled state of the variable buttons in step with the selection.
        /// </summary>
        private void VariablesListView_SelectionIndexChanged(object sender, EventArgs e)
        {
            UpdateVariableButtons();
        }

        /// <summary>
        /// Keyboard shortcuts for the variable list: Ctrl+X, Ctrl+C and Ctrl+V cut, copy and paste
        /// selected variables through the clipboard, and Delete removes the selection after the
        /// usual prompt.
        /// </summary>
        private void VariablesListView_KeyDown(object sender, KeyEventArgs eventArgs)
        {
            if (eventArgs.Control && eventArgs.KeyCode == Keys.X)
            {
                // Cut deletes only when the copy reached the clipboard, and deletes without a
                // prompt because the user asked for the removal by cutting.
                if (AddVariablesToClipboard())
                {
                    DeleteVariables(false);
                }
            }
            else if (eventArgs.Control && eventArgs.KeyCode == Keys.C)
            {
                AddVariablesToClipboard();
            }
            else if (eventArgs.Control && eventArgs.KeyCode == Keys.V)
            {
                try
                {
                    // Pasted variables go right after the last selected item, or at the end when
                    // nothing is selected; with items 0..4 and item 2 selected, pasting starts at
                    // 3.
                    var insertIndex =
                        _variablesListView.SelectedIndices.Count > 0
                        ? _variablesListView.SelectedIndices[_variablesListView.SelectedIndices.Count - 1] + 1
                        : _variablesListView.Items.Count;
                    var firstVariablePastedIndex = insertIndex;

                    // The clipboard data is read with no project path; when it holds no XML the
                    // paste ends with a beep.
                    var data = new SawtoothClipboardData(null);
                    data.GetClipboardData();
                    if (data.Xml == null)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        return;
                    }

                    // Data is taken only when there is exactly one root element with the expected
                    // name; otherwise the key press does nothing.
                    var variablesXElements = data.Xml.Elements(ClipboardXmlElementName);
                    if (variablesXElements.Count() == 1)
                    {
                        // Each child node is cast to XElement; a node of any other kind makes the
                        // cast throw, which ends up in the catch below as a warning message.
                        var variableXelements = variablesXElements.First().Nodes().Cast<XElement>();

                        // The cap is checked before each insert, so a paste that would go past 850
                        // keeps the variables inserted so far and stops with a message.
                        foreach (var variableXelement in variableXelements)
                        {
                            // Check to see if the paste will exceed our maximum allowed.
                            if (Question.VariableCount >= 850)
                            {
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Reached maximum of {0} free format variables allowed.", 850), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                                break;
                            }

                            // The element's local name decides which variable class is created,
                            // and the element then fills in its settings.
                            var variableToInsert = variableXelement.Name.LocalName.FromClipboardXmlName();
                            ((IClipboardXml)variableToInsert).SetElement(variableXelement);

                            // Ensure that the variable name is unique in this questionnaire
                            string prefix;
                            string variableName;
                            SplitName(variableToInsert.Name, out prefix, out variableName);
                            // The pasted name is rebuilt with this question's name as prefix and a
                            // name part made unique here, so variables copied from another
                            // question or pasted twice do not clash.
                            variableToInsert.Name = Question.Name + "_" + MangleName(variableName);

                            Question.InsertVariable(insertIndex, variableToInsert);
                            insertIndex++;
                        }

                        // After rebuilding the list, only the newly pasted range from
                        // firstVariablePastedIndex up to the final insertIndex is selected.
                        RefreshVariablesListView(false);
                        _variablesListView.UnselectAll();
                        for (var i = firstVariablePastedIndex; i < insertIndex; i++)
                        {
                            _variablesListView.Select(i, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while pasting variables:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
            }
            else if (eventArgs.KeyData == Keys.Delete)
            {
                // Routed through the button handler so Delete asks for confirmation, unlike cut.
                DeleteVariablesButton_Click(_deleteVariablesButton, EventArgs.Empty);
            }
        }

        private void VariablesListView_DoubleClick(object sender, EventArgs e)
        {
            EditVariableButton_Click(sender, e);
        }

        /// <summary>
        /// Adds one variable through the Add dialog, starting from the last used type and name.
        /// Nothing changes when the cap of 850 is reached or the dialog is cancelled.
        /// </summary>
        private void AddVariableButton_Click(object sender, EventArgs e)
        {
            if (Question.VariableCount >= 850)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("A maximum of {0} Free Format Variables are allowed.", 850), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            var index = -1;
            if (_variablesListView.SelectedIndices.Count > 0)
            {
                // With a selection the new variable goes after the highest selected index, e.g.
                // selection {1, 3} gives 4.
                index = _variablesListView.SelectedIndices.Cast<int>().Max() + 1;
            }
            if (index == -1)
            {
                // With no selection the index is the last item's position, or 0 for an empty list;
                // with 3 items it is 2.
                index = Math.Max(_variablesListView.Items.Count - 1, 0);
            }

            var freeFormatVariable = _lastAddedVariableType.ToVariable();
            // The default name is made unique among the variables' name parts before the dialog
            // shows it.
            freeFormatVariable.Name = MangleName(_lastAddedVariableName);

            // The dialog receives the question prefix, the names already in use and a one-element
            // array holding the new variable, and it hands back the edited variable in the same
            // array.
            var addFreeFormatVariableForm = new AddFreeFormatVariableForm(_lighthouseProject) { QuestionNamePrefix = Question.Name + "_", NameManager = GetNames(), Variables = new IFreeFormatVariable[] { freeFormatVariable } };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(addFreeFormatVariableForm, true) == true)
            {
                freeFormatVariable = addFreeFormatVariableForm.Variables.Single();
                Question.InsertVariable(index, freeFormatVariable);
                RefreshVariablesListView(false);
                _variablesListView.Select(index, true);
                // The chosen name part and type become the defaults for the next add.
                _lastAddedVariableName = GetVariableName(freeFormatVariable.Name);
                _lastAddedVariableType = freeFormatVariable.VariableType;
                _lighthouseProject.CalvaVelManager.RefreshCache(default(SymbolTableType));
            }
        }

        /// <summary>
        /// Inserts a copy of each selected variable after the highest selected index, with a unique
        /// name part, and then selects the copies.
        /// </summary>
        private void DuplicateVariableButton_Click(object sender, EventArgs e)
        {
            // The clone keeps the source's prefix and gets a name part that GetNames does not
            // already hold, so a copy of Q1_Age gets Q1_ plus a new unique part.
            void DuplicateVariable(int variableIndex, int insertIndex)
            {
                var duplicateVariable = Question.GetVariable(variableIndex).Clone();
                string prefixName;
                string variableName;
                SplitName(duplicateVariable.Name, out prefixName, out variableName);
                duplicateVariable.Name = prefixName + "_" + MangleName(variableName);
                Question.InsertVariable(insertIndex, duplicateVariable);
            }

            if (_variablesListView.SelectedItems.Count < 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more Free Format Variables to copy.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }
            // The cap is checked for the whole batch up front, so duplicating either creates all
            // copies or none.
            if (Question.VariableCount + _variablesListView.SelectedItems.Count > 850)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Maximum of {0} Free Format Variables allowed.", 850), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            var index = -1;
            if (_variablesListView.SelectedIndices.Count > 0)
            {
                index = _variablesListView.SelectedIndices.Cast<int>().Max() + 1;
            }

            // Remembers where the copies begin so that only they are selected once the list is
            // rebuilt.
            var firstInsertedIndex = index;
            for (var i = 0; i < _variablesListView.SelectedIndices.Count; i++)
            {
                DuplicateVariable(_variablesListView.SelectedIndices[i], index);
                index++;
            }
            RefreshVariablesListView(false);
            _variablesListView.UnselectAll();
            for (var i = firstInsertedIndex; i < index; i++)
            {
                _variablesListView.Select(i, false);
            }
        }

        /// <summary>
        /// Edits the selected variables together in the variable dialog, working on clones so
        /// Cancel leaves the question unchanged; on OK each clone replaces its original and is
        /// checked for inconsistent limits.
        /// </summary>
        private void EditVariableButton_Click(object sender, EventArgs e)
        {
            if (_variablesListView.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more variables to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            // The names of the variables being edited are taken out of the name set so the dialog
            // does not reject a variable for keeping its own name.
            var names = GetNames();
            var variables = new IFreeFormatVariable[_variablesListView.SelectedItems.Count];
            for (var i = 0; i < _variablesListView.SelectedIndices.Count; i++)
            {
                variables[i] = Question.GetVariable(_variablesListView.SelectedIndices[i]).Clone();
                names.Remove(GetVariableName(variables[i].Name));
            }

            var addFreeFormatVariableForm = new AddFreeFormatVariableForm(_lighthouseProject) { QuestionNamePrefix = Question.Name + "_", NameManager = names, Variables = variables };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(addFreeFormatVariableForm, true) == true)
            {
                // Shared across the loop, so answering No to one warning silences warnings for the
                // rest of this edit.
                var showWarnings = true;

                // The selected indices are copied before the loop; the dialog returns the
                // variables in the order it received them, which matches these indices.
                var selectedIndices = _variablesListView.SelectedIndices.Cast<int>().ToArray();
                for (var i = 0; i < selectedIndices.Length; i++)
                {
                    variables = addFreeFormatVariableForm.Variables;
                    Question.SetVariable(selectedIndices[i], variables[i]);
                    VerifyVariable(variables[i], ref showWarnings);
                }

                // Rebuilt with the selection restored, since the edited variables stay in their
                // positions.
                RefreshVariablesListView();
                UpdateVariableButtons();
            }
        }

        private void DeleteVariablesButton_Click(object sender, EventArgs e)
        {
            DeleteVariables();
        }

        /// <summary>
        /// Moves each selected variable up one place. Nothing moves when nothing is selected or the
        /// first item is selected, so no variable can be pushed past the top.
        /// </summary>
        private void MoveVariablesUpButton_Click(object sender, EventArgs e)
        {
            var indicesToMove = _variablesListView.SelectedIndices.Cast<int>().ToArray();
            if (indicesToMove.Length == 0 || indicesToMove.Contains(0))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            // Indices are handled from lowest to highest, so a variable moves into the slot just
            // vacated by the one above it; e.g. {2, 3} becomes {1, 2}.
            for (var i = 0; i < indicesToMove.Length; i++)
            {
                Question.MoveUpVariable(indicesToMove[i]);
                --indicesToMove[i];
            }
            RefreshVariablesListView(false);
            _variablesListView.UnselectAll();
            foreach (var index in indicesToMove)
            {
                _variablesListView.Select(index, false);
            }
        }

        /// <summary>
        /// Moves each selected variable down one place, refused with a beep when nothing is
        /// selected or the last item is selected.
        /// </summary>
        private void MoveVariablesDownButton_Click(object sender, EventArgs e)
        {
            var indicesToMove = _variablesListView.SelectedIndices.Cast<int>().ToArray();
            if (indicesToMove.Length == 0 || indicesToMove.Contains(_variablesListView.Items.Count - 1))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            // Indices are handled from highest to lowest, so a lower selected item never moves
            // onto one that has yet to move; e.g. {1, 2} becomes {2, 3}.
            for (var i = indicesToMove.Length - 1; i >= 0; i--)
            {
                Question.MoveDownVariable(indicesToMove[i]);
                ++indicesToMove[i];
            }
            RefreshVariablesListView(false);
            _variablesListView.UnselectAll();
            foreach (var index in indicesToMove)
            {
                _variablesListView.Select(index, false);
            }
        }

        /// <summary>
        /// Opens the full HTML editor on the current HTML text. The headers and footer are written
        /// into Question first so the editor, which is given the question and this form for
        /// previews, sees the current text.
        /// </summary>
        private void EditQuestionHtml_Click(object sender, EventArgs e)
        {
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _questionHtmlSyntaxEditor.Text, Language = LanguageSyntaxSingletons.HtmlLanguage, QuestionBeingEdited = Question, PreviewableForm = this };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true) == true)
            {
                // On OK the edited HTML goes into both the question and the inline editor so they
                // stay the same.
                Question.UserHTML = _questionHtmlSyntaxEditor.Text = syntaxEditorForm.EditText;
            }
        }

        /// <summary>
        /// Picks the help topic from the open tab: the skip logic tab at index 2 has its own topic,
        /// and the question text and variables tabs share the free format topic.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            string topic;
            switch (_tabs.SelectedIndex)
            {
                case 0:
                case 1:
                    topic = "free-format-questions";
                    break;
                case 2:
                    topic = "skip-logic";
                    break;
                default:
                    topic = "free-format-questions";
                    break;
            }

            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(topic);
        }

        /// <summary>
        /// Renames the question through the project, then updates every place that shows the name:
        /// the title, the skip editor and the variable list, since each variable's displayed full
        /// name carries the question name.
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            Question.RenameQuestion(_lighthouseProject);
            Text = "Free Format Question - " + Question.Name;
            _skipEditorView.RenameQuestion(Question.Name);
            RefreshVariablesListView();
        }

        /// <summary>
        /// Opens the advanced settings with the question's HTML head and JavaScript settings and
        /// writes all four values back only when the user confirms.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var advancedForm = new AdvancedQuestionnaireSettingsForm();
            advancedForm.Initialize(_lighthouseProject, false, true, true, "", Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(advancedForm, true) == true)
            {
                Question.HtmlHead = advancedForm.HtmlHead;
                Question.CallJavaScript = advancedForm.CallJavaScript;
                Question.JavaScriptCallOrder = advancedForm.JavaScriptCallOrder;
                Question.JavaScript = advancedForm.JavaScript;
            }
        }

        /// <summary>
        /// Verifies and saves before previewing so the preview reflects what is on screen; errors
        /// are shown as a warning message.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }

        /// <summary>
        /// Closes with OK only when Verify passes; otherwise Verify has already switched to the
        /// failing tab and the dialog stays open.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Sets Cancel without calling Save, so editor text is not copied back; changes that
        /// handlers already wrote into Question, such as variable edits, remain there.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Implementation Methods

        /// <summary>
        /// Serializes each selected variable's XML under one root element and puts it on the
        /// clipboard with the project path. Returns false, after a beep, when nothing is selected,
        /// and also when the clipboard could not be set, in which case the earlier clipboard
        /// contents are put back.
        /// </summary>
        private bool AddVariablesToClipboard()
        {
            if (_variablesListView.SelectedIndices.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return false;
            }
            var oldDataObject = System.Windows.Forms.Clipboard.GetDataObject();
            var data = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
            var variableXelements = new XElement(ClipboardXmlElementName);
            foreach (var index in _variablesListView.SelectedIndices.Cast<int>())
            {
                var variable = Question.GetVariable(index);
                variableXelements.Add(((IClipboardXml)variable).GetElement());
            }
            data.Xml.Add(variableXelements);
            var clipboardSet = data.SetClipboardData(null);
            if (!clipboardSet)
            {
                System.Windows.Forms.Clipboard.SetDataObject(oldDataObject);
            }
            return clipboardSet;
        }

        /// <summary>
        /// Deletes the selected variables. With prompt true the user confirms first, and the
        /// message names the single variable or counts the selection; cut passes false to skip
        /// that.
        /// </summary>
        private void DeleteVariables(bool prompt = true)
        {
            if (_variablesListView.SelectedItems.Count <= 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more free format variables to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            if (prompt)
            {
                string message;
                switch (_variablesListView.SelectedItems.Count)
                {
                    case 1:
                        message = "Are you sure you want to delete '" + Question.GetVariable(_variablesListView.SelectedIndices[0]).Name + "'?";
                        break;
                    case 2:
                        message = "Are you sure you want to delete BOTH of the selected free format variables?";
                        break;
                    default:
                        message = string.Format("Are you sure you want to delete ALL {0} of the selected free format variables?", _variablesListView.SelectedItems.Count);
                        break;
                }
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                {
                    return;
                }
            }

            // Deleted from the highest index down so the lower indices still to be deleted keep
            // pointing at the same variables.
            for (var i = _variablesListView.SelectedIndices.Count - 1; i >= 0; i--)
            {
                Question.DeleteVariable(_variablesListView.SelectedIndices[i]);
            }
            RefreshVariablesListView(false);
            _variablesListView.UnselectAll();
            UpdateVariableButtons();
        }

        /// <summary>
        /// Builds a name set from the name part of every variable, without the question prefix, so
        /// uniqueness is checked only among the variables of this question.
        /// </summary>
        private NameManager GetNames()
        {
            var generatedName = "";
            var nameManager = new NameManager();
            for (var i = 0; i < Question.VariableCount; i++)
            {
                nameManager.TryAdd(GetVariableName(Question.GetVariable(i).Name), NameType.Question, out generatedName, true);
            }
            return nameManager;
        }

        /// <summary>
        /// Splits at underscores: the first part is the prefix and the second the variable name, so
        /// Q1_Age gives Q1 and Age. A name with no underscore keeps the whole name and an empty
        /// prefix.
        /// </summary>
        private void SplitName(string fullName, out string prefixName, out string variableName)
        {
            prefixName = string.Empty;
            variableName = fullName;
            var split = fullName.Split(new[] { '_' });
            if (split.Length > 1)
            {
                prefixName = split[0];
                variableName = split[1];
            }
        }

        /// <summary>
        /// Returns a unique version of the name part among this question's variables; if the name
        /// manager cannot make one from the given name, it makes one from NewVar instead.
        /// </summary>
        private string MangleName(string variableName)
        {
            var nameManager = GetNames();
            string generatedName;
            if (!nameManager.TryGetUnique(variableName, NameType.Question, out generatedName, out variableName))
            {
                nameManager.TryGetUnique("NewVar", NameType.Question, out generatedName, out variableName);
            }
            return variableName;
        }
        /// <summary>
        /// Returns only the part after the question prefix, as split by SplitName.
        /// </summary>
        private string GetVariableName(string fullName)
        {
            string variableName;
            string prefixName;
            SplitName(fullName, out prefixName, out variableName);
            return variableName;
        }

        /// <summary>
        /// Rebuilds every list row from Question, numbering from 1, so row 0 shows as "1.Q1_Age".
        /// When restoreSelection is true the previous indices are selected again, skipping any that
        /// no longer exist after the list shrank.
        /// </summary>
        private void RefreshVariablesListView(bool restoreSelection = true)
        {
            int[] indices = null;
            if (restoreSelection && _variablesListView.SelectedIndices.Count > 0)
            {
                indices = _variablesListView.SelectedIndices.Cast<int>().ToArray();
            }

            _variablesListView.Items.Clear();
            for (var i = 0; i < Question.VariableCount; i++)
            {
                var freeFormatVariable = Question.GetVariable(i);
                var listViewItem = new ListViewItem(new[]
                {
                    string.Format("{0}.{1}", (i + 1), freeFormatVariable.Name),
                    freeFormatVariable.VariableType.ToDescription()
                });
                _variablesListView.Items.Add(listViewItem);
            }

            if (indices != null)
            {
                _variablesListView.UnselectAll();
                foreach (var index in indices)
                {
                    if (index >= 0 && index < _variablesListView.Items.Count)
                    {
                        _variablesListView.Select(index, false);
                    }
                }
            }
        }

        /// <summary>
        /// Enables the buttons under the same rules their handlers check: add below 850 variables,
        /// the selection-based buttons only with a selection, and the move buttons only when no
        /// selected item is already at the edge they would move past.
        /// </summary>
        private void UpdateVariableButtons()
        {
            var indices = _variablesListView.SelectedIndices.Cast<int>().ToArray();
            _addVariableButton.Enabled = Question.VariableCount < 850;
            _duplicateVariablesButton.Enabled = indices.Any();
            _editVariablesButton.Enabled = indices.Any();
            _deleteVariablesButton.Enabled = indices.Any();
            _moveVariablesUpButton.Enabled = indices.Any() && !indices.Contains(0);
            _moveVariablesDownButton.Enabled = indices.Any() && !indices.Contains(_variablesListView.Items.Count - 1);
        }

        /// <summary>
        /// Refuses HTML that contains page-level tags (BODY, HTML, FORM and HEAD, opening or
        /// closing, in any case). The first tag found is selected in the editor, a message is shown
        /// and false is returned.
        /// </summary>
        private static bool CheckForBadTag(SyntaxEditor syntaxEditor)
        {
            // Throws after showing the message so the outer method stops at the first tag found
            // and returns false from its catch.
            void CheckForBadTag(string strTag)
            {
                // The position is shifted by one so that 0 means not found; a tag at the very
                // start gives 1.
                var index = (syntaxEditor.Text.IndexOf(strTag, StringComparison.OrdinalIgnoreCase) + 1);
                if (index == 0)
                {
                    return;
                }
                LighthouseApplicationSingleton.Instance.DialogService.Present(strTag + "> tags should not appear in your HTML", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                // The selection starts at the tag and ends one character past it, covering for
                // example "<BODY" plus the character that follows.
                syntaxEditor.SelectedView.Selection.StartOffset = index - 1;
                syntaxEditor.SelectedView.Selection.EndOffset = index + strTag.Length;
                syntaxEditor.Focus();
                throw new Exception();
            }

            try
            {
                CheckForBadTag("<BODY");
                CheckForBadTag("</BODY");
                CheckForBadTag("<HTML");
                CheckForBadTag("</HTML");
                CheckForBadTag("<FORM");
                CheckForBadTag("</FORM");
                CheckForBadTag("<HEAD");
                CheckForBadTag("</HEAD");
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Repairs contradictory limits on a variable in place, showing a Yes/No note for each
        /// repair while showWarnings is true; answering No sets showWarnings to false for the
        /// caller's later calls.
        /// </summary>
        internal static void VerifyVariable(IFreeFormatVariable freeFormatVariable, ref bool showWarnings)
        {
            switch (freeFormatVariable.VariableType)
            {
                case FreeFormatVariableInputType.CHECK_BOX:
                {
                    var checkBoxVariable = (FreeFormatVariableCheckBox)freeFormatVariable;
                    int maxChecks;
                    int minChecks;
                    // Only applies when checks are forced and both limits parse as integers; max 2
                    // with min 4 leaves both at 4.
                    if (checkBoxVariable.ForceChecks && int.TryParse(checkBoxVariable.MaxChecks, out maxChecks) && int.TryParse(checkBoxVariable.MinChecks, out minChecks) && maxChecks < minChecks)
                    {
                        checkBoxVariable.MaxChecks = checkBoxVariable.MinChecks;
                        if (showWarnings)
                        {
                            var message = "Variable \"" + checkBoxVariable.Name + "\" had an error with its number of checks parameters. Its minimum number of checks was greater than its maximum number of checks. The minimum and maximum values have both been set to " + checkBoxVariable.MinChecks + ". Would you like to see similar warnings for other changes made during this edit session?";
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.No)
                            {
                                showWarnings = false;
                            }
                        }
                    }
                    break;
                }
                case FreeFormatVariableInputType.NUMERIC:
                {
                    var numericVariable = (FreeFormatVariableNumeric)freeFormatVariable;
                    double maxValue;
                    double minValue;
                    // Both limits must parse as numbers; if either does not, neither the range nor
                    // the N/A value is checked.
                    if (NumericHelpers.IsDouble(numericVariable.MaxValue, out maxValue, false) && NumericHelpers.IsDouble(numericVariable.MinValue, out minValue, false))
                    {
                        // Max 5 with min 10 sets the max text to "10".
                        if (maxValue < minValue)
                        {
                            numericVariable.MaxValue = numericVariable.MinValue;
                            if (showWarnings)
                            {
                                var message = "Variable \"" + numericVariable.Name + "\" had an error with its minimum and maximum verification values. The minimum value must be less than or equal to the maximum value. Both values have been set to " + numericVariable.MinValue + ". Would you like to see similar warnings for other changes made during this Edit Session?";
                                if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.No)
                                {
                                    showWarnings = false;
                                }
                            }
                        }

                        // An N/A value that falls inside the min..max range is cleared, since it
                        // could not be told apart from a real answer; with range 1..10, an N/A of
                        // 5 is removed while 99 is kept.
                        double naValue;
                        if (NumericHelpers.IsDouble(numericVariable.NAValue, out naValue, false) && naValue <= maxValue && naValue >= minValue)
                        {
                            numericVariable.NAValue = string.Empty;
                            if (showWarnings)
                            {
                                var message = "Variable \"" + numericVariable.Name + "\" had an error with its N/A value. The N/A value cannot be between the minimum value and the maximum value. The N/A value has been removed. Would you like to see similar warnings for other changes made during this Edit Session?";
                                if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.No)
                                {
                                    showWarnings = false;
                                }
                            }
                        }
                    }
                    break;
                }
                case FreeFormatVariableInputType.TEXT_AREA:
                {
                    var textAreaVariable = (FreeFormatVariableTextArea)freeFormatVariable;
                    double minChars;
                    double maxChars;
                    // Text area limits are checked only for required variables whose min and max
                    // both parse as numbers; max 20 with min 50 sets max to 50.
                    if (textAreaVariable.Required && NumericHelpers.IsDouble(textAreaVariable.MinChars, out minChars, false) && NumericHelpers.IsDouble(textAreaVariable.MaxChars, out maxChars, false) && maxChars < minChars)
                    {
                        textAreaVariable.MaxChars = textAreaVariable.MinChars;
                        if (showWarnings)
                        {
                            var message = "Variable \"" + textAreaVariable.Name + "\" had an error with its minimum and maximum character limitations. The minimum character limit must be less than or equal to the maximum character limit. Both have been set to " + textAreaVariable.MinChars + ". Would you like to see similar warnings for other changes made during this Edit Session?";
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.No)
                            {
                                showWarnings = false;
                            }
                        }
                    }
                    break;
                }
                case FreeFormatVariableInputType.TEXT:
                {
                    var textVariable = (FreeFormatVariableText)freeFormatVariable;
                    double minChars;
                    double maxChars;
                    // Same rule as text areas, for single-line text variables.
                    if (textVariable.Required && NumericHelpers.IsDouble(textVariable.MinChars, out minChars, false) && NumericHelpers.IsDouble(textVariable.MaxChars, out maxChars, false) && maxChars < minChars)
                    {
                        textVariable.MaxChars = textVariable.MinChars;
                        if (showWarnings)
                        {
                            var message = "Variable \"" + textVariable.Name + "\" had an error with its minimum and maximum character limitations. The minimum character limit must be less than or equal to the maximum character limit. Both have been set to " + textVariable.MinChars + ". Would you like to see similar warnings for other changes made during this Edit Session?";
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.No)
                            {
                                showWarnings = false;
                            }
                        }
                    }
                    break;
                }
            }
        }
        #endregion
    }
}
