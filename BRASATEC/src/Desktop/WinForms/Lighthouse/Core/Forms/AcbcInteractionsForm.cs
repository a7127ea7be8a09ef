/*
 * Shows the interacting attribute pairs held in a shared ConjointEffects collection as a
 * two-column list, and lets the user add a pair through a picker dialog or remove the selected
 * pair after a yes/no prompt. Initialize copies the attribute labels and ids, sets up the list
 * view and draws the first rows. After every add or remove, InteractionsToUI rebuilds all rows
 * from the collection, turning each stored id back into its label. Initialize has to run before
 * either button is used, because both handlers read the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	/// <summary>
	/// Tools that honour this attribute leave the form out of coverage reports.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class AcbcInteractionsForm : Form
	{
        /// <summary>
        /// Display text for each attribute, by label position; the picker gets this same list, so
        /// its chosen positions index into it.
        /// </summary>
        private List<string> _attributeLabels;
        /// <summary>
        /// Attribute id for each label position; lookups by value use FindIndex, so if an id
        /// appears twice, its first position wins.
        /// </summary>
        private List<int> _attributeListIndices;
        /// <summary>
        /// Stays null until Initialize runs, so clicking Add or Remove before that throws.
        /// </summary>
        private ZaldeVia.Classes.ConjointEffects _interactions;

        private IContainer components;
        private Button _removeButton;
        private Button _addButton;
        private Button _closeButton;
        private ListView _interactionsListView;
        private TableLayoutPanel _tableLayoutPanel;



		/// <summary>
		/// Creates and lays out the controls only; the list view gets its columns and rows in
		/// Initialize.
		/// </summary>
		public AcbcInteractionsForm()
		{
			InitializeComponent();
		}



        /// <summary>
        /// Call this once before showing the form. Each call adds both columns again. The lists are
        /// copied, but the interactions object is shared, so edits go straight to the caller's
        /// collection.
        /// </summary>
        public void Initialize(IList<string> attributeLabels, IList<int> attributeListIndices, ZaldeVia.Classes.ConjointEffects interactions)
        {
            _attributeLabels = attributeLabels.ToList();
            _attributeListIndices = attributeListIndices.ToList();
            _interactions = interactions;

            // Columns only show in Details view, and single selection fits Remove, which needs
            // exactly one selected row.
            _interactionsListView.View = View.Details;
            _interactionsListView.MultiSelect = false;
            _interactionsListView.FullRowSelect = true;
            _interactionsListView.LabelEdit = false;

            _interactionsListView.Columns.Add("Attribute", 288);
            _interactionsListView.Columns.Add("Interacting Attribute", 288);

            // Passing -1 fills the rows without selecting any.
            this.InteractionsToUI(-1);
        }

        private void AcbcInteractionsForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
		{
			Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("acbc-interaction-effects");
			// Marking the request handled stops it from reaching parent controls, which would open
			// a second help topic.
			hlpevent.Handled = true;
		}

        private void AddButton_Click(object sender, EventArgs e)
        {
            // A new picker is built on each click, so no earlier choice carries over.
            var acbInteractionForm = new AcbcInteractionForm();

            acbInteractionForm.Initialize(_attributeLabels);
            // Only a result equal to true adds a pair; a cancelled or null result leaves the
            // collection and rows unchanged.
            var addInteraction = Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(acbInteractionForm, true);

            if (addInteraction == true)
            {
                // The picker returns positions in the label list. _attributeListIndices is
                // parallel to _attributeLabels and turns those positions into the attribute ids
                // that _interactions stores.
                var att1 = _attributeListIndices[acbInteractionForm.Att1];
                var att2 = _attributeListIndices[acbInteractionForm.Att2];
                _interactions.AddEffect(att1, att2);
                // Find gives the new pair's position, which is used as the row to select and
                // scroll into view.
                this.InteractionsToUI(_interactions.Find(att1, att2));
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // With MultiSelect off, the count is either 0 or 1.
            if (_interactionsListView.SelectedItems.Count == 1)
            {
                var response = Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present("Would you like to remove the selected interaction?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);

                if (response == Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    // Each row's Tag holds the position of its pair in _interactions, so skipped
                    // pairs do not shift which pair is removed.
                    _interactions.RemoveAt((int)_interactionsListView.SelectedItems[0].Tag);
                    // The rebuild clears the selection, so a second remove needs a fresh
                    // selection.
                    this.InteractionsToUI(-1);
                }
            }
            else
            {
                // The beep signals that exactly one row must be selected before removing.
                System.Media.SystemSounds.Beep.Play();
            }
        }

        private void InteractionsToUI(int selectedIdx)
        {
            // Clearing first keeps each rebuild from appending rows after the old ones.
            _interactionsListView.Items.Clear();

            for (int idx = 0; idx < _interactions.Count; idx++)
            {
                // Item1 and Item2 are the two stored attribute ids of the pair.
                var idxAndAtts = _interactions[idx];
                var att1ListIdx = idxAndAtts.Item1;
                var att2ListIdx = idxAndAtts.Item2;

                // This maps a stored attribute id back to its label position. A pair whose id is
                // not in _attributeListIndices gets no row.
                var att1ListIndex = _attributeListIndices.FindIndex(delegate(int v) { return v == att1ListIdx;});
                var att2ListIndex = _attributeListIndices.FindIndex(delegate(int v) { return v == att2ListIdx; });

                if (att1ListIndex > -1 && att2ListIndex > -1)
                {
                    var item = _interactionsListView.Items.Add(_attributeLabels[att1ListIndex]);
                    item.SubItems.Add(_attributeLabels[att2ListIndex]);
                    // For example, if pair 0 is skipped, pair 1 becomes row 0 with Tag 1, and
                    // Remove then deletes pair 1.
                    item.Tag = idx;
                }
            }

            // A value of -1, or any index past the last row, leaves nothing selected.
            if (selectedIdx >= 0 && selectedIdx < _interactionsListView.Items.Count)
            {
                var item = _interactionsListView.Items[selectedIdx];
                item.Selected = true;
                item.EnsureVisible();
            }
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base form release its
        /// controls.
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
        /// The grid has two rows, with the list spanning all four columns above the buttons. The
        /// 100% third column takes up any spare width, which keeps Close at the right edge. Close
        /// is the CancelButton, so Escape also closes the dialog. The HelpRequested handler is
        /// attached here.
        /// </summary>
        private void InitializeComponent()
        {
            _removeButton = new Button();
            _addButton = new Button();
            _closeButton = new Button();
            _interactionsListView = new ListView();
            _tableLayoutPanel = new TableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // _removeButton
            _removeButton.Location = new Point(98, 173);
            _removeButton.Name = "_removeButton";
            _removeButton.Size = new Size(89, 25);
            _removeButton.TabIndex = 2;
            _removeButton.Text = "Remove";
            _removeButton.UseVisualStyleBackColor = true;
            _removeButton.Click += new EventHandler(this.RemoveButton_Click);

            // _addButton
            _addButton.Location = new Point(3, 173);
            _addButton.Name = "_addButton";
            _addButton.Size = new Size(89, 25);
            _addButton.TabIndex = 1;
            _addButton.Text = "&Add...";
            _addButton.UseVisualStyleBackColor = true;
            _addButton.Click += new EventHandler(this.AddButton_Click);

            // _closeButton
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Location = new Point(475, 173);
            _closeButton.Margin = new Padding(3, 3, 10, 3);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(89, 25);
            _closeButton.TabIndex = 3;
            _closeButton.Text = "Close";
            _closeButton.UseVisualStyleBackColor = true;

            // _interactionsListView
            _tableLayoutPanel.SetColumnSpan(_interactionsListView, 4);
            _interactionsListView.Dock = DockStyle.Fill;
            _interactionsListView.HideSelection = false;
            _interactionsListView.Location = new Point(3, 3);
            _interactionsListView.Name = "_interactionsListView";
            _interactionsListView.Size = new Size(568, 164);
            _interactionsListView.TabIndex = 0;
            _interactionsListView.UseCompatibleStateImageBehavior = false;

            // _tableLayoutPanel
            _tableLayoutPanel.ColumnCount = 4;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_closeButton, 3, 1);
            _tableLayoutPanel.Controls.Add(_interactionsListView, 0, 0);
            _tableLayoutPanel.Controls.Add(_removeButton, 1, 1);
            _tableLayoutPanel.Controls.Add(_addButton, 0, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(574, 201);
            _tableLayoutPanel.TabIndex = 0;

            // AcbcInteractionsForm
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = _closeButton;
            this.ClientSize = new Size(584, 211);
            this.ControlBox = false;
            this.Controls.Add(_tableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AcbcInteractionsForm";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Interactions";
            this.HelpRequested += new HelpEventHandler(this.AcbcInteractionsForm_HelpRequested);
            _tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
