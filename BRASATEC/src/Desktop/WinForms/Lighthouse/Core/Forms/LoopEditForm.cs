/*
 * Lets the user name a loop, pick the list it uses and choose two anchor questions, then writes
 * those choices into the Loop object passed in. Initialize must run first: it stores the project,
 * fills the list combo and both question list views from the project's questions, and records each
 * question name's row in _questionToIndex. The find buttons use that map, and the OK check relies
 * on row i of each list view being question i of QuestionManager. The list editor button edits a
 * clone of the project and copies it back only when that dialog is accepted.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public partial class LoopEditForm : Form
    {
        /// <summary>
        /// Set by Initialize and read by every handler, so no handler works before Initialize has
        /// run.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Names of non-page-break questions in project order; these are the only names the find
        /// dialog offers.
        /// </summary>
        private List<string> _questionLabels;
        /// <summary>
        /// Question name to list view row, page breaks included; if two questions share a name, the
        /// later row wins.
        /// </summary>
        private readonly Dictionary<string, int> _questionToIndex = new Dictionary<string, int>();

        public LoopEditForm()
        {
            InitializeComponent();
        }

        public void Initialize(ILighthouseProject lighthouseProject, Loop loop)
        {
            _lighthouseProject = lighthouseProject;
            Loop = loop;

            _nameTextBox.Text = Loop.Name;
            LoadComboBoxList(Loop.ListName);

            var questionLabels = new List<string>();

            // BeginUpdate and EndUpdate stop both lists from repainting while rows are added one
            // by one.
            _question1ListView.BeginUpdate();
            _question2ListView.BeginUpdate();

            for (int i = 0; i < _lighthouseProject.QuestionManager.Count; i++)
            {
                var question = _lighthouseProject.QuestionManager[i];
                // Recorded before the add, so the value is the row about to be created; each
                // question adds exactly one row, so row equals i (the third question, i = 2, lands
                // on row 2).
                _questionToIndex[question.Name] = _question1ListView.Items.Count;

                // Page breaks should not appear in the Anchor Question selection lists
                if (question.QuestionType != QuestionType.PageBreak)
                {
                    questionLabels.Add(question.Name);
                    _question1ListView.Items.Add(question.Name, question.Name, "");
                    _question2ListView.Items.Add(question.Name, question.Name, "");
                }
                else
                {
                    // A page break keeps its name as the item key but shows a grey separator, and
                    // it is left out of _questionLabels so the find dialog cannot pick it.
                    _question1ListView.Items.Add(question.Name, "------------------------------------<Page>", "").ForeColor = System.Drawing.Color.Silver;
                    _question2ListView.Items.Add(question.Name, "------------------------------------<Page>", "").ForeColor = System.Drawing.Color.Silver;
                }
            }

            _question1ListView.EndUpdate();
            _question2ListView.EndUpdate();

            // Preselect the saved anchors; a name not found leaves that list without a selection,
            // which Verify then asks the user to fix.
            if (_questionToIndex.TryGetValue(Loop.AnchorQuestions.Question1, out int question1Index))
            {
                _question1ListView.Items[question1Index].Selected = true;
                _question1ListView.Items[question1Index].Focused = true;
                _question1ListView.Items[question1Index].EnsureVisible();
            }

            if (_questionToIndex.TryGetValue(Loop.AnchorQuestions.Question2, out int question2Index))
            {
                _question2ListView.Items[question2Index].Selected = true;
                _question2ListView.Items[question2Index].Focused = true;
                _question2ListView.Items[question2Index].EnsureVisible();
            }

            _questionLabels = questionLabels;

            _nameTextBox.Focus();

            // Each find button carries its own list view in Tag, so the shared FindButton_Click
            // knows which list to update.
            _find1Button.Tag = _question1ListView;
            _find2Button.Tag = _question2ListView;
        }

        public Loop Loop { get; private set; }

        private void LoopEditForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Pressing F1 on the form opens the loop help topic.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("survey-loops");
        }

        private void ListEditorButton_Click(object sender, EventArgs e)
        {
            // A name is required because it seeds both the default list name and the editor title.
            if (string.IsNullOrWhiteSpace(_nameTextBox.Text))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please give the loop a name.", "Lighthouse Studio", UserInteractionOption.OK);
                return;
            }

            // The list editor works on a clone, so cancelling it leaves the real project
            // untouched.
            var workingProject = _lighthouseProject.Clone();

            string title = _nameTextBox.Text.Trim();
            // Default for a new list: a name of " Brands " gives title "Brands" and list
            // "BrandsList"; a selected combo entry replaces it.
            string listName = title + "List";

            if (_listComboBox.SelectedIndex > -1)
                listName = _listComboBox.SelectedItem.ToString();

            var form = new BRASATEC.ZaldeVia.Forms.frmResponseOpts();
            form.Initialize(workingProject, listName, title, true, string.Empty, "Loop Items");

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                // Only on accept is the clone merged back; the combo is then rebuilt from the
                // project's lists and set to the list the editor returned.
                _lighthouseProject.UpdateFromClone(workingProject);
                LoadComboBoxList(form.ListLabel);
            }
        }

        private void FindButton_Click(object sender, EventArgs e)
        {
            var form = new global::LighthouseStudio.Core.WPF.Views.FindObjectWindow();
            form.Initialize(_questionLabels, null, null, null);

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                // Both list views were filled in the same order, so the chosen name maps to the
                // same row in either one.
                if (_questionToIndex.TryGetValue(form.SelectedObject, out int itemIndex))
                {
                    var listView = (ListView)((Button)sender).Tag;

                    // The old selection is cleared before the found row is selected, focused and
                    // scrolled into view.
                    listView.SelectedItems.Clear();
                    listView.Items[itemIndex].Selected = true;
                    listView.Items[itemIndex].Focused = true;
                    listView.Items[itemIndex].EnsureVisible();
                }
            }
        }

        private void Question1ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateListBoxSelectionHighlighting(_question1ListView);
        }

        private void Question2ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateListBoxSelectionHighlighting(_question2ListView);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // On failure Verify has already shown a message and moved focus there; the OK button
            // has no DialogResult of its own, so the form stays open.
            if (Verify())
            {
                Loop.Name = _nameTextBox.Text.Trim();
                // Verify has confirmed a combo selection, so SelectedIndex is not -1 here.
                Loop.ListName = _listComboBox.Items[_listComboBox.SelectedIndex] as string;
                Loop.AnchorQuestions.Question1 = _question1ListView.SelectedItems[0].Text;
                // The previous-anchor fields are emptied on every save.
                Loop.AnchorQuestions.PreviousQuestion1 = "";
                Loop.AnchorQuestions.Question2 = _question2ListView.SelectedItems[0].Text;
                Loop.AnchorQuestions.PreviousQuestion2 = "";

                DialogResult = DialogResult.OK;
                Close();
            }

            bool Verify()
            {
                // The name is validated only when it differs from the loop's current name, so
                // keeping an existing loop's name does not fail against itself.
                if (Loop.Name != _nameTextBox.Text.Trim() &&
                    !_lighthouseProject.NameManager.Validate(_nameTextBox.Text.Trim(), NameType.Loop, out string validateMsg))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(validateMsg, "Lighthouse Studio", UserInteractionOption.OK);
                    _nameTextBox.Focus();
                    return false;
                }

                if (_listComboBox.SelectedIndex == -1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select list to use.", "Lighthouse Studio", UserInteractionOption.OK);
                    _listComboBox.Focus();
                    return false;
                }

                if (_question1ListView.SelectedItems.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select Anchor Question 1.", "Lighthouse Studio", UserInteractionOption.OK);
                    _question1ListView.Focus();
                    return false;
                }

                // The selected row index is used directly as a QuestionManager index, which holds
                // because Initialize adds one row per question in order.
                if (_lighthouseProject.QuestionManager[_question1ListView.SelectedIndices[0]].QuestionType == QuestionType.PageBreak)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question for Anchor Question 1 instead of a page break.", "Lighthouse Studio", UserInteractionOption.OK);
                    _question1ListView.Focus();
                    return false;
                }

                if (_question2ListView.SelectedItems.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select Anchor Question 2.", "Lighthouse Studio", UserInteractionOption.OK);
                    _question2ListView.Focus();
                    return false;
                }

                if (_lighthouseProject.QuestionManager[_question2ListView.SelectedIndices[0]].QuestionType == QuestionType.PageBreak)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question for Anchor Question 2 instead of a page break.", "Lighthouse Studio", UserInteractionOption.OK);
                    _question2ListView.Focus();
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Rebuilds the combo from the project's ListManager and selects the given list name.
        /// </summary>
        private void LoadComboBoxList(string strSelectedName)
        {
            _listComboBox.Items.Clear();

            for (int i = 0; i < _lighthouseProject.ListManager.Count; i++)
                _listComboBox.Items.Add(_lighthouseProject.ListManager[i].Name);

            // Sorting is switched on after the adds, which sorts the existing items, and the index
            // is looked up afterward so it points to the sorted position; a name not in the list
            // gives -1 and leaves nothing selected.
            _listComboBox.Sorted = true;
            _listComboBox.SelectedIndex = _listComboBox.Items.IndexOf(strSelectedName);
        }

        /// <summary>
        /// Paints the selected row light grey and resets every other row to the window colour, so
        /// only the current anchor row stays shaded.
        /// </summary>
        private void UpdateListBoxSelectionHighlighting(ListView listView)
        {
            foreach (ListViewItem item in listView.Items.Cast<ListViewItem>())
            {
                if (item.Selected)
                    item.BackColor = System.Drawing.Color.LightGray;
                else
                    item.BackColor = System.Drawing.SystemColors.Window;
            }
        }
    }
}
