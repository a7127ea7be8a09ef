/*
 * Lists the constraints held by an IConstraintInfo as readable sentences, using attribute and
 * level labels from an IAttributeModel, and lets the user add or remove constraints. Initialize
 * must run before any handler does, because every method reads the two fields through the
 * null-forgiving operator. Each add dialog gets the same model and constraint info. After a dialog
 * returns OK, after a removal, or when an optional aggregator event reports a label or coding
 * change, PopulateConstraints rebuilds the list from scratch. Help requests from the dialogs are
 * passed on as this control's own.
 */
using Prism.Events;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

[ExcludeFromCodeCoverage]
public partial class ConstraintView : UserControl
{
	private IAttributeModel? _attributeModel;
	private IConstraintInfo? _constraintInfo;
	public ConstraintView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The aggregator is optional. Without it, the list refreshes only after this control's own add
	/// and remove actions.
	/// </summary>
	public void Initialize(IAttributeModel attributes, IConstraintInfo constraints, IEventAggregator? eventAggregator = null)
	{
		_attributeModel = attributes;
		_constraintInfo = constraints;

		if (eventAggregator != null)
		{
			eventAggregator.GetEvent<AttributeLabelChangedEvent>().Subscribe(() => { PopulateConstraints(); });
			eventAggregator.GetEvent<AttributeCodingMethodChangedEvent>().Subscribe(() => { PopulateConstraints(); });
			eventAggregator.GetEvent<AttributeLevelLabelChangedEvent>().Subscribe(() => { PopulateConstraints(); });
		}

		PopulateConstraints();
	}

	#region ui event handlers

	private void Constraints_SelectedIndexChanged(object? sender, EventArgs e)
	{
		// Remove is enabled only while at least one row is selected. PopulateConstraints calls
		// this after clearing the list, so the button starts disabled after every rebuild.
		tsbtRemove.Enabled = lbConstraints.SelectedIndices.Count > 0;
	}

	private void Add_ButtonClick(object? sender, System.EventArgs e)
	{
		AddConstraintForm dlg = new AddConstraintForm();

		dlg.Initialize(_attributeModel!, _constraintInfo!);

		dlg.HelpRequested += ConstraintView_HelpRequested;

		// The list is rebuilt only on OK; cancelling leaves it as it was.
		if (dlg.ShowDialog(this) == DialogResult.OK)
		{
			PopulateConstraints();
		}
	}

	private void Wizard_Click(object? sender, System.EventArgs e)
	{
		// The wizard menu item takes the same path as the main button, so both open
		// AddConstraintForm.
		Add_ButtonClick(sender, e);
	}

	private void Grid_Click(object? sender, System.EventArgs e)
	{
		AddConstraintGridForm dlg = new AddConstraintGridForm();

		dlg.Initialize(_attributeModel!, _constraintInfo!);

		dlg.HelpRequested += ConstraintView_HelpRequested;

		if (dlg.ShowDialog(this) == DialogResult.OK)
		{
			PopulateConstraints();
		}
	}

	private void Remove_Click(object? sender, System.EventArgs e)
	{
		if (lbConstraints.SelectedIndices.Count > 0)
		{
			if (MessageBox.Show("Are you sure you want to remove the selected constraint(s)?", "Remove Constraints", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// Indices are removed from the last selected entry backwards. With rows 1 and 3
			// selected, removing 1 first would shift the constraint at 3 down to 2. This relies on
			// row i showing constraint i.
			for (int i = lbConstraints.SelectedIndices.Count - 1; i >= 0; i--)
			{
				int index = lbConstraints.SelectedIndices[i];
				_constraintInfo!.RemoveConstraint(index);
			}
			PopulateConstraints();
		}
	}

	#endregion

	#region private methods

	private string FormatLevelConstraint(int iAtt, int iLev1, int iLev2)
	{
		int nAtt = _attributeModel!.Count;

		string attributeName;
		string preferred;
		string nonPreferred;

		// An out-of-range attribute index falls back to raw-index placeholders. For example, iAtt
		// 5 with three attributes gives 'UNKNOWNATT_5', and both levels get UNKNOWNLEV
		// placeholders.
		if ((iAtt >= 0) & (iAtt < nAtt))
		{
			attributeName = _attributeModel[iAtt].Label!;
			int nLev = _attributeModel[iAtt].Count;

			if ((iLev1 >= 0) & (iLev1 < nLev))
			{
				preferred = _attributeModel[iAtt][iLev1].Label!;
			}
			else
			{
				preferred = string.Format("UNKNOWNLEV_{0}", iLev1);
			}

			if ((iLev2 >= 0) & (iLev2 < nLev))
			{
				nonPreferred = _attributeModel[iAtt][iLev2].Label!;
			}
			else
			{
				nonPreferred = string.Format("UNKNOWNLEV_{0}", iLev2);
			}
		}
		else
		{
			attributeName = string.Format("UNKNOWNATT_{0}", iAtt);
			preferred = string.Format("UNKNOWNLEV_{0}", iLev1);
			nonPreferred = string.Format("UNKNOWNLEV_{0}", iLev2);
		}

		return string.Format("'{0}', '{1}' should be preferred over '{2}'",
								attributeName, preferred, nonPreferred);
	}

	private string FormatLinearZeroConstraint(int iAtt, CbcConstraintComparator comparator)
	{
		int nAtt = _attributeModel!.Count;

		string attributeName;
		if ((iAtt >= 0) & (iAtt < nAtt))
		{
			attributeName = _attributeModel[iAtt].Label!;
		}
		else
		{
			attributeName = string.Format("UNKNOWNATT_{0}", iAtt);
		}

		// Any comparator other than GreaterThan or LessThan leaves this empty. The sentence then
		// reads "should be  zero" with no comparison word.
		string comparison = string.Empty;
		if (comparator == CbcConstraintComparator.GreaterThan)
		{
			comparison = "greater than";
		}
		else if (comparator == CbcConstraintComparator.LessThan)
		{
			comparison = "less than";
		}

		return string.Format("'{0}' should be {1} zero", attributeName, comparison);
	}

	private string FormatTwoLinearsConstraint(int iAtt1, CbcConstraintComparator comparator, int iAtt2)
	{
		int nAtt = _attributeModel!.Count;

		string attributeName1;
		if ((iAtt1 >= 0) & (iAtt1 < nAtt))
		{
			attributeName1 = _attributeModel[iAtt1].Label!;
		}
		else
		{
			attributeName1 = string.Format("UNKNOWNATT_{0}", iAtt1);
		}

		string attributeName2;
		if ((iAtt2 >= 0) & (iAtt2 < nAtt))
		{
			attributeName2 = _attributeModel[iAtt2].Label!;
		}
		else
		{
			attributeName2 = string.Format("UNKNOWNATT_{0}", iAtt2);
		}

		// LessThan swaps the placeholders so the preferred attribute is named first. For example,
		// (A, LessThan, B) reads "'B' should be preferred over 'A'". Any other comparator leaves
		// the format empty, so the result is empty and PopulateConstraints shows the placeholder
		// entry.
		string format = string.Empty;
		if (comparator == CbcConstraintComparator.GreaterThan)
		{
			format = "'{0}' should be preferred over '{1}'";
		}
		else if (comparator == CbcConstraintComparator.LessThan)
		{
			format = "'{1}' should be preferred over '{0}'";
		}

		return string.Format(format, attributeName1, attributeName2);
	}

	private void PopulateConstraints()
	{
		// Rows are added one per constraint index, in order. This keeps row i matched to
		// constraint i, which Remove_Click depends on.
		lbConstraints.Items.Clear();

		int count = _constraintInfo!.ConstraintCount;
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				string description = string.Empty;

				CbcConstraintType type = _constraintInfo.GetConstraintType(i);
				// Types other than these three leave the description empty.
				switch (type)
				{
					case CbcConstraintType.Level:
						_constraintInfo.GetLevelConstraint(i, out int iAtt, out int iLev1, out int iLev2);
						description = FormatLevelConstraint(iAtt, iLev1, iLev2);
						break;

					case CbcConstraintType.LinearZero:
						_constraintInfo.GetLinearZeroConstraint(i, out int iAtt1, out CbcConstraintComparator comp1);
						description = FormatLinearZeroConstraint(iAtt1, comp1);
						break;

					case CbcConstraintType.TwoLinears:
						_constraintInfo.GetTwoLinearsConstraint(i, out int iAtt2, out CbcConstraintComparator comp2, out int iAtt3);
						description = FormatTwoLinearsConstraint(iAtt2, comp2, iAtt3);
						break;
				}

				// A constraint whose formatter returns an empty string gets a placeholder entry.
				if (description != string.Empty)
				{
					lbConstraints.Items.Add(description);
				}
				else
				{
					lbConstraints.Items.Add(string.Format("UNKNOWNCONSTRAINT_{0}", i));
				}
			}
		}

		Constraints_SelectedIndexChanged(this, EventArgs.Empty);
	}

	private void ConstraintView_HelpRequested(object? sender, HelpEventArgs hlpevent)
	{
		// Raises this control's HelpRequested, so a host handling help for the control also
		// receives requests made from the add dialogs.
		OnHelpRequested(hlpevent);
	}

	#endregion

}
