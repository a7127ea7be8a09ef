/*
 * Keeps the MaxDiff exercise editor's question-style preview, response-type choices, design tab
 * and help text in step with the exercise's design parameters. RefreshDesignTab reads the design
 * values from the controls tied to the previous predefined/generation mode, switches the panels,
 * and then writes those values into the controls of the current mode. VerifyCanPreview and
 * DesignCheck return false to stop on invalid input. GetDesignParamsFromUI copies control values
 * into a params object and issues a new design ID only if some value differs.
 * GetGenerationSettings builds generator settings from the stored params.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LighthouseStudio.Core.Classes.MaxDiff;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public partial class MaxDiffExerciseForm : Form, IPreviewableForm
{
	/// <summary>
	/// Shows only the picture whose position matches the combo selection, within the set for the
	/// chosen response mode, and hides the other set. For example, index 1 shows the second
	/// best-worst picture; index -1 shows none.
	/// </summary>
	private void RefreshQuestionStylePreview()
	{
		if (_askBestAndWorstRadioButton.Checked)
		{
			for (int i = 0; i < bestWorstPictures.Count; i++)
			{
				bestWorstPictures[i].image.Visible = _questionStyleComboBox.SelectedIndex == i;
			}
			foreach (PictureBox picture in bestOnlyPictures.Select(t => t.image))
			{
				picture.Visible = false;
			}
			// Returning here keeps the best-only loop from reusing the same index on the other
			// set.
			return;
		}
		for (int i = 0; i < bestOnlyPictures.Count; i++)
		{
			bestOnlyPictures[i].image.Visible = _questionStyleComboBox.SelectedIndex == i;
		}
		foreach (PictureBox picture in bestWorstPictures.Select(t => t.image))
		{
			picture.Visible = false;
		}
	}

	private void RefreshResponseType()
	{
		// The combo is rebuilt from the labels of whichever set matches the checked radio button,
		// so the selection restarts at the first entry. If neither button is checked, the combo is
		// left empty.
		_questionStyleComboBox.Items.Clear();
		if (_askBestAndWorstRadioButton.Checked)
		{
			foreach (string label in bestWorstPictures.Select(t => t.label))
			{
				_questionStyleComboBox.Items.Add(label);
			}
			// Needs the set to hold at least one label for index 0 to exist.
			_questionStyleComboBox.SelectedIndex = 0;
			// The worst background colour is editable only while a worst answer is asked.
			_worstBgColorPickerView.Enabled = true;
		}
		else if (_askBestOnlyRadioButton.Checked)
		{
			foreach (string label in bestOnlyPictures.Select(t => t.label))
			{
				_questionStyleComboBox.Items.Add(label);
			}
			_questionStyleComboBox.SelectedIndex = 0;
			_worstBgColorPickerView.Enabled = false;
		}
	}

	private void RefreshDesignTab()
	{
		// Values are read through the _previous* mode, so they come from the controls that were
		// active before the panels switch.
		int itemsPerSet = Convert.ToInt32(GetItemsPerSetControl(_previousIsPredefined, _previousGenerationType).Value);
		int setCount = Convert.ToInt32(GetSetsControl(_previousIsPredefined, _previousGenerationType).Value);
		// A mode may have no versions, iterations or seed control; the pattern match then yields
		// null and that value is skipped later.
		int? versions = GetVersionsControl(_previousIsPredefined, _previousGenerationType) is { } versionsControl ? Convert.ToInt32(versionsControl.Value) : null;
		int? iterations = GetIterationsControl(_previousIsPredefined, _previousGenerationType) is { } iterationsControl ? Convert.ToInt32(iterationsControl.Value) : null;
		int? seed = GetSeedControl(_previousIsPredefined, _previousGenerationType) is { } seedControl ? Convert.ToInt32(seedControl.Value) : null;
		bool allowLackingConnectivity = GetAllowLackingConnectivityControl(_previousIsPredefined, _previousGenerationType).Checked;
		if (_itemsQuestionListUserControl.List is PredefinedList predefinedList)
		{
			NumberOfItems = predefinedList.Count;
		}
		else if (_itemsQuestionListUserControl.List is ConstructedList constructedList && GenerationType == MaxDiffDesignGenerationType.Pregenerated && _listManager.GetParentListByNameOrDefault(constructedList.Parent) is PredefinedList parentList)
		{
			// The item count is capped by the SetListLength argument. With 20 parent items and an
			// argument of 12 the count is 12; with no argument it stays 20.
			NumberOfItems = Math.Min(parentList.Count, _setListLengthArgument ?? int.MaxValue);
		}
		predefinedOrConstructedMultiPanel.SelectedPage = (IsPredefined ? predefinedPanel : constructedPanel);
		GenerationType = _exercise.DesignParams.GenerationType;
		switch (_exercise.DesignParams.GenerationType)
		{
		case MaxDiffDesignGenerationType.Pregenerated:
			constructedMultiPanel.SelectedPage = pregeneratedPanel;
			break;
		case MaxDiffDesignGenerationType.OnTheFly:
			constructedMultiPanel.SelectedPage = onTheFlyPanel;
			break;
		}
		ShowAdvancedButton.Text = ((!_exercise.DesignParams.ShowAdvanced) ? "Show Advanced Settings" : "Hide Advanced Settings");
		AdvancedPanel.Visible = _exercise.DesignParams.ShowAdvanced;
		// Generate, test and import apply only to a predefined list or a pregenerated design.
		bool showDesignControls = IsPredefined || _exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated;
		cmdGenerateDesign.Visible = showDesignControls;
		cmdTestDesign.Visible = showDesignControls;
		_importDesignGroupBox.Visible = showDesignControls;
		RefreshProhibitionsLabel();
		ShowDefaultHelp();
		// Carries the captured values into the current mode's controls. Optional values are
		// written only if the new mode has the control and the old mode supplied a value.
		ItemsPerSet = itemsPerSet;
		SetCount = setCount;
		if (VersionsControl != null && versions.HasValue)
		{
			Versions = versions.Value;
		}
		if (IterationsControl != null && iterations.HasValue)
		{
			SetIterations(iterations.Value);
		}
		if (SeedControl != null && seed.HasValue)
		{
			SetSeed(seed.Value);
		}
		AllowLackingConnectivity = allowLackingConnectivity;
	}

	/// <summary>
	/// Runs its checks in order. The first failure shows the relevant tab or a warning, focuses the
	/// offending control and returns false.
	/// </summary>
	private bool VerifyCanPreview()
	{
		if (_itemsQuestionListUserControl.List is PredefinedList predefinedList)
		{
			if (predefinedList.Count < 3)
			{
				_tabControl.SelectedIndex = ItemsTab;
				LighthouseApplicationSingleton.Instance.DialogService.Present("Not enough items have been specified.  Please enter a minimum of 3 items.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
				_itemsQuestionListUserControl.Focus();
				return false;
			}
			if (!ItemsPerSetControl.VerifyGreaterThanOrEqual(ItemsPerSetLabel.Text, 2.0))
			{
				_tabControl.SelectedIndex = DesignTab;
				ItemsPerSetControl.Focus();
				return false;
			}
			// For example, 5 items per set against 4 items fails here.
			if (ItemsPerSet > NumberOfItems)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + ItemsPerSetLabel.Text + "\" must be less than or equal to the value for \"" + lblPredefinedNumItems.Text + "\".", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
				_tabControl.SelectedIndex = DesignTab;
				ItemsPerSetControl.Focus();
				return false;
			}
			if (!SetsControl.VerifyGreaterThanOrEqual(SetsLabel.Text, 1.0))
			{
				_tabControl.SelectedIndex = DesignTab;
				SetsControl.Focus();
				return false;
			}
		}
		else if (_itemsQuestionListUserControl.List is ConstructedList constructedList)
		{
			PredefinedList parentList = _listManager.GetParentListByNameOrDefault(constructedList.Parent);
			if (parentList == null)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The parent list is currently undefined.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
				_tabControl.SelectedIndex = ItemsTab;
				NumberOfItemsControl.Focus();
				return false;
			}

			// If _setListLengthArgument is null, this lifted comparison is false and the check
			// passes.
			if (cboConstructedDesignGenerated.SelectedIndex == PregeneratedDesignIndex && _setListLengthArgument > parentList.Count)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The constructed list's SetListLength argument is greater than the number of items in the predefined list.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
				return false;
			}
		}
		return true;
	}

	private bool DesignCheck()
	{
		// A fresh object keeps the exercise's own params unchanged until the exercise accepts
		// them.
		MaxDiffDesignParams designParams = new MaxDiffDesignParams();
		GetDesignParamsFromUI(designParams);
		// GetDesignParamsFromUI does not fill prohibitions, so they are taken from the exercise.
		designParams.Prohibitions = _exercise.DesignParams.Prohibitions;
		if (!_exercise.AllowSetDesignParams(designParams))
		{
			return false;
		}
		if (!_exercise.AllowSetNumQuestions(SetCount))
		{
			return false;
		}
		return true;
	}

	private void GetDesignParamsFromUI(MaxDiffDesignParams designParams)
	{
		// The flag makes NewDesignID run only when at least one field actually differs.
		bool changed = false;
		if (designParams.GenerationType != GenerationType)
		{
			changed = true;
			designParams.GenerationType = GenerationType;
		}
		int itemsPerSet = GetValueOrFallback(ItemsPerSetControl, null);
		if (designParams.NumItemsPerSet != itemsPerSet)
		{
			changed = true;
			designParams.NumItemsPerSet = itemsPerSet;
		}
		// Versions, iterations and seed fall back to the pregenerated controls when the current
		// mode has no such control.
		int versions = GetValueOrFallback(VersionsControl, ctlPregeneratedVersions);
		if (designParams.NumVersions != versions)
		{
			changed = true;
			designParams.NumVersions = versions;
		}
		int iterations = GetValueOrFallback(IterationsControl, ctlPregeneratedIterations);
		if (designParams.NumIterations != iterations)
		{
			changed = true;
			designParams.NumIterations = iterations;
		}
		int seed = GetValueOrFallback(SeedControl, ctlPregeneratedDesignSeed);
		if (designParams.DesignSeed != seed)
		{
			changed = true;
			designParams.DesignSeed = seed;
		}
		// Max appearances is always read from the on-the-fly control, whatever the mode.
		int maxAppearances = GetValueOrFallback(ctlOnTheFlyMaxAppearances, null);
		if (designParams.MaxAppearances != maxAppearances)
		{
			changed = true;
			designParams.MaxAppearances = maxAppearances;
		}
		if (designParams.AllowLackingConnectivity != AllowLackingConnectivity)
		{
			changed = true;
			designParams.AllowLackingConnectivity = AllowLackingConnectivity;
		}
		MaxDiffDesignItemOrder itemOrder = ItemOrderSelectedIndexToItemOrder(cboOnTheFlyItemOrder.SelectedIndex);
		if (designParams.ItemOrder != itemOrder)
		{
			changed = true;
			designParams.ItemOrder = itemOrder;
		}
		if (changed)
		{
			designParams.NewDesignID();
		}
	}

	private MaxDiffGenerationSettings GetGenerationSettings()
	{
		MaxDiffDesignParams designParams = _exercise.DesignParams;
		// Early breakout is always turned off for generation from these settings.
		return new MaxDiffGenerationSettings
		{
			VersionCount = designParams.NumVersions,
			IterationCount = designParams.NumIterations,
			PermitIndeterminate = designParams.AllowLackingConnectivity,
			RandomSeed = designParams.DesignSeed,
			AllowEarlyBreakout = false
		};
	}

	private void ShowDefaultHelp()
	{
		ClearHelp();
		// A predefined list, or any constructed design other than on-the-fly, gets the plain
		// default text; a constructed on-the-fly design shows the dynamic help panel instead.
		if (_itemsQuestionListUserControl.List.ListType == QListType.Predefined || cboConstructedDesignGenerated.SelectedIndex != OnTheFlyDesignIndex)
		{
			lblDesignHelp.Text = DefaultHelpText;
			return;
		}
		lblDesignHelp.Hide();
		panelDynamicDefaultHelpPanel.Show();
	}

	private void ClearHelp()
	{
		lblDesignHelp.Text = string.Empty;
		lnkItemOrderHelp.Hide();
		panelDynamicDefaultHelpPanel.Hide();
		lblDesignHelp.Show();
	}

	protected override void Dispose(bool disposing)
	{
		// Designer components are released only on explicit disposal.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private static int GetValueOrFallback(NumericTextBox control, NumericTextBox fallback)
	{
		// The primary control is used when present; otherwise the fallback control's value is
		// converted to an int.
		return Convert.ToInt32((control ?? fallback).Value);
	}
}
