/*
 * Runs a modal dialog for listing, adding, editing and deleting randomization sequences on a
 * cloned question manager. The flag set in Initialize picks question-on-a-page sequences or page
 * sequences. Load sorts the sequences and points _randomSequenceArray at the chosen list. Add and
 * Edit open a chooser dialog and Delete asks for confirmation; each then changes that list and
 * calls RefreshRandomizedQuestions, which rebuilds the list view. The list view, the field and the
 * manager's list must stay in step, because Edit and Delete use selected row indices as list
 * indices. OK and Cancel only set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using HelpEventArgs = System.Windows.Forms.HelpEventArgs;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public class RandomizeQuestionsForm : Form
    {
        /// <summary>
        /// Set in Initialize and read by Load, Add and Edit to pick the list, the dialog titles and
        /// the chooser's page flags.
        /// </summary>
        private bool _randomizeQuestions;
        /// <summary>
        /// Refers to the manager's list that Load picked; Delete removes through it and the refresh
        /// draws from it, so it must be the same list Add and Edit change.
        /// </summary>
        private RandomSequenceList _randomSequenceArray;

        /// <summary>
        /// Builds the controls only; Initialize still has to supply the manager before the form is
        /// shown.
        /// </summary>
        public RandomizeQuestionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form loads, because Load reads QuestionManager and the flag;
        /// true edits question-on-a-page randomizations, false edits page randomizations.
        /// </summary>
        public void Initialize(IQuestionManager questionManagerClone, bool randomizeQuestions)
        {
            QuestionManager = questionManagerClone;
            _randomizeQuestions = randomizeQuestions;
        }

        /// <summary>
        /// This is the clone passed to Initialize; edits made here reach the caller only through
        /// this property.
        /// </summary>
        public IQuestionManager QuestionManager { get; private set; }

        /// <summary>
        /// Setting Text here replaces the designer title, so the caption always names the list
        /// being edited.
        /// </summary>
        private void RandomizeQuestionsForm_Load(object sender, EventArgs e)
        {
            // Sorting runs before the list is chosen, so rows appear in the order
            // OrderRandomSequences leaves them, and Edit and Delete map list row N straight to
            // sequence N.
            QuestionManager.OrderRandomSequences();

            // The same flag later decides which list Add and Edit write to, so the title, list and
            // edits always agree.
            if (_randomizeQuestions)
            {
                Text = "Randomize Questions on a Page";
                _randomSequenceArray = QuestionManager.RandomQuestions;
            }
            else
            {
                Text = "Randomize Pages";
                _randomSequenceArray = QuestionManager.RandomPages;
            }

            // Passing -1 shows every row with none selected on first display.
            RefreshRandomizedQuestions(-1);
        }

        private void RandomizeQuestionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops the request from passing on to a parent handler.
            HelpProvider.ShowHelpTopic(@"survey-flow");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// A double-click goes through the same selection checks as the Edit button.
        /// </summary>
        private void Randomizations_DoubleClick(object sender, EventArgs e)
        {
            Edit_Click(cmdEdit, new EventArgs());
        }

        private void Randomizations_KeyDown(object eventSender, KeyEventArgs eventArgs)
        {
            if (eventArgs.KeyCode == Keys.Delete)
            {
                // The Delete key asks for the same confirmation as the button.
                Delete_Click(cmdDelete, EventArgs.Empty);
            }
        }

        private void Add_Click(object sender, EventArgs e)
        {
            var popupTitle = _randomizeQuestions ? "Add Question Randomization" : "Add Page Randomization";
            // The chooser works on its own clone, so a cancelled dialog leaves this form's manager
            // untouched; the last two flags are always opposite, one for questions and one for
            // pages.
            var frmChooseRandomQuestions = new BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions(new global::WPF.Core.DialogService(new global::WPF.Core.WinFormsMessageBoxPresenter()))
            {
                // Add starts the chooser from a new, empty sequence; only Sequence differs from
                // the Edit setup.
                QuestMgr = QuestionManager.Clone(), DialogCaption = popupTitle, Sequence = new RandomSequence(),
                AllowSameQuestion = false, SelectSamePage = _randomizeQuestions, SelectDifferentPages = !_randomizeQuestions
            };

            // A null dialog result counts the same as cancel.
            var returnResult = LighthouseApplicationSingleton.Instance.DialogService.Show(frmChooseRandomQuestions, true) ?? false;

            // Only a true result changes the manager; the chooser's Sequence is read back and
            // appended.
            if (returnResult)
            {
                if (_randomizeQuestions)
                {
                    QuestionManager.RandomQuestions.Add(frmChooseRandomQuestions.Sequence);
                    // Reassigning the field keeps it and the list view tied to the list that was
                    // just changed.
                    _randomSequenceArray = QuestionManager.RandomQuestions;
                }
                else
                {
                    QuestionManager.RandomPages.Add(frmChooseRandomQuestions.Sequence);
                    _randomSequenceArray = QuestionManager.RandomPages;
                }

                // The new sequence was appended, so Count - 1 selects the row just added.
                RefreshRandomizedQuestions(_randomSequenceArray.Count - 1);
            }
        }

        private void Edit_Click(object sender, EventArgs e)
        {
            // With nothing selected the user is told so and no chooser opens.
            if (lvRandomizations.SelectedIndices.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a randomization to edit.",
                                                                              "Lighthouse Studio");
                return;
            }

            // Only one row can be edited at a time, since a single sequence is handed to the
            // chooser.
            if (lvRandomizations.SelectedIndices.Count > 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Editing multiple randomizations is not allowed.  Please select a single randomization to edit.",
                                                                              "Lighthouse Studio");
                return;
            }

            var popupTitle = _randomizeQuestions ? "Edit Question Randomization" : "Edit Page Randomization";
            // The selected row index is used directly as the list index, which relies on the list
            // view mirroring the sequence list one to one.
            var randomSequence = _randomizeQuestions
                ? QuestionManager.RandomQuestions[lvRandomizations.SelectedIndices[0]]
                : QuestionManager.RandomPages[lvRandomizations.SelectedIndices[0]];

            // Unlike Add, the chooser is given the stored sequence object, so it opens with the
            // current values.
            var frmChooseRandomQuestions = new BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions(new global::WPF.Core.DialogService(new global::WPF.Core.WinFormsMessageBoxPresenter()))
            {
                QuestMgr = QuestionManager.Clone(), DialogCaption = popupTitle, Sequence = randomSequence,
                AllowSameQuestion = false, SelectSamePage = _randomizeQuestions, SelectDifferentPages = !_randomizeQuestions
            };

            var returnValue = LighthouseApplicationSingleton.Instance.DialogService.Show(frmChooseRandomQuestions, true) ?? false;

            if (returnValue)
            {
                if (_randomizeQuestions)
                {
                    // The edited sequence replaces the old one at the same index and is not
                    // appended, so the count stays the same.
                    QuestionManager.RandomQuestions[lvRandomizations.SelectedIndices[0]] = frmChooseRandomQuestions.Sequence;
                    _randomSequenceArray = QuestionManager.RandomQuestions;
                }
                else
                {
                    QuestionManager.RandomPages[lvRandomizations.SelectedIndices[0]] = frmChooseRandomQuestions.Sequence;
                    _randomSequenceArray = QuestionManager.RandomPages;
                }

                // The argument is read before the refresh clears the rows, so it is still the
                // edited row's index and that row is reselected.
                RefreshRandomizedQuestions(lvRandomizations.SelectedIndices[0]);
            }
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            // Starting at No means that with nothing selected the delete block below is skipped.
            var response = UserInteractionResult.No;

            if (lvRandomizations.SelectedIndices.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select a randomization to delete.",
                    "Lighthouse Studio");
            }
            else if (lvRandomizations.SelectedIndices.Count == 1)
            {
                // Single and multiple selections differ only in the prompt wording; both need OK
                // before anything is removed.
                response =
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Are you sure you wish to delete the selected randomization?",
                        "Lighthouse Studio",
                        UserInteractionOption.OKCancel, UserInteractionIcon.Question);
            }
            else if (lvRandomizations.SelectedIndices.Count > 1)
            {
                response =
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format("Are you sure you wish to delete the {0} selected randomizations?",
                                      lvRandomizations.SelectedIndices.Count),
                        "Lighthouse Studio",
                        UserInteractionOption.OKCancel, UserInteractionIcon.Question);
            }

            // Only OK deletes; Cancel, or the starting No when nothing was selected, leaves the
            // list as it was.
            if (response == UserInteractionResult.OK)
            {
                // Indices are removed from highest to lowest so that each removal leaves the lower
                // selected indices pointing at the same rows; going upward would shift later rows
                // down and delete the wrong ones.
                for (var i = lvRandomizations.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    // The list view is not rebuilt until after the loop, so SelectedIndices keeps
                    // its original values throughout; with rows 1 and 3 selected, index 3 goes
                    // first, then 1, and both intended rows are removed.
                    _randomSequenceArray.RemoveAt(lvRandomizations.SelectedIndices[i]);
                }

                // After a delete the old indices no longer match any row, so nothing is
                // reselected.
                RefreshRandomizedQuestions(-1);
            }
        }

        /// <summary>
        /// Setting DialogResult closes the modal form, and the caller then reads QuestionManager.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // The button is also the form's CancelButton with DialogResult Cancel set, so Escape
            // ends the dialog the same way.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Rebuilds every row from _randomSequenceArray, so row index always equals sequence index;
        /// a value outside 0..Count-1, such as -1, leaves nothing selected.
        /// </summary>
        private void RefreshRandomizedQuestions(int lSelectedItem)
        {
            // Clearing first and re-adding every row keeps the view a full copy of the list after
            // any add, edit or delete.
            lvRandomizations.Items.Clear();

            for (var lIndex = 0; lIndex < _randomSequenceArray.Count; lIndex++)
            {
                var randomSequence = _randomSequenceArray[lIndex];
                // The first column shows Question1 and the sub-item Question2, matching the two
                // anchor question headers.
                var listViewItem = lvRandomizations.Items.Add(randomSequence.Question1);
                // Each rebuilt row starts unselected, so at most the one row chosen below ends up
                // selected.
                listViewItem.Selected = false;
                listViewItem.SubItems.Add(randomSequence.Question2);
            }

            // The bounds check turns -1 or any index past the end into no selection; after the
            // first Add on an empty list, Count - 1 is 0 and that single row is selected.
            if (lSelectedItem >= 0 && lSelectedItem < lvRandomizations.Items.Count)
            {
                lvRandomizations.Items[lSelectedItem].Selected = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The container, which owns the tooltip, is released only on an explicit dispose; the base
        /// call then disposes the form and its controls.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Places the list on the left and the five buttons in a column at x 360, and wires every
        /// event handler used above. OK is the AcceptButton and Cancel the CancelButton, and
        /// ControlBox is false, so the dialog closes only through those two buttons or the keys
        /// mapped to them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ToolTipMain = new ToolTip(components);
            cmdEdit = new Button();
            lvRandomizations = new ListView();
            _lvRandomizations_ColumnHeader_1 = new ColumnHeader();
            _lvRandomizations_ColumnHeader_2 = new ColumnHeader();
            cmdDelete = new Button();
            cmdAdd = new Button();
            cmdCancel = new Button();
            cmdOK = new Button();
            SuspendLayout();
            cmdEdit.BackColor = System.Drawing.SystemColors.Control;
            cmdEdit.Cursor = Cursors.Default;
            cmdEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdEdit.Location = new System.Drawing.Point(360, 40);
            cmdEdit.Name = "cmdEdit";
            cmdEdit.RightToLeft = RightToLeft.No;
            cmdEdit.Size = new System.Drawing.Size(89, 25);
            cmdEdit.TabIndex = 2;
            cmdEdit.Text = "&Edit...";
            cmdEdit.UseVisualStyleBackColor = true;
            cmdEdit.Click += Edit_Click;
            lvRandomizations.BackColor = System.Drawing.SystemColors.Window;
            lvRandomizations.Columns.AddRange(new ColumnHeader[] { _lvRandomizations_ColumnHeader_1, _lvRandomizations_ColumnHeader_2 });
            lvRandomizations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lvRandomizations.ForeColor = System.Drawing.SystemColors.WindowText;
            lvRandomizations.FullRowSelect = true;
            lvRandomizations.HideSelection = false;
            lvRandomizations.Location = new System.Drawing.Point(8, 8);
            lvRandomizations.Name = "lvRandomizations";
            lvRandomizations.Size = new System.Drawing.Size(337, 337);
            lvRandomizations.TabIndex = 0;
            lvRandomizations.UseCompatibleStateImageBehavior = false;
            lvRandomizations.View = View.Details;
            lvRandomizations.DoubleClick += Randomizations_DoubleClick;
            lvRandomizations.KeyDown += Randomizations_KeyDown;
            _lvRandomizations_ColumnHeader_1.Text = "Anchor Question 1";
            _lvRandomizations_ColumnHeader_1.Width = 166;
            _lvRandomizations_ColumnHeader_2.Text = "Anchor Question 2";
            _lvRandomizations_ColumnHeader_2.Width = 166;
            cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            cmdDelete.Cursor = Cursors.Default;
            cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdDelete.Location = new System.Drawing.Point(360, 72);
            cmdDelete.Name = "cmdDelete";
            cmdDelete.RightToLeft = RightToLeft.No;
            cmdDelete.Size = new System.Drawing.Size(89, 25);
            cmdDelete.TabIndex = 3;
            cmdDelete.Text = "&Delete";
            cmdDelete.UseVisualStyleBackColor = true;
            cmdDelete.Click += Delete_Click;
            cmdAdd.BackColor = System.Drawing.SystemColors.Control;
            cmdAdd.Cursor = Cursors.Default;
            cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdAdd.Location = new System.Drawing.Point(360, 8);
            cmdAdd.Name = "cmdAdd";
            cmdAdd.RightToLeft = RightToLeft.No;
            cmdAdd.Size = new System.Drawing.Size(89, 25);
            cmdAdd.TabIndex = 1;
            cmdAdd.Text = "&Add...";
            cmdAdd.UseVisualStyleBackColor = true;
            cmdAdd.Click += Add_Click;
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(360, 320);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 5;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += Cancel_Click;
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(360, 288);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 4;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += OK_Click;
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(457, 354);
            ControlBox = false;
            Controls.Add(cmdEdit);
            Controls.Add(lvRandomizations);
            Controls.Add(cmdDelete);
            Controls.Add(cmdAdd);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Cursor = Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "frmRandomizeQuestions";
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Randomize Questions";
            Load += RandomizeQuestionsForm_Load;
            HelpRequested += RandomizeQuestionsForm_HelpRequested;
            ResumeLayout(false);
        }

        #endregion

        #region Component declarations

        /// <summary>
        /// Holds the tooltip and is released in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip ToolTipMain;
        private ColumnHeader _lvRandomizations_ColumnHeader_1;
        private ColumnHeader _lvRandomizations_ColumnHeader_2;
        private Button cmdEdit;
        private Button cmdDelete;
        private Button cmdAdd;
        private Button cmdCancel;
        private Button cmdOK;
        /// <summary>
        /// Its row order must match _randomSequenceArray exactly, because selected indices are used
        /// as list indices.
        /// </summary>
        private ListView lvRandomizations;

        #endregion
    }
}
