using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        /// <summary>
        /// Updates the data structures for alternative-specific effects based on changes to the selected level list for
        /// the specified exercise attribute.
        /// </summary>
        /// <param name="attribute">The exercise attribute to examine.</param>
        /// <param name="hadLevelList">True if the attribute formerly had a level list, false if not.</param>
        /// <param name="hasLevelList">True if the attribute now has a level list, false if not.</param>
        /// <param name="listName">The name of the new level list.</param>
        private void UpdateAlternativeSpecificForNewLevelList(int attribute, bool hadLevelList, bool hasLevelList, string listName)
        {
            // if the attribute already had a level list, keep the AS configuration in step with the new list's
            // level count, or clear it when the attribute no longer has a level list
            if (hadLevelList)
            {
                // When the attribute had no list before, nothing is changed here even if it now
                // has one.
                if (hasLevelList)
                {
                    // is there an actual level list object? if not, count is zero
                    var levelList = ListManager.GetParentListByNameOrDefault(listName);
                    // A selected name with no matching list object is treated as a list of zero
                    // levels.
                    var count = (levelList == null) ? 0 : levelList.Count;
                    Exercise.AlternativeSpecificManager.SetLevelCount(attribute, count);
                }
                else
                {
                    // The attribute no longer has a level list, so its alternative-specific setup
                    // is removed entirely rather than sized to zero.
                    Exercise.AlternativeSpecificManager.RemoveAttributes(
                        new List<int> { attribute }, false);
                }
            }
        }

        /// <summary>
        /// Updates the combo box states for columns with combo boxes on the Attributes tab.
        /// </summary>
        private void UpdateCurByoComboNumAtts()
        {
            // Rebuilt from scratch so the cached indices match the current row count and order
            // after rows are added, deleted or reordered.
            m_oCurByoComboIdx.Clear();
            for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
                m_oCurByoComboIdx.Add((int) dgvAttributes[IncludeBYOColumn, lRow].Value);
        }

        /// <summary>
        /// Updates the combo box states for columns with combo boxes on the Attributes tab.
        /// </summary>
        private void UpdateCurMustHaveUnacceptablesComboNumAtts()
        {
            m_oCurMustHaveUnacceptablesComboIdx.Clear();
            for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
                m_oCurMustHaveUnacceptablesComboIdx.Add((int) dgvAttributes[IncludeRulesColumn, lRow].Value);
        }

        /// <summary>
        /// Updates the combo box states for columns with combo boxes on the Attributes tab.
        /// </summary>
        private void UpdateCurLevelComboNumAtts()
        {
            m_oCurLevelComboIdx.Clear();
            for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
                m_oCurLevelComboIdx.Add((int) dgvAttributes[ListLevelsColumn, lRow].Value);
        }

        /// <summary>
        /// Updates the number of entries in the Level prices lists.
        /// </summary>
        /// <param name="lRow">The attribute index to update.</param>
        private void UpdateLevelPricesNumLevs(int lRow)
        {
            // A level-list combo value below 2 means no real list is chosen, so the prices for
            // this attribute are cleared; only values of 2 or more name a list.
            if ((int) dgvAttributes[ListLevelsColumn, lRow].Value >= 2)
            {
                // The list is looked up by the cell's displayed text, not its index, so the name
                // shown in the combo must match the list name.
                string sListUsageName = ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lRow]).FormattedValue.ToString();

                // get the level list selected, if any
                var levelList = ListManager.GetParentListByNameOrDefault(sListUsageName);

                var levelPricesList = m_colLevelPrices[lRow];
                if (levelList != null)
                {
                    // Trims or pads the price list to exactly the level count while keeping
                    // existing prices by position. Example: 5 prices and a 3-level list drops the
                    // last 2; 2 prices and a 4-level list appends 2 empty strings.
                    if (levelPricesList.Count > levelList.Count)
                    {
                        levelPricesList.RemoveRange(levelList.Count, levelPricesList.Count - levelList.Count);
                    }
                    else
                    {
                        var emptyPrices = new string[levelList.Count - levelPricesList.Count];
                        for (int i = 0; i < emptyPrices.Length; i++)
                            emptyPrices[i] = "";
                        levelPricesList.AddRange(emptyPrices);
                    }
                }
                else
                {
                    // A name with no matching list leaves no levels to price, so all prices for
                    // the attribute are removed.
                    levelPricesList.Clear();
                }
            }
            else
            {
                m_colLevelPrices[lRow].Clear();
            }
        }

        /// <summary>
        /// Updates the level prices combo box
        /// </summary>
        private void UpdateLevelPricesCombo()
        {
            cboLevelPrices.Items.Clear();
            int lNewIdx = -1;

            for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
            {
                var attributeName = dgvAttributes[AttributesColumn, lRow].Value.ToString();
                cboLevelPrices.Items.Add(attributeName);
                // Keeps the previously selected attribute selected, since combo items are added in
                // row order and item index equals row index.
                if (lRow == m_lLevelPricesAttIdx)
                    lNewIdx = cboLevelPrices.Items.Count - 1;
            }

            // Falls back to the first attribute when the old selection no longer exists, such as
            // after its row was deleted.
            if ((lNewIdx == -1) && (cboLevelPrices.Items.Count > 0))
                lNewIdx = 0;

            cboLevelPrices.SelectedIndex = lNewIdx;
            // With no attributes at all, the stored index is reset so the grid shows nothing.
            if (lNewIdx == -1)
                m_lLevelPricesAttIdx = -1;

            // The grid must be refreshed after the selection changes because it reads
            // m_lLevelPricesAttIdx.
            UpdateLevelPricesGrid();
        }

        /// <summary>
        /// Updates the level prices grid
        /// </summary>
        private void UpdateLevelPricesGrid()
        {
            // Clears all rows and disables editing first so an attribute without a level list
            // shows an empty grid.
            dgvLevelPrices.RowCount = 0;
            cmdEditLevelPricesText.Enabled = false;

            int lIdx = m_lLevelPricesAttIdx;
            if (lIdx >= 0)
            {
                int lRow = lIdx;
                string sListUsageName = ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lRow]).FormattedValue.ToString();
                var colLevelList = ListManager.GetParentListByNameOrDefault(sListUsageName);
                if (colLevelList != null)
                {
                    // One grid row per level; the first column shows the level label and the row
                    // header shows its 1-based number.
                    dgvLevelPrices.RowCount = colLevelList.Count;
                    if (dgvLevelPrices.RowCount > 0)
                        cmdEditLevelPricesText.Enabled = true;

                    for (lRow = 0; lRow < colLevelList.Count; lRow++)
                    {
                        dgvLevelPrices.Rows[lRow].HeaderCell.Value = (lRow + 1).ToString();
                        dgvLevelPrices[0, lRow].Value = colLevelList[lRow].GetInternalLabelOrDisplayText();
                    }

                    dgvLevelPrices.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
                }

                // Prices are written by row into the grid sized above, so the price list must be
                // no longer than the level count; UpdateLevelPricesNumLevs keeps them equal.
                var levelPrices = m_colLevelPrices[lIdx];
                for (lRow = 0; lRow < levelPrices.Count; lRow++)
                {
                    dgvLevelPrices[1, lRow].Value = levelPrices[lRow];
                }
            }
        }

        /// <summary>
        /// Updates the arrays that cache data for the Attribute tab grid between drawings of
        /// the screen.  Used to ensure the arrays are the proper size after any add / delete /
        /// reorder attribute dialog or a new import.
        /// </summary>
        private void UpdateLevelPricesNumAtts()
        {
            // Keeps m_colLevelPrices one entry per attribute row, indexed by row, which
            // UpdateLevelPricesNumLevs and UpdateLevelPricesGrid rely on when they read
            // m_colLevelPrices[row].
            int lNumAtts = dgvAttributes.RowCount;
            if (lNumAtts < m_colLevelPrices.Count)
            {
                // Removes from the end so lower indices stay put while trimming; surplus lists
                // beyond the last attribute row are dropped, lists for remaining rows keep their
                // prices.
                for (int i = m_colLevelPrices.Count - 1; i >= lNumAtts; i--)
                    m_colLevelPrices.RemoveAt(i);
            }
            else if (lNumAtts > m_colLevelPrices.Count)
            {
                // Starts at Count + 1 only so the loop runs lNumAtts - Count times; each pass
                // appends one empty price list. Example: 3 lists and 5 rows gives i = 4 and 5, so
                // two lists are added.
                for (int i = m_colLevelPrices.Count + 1; i <= lNumAtts; i++)
                    m_colLevelPrices.Add(new List<string>());
            }
        }

        /// <summary>
        /// Initializes the user controls on the Merged Rows tab.
        /// </summary>
        private void InitializeMergedRowsTab()
        {
            // Each price and label control is set up with its own flag pattern; price amount
            // controls share the first flag as true, text controls as false.
            ctlCondDisplayAttributeLabel.Initialize(_lighthouseProject, false, true, false, true, false);
            ctlCondDisplayByoDefaultText.Initialize(_lighthouseProject, false, true, false, true, false);
            ctlBasePrice.Initialize(_lighthouseProject, true, false, true, false, true);
            ctlPriceVariationAbove.Initialize(_lighthouseProject, true, false, false, false, true);
            ctlPriceRounding.Initialize(_lighthouseProject, true, false, false, false, true);
            ctlPriceVariationBelow.Initialize(_lighthouseProject, true, false, false, false, true);
            ctlAddToRounded.Initialize(_lighthouseProject, true, false, true, false, true);

            ctlCurrencySymbol.Initialize(_lighthouseProject, false, true, false, false, false);
            ctlThousandsSeparator.Initialize(_lighthouseProject, false, true, false, false, false);
            ctlDecimalSeparator.Initialize(_lighthouseProject, false, false, false, false, false);
            ctlNumDecimals.Initialize(_lighthouseProject, false, false, false, false, true);

            ctlPriceUnacceptableLabel.Initialize(_lighthouseProject, false, true, false, true, false);
        }

        /// <summary>
        /// Loads the values in the design tab.
        /// </summary>
        private void LoadValuesDesignTab()
        {
            txtNumScreeners.Value = Exercise.DesignParams.NumScreeners;
            txtNumConceptsPerScreeningTask.Value = Exercise.DesignParams.NumConceptsPerScreeningTask;
            txtMinAttsToVary.Value = Exercise.DesignParams.MinAttsToVary;
            txtMaxAttsToVary.Value = Exercise.DesignParams.MaxAttsToVary;

            // Items are appended, not replaced, so this load is expected to run once per control.
            cboDesignMethod.Items.AddRange(GetAcbcDesignOptions());
            // Items are added before the index is set, because SelectedIndex must fall within the
            // item list.
            cboDesignMethod.SelectedIndex = AcbcDesignToAcbcDesignOption(Exercise.DesignParams.AcbcDesignMethod);

            txtNumUnacceptables.Value = Exercise.DesignParams.NumUnacceptables;
            txtNumMustHaves.Value = Exercise.DesignParams.NumMustHaves;
            txtMaxProdsIntoChoiceSets.Value = Exercise.DesignParams.MaxProdsIntoChoiceSets;
            txtNumConceptsPerChoiceTask.Value = Exercise.DesignParams.NumConceptsPerChoiceTask;
            txtNumCalibs.Value = Exercise.DesignParams.NumCalibs;

            chkAvoidDominated.Checked = Exercise.DesignParams.AvoidDominatedConcepts;
            chkIncludeBYOTournament.Checked = Exercise.DesignParams.IncludeBYOInTournament;

            txtNumResps.Value = Exercise.TestDesignSettings.Respondents;
        }

        /// <summary>
        /// Sets up the help text in the Design tab
        /// </summary>
        private void SetTagsDesignTab()
        {
            cboDesignMethod.Tag = "With Attribute Balance, each attribute is varied from the respondent’s BYO selection about " +
                          "an equal number of times, no matter how many levels there are per attribute.  " +
                          "If an attribute has more levels than another, Mixed Approach varies that attribute from the respondent’s BYO " +
                          "selection relatively more than for other attributes (since there are more levels to investigate).";
            chkAvoidDominated.Tag = "Avoid Dominated Concepts attempts to avoid creating a product concept that is logically" +
                                    " inferior to another product concept for an individual respondent.  In some cases, Avoid" +
                                    " Dominated Concepts can lead to big losses in level balance and design efficiency.";
            chkIncludeBYOTournament.Tag =
                "Include BYO in Tournament takes the respondent’s BYO-selected product into the choice tournament.  Otherwise, " +
                "the BYO concept is omitted from the tournament.";

            txtNumResps.Tag =
                "Controls how many robotic (synthetic) respondents are generated for the purposes of testing your design.  " +
                "Use 5 or fewer to check level frequency and balance.  Use 500 or more to assess part-worth utility " +
                "precision in terms of standard errors.";

            // Screener        
            txtNumScreeners.Tag = ScreenerHelpText;
            // Screener count and concepts per screening task share one help text, as do the min
            // and max attributes to vary.
            txtNumConceptsPerScreeningTask.Tag = ScreenerHelpText;

            txtMinAttsToVary.Tag = MinMaxAttsVaryHelpText;
            txtMaxAttsToVary.Tag = MinMaxAttsVaryHelpText;

            txtNumUnacceptables.Tag = UnacceptablesHelpText;

            txtNumMustHaves.Tag = MustHavesHelpText;

            txtMaxProdsIntoChoiceSets.Tag = MaxConceptsInTournamentHelpText;

            txtNumConceptsPerChoiceTask.Tag = ConceptsPerChoiceTaskHelpText;

            txtNumCalibs.Tag = NumberofCalibrationHelpText;
        }

        #region Conversions to and from combo indices

        /// <summary>
        /// Gets the AcbcDesignMethod options.
        /// </summary>
        private static string[] GetAcbcDesignOptions()
        {
            // The order here must match the indices used by AcbcDesignToAcbcDesignOption and
            // AcbcDesignOptionToAcbcDesign: 0 is Attribute Balance and 1 is Mixed.
            return new[]
            {
                    "Attribute Balance",
                    "Mixed Approach",
                };
        }

        /// <summary>
        /// Converts an AcbcDesignMethod to the index of the combo box option used by this interface.
        /// </summary>
        /// <param name="value">An AcbcDesignMethod.</param>
        /// <returns>The matching display index.</returns>
        private static int AcbcDesignToAcbcDesignOption(AcbcDesignMethod value)
        {
            switch(value)
            {
                case AcbcDesignMethod.AttributeBalance:
                    return 0;
                case AcbcDesignMethod.Mixed:
                    return 1;
                // Any other method value shows as Mixed, so a round trip through the combo turns
                // unknown values into Mixed.
                default:
                    // defaults to the mixed option.
                    return 1;
            }
        }

        /// <summary>
        /// Converts an index of the combo box option used by this interface to an AcbcDesignMethod.
        /// </summary>
        /// <param name="value">An index of the combo box option.</param>
        /// <returns>The matching AcbcDesignMethod.</returns>
        private static AcbcDesignMethod AcbcDesignOptionToAcbcDesign(int value)
        {
            switch (value)
            {
                case 0:
                    return AcbcDesignMethod.AttributeBalance;
                case 1:
                    return AcbcDesignMethod.Mixed;
                // An index of -1 or out of range, such as with no selection, maps to Mixed.
                default:
                    // defaults to the mixed option.
                    return AcbcDesignMethod.Mixed;
            }
        }

        #endregion Conversions to and from combo indices

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is created only when the designer adds components, so it can be null
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
