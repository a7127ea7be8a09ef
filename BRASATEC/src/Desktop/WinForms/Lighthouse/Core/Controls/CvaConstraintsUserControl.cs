/*
 * Lets the user turn on constraints for CVA partworth estimation and pick either the attributes' a
 * priori rankings or a custom list of constraints. Initialize must run before the control is used:
 * it stores the attribute manager, sets the check box and radio buttons, adopts the caller's
 * constraint list, sets which controls are enabled and fills the list view. The Add, Delete and
 * Delete All buttons change Constraints directly on the list object passed to Initialize, then
 * rebuild the view through UpdateConstraintListView. Changes to the check box and radio buttons
 * all lead to RefreshControlEnabledStates, and callers read the results back through the public
 * properties and GetStatus.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LighthouseApplicationSingleton = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>This control is used to specify constraints that will be used when estimating partworth utilities using
    /// Conjoint Value Analysis (CVA).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CvaConstraintsUserControl : UserControl
    {
        /// <summary>
        /// Gives attribute labels and levels when showing constraints and the a priori rankings
        /// used to fill the custom list; set by Initialize.
        /// </summary>
        AttributeManager _attributeManager;
        /// <summary>
        /// Once set, switching back to Custom Constraints never offers to fill the list again for
        /// the life of this control.
        /// </summary>
        bool _askedAboutCustomConstraints;

        public CvaConstraintsUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>Initialize the control</summary>
        public void Initialize(AttributeManager attributeManager, bool useConstraints, bool useRankOrdersAsConstraints, IntegerTupleList constraints)
        {
            _attributeManager = attributeManager;

            _useConstraintsCheckBox.Checked = useConstraints;

            // With constraints off, a priori unchosen and an empty list, there is no custom choice
            // worth keeping, so the control falls back to the a priori option; for example false,
            // false and 0 items selects the a priori radio button.
            if (!useConstraints && !useRankOrdersAsConstraints && constraints.Count == 0)
            {
                useRankOrdersAsConstraints = true;
            }

            if (useRankOrdersAsConstraints)
            {
                // The two radio buttons share one parent panel, so checking one clears the other,
                // and its CheckedChanged handler runs here.
                _useRankOrdersAsConstraintsRadioButton.Checked = true;
            }
            else
            {
                _useCustomConstraintsRadioButton.Checked = true;
            }

            this.Constraints = constraints;
            // Sizes the single headerless column to the view's width less 20; at the design size
            // this is 554 - 20 = 534.
            _constraintsListView.Columns[0].Width = _constraintsListView.Width - 20;
            this.RefreshControlEnabledStates();
            // The list is rebuilt from scratch, so no earlier selection is kept.
            this.UpdateConstraintListView(false);
        }

        /// <summary>Resets the control</summary>
        public void Reset()
        {
            // Constraints is left as it is; only the check box and the radio choice are reset.
            _useConstraintsCheckBox.Checked = false;
            _useRankOrdersAsConstraintsRadioButton.Checked = true;
        }

        /// <summary>Gets the status of the control for the exercise summary dialog</summary>
        public string GetStatus()
        {
            if (this.UseConstraints)
            {
                // For example, constraints on with the custom radio button checked gives "Enabled
                // - Custom".
                return "Enabled - " + (this.UseRankOrdersAsConstraints ? "A priori" : "Custom");
            }

            return "None";
        }

        /// <summary>If true then use constraints when estimating partworths</summary>
        public bool UseConstraints
        {
            get { return _useConstraintsCheckBox.Checked; }
        }
        
        /// <summary>True if we should use the a priori rankings as our constraints</summary>
        public bool UseRankOrdersAsConstraints
        {
            get { return _useRankOrdersAsConstraintsRadioButton.Checked; }
        }

        /// <summary>Gets the custom constraints to use when estimating partworths</summary>
        public IntegerTupleList Constraints { get; private set; }

        /// <summary>Handles the HelpRequested event</summary>
        void CvaConstraintsUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("cva-estimating-part-worth-utilities");
            hlpevent.Handled = true;
        }

        void UseConstraintsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlEnabledStates();
        }

        void UseRankOrdersAsConstraintsRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshControlEnabledStates();
        }

        void UseCustomConstraintsRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // The offer to seed from a priori rankings is made only once per control, and only
            // while the custom list is empty, so it never adds duplicates to entries the user
            // already has. Initialize checks the radio before Constraints is assigned, so no offer
            // is made then.
            if (_useCustomConstraintsRadioButton.Checked && !_askedAboutCustomConstraints && this.Constraints?.Count == 0)
            {
                // Check to see if any attributes have their a priori ranking set
                if (_attributeManager.Any(d => d.APrioriRanking != AttributeRankOrder.None))
                {
                    var message = "Would you like the custom constraint list initialized with the attribute a priori rankings pre-specified in the exercise?";
                    // The list is filled only if the user answers Yes; any other answer leaves it
                    // empty.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.Yes)
                    {
                        for (int iattr = 0; iattr < _attributeManager.Count; iattr++)
                        {
                            if (_attributeManager[iattr].APrioriRanking != AttributeRankOrder.None)
                            {
                                // Adds a two-element tuple of attribute index and rank order, the
                                // shape UpdateConstraintListView shows as a whole-attribute
                                // ordering; for example attribute 2 ranked best to worst becomes
                                // {2, (int)BestToWorst}.
                                this.Constraints.Add(new IntegerTuple { iattr, (int)_attributeManager[iattr].APrioriRanking });
                            }
                        }

                        this.UpdateConstraintListView(false);
                    }

                    // The flag is set whatever the answer, but only when some attribute has a
                    // ranking; if none has one, the check runs again on the next switch to Custom.
                    _askedAboutCustomConstraints = true;
                }
            }
        }

        /// <summary>Handles the Click event for the _addConstraintButton control</summary>
        void AddConstraintButton_Click(object sender, System.EventArgs e)
        {
            var formConstraint = new Forms.AddCvaConstraintForm();
            formConstraint.Initialize(_attributeManager);
            // A null dialog result counts as cancel, so nothing is added.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(formConstraint, true).GetValueOrDefault())
            {
                this.Constraints.Add(formConstraint.Constraint);
                // The new constraint goes at the end, so the earlier selected row indices still
                // point to the same rows and the selection is restored.
                this.UpdateConstraintListView(true);
            }
        }

        /// <summary>Handles the Click event for the _deleteConstraintButton control</summary>
        void DeleteConstraintButton_Click(object sender, System.EventArgs e)
        {
            if (_constraintsListView.SelectedIndices.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more constraints to delete.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information);
                return;
            }

            var message = "Are you sure you would like to delete the selected constraint?";
            if (_constraintsListView.SelectedIndices.Count > 1)
            {
                message = "Are you sure you would like to delete all selected constraints?";
            }

            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.Yes)
            {
                // Rows are removed from the highest index down so each removal leaves the lower
                // indices valid; with rows 1 and 3 selected, index 3 is removed and then index 1.
                foreach (var iConstraint in _constraintsListView.SelectedIndices.Cast<int>().OrderByDescending(x => x))
                {
                    this.Constraints.RemoveAt(iConstraint);
                }
                // The selected rows are gone, so the selection is not restored.
                this.UpdateConstraintListView(false);
            }
        }

        /// <summary>Handles the Click event for the _deleteAllConstraintsButton control</summary>
        void DeleteAllConstraintsButton_Click(object sender, System.EventArgs e)
        {
            var message = "Are you sure you want to delete all the constraints?";
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.Yes)
            {
                this.Constraints.Clear();
                // Nothing is left to reselect, so the bounds check in UpdateConstraintListView
                // drops every old index.
                this.UpdateConstraintListView(true);
            }
        }

        /// <summary>Sets the enabled state of controls that depend on choices made by the user</summary>
        void RefreshControlEnabledStates()
        {
            _useRankOrdersAsConstraintsRadioButton.Enabled = this.UseConstraints;
            _useCustomConstraintsRadioButton.Enabled = this.UseConstraints;

            // The list and its buttons are usable only when constraints are on and Custom is
            // chosen; choosing a priori disables them even when the list has entries.
            var boolEnabled = this.UseConstraints && _useCustomConstraintsRadioButton.Checked;

            _constraintsListView.Enabled = boolEnabled;
            _addConstraintButton.Enabled = boolEnabled;
            _deleteConstraintButton.Enabled = boolEnabled;
            _deleteAllConstraintsButton.Enabled = boolEnabled;
        }

        /// <summary>Updates the constraint list view</summary>
        void UpdateConstraintListView(bool keepSelection)
        {
            // The selection is read before Items.Clear, which removes it along with the rows.
            var listIndexes = _constraintsListView.SelectedIndices.Cast<int>().ToList();

            _constraintsListView.Items.Clear();

            foreach (var constraint in this.Constraints)
            {
                // The first element of every constraint tuple is an attribute index.
                var attr = _attributeManager[constraint[0]];

                var sb = new StringBuilder();

                sb.Append("\"" + attr.GetInternalLabelOrDisplayText() + "\"");

                // A two-element tuple orders a whole attribute: attribute index and then a rank
                // order.
                if (constraint.Count == 2)
                {
                    var rankOrder = (AttributeRankOrder)constraint[1];
                    if (rankOrder == AttributeRankOrder.WorstToBest)
                    {
                        sb.Append(" worst to best");
                    }
                    else if (rankOrder == AttributeRankOrder.BestToWorst)
                    {
                        sb.Append(" best to worst");
                    }
                    else
                    {
                        // Any rank order other than the two directions, such as None, leaves the
                        // constraint out of the list view.
                        continue;
                    }

                    // Shows the first and last level of the attribute as the two ends of the
                    // ordering.
                    sb.Append(" (\"" + attr[0].GetInternalLabelOrDisplayText() + "\" to \"" + attr[attr.Count - 1].GetInternalLabelOrDisplayText() + "\")");
                }
                else if (constraint.Count == 3)
                {
                    // A three-element tuple says one level of the attribute is preferred to
                    // another: attribute index, preferred level, less-preferred level.
                    var iLevel0 = constraint[1];
                    var iLevel1 = constraint[2];

                    // A tuple whose level index is past the last level of the attribute is left
                    // out of the list view instead of failing.
                    if (iLevel0 >= attr.Count || iLevel1 >= attr.Count)
                    {
                        continue;
                    }

                    // For example, levels 0 and 2 of an attribute give a row that says the first
                    // level is preferred to the third.
                    sb.Append(", \"" + attr[iLevel0].GetInternalLabelOrDisplayText() + "\" is preferred to \"" + attr[iLevel1].GetInternalLabelOrDisplayText() + "\"");
                }
                else
                {
                    // A tuple of any other length is left out of the list view.
                    continue;
                }

                _constraintsListView.Items.Add(sb.ToString());
            }

            if (keepSelection)
            {
                foreach (var iItem in listIndexes)
                {
                    // Old indices past the end of the rebuilt list are skipped, for example after
                    // rows were removed.
                    if (iItem >= 0 && iItem < _constraintsListView.Items.Count)
                    {
                        _constraintsListView.SelectedIndices.Add(iItem);
                    }
                }
            }
        }
    }
}
