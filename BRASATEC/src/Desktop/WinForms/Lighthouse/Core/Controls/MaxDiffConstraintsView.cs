/*
 * Edits pairwise preference constraints between the items of a predefined list; each constraint is
 * a two-element tuple of (preferred item index, less-preferred item index) kept in Constraints.
 * Initialize must run first: it stores the items and the caller's constraint list, fills the left
 * list with numbered items and marks each with an image key showing whether it has constraints.
 * Selecting exactly one left item rebuilds the right checklist with every other item and checks
 * the ones already constrained. Checking or unchecking on the right adds or removes tuples and
 * updates the left item's key. A shared flag stops the check handler from reacting while the code
 * sets check marks itself.
 */
using System;
using BRASATEC.Desktop.WinForms.Core;
using System.Linq;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MaxDiffConstraintsView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Image keys for left items: the first for items that are the preferred side of at least
        /// one constraint, the second for all others.
        /// </summary>
        private const string ConstrainedText = "constrained";
        private const string NotConstrainedText = "not_constrained";

        private PredefinedList _itemsList;
        /// <summary>
        /// True while the code sets check marks, so ConstraintRight_ItemCheck ignores those
        /// changes.
        /// </summary>
        private bool _isRefreshingConstrainedItems;

        public MaxDiffConstraintsView()
        {
            //This call is required while instantiating buttons and other controls
            InitializeComponent();
        }

        public bool UseScaleConstraints
        {
            get { return _useScaleConstraintsCheckBox.Checked; }
            private set { _useScaleConstraintsCheckBox.Checked = value; }
        }

        /// <summary>
        /// Holds the list object passed to Initialize and edits it in place, so the caller sees
        /// every change.
        /// </summary>
        public IntegerTupleList Constraints { get; private set; }

        public void Initialize(PredefinedList predefinedList, IntegerTupleList constraints, bool showScaleConstraints, bool useScaleConstraints)
        {
            _itemsList = predefinedList;
            Constraints = constraints;
            // Only hides the panel; the check box value is still set and readable.
            _groupConstraintsGroupPanel.Visible = showScaleConstraints;

            //Load the stored settings if any
            _useScaleConstraintsCheckBox.Checked = useScaleConstraints;

            // Populate all of the "preferred" items
            for(int i = 0; i < _itemsList.Count; i++)
                _preferredItemListView.Items.Add(String.Format("{0}. {1}", i + 1, _itemsList[i].GetInternalLabelOrDisplayText()), ItemHasConstraints(i) ? ConstrainedText : NotConstrainedText);

            // Deselects the first item so the right list stays empty until the user picks one.
            if (_preferredItemListView.Items.Count > 0)
            {
                _preferredItemListView.Items[0].Selected = false;
            }
        }

        public void Reset()
        {
            RemoveAllConstraints();
            // Resets the group option as well as removing every item constraint.
            _useScaleConstraintsCheckBox.Checked = false;
        }

        private void MaxDiffConstraints_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic("maxdiff-individual-level-score-estimation");
            hlpevent.Handled = true;
        }

        private void ConstraintLeft_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Clear "right" list
            _lessPreferredItemListView.Items.Clear();

            // Determine which items and constraints are now relevant
            if (_preferredItemListView.SelectedIndices.Count == 1)
            {
                // The right list leaves out the selected item, so right index r means item r when
                // r is below selectedIdx and item r + 1 otherwise. With item 2 selected,
                // constraint (2, 0) checks right row 0 and (2, 4) checks right row 3.
                int selectedIdx = _preferredItemListView.SelectedIndices[0];

                // Add all other items to the "less preferred" items list
                for (int j = 0; j < _itemsList.Count; j++)
                    if (j != selectedIdx)
                        _lessPreferredItemListView.Items.Add(_itemsList[j].GetInternalLabelOrDisplayText());

                // Check all constrained items
                try
                {
                    _isRefreshingConstrainedItems = true;
                    foreach (int constrainedItemIdx in Constraints.Where(c => c[0] == selectedIdx).Select(c => c[1]).OrderByDescending(x => x))
                    {
                        if (constrainedItemIdx < selectedIdx)
                            _lessPreferredItemListView.Items[constrainedItemIdx].Checked = true;
                        else
                            _lessPreferredItemListView.Items[constrainedItemIdx - 1].Checked = true;
                    }
                }
                finally
                {
                    _isRefreshingConstrainedItems = false;
                }
            }
        }

        private void ConstraintRight_ItemCheck(System.Object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // Ignore if we're the one checking the item
            if (_isRefreshingConstrainedItems)
                return;

            // e.Index is a row in the right list; NewValue is the state about to be applied, since
            // ItemCheck fires before the change.
            int index = e.Index;
            bool itemChecked = e.NewValue == System.Windows.Forms.CheckState.Checked;

            _preferredItemListView.BeginUpdate();

            // The right list only has rows when exactly one left item is selected, so a check
            // event implies one selection; the index is shifted past the omitted selected item.
            int selectedIdx = _preferredItemListView.SelectedIndices[0];
            if (index >= selectedIdx)
                ++index;

            // Add constraint
            if (itemChecked)
            {
                AddConstraint(selectedIdx, index);

                _preferredItemListView.SelectedItems[0].ImageKey = ConstrainedText;
            }

            // Remove constraint
            else
            {
                // Icon is reset only if no other tuple still has this item as its preferred side.
                RemoveConstraint(selectedIdx, index);

                if (!ItemHasConstraints(selectedIdx))
                    _preferredItemListView.SelectedItems[0].ImageKey = NotConstrainedText;
            }

            _preferredItemListView.EndUpdate();
            _preferredItemListView.Select(); // Only needed to fix a drawing issue (graphical only)

            void AddConstraint(int left, int right)
            {
                // Appends without looking for an equal tuple; RemoveConstraint deletes every
                // matching copy.
                IntegerTuple c = new IntegerTuple { left, right };
                Constraints.Add(c);
            }

            void RemoveConstraint(int left, int right)
            {
                // Walks backwards so RemoveAt does not shift tuples not yet visited.
                for (int i = Constraints.Count - 1; i >= 0; --i)
                    if ((Constraints[i][0] == left) && (Constraints[i][1] == right))
                        Constraints.RemoveAt(i);
            }
        }

        private void DeleteAll_Click(System.Object sender, System.EventArgs e)
        {
            // Constraints are cleared only when the user answers Yes.
            var result = LighthouseApplicationSingleton.Instance.DialogService.Present("Are you sure you want to delete all the constraints in this MaxDiff exercise?",
                                                             "Lighthouse Studio",
                                                             Desktop.Application.Abstractions.UserInteractionOption.YesNo,
                                                             Desktop.Application.Abstractions.UserInteractionIcon.None);
            if (result == Desktop.Application.Abstractions.UserInteractionResult.Yes)
                RemoveAllConstraints();
        }

        private bool ItemHasConstraints(int item)
        {
            // Only the first element counts; an item that appears only as the less-preferred side
            // is not marked.
            return Constraints.Any(c => c[0] == item);
        }

        private void RemoveAllConstraints()
        {
            // Clears the shared list, then brings both views in line with it.
            Constraints.Clear();
            _preferredItemListView.BeginUpdate();

            for (int i = 0; i < _itemsList.Count; i++)
            {
                _preferredItemListView.Items[i].ImageKey = NotConstrainedText;

                // The right list has one row fewer than the item list, or none when nothing is
                // selected, hence the bound.
                if (_lessPreferredItemListView.Items.Count > 0 && i < _lessPreferredItemListView.Items.Count)
                {
                    // Raising the flag keeps ConstraintRight_ItemCheck from trying to remove
                    // constraints already cleared.
                    _isRefreshingConstrainedItems = true;
                    _lessPreferredItemListView.Items[i].Checked = false;
                    _isRefreshingConstrainedItems = false;
                }
            }
            _preferredItemListView.EndUpdate();
            _preferredItemListView.Select(); // Only needed to fix a drawing issue (graphical only)
        }
    }
}
