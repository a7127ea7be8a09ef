/*
 * A dialog for typing constraints into a 100-row grid, where each row holds a 1-based attribute
 * index, a preferred level and another level. Each cell edit re-checks every row against the
 * attribute model, tints bad cells and sets their tooltips, then enables Add only when at least
 * one row is complete and no row has an error. When Add is clicked, each non-empty row is turned
 * into 0-based indices and written into the constraint info: a level constraint for part-worth
 * attributes, or a linear zero constraint for linear and log-linear ones. Initialize has to be
 * called before any cell is edited, because both handlers read the attribute model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class AddConstraintGridForm : Form {
    /// <summary>
    /// Gives the attribute count, the coding method of each attribute and, through its indexer, the
    /// level count of each attribute, all 0-based.
    /// </summary>
    IAttributeModel AttributeModel;
    IConstraintInfo ConstraintInfo;
    /// <summary>
    /// While true, gridConstraints_CellValueChanged returns at once. This covers the designer setup
    /// in the constructor, which runs before Initialize has set AttributeModel, and the row
    /// creation in the Load handler.
    /// </summary>
    private bool bInitializing;
    /// <summary>
    /// Light red background for cells that fail validation.
    /// </summary>
    private Color colorError = Color.FromArgb(0xFF, 0xEE, 0xEE);
    private Color colorNormal = Color.White;

    public AddConstraintGridForm() {
        bInitializing = true;
        this.InitializeComponent();
        bInitializing = false;

        // Read after InitializeComponent, so a cleared error goes back to the grid's own default
        // background, which may not be White.
        colorNormal = gridConstraints.DefaultCellStyle.BackColor;
    }

    /// <summary>
    /// Both handlers read these objects, and btSave_Click adds constraints to ConstraintInfo.
    /// </summary>
    public void Initialize(IAttributeModel attributes, IConstraintInfo constraints) {
        this.AttributeModel = attributes;
        this.ConstraintInfo = constraints;
    }

    private void AddConstraintGridForm_Load(object sender, EventArgs e) {
        bInitializing = true;
        // The grid does not let the user add rows, so this fixed count caps one use of the dialog
        // at 100 constraint rows.
        gridConstraints.RowCount = 100;
        bInitializing = false;
    }

    //Add one or more constraints
    private void btSave_Click(object sender, EventArgs e) {
        //The Attribute Model determines the coding method of the respective attribute and the range for the level
        //But gridConstraints_CellValueChanged has already validated the constraint specification
        //Therefore, we can assume that the constraints are valid

        int nCompleteAttributeCount = this.AttributeModel.Count;
        // Rows where all three cells are empty are skipped. Rows that fail the range checks below
        // are also skipped without any message, so validation in the grid is the only feedback the
        // user gets.
        for (int i = 0; i < this.gridConstraints.RowCount; i++) {
            int nAttribute = -1;
            int nLevelPreferred = -1;
            int nLevelOther = -1;

            // An empty cell, either null or DBNull, becomes int.MinValue, which marks it as
            // missing. colLevel1 accepts negative numbers, while colAtt and colLevel2 do not.
            if (gridConstraints[0, i].Value != null && !DBNull.Value.Equals(gridConstraints[0, i].Value)) {
                nAttribute = Convert.ToInt32(gridConstraints[0, i].Value);
            } else {
                nAttribute = int.MinValue;
            }

            if (gridConstraints[1, i].Value != null && !DBNull.Value.Equals(gridConstraints[1, i].Value)) {
                nLevelPreferred = Convert.ToInt32(gridConstraints[1, i].Value);
            } else {
                nLevelPreferred = int.MinValue;
            }

            if (gridConstraints[2, i].Value != null && !DBNull.Value.Equals(gridConstraints[2, i].Value)) {
                nLevelOther = Convert.ToInt32(gridConstraints[2, i].Value);
            } else {
                nLevelOther = int.MinValue;
            }

            if (nAttribute != int.MinValue || nLevelPreferred != int.MinValue ||
                nLevelOther != int.MinValue) {
                // The attribute index is 1-based so it needs to be within [1, nCompleteAttributeCount]
                if (nAttribute >= 1 && nAttribute <= nCompleteAttributeCount) {
                    // Coding methods are indexed from 0, so the 1-based attribute index is shifted
                    // down by one.
                    AttributeCodingMethod codingMethod = this.AttributeModel.AttributeCodingMethods[nAttribute - 1];
                    if (codingMethod == AttributeCodingMethod.PartWorth) {
                        int nLevelCountOfAttribute = this.AttributeModel[nAttribute - 1].Count;
                        // Example: if attribute 2 has 4 levels, the row 2, 3, 1 passes this check
                        // and calls AddLevelConstraint(1, 2, 0).
                        if (nLevelPreferred >= 1 && nLevelPreferred <= nLevelCountOfAttribute &&
                            nLevelOther >= 1 && nLevelOther <= nLevelCountOfAttribute) {
                            this.ConstraintInfo.AddLevelConstraint(nAttribute - 1, // 1-based to 0-based
                                nLevelPreferred - 1, // 1-based to 0-based index
                                nLevelOther - 1); // 1-based to 0-based index
                        }
                    } else if (codingMethod == AttributeCodingMethod.Linear ||
                               codingMethod == AttributeCodingMethod.LogLinear) {
                        // For linear and log-linear attributes only the sign of the preferred
                        // level counts, and the other level is ignored. For example, -1 gives
                        // GreaterThan, while 0 or 2 gives LessThan. A missing value, int.MinValue,
                        // also takes the GreaterThan branch.
                        if (nLevelPreferred < 0) {
                            this.ConstraintInfo.AddLinearZeroConstraint(nAttribute - 1,
                                Analysis.Cbc.Constraints.CbcConstraintComparator.GreaterThan); // 1-based to 0-based
                        } else {
                            this.ConstraintInfo.AddLinearZeroConstraint(nAttribute - 1, // 1-based to 0-based
                                Analysis.Cbc.Constraints.CbcConstraintComparator.LessThan);
                        }
                    }
                }
            }
        }
    }

    private void gridConstraints_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
        if (bInitializing) {
            return;
        }

        // bValidAtLeastOnce records whether any row passed every check, and bInvalid records
        // whether any row failed a check. Both feed the Add button state.
        bool bValidAtLeastOnce = false;
        bool bInvalid = false;
        int nCompleteAttributeCount = this.AttributeModel.Count;
        for (int i = 0; i < this.gridConstraints.RowCount; i++) {
            int nAttribute = -1;
            int nLevelPreferred = -1;
            int nLevelOther = -1;

            // Empty is the same as Missing
            // Moreover, empty makes more sense from a UI point of view
            if (gridConstraints[0, i].Value != null && !DBNull.Value.Equals(gridConstraints[0, i].Value)) {
                nAttribute = Convert.ToInt32(gridConstraints[0, i].Value);
            } else {
                nAttribute = int.MinValue;
            }

            if (gridConstraints[1, i].Value != null && !DBNull.Value.Equals(gridConstraints[1, i].Value)) {
                nLevelPreferred = Convert.ToInt32(gridConstraints[1, i].Value);
            } else {
                nLevelPreferred = int.MinValue;
            }

            if (gridConstraints[2, i].Value != null && !DBNull.Value.Equals(gridConstraints[2, i].Value)) {
                nLevelOther = Convert.ToInt32(gridConstraints[2, i].Value);
            } else {
                nLevelOther = int.MinValue;
            }

            // All three cells are reset before the checks run, so an error mark disappears once
            // the value is corrected, even if the error came from another cell in the same row.
            gridConstraints[0, i].Style.BackColor = colorNormal;
            gridConstraints[0, i].ToolTipText = string.Empty;

            gridConstraints[1, i].Style.BackColor = colorNormal;
            gridConstraints[1, i].ToolTipText = string.Empty;

            gridConstraints[2, i].Style.BackColor = colorNormal;
            gridConstraints[2, i].ToolTipText = string.Empty;

            // 3 missing values make no sense: the row should be excluded fully from consideration
            // because adding "empty + empty = empty" is not picked up as a problem.
            if (nAttribute != int.MinValue || nLevelPreferred != int.MinValue ||
                nLevelOther != int.MinValue) {
                bool bRowLooksFine = true;

                // If the attribute is missing but a level is filled in, the attribute cell is
                // flagged. If the attribute is out of range, the level cells below skip their
                // range checks, because those checks need a valid attribute.
                if (nAttribute != int.MinValue) {
                    if (nAttribute < 1 || nAttribute > nCompleteAttributeCount) {
                        gridConstraints[0, i].Style.BackColor = this.colorError;
                        gridConstraints[0, i].ToolTipText = string.Format(
                            "The attribute index should be between 1 and {0}", nCompleteAttributeCount);
                        bInvalid = true;
                        bRowLooksFine = false;
                    }
                } else if (nLevelPreferred != int.MinValue || nLevelOther != int.MinValue) {
                    gridConstraints[0, i].Style.BackColor = this.colorError;
                    gridConstraints[0, i].ToolTipText = "The attribute index cannot be empty.";
                    bInvalid = true;
                    bRowLooksFine = false;
                }

                // Level range checks apply only to part-worth attributes, and any integer is
                // accepted for linear ones. A missing preferred level is flagged for any valid
                // attribute, whatever its coding method.
                if (nLevelPreferred != int.MinValue) {
                    if (nAttribute >= 1 && nAttribute <= nCompleteAttributeCount &&
                        AttributeModel.AttributeCodingMethods[nAttribute - 1] == AttributeCodingMethod.PartWorth) {
                        int nLevelCountOfAttribute = this.AttributeModel[nAttribute - 1].Count;
                        if (nLevelPreferred < 1 || nLevelPreferred > nLevelCountOfAttribute) {
                            gridConstraints[1, i].Style.BackColor = this.colorError;
                            gridConstraints[1, i].ToolTipText = string.Format(
                                "The level index should be between 1 and {0}", nLevelCountOfAttribute);
                            bInvalid = true;
                            bRowLooksFine = false;
                        }
                    }
                } else if (nAttribute >= 1 && nAttribute <= nCompleteAttributeCount) {
                    gridConstraints[1, i].Style.BackColor = this.colorError;
                    gridConstraints[1, i].ToolTipText = "The level index cannot be empty.";
                    bInvalid = true;
                    bRowLooksFine = false;
                }

                // A missing other level is flagged only for part-worth attributes, since linear
                // constraints do not use it.
                if (nLevelOther != int.MinValue) {
                    if (nAttribute >= 1 && nAttribute <= nCompleteAttributeCount && AttributeModel.AttributeCodingMethods[nAttribute - 1] == AttributeCodingMethod.PartWorth) {
                        int nLevelCountOfAttribute = this.AttributeModel[nAttribute - 1].Count;
                        if (nLevelOther < 1 || nLevelOther > nLevelCountOfAttribute) {
                            gridConstraints[2, i].Style.BackColor = this.colorError;
                            gridConstraints[2, i].ToolTipText = string.Format(
                                "The level index should be between 1 and {0}", nLevelCountOfAttribute);
                            bInvalid = true;
                            bRowLooksFine = false;
                        }
                    }
                } else if (nAttribute >= 1 && nAttribute <= nCompleteAttributeCount &&
                           AttributeModel.AttributeCodingMethods[nAttribute - 1] == AttributeCodingMethod.PartWorth) {
                    gridConstraints[2, i].Style.BackColor = this.colorError;
                    gridConstraints[2, i].ToolTipText = "The level index cannot be empty.";
                    bInvalid = true;
                    bRowLooksFine = false;
                }

                // A row with any flagged cell never counts as valid, even though other rows may
                // still be valid.
                bValidAtLeastOnce |= bRowLooksFine;
            }
        }

        // Examples: if row 1 is valid and row 2 has attribute 0, Add is disabled. If every row is
        // empty, both flags stay false and Add is disabled. If at least one row is valid and none
        // are flagged, Add is enabled.
        this.btSave.Enabled = (bValidAtLeastOnce && !bInvalid);
    }
}
