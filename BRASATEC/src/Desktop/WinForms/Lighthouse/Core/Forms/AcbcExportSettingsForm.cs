/*
 * Edits the export analysis settings of an ACBC exercise: a price rescale factor and, for each
 * flagged attribute, how missing levels are handled. The caller sets every property before showing
 * the form. The constructor builds the grid columns, Load hides or fills sections from
 * Exercise.ExportSettingsAna, and OK runs Verify, then Save writes back into that same analysis
 * model. MissingLevels, AttNameListIdx and AttNames are parallel lists read by the same index.
 * Grid rows exist only for entries flagged true, in list order. Cancel writes nothing, because
 * only Save changes the model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo] 
    public partial class AcbcExportSettingsForm : Form
    {

        public AcbcExportSettingsForm()
        {           
            InitializeComponent();
            // Columns are added once, here, so column 0 (attribute name) and column 1 (option
            // index) exist before Load adds any rows; later code addresses cells by these
            // positions.
            InitializeMissingLevelsGrid();
        }

        /// <summary>
        /// Widths are fractions of the grid's width at construction time, truncated by the int
        /// cast; for the 627-pixel designer grid that gives 219 for the attribute column and 344
        /// for the options column.
        /// </summary>
        private void InitializeMissingLevelsGrid()
        {

            // Attribute Name Column
            DataGridViewTextBoxColumn attColumn = new()
            {
                CellTemplate = new DataGridViewTextBoxCell(),
                HeaderText = "Attribute",
                ReadOnly = true,
                DefaultCellStyle = { BackColor = System.Drawing.SystemColors.ButtonFace },
                Width = (int)(dgvMissingLevels.Width * .35),
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            dgvMissingLevels.Columns.Add(attColumn);

            // Missing Levels Column
            BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.DataGridViewIndexableComboBoxColumn missingLevelsColumn = new()
            {
                HeaderText = "Missing Levels",
                Width = (int)(dgvMissingLevels.Width * .55),
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
            };
            // The cell template's item order defines the stored index: 0 is WorstLevelsOmitted, 1 is
            // LevelsOmitted, 2 is NotAvailableOmitted. ListIndexToMissingLevels and
            // MissingLevelsToListIndex must follow the same order, or saved options will shift.
            BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.DataGridViewIndexableComboBoxCell missingLevelsColumnCell =
                (BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.DataGridViewIndexableComboBoxCell)missingLevelsColumn.CellTemplate;
            // The template is cleared first so it holds exactly the three options, keeping stored
            // indexes 0 to 2 aligned with the two mapping methods.
            missingLevelsColumnCell.Items.Clear();
            missingLevelsColumnCell.AddIndexableRange(new[] { AcbcOmittedLevelOption.WorstLevelsOmitted.ToDescription(), AcbcOmittedLevelOption.LevelsOmitted.ToDescription(), AcbcOmittedLevelOption.NotAvailableOmitted.ToDescription() });

            dgvMissingLevels.Columns.Add(missingLevelsColumn);

        }

        /// <summary>
        /// Adds one row per attribute flagged in MissingLevels, in list order, so grid row j is the
        /// j-th flagged entry; SaveMissingLevelsGrid relies on this same walk to match rows back to
        /// attributes.
        /// </summary>
        private void PopulateMissingLevelsGrid()
        {
            var analysisModel = Exercise.ExportSettingsAna;
            for (var idx = 0; idx < AttNames.Count; idx++)
            {
                if (MissingLevels[idx])
                {
                    var lListIdx = AttNameListIdx[idx];
                    var missingLevelsOption = AcbcOmittedLevelOption.NoLevelsOmitted;
                    // An attribute is matched by its list index rather than its position; when no
                    // entry exists yet, the option stays NoLevelsOmitted and is then shown as
                    // WorstLevelsOmitted.
                    var att = analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a =>a.AttributeListIndex == lListIdx);

                    if (att != null)
                    {
                        missingLevelsOption = att.MissingLevels;
                    }

                    // NoLevelsOmitted is never offered in the grid, so an unset attribute is shown
                    // as WorstLevelsOmitted. Saving then writes WorstLevelsOmitted even if the user
                    // leaves the row unchanged.
                    if (missingLevelsOption == AcbcOmittedLevelOption.NoLevelsOmitted)
                    {
                        missingLevelsOption = AcbcOmittedLevelOption.WorstLevelsOmitted;
                    }

                    dgvMissingLevels.Rows.Add();
                    dgvMissingLevels[0, dgvMissingLevels.RowCount - 1].Value = AttNames[idx];
                    // The cell stores the integer item index, not the option text, and Save casts
                    // it straight back to int.
                    dgvMissingLevels[1, dgvMissingLevels.RowCount - 1].Value = MissingLevelsToListIndex(missingLevelsOption);
                }
            }
        }


        /// <summary>
        /// Inverse of MissingLevelsToListIndex; any index other than 0, 1 or 2 throws instead of
        /// picking a default.
        /// </summary>
        private AcbcOmittedLevelOption ListIndexToMissingLevels(int index)
        {
            AcbcOmittedLevelOption option;
            switch (index)
            {
                case 0:
                    option = AcbcOmittedLevelOption.WorstLevelsOmitted;
                    break;
                case 1:
                    option = AcbcOmittedLevelOption.LevelsOmitted;
                    break;
                case 2:
                    option = AcbcOmittedLevelOption.NotAvailableOmitted;
                    break;
                default:
                    throw new NotImplementedException();
            }
            return option;
        }


        /// <summary>
        /// Any option outside the three listed ones falls back to index 0 (WorstLevelsOmitted), so the grid
        /// always gets a valid item.
        /// </summary>
        private int MissingLevelsToListIndex(AcbcOmittedLevelOption option)
        {
            int toReturn;
            switch (option)
            {
                case AcbcOmittedLevelOption.NotAvailableOmitted:
                    toReturn = 2;
                    break;
                case AcbcOmittedLevelOption.WorstLevelsOmitted:
                    toReturn = 0;
                    break;
                case AcbcOmittedLevelOption.LevelsOmitted:
                    toReturn = 1;
                    break;
                default:
                    toReturn = 0;
                    break;
            }
            return toReturn;
        }

        /// <summary>
        /// Repeats the flagged-entry walk of PopulateMissingLevelsGrid, with j counting grid rows;
        /// for MissingLevels {false, true, true}, entry 1 reads row 0 and entry 2 reads row 1.
        /// Attributes without an entry are created and appended with that list index, so saving can
        /// grow the attribute list.
        /// </summary>
        private void SaveMissingLevelsGrid()
        {
            AcbcConstructedConjointAttribute att = null;
            var j = 0;
            var analysisModel = Exercise.ExportSettingsAna;
            for (var idx = 0; idx < AttNames.Count; idx++)
            {
                if (MissingLevels[idx])
                {
                    var lListIdx = AttNameListIdx[idx];
                    att = analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a=>a.AttributeListIndex == lListIdx);

                    if (att == null)
                    {
                        att = new AcbcConstructedConjointAttribute { AttributeListIndex = lListIdx };
                        analysisModel.AnalysisAttributeListManager.AttributeList.Add(att);
                    }
                    att.MissingLevels = ListIndexToMissingLevels((int)dgvMissingLevels[1, j].Value);
                    j++;
                }
            }
        }

        /// <summary>
        /// The rescale factor is checked only when a summed pricing attribute exists (index not
        /// -1). It must be greater than 0 and at most 999999999, and the label text is passed as
        /// the field name for the messages. On failure, focus moves to the box and false keeps the
        /// dialog open.
        /// </summary>
        private bool Verify()
        {

            if (SummedPricingAttNameIdx != -1)
            {
                if (!ctlSummedPriceRescale.VerifyGreaterThan(lblSummedPriceRescale.Text, 0d))
                {
                    ctlSummedPriceRescale.Focus();
                    return false;
                }
                if (!ctlSummedPriceRescale.VerifyLessThanOrEqual(lblSummedPriceRescale.Text, 999999999d))
                {
                    ctlSummedPriceRescale.Focus();
                    return false;
                }
            }
            return true;

        }

        private void Save()
        {
            var analysisModel = Exercise.ExportSettingsAna;

            // These Visible checks follow Load's choices: the grid is hidden when nothing is
            // flagged, and the rescale box reports not visible once its group is hidden.
            if (dgvMissingLevels.Visible)
            {
                SaveMissingLevelsGrid();
            }

            if (ctlSummedPriceRescale.Visible)
            {
                analysisModel.SummedPriceRescale = Convert.ToDouble(ctlSummedPriceRescale.Value);
            }

        }

        #region Properties

        /// <summary>
        /// Setters are public and getters private, so only the caller supplies these values; -1
        /// means there is no summed pricing attribute.
        /// </summary>
        public int SummedPricingAttNameIdx { private get; set; }
        /// <summary>
        /// MissingLevels must have at least AttNames.Count entries, since both grid walks index it
        /// by AttNames' positions.
        /// </summary>
        public bool[] MissingLevels { private get; set; }
        public List<int> AttNameListIdx { private get; set; }
        public List<string> AttNames { private get; set; }
        public AcbcExercise Exercise { private get; set; }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Without summed pricing, the rescale group is hidden and the missing-levels group moves
        /// into its place at (9, 9) and grows 64 pixels taller, from 146 to 210.
        /// </summary>
        private void AcbcExportSettingsForm_Load(object sender, EventArgs e)
        {
            if (SummedPricingAttNameIdx != -1)
            {
                var analysisModel = Exercise.ExportSettingsAna;
                ctlSummedPriceRescale.Value = analysisModel.SummedPriceRescale;
            }
            else
            {
                fraSummedPriceRescale.Visible = false;
                fraMissingLevels.Location = fraSummedPriceRescale.Location;
                fraMissingLevels.Size = new System.Drawing.Size(fraMissingLevels.Size.Width, fraMissingLevels.Size.Height + 64);
            }

            // The grid is shown and filled only when at least one attribute is flagged; otherwise
            // the explanatory label takes its place.
            if (MissingLevels.Any(m => m))
            {
                dgvMissingLevels.Visible = true;
                lblMissingLevelsNA.Visible = false;
                PopulateMissingLevelsGrid();
            }
            else
            {
                dgvMissingLevels.Visible = false;
                lblMissingLevelsNA.Visible = true;
            }

        }
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form, so a failed check returns early and
            // leaves the dialog open with nothing saved.
            if (!Verify()) { return; }
            Save();
            DialogResult = DialogResult.OK;
        }



        #endregion

    }
}
