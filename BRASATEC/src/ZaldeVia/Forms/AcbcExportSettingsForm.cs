/*
 * Edits two export settings of an exercise: a price rescale factor, shown only when a
 * summed-pricing attribute exists, and a missing-levels choice for each attribute flagged in
 * MissingLevels. The caller fills the public properties before showing the form, because Load
 * reads them to decide which group boxes appear and to fill the grid. The grid holds one row per
 * flagged attribute, in AttNames order, and its combo cells store an option index that two switch
 * methods convert to and from the enum. OK runs Verify, then Save writes the visible settings back
 * into the exercise's ExportSettingsAna.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class AcbcExportSettingsForm : System.Windows.Forms.Form
    {
        public AcbcExportSettingsForm()
        {
            InitializeComponent();
            InitializeMissingLevelsGrid();
        }

        private void InitializeMissingLevelsGrid()
        {
            DataGridViewTextBoxColumn attNameCol = new DataGridViewTextBoxColumn();
            attNameCol.CellTemplate = new DataGridViewTextBoxCell();
            attNameCol.HeaderText = "Attribute";
            attNameCol.ReadOnly = true;
            attNameCol.DefaultCellStyle.BackColor = SystemColors.ButtonFace;
            // Widths are fixed at creation from the designer width: 35% and 55%, e.g. 219 and 344
            // pixels for a 627-pixel grid.
            attNameCol.Width = (int)(dgvMissingLevels.Width * 0.35);
            attNameCol.SortMode = DataGridViewColumnSortMode.NotSortable;

            dgvMissingLevels.Columns.Add(attNameCol);

            DataGridViewIndexableComboBoxColumn missingLevelsCol = new DataGridViewIndexableComboBoxColumn();
            missingLevelsCol.HeaderText = "Missing Levels";
            missingLevelsCol.Width = (int)(dgvMissingLevels.Width * 0.55);
            missingLevelsCol.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            // New rows copy this cell template, so every row gets these options. UNAVAILABLE is
            // left out, so cell indexes refer to the filtered list, and both index conversion
            // methods must match its order.
            DataGridViewIndexableComboBoxCell mlCell = (DataGridViewIndexableComboBoxCell)missingLevelsCol.CellTemplate;
            mlCell.Items.Clear();
            mlCell.AddIndexableRange(EMissingLevels.GetOptions().Where(v => v != EMissingLevels.Enum.UNAVAILABLE.ToDescription()).ToArray());

            dgvMissingLevels.Columns.Add(missingLevelsCol);
        }

        private void PopulateMissingLevelsGrid()
        {
            CAcbcExerciseAna es = Exercise.ExportSettingsAna;

            for (int i = 0; i < AttNames.Count; ++i)
            {
                // Only flagged attributes get a row; i indexes AttNames, MissingLevels and
                // AttNameListIdx together.
                if (MissingLevels[i])
                {
                    int attListIdx = AttNameListIdx[i];
                    EMissingLevels.Enum missingLevels = EMissingLevels.Enum.UNDEFINED;

                    CAttListMemberAna attListMember = es.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(attListIdx);
                    if (attListMember != null)
                    {
                        missingLevels = attListMember.MissingLevels;
                    }

                    // A missing member or a stored UNDEFINED is shown as INFERIOR.
                    if (missingLevels == EMissingLevels.Enum.UNDEFINED)
                    {
                        missingLevels = EMissingLevels.Enum.INFERIOR;
                    }

                    dgvMissingLevels.Rows.Add();
                    dgvMissingLevels[0, dgvMissingLevels.RowCount - 1].Value = AttNames[i];
                    dgvMissingLevels[1, dgvMissingLevels.RowCount - 1].Value = MissingLevelsEnumToIndex(missingLevels);
                }
            }
        }

        private int MissingLevelsEnumToIndex(EMissingLevels.Enum mlEnum)
        {
            // -1 leaves the cell with no selection; enum values without a case throw.
            switch (mlEnum)
            {
                case EMissingLevels.Enum.UNDEFINED:
                case EMissingLevels.Enum.UNAVAILABLE:
                    return -1;
                case EMissingLevels.Enum.INFERIOR:
                    return 0;
                case EMissingLevels.Enum.MISSING:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mlEnum), mlEnum, null);
            }
        }

        private EMissingLevels.Enum MissingLevelsIndexToEnum(int idx)
        {
            // Any other index, including -1 for an unselected cell, maps to UNDEFINED.
            switch (idx)
            {
                case 0:
                    return EMissingLevels.Enum.INFERIOR;
                case 1:
                    return EMissingLevels.Enum.MISSING;
                default:
                    return EMissingLevels.Enum.UNDEFINED;
            }
        }

        private void SaveMissingLevelsGrid()
        {
            // j counts grid rows while i counts attributes. Both advance over flagged attributes
            // in the order Populate used, so row j belongs to attribute i.
            int j = 0;
            CAttListMemberAna attListMember = null;
            CAcbcExerciseAna es = Exercise.ExportSettingsAna;

            for (int i = 0; i < AttNames.Count; ++i)
            {
                if (MissingLevels[i])
                {
                    int attListIdx = AttNameListIdx[i];
                    attListMember = es.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(attListIdx);
                    
                    // Creates and registers a member when this attribute list index has none yet,
                    // so the choice is stored.
                    if (attListMember == null)
                    {
                        attListMember = new CAttListMemberAna();
                        attListMember.AttributeListIndex = attListIdx;
                        es.AttListAnaManager.AttListMemberAna.Add(attListMember);
                    }

                    attListMember.MissingLevels = MissingLevelsIndexToEnum((int)dgvMissingLevels[1, j].Value);

                    j++;
                }
            }
        }

        private Boolean Verify()
        {
            // The factor is checked only when a summed-pricing attribute exists. It must be above
            // 0 and at most 999999999, and on failure focus moves to the box.
            if (SummedPricingAttNameIdx != -1)
            {
                if (!ctlSummedPriceRescale.VerifyGreaterThan(lblSummedPriceRescale.Text, 0))
                {
                    ctlSummedPriceRescale.Focus();
                    return false;
                }
                if (!ctlSummedPriceRescale.VerifyLessThanOrEqual(lblSummedPriceRescale.Text, 999999999))
                {
                    ctlSummedPriceRescale.Focus();
                    return false;
                }
            }

            return true;
        }

        private void Save()
        {
            CAcbcExerciseAna es = Exercise.ExportSettingsAna;

            // The visibility set in Load decides what is written. The rescale box reports not
            // visible once its group box is hidden, so without summed pricing the rescale is
            // skipped.
            if (dgvMissingLevels.Visible)
            {
                SaveMissingLevelsGrid();
            }
            if (ctlSummedPriceRescale.Visible)
            {
                es.SummedPriceRescale = ctlSummedPriceRescale.TextAsDouble;
            }
        }

        /// <summary>
        /// These have public setters only, and the caller must set all of them before the form
        /// loads. A SummedPricingAttNameIdx of -1 means there is no summed-pricing attribute.
        /// </summary>
        public int SummedPricingAttNameIdx { private get; set; }
        public BooleanArray MissingLevels { private get; set; }
        public List<int> AttNameListIdx { private get; set; }
        public List<string> AttNames { private get; set; }
        public AcbcExercise Exercise { private get; set; }

        private void AcbcExportSettingsForm_Load(object sender, EventArgs e)
        {
            if (SummedPricingAttNameIdx != -1)
            {
                CAcbcExerciseAna es = Exercise.ExportSettingsAna;
                ctlSummedPriceRescale.TextAsDouble = es.SummedPriceRescale;
            }
            else
            {
                // Without summed pricing, the missing-levels box moves up into the rescale box's
                // place and grows by 64 pixels, from 146 to 210 tall.
                fraSummedPriceRescale.Visible = false;
                fraMissingLevels.Location = fraSummedPriceRescale.Location;
                fraMissingLevels.Size = new Size(fraMissingLevels.Size.Width, fraMissingLevels.Size.Height + 64);
            }

            if (MissingLevels.Exists(true))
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
            // On failure the dialog stays open; setting DialogResult closes it after Save.
            if (!Verify())
            {
                return;
            }
            Save();
            DialogResult = DialogResult.OK;
        }
    }
}
