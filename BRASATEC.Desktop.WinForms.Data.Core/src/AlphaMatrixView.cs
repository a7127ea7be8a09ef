/*
 * Presents the three prior alpha choices (default, custom prior means and variances, covariates)
 * as radio panels and writes the user's choice and matrix edits back into the IAlphaMatrixInfo
 * given to Initialize. Initialize stores that object and loads its state into the panels and
 * matrix views, and only then subscribes to the matrix views' change events, so loading the grids
 * is not written back to the model. When the custom prior or covariates panel changes height, the
 * control grows by the same amount and the covariates panel below is shifted to match.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.WinForms.Core;
using static BRASATEC.Extensions.Core.MatrixExtensions;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    [ExcludeFromCodeCoverage]
    public partial class AlphaMatrixView : UserControl
    {
        /// <summary>
        /// Subscribers are attached to the custom prior and covariates panels only, so one handler
        /// receives height changes from either of them.
        /// </summary>
        public event HeightChangedHandler HeightChanged
        {
            add
            {
                rdpCustomPriorAlpha.HeightChanged += value;
                rdpCovariates.HeightChanged += value;
            }
            remove
            {
                rdpCustomPriorAlpha.HeightChanged -= value;
                rdpCovariates.HeightChanged -= value;
            }
        }

        /// <summary>
        /// The handler is attached to all three panels' CheckedChanged, so it can be raised by any
        /// of them; read the current type rather than relying on which panel sent it.
        /// </summary>
        public event EventHandler AlphaMatrixTypeChanged
        {
            add
            {
                rdpDefaultAlpha.CheckedChanged += value;
                rdpCustomPriorAlpha.CheckedChanged += value;
                rdpCovariates.CheckedChanged += value;
            }
            remove
            {
                rdpDefaultAlpha.CheckedChanged -= value;
                rdpCustomPriorAlpha.CheckedChanged -= value;
                rdpCovariates.CheckedChanged -= value;
            }
        }

        public bool PriorAlphaClosed
        {
            get { return rdpCustomPriorAlpha.Closed; }
            set { rdpCustomPriorAlpha.Closed = value; }
        }

        public bool CovariatesClosed
        {
            get { return rdpCovariates.Closed; }
            set { rdpCovariates.Closed = value; }
        }

        [DefaultValue(true)]
        public bool ShowCovariatesTypeColumn
        {
            get { return viewCovariates.ShowTypeColumn; }
            set { viewCovariates.ShowTypeColumn = value; }
        }

        [DefaultValue(true)]
        public bool ShowCovariatesCategoryColumn
        {
            get { return viewCovariates.ShowCategoryColumn; }
            set { viewCovariates.ShowCategoryColumn = value; }
        }

        [DefaultValue(true)]
        public bool EnableCovariatesLabelEditing
        {
            get { return viewCovariates.EnableLabelEditing; }
            set { viewCovariates.EnableLabelEditing = value; }
        }

        [DefaultValue(true)]
        public bool EnableCovariatesTypeEditing
        {
            get { return viewCovariates.EnableTypeEditing; }
            set { viewCovariates.EnableTypeEditing = value; }
        }

        [DefaultValue(true)]
        public bool EnableCovariatesCategoryEditing
        {
            get { return viewCovariates.EnableCategoryEditing; }
            set { viewCovariates.EnableCategoryEditing = value; }
        }

        [DefaultValue(true)]
        public bool AllowCovariateColumnSorting
        {
            get { return viewCovariates.AllowColumnSorting; }
            set { viewCovariates.AllowColumnSorting = value; }
        }

        /// <summary>
        /// The getter reads only the default panel, while the setter writes all three, so the
        /// panels stay aligned only when the offset is set through this property.
        /// </summary>
        [DefaultValue(100)]
        public int TitleCenterOffset
        {
            get { return rdpDefaultAlpha.IndentedHeaderOffset; }
            set
            {
                rdpDefaultAlpha.IndentedHeaderOffset = value;
                rdpCustomPriorAlpha.IndentedHeaderOffset = value;
                rdpCovariates.IndentedHeaderOffset = value;
            }
        }

        /// <summary>
        /// Declared with new rather than override, so the panels are recoloured only when the value
        /// is set through an AlphaMatrixView reference; setting it through a Control reference
        /// changes only the base colour.
        /// </summary>
        public new System.Drawing.Color BackColor
        {
            get { return base.BackColor; }

            set
            {
                base.BackColor = value;
                rdpDefaultAlpha.BackColor = value;
                rdpCustomPriorAlpha.BackColor = value;
                rdpCovariates.BackColor = value;
            }
        }

        /// <summary>
        /// Null until Initialize runs; LoadInfo does nothing while it is null.
        /// </summary>
        private IAlphaMatrixInfo _alphaMatrix;

        public AlphaMatrixView()
        {
            InitializeComponent();
            base.BackColor = System.Drawing.SystemColors.Window;
        }

        public void Initialize(IAlphaMatrixInfo alpha, Action refreshCovariatesAction)
        {
            _alphaMatrix = alpha;
            viewCovariates.Initialize(alpha, refreshCovariatesAction);
            // Passes false because the covariates view was just initialized with the same object,
            // so an extra refresh is not needed.
            LoadInfo(false);

            // Subscribed after LoadInfo so that filling the grids from the model does not
            // immediately write the same values back.
            viewPriorAlphaMeans.MatrixValueChanged += PriorAlphaMeans_MatrixChanged;
            viewPriorAlphaMeans.MatrixDimensionsChanged += PriorAlphaMeans_MatrixChanged;
            viewPriorAlphaVariances.MatrixValueChanged += PriorAlphaVariances_MatrixChanged;
            viewPriorAlphaVariances.MatrixDimensionsChanged += PriorAlphaVariances_MatrixChanged;
        }

        public void RefreshDisplay()
        {
            viewCovariates.RefreshDisplay();
        }

        /// <summary>
        /// Only checks the panel; the model's Type is updated by that panel's CheckedChanged
        /// handler. A value outside the three cases changes nothing.
        /// </summary>
        public void RestoreDefaults(AlphaMatrixType enumType)
        {
            switch (enumType)
            {
                case AlphaMatrixType.Default:
                    rdpDefaultAlpha.Checked = true;
                    break;
                case AlphaMatrixType.CustomPrior:
                    rdpCustomPriorAlpha.Checked = true;
                    break;
                case AlphaMatrixType.Covariates:
                    rdpCovariates.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// CheckedChanged also fires when the panel is unchecked, so Type is written only when this
        /// panel becomes the checked one.
        /// </summary>
        private void DefaultAlpha_CheckedChanged(object i, EventArgs e)
        {
            if (rdpDefaultAlpha.Checked)
            {
                _alphaMatrix.Type = AlphaMatrixType.Default;
            }
        }

        private void CustomPriorAlpha_CheckedChanged(object i, EventArgs e)
        {
            if (rdpCustomPriorAlpha.Checked)
            {
                _alphaMatrix.Type = AlphaMatrixType.CustomPrior;
            }
        }

        /// <summary>
        /// The covariates panel sits below the custom prior panel (Top 450 against 20 + 430), so
        /// both the control and that panel move by the same delta; a change of -300 takes Height
        /// from 850 to 550 and the covariates Top from 450 to 150.
        /// </summary>
        private void CustomPriorAlpha_HeightChanged(object e, int iNumPixels)
        {
            Height += iNumPixels;
            rdpCovariates.Top += iNumPixels;
        }

        /// <summary>
        /// Flattens the single-row means grid into a vector by reading row 0 across every column; a
        /// 1×3 grid yields a three-element array.
        /// </summary>
        private void PriorAlphaMeans_MatrixChanged(object i, EventArgs e)
        {
            double[,] matrix = viewPriorAlphaMeans.Matrix;
            double[] newValues = new double[matrix.ColumnCount()];
            for (int iCount = 0; iCount < newValues.Length; iCount++)
            {
                newValues[iCount] = matrix[0, iCount];
            }

            _alphaMatrix.CustomPriorAlphaMeans = newValues;
        }

        /// <summary>
        /// The variance grid is symmetric, so its matrix is stored as is, with no reshaping.
        /// </summary>
        private void PriorAlphaVariances_MatrixChanged(object i, EventArgs e)
        {
            _alphaMatrix.CustomPriorAlphaVariances = viewPriorAlphaVariances.Matrix;
        }

        private void Covariates_CheckedChanged(object i, EventArgs e)
        {
            if (rdpCovariates.Checked)
            {
                _alphaMatrix.Type = AlphaMatrixType.Covariates;
            }
        }

        /// <summary>
        /// The covariates panel is the lowest one, so only the control's height needs adjusting.
        /// </summary>
        private void Covariates_HeightChanged(object e, int iNumPixels)
        {
            Height += iNumPixels;
        }

        /// <summary>
        /// Copies the model into the UI: selects the panel for the stored type, enables only the
        /// views of the selected option, and fills both grids.
        /// </summary>
        private void LoadInfo(bool refreshCovariates = true)
        {
            if (_alphaMatrix != null)
            {
                switch (_alphaMatrix.Type)
                {
                    case AlphaMatrixType.Default:
                        rdpDefaultAlpha.Checked = true;
                        break;
                    case AlphaMatrixType.CustomPrior:
                        rdpCustomPriorAlpha.Checked = true;
                        break;
                    case AlphaMatrixType.Covariates:
                        rdpCovariates.Checked = true;
                        break;
                }

                // Read after the switch so the enabled state follows the panel that was just
                // checked.
                viewPriorAlphaMeans.Enabled = rdpCustomPriorAlpha.Checked;
                viewPriorAlphaVariances.Enabled = rdpCustomPriorAlpha.Checked;
                viewCovariates.Enabled = rdpCovariates.Checked;

                double[] priorAlphaMeans = _alphaMatrix.CustomPriorAlphaMeans;
                // Means are shown as a 1×N row; a null or empty array gives a single 1×1 cell
                // holding zero, so the grid always has something to edit.
                if (priorAlphaMeans != null && priorAlphaMeans.Length != 0)
                {
                    double[,] newMatrix = new double[1, priorAlphaMeans.Length];
                    for (int iCount = 0; iCount < priorAlphaMeans.Length; iCount++)
                    {
                        newMatrix[0, iCount] = priorAlphaMeans[iCount];
                    }
                    viewPriorAlphaMeans.Matrix = newMatrix;
                }
                else
                {
                    viewPriorAlphaMeans.Matrix = new double[1, 1];
                }

                double[,] priorAlphaVariances = _alphaMatrix.CustomPriorAlphaVariances;
                // A null variance matrix or one with no rows likewise falls back to a 1×1 zero
                // matrix.
                if (priorAlphaVariances != null && priorAlphaVariances.RowCount() > 0)
                {
                    viewPriorAlphaVariances.Matrix = priorAlphaVariances;
                }
                else
                {
                    viewPriorAlphaVariances.Matrix = new double[1, 1];
                }

                if (refreshCovariates)
                {
                    viewCovariates.RefreshDisplay();
                }
            }
        }
    }
}
