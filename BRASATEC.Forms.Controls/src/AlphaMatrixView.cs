/*
 * Lets the user choose one of three ways to set an IAlphaMatrixInfo's alpha (default, custom prior
 * means and variances, or covariates) and writes each choice and edit back to that object.
 * Initialize stores the object, passes it to the covariate view, then LoadInfo checks the matching
 * panel and fills the prior editors; the matrix-change handlers are attached only after that, so
 * matrices set while loading are not routed through them. The panels' CheckedChanged handlers set
 * the object's Type. Most public events and properties forward to the child panels or the
 * covariate view, and the height handlers grow this control as panels expand or collapse.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BRASATEC.Data.HB;

namespace BRASATEC.Forms.Controls
{
    public partial class AlphaMatrixView : UserControl
    {
        /// <summary>
        /// The same delegate is attached to both collapsible panels, so a subscriber hears height
        /// changes from either one.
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
        /// Attached to the CheckedChanged of all three panels, so subscribers are told of a change
        /// to any of them.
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

        public event EventHandler RefreshCovariates
        {
            add { viewCovariates.RefreshCovariates += value; }
            remove { viewCovariates.RefreshCovariates -= value; }
        }

        /// <summary>
        /// Maps to the collapsed state of the custom-prior panel, not to whether that option is
        /// selected.
        /// </summary>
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
        public bool ShowTypeColumn
        {
            get { return viewCovariates.ShowTypeColumn; }
            set { viewCovariates.ShowTypeColumn = value; }
        }

        [DefaultValue(true)]
        public bool ShowCategoryColumn
        {
            get { return viewCovariates.ShowCategoryColumn; }
            set { viewCovariates.ShowCategoryColumn = value; }
        }

        [DefaultValue(true)]
        public bool EnableLabelEditing
        {
            get { return viewCovariates.EnableLabelEditing; }
            set { viewCovariates.EnableLabelEditing = value; }
        }

        [DefaultValue(true)]
        public bool EnableTypeEditing
        {
            get { return viewCovariates.EnableTypeEditing; }
            set { viewCovariates.EnableTypeEditing = value; }
        }

        [DefaultValue(true)]
        public bool EnableCategoryEditing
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
        /// The getter reads only the default panel, but the setter writes all three, which keeps
        /// their radio buttons lined up when set through this property.
        /// </summary>
        [DefaultValue(100)]
        public int TitleCenterOffset
        {
            get { return rdpDefaultAlpha.RadioCenterOffset; }
            set
            {
                rdpDefaultAlpha.RadioCenterOffset = value;
                rdpCustomPriorAlpha.RadioCenterOffset = value;
                rdpCovariates.RadioCenterOffset = value;
            }
        }

        #region Constructors

        public AlphaMatrixView()
        {
            InitializeComponent();
        }

        #endregion


        #region Public methods

        /// <summary>
        /// The object is kept in _alphamatrix, which every handler below writes to.
        /// </summary>
        public void Initialize(IAlphaMatrixInfo alpha)
        {
            _alphamatrix = alpha;

            viewCovariates.Initialize(alpha);
            
            LoadInfo();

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
        /// Only checks a panel; the panel's CheckedChanged handler then writes the Type. A value
        /// outside the three cases leaves the selection unchanged.
        /// </summary>
        public void RestoreDefaults(AlphaMatrixType enumType)
        {
            switch (enumType)
            {
                case AlphaMatrixType.DefaultAllZeroes:
                    rdpDefaultAlpha.Checked = true;
                    break;

                case AlphaMatrixType.CustomPriors:
                    rdpCustomPriorAlpha.Checked = true;
                    break;

                case AlphaMatrixType.Covariates:
                    rdpCovariates.Checked = true;
                    break;
            }
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// Acts only when this panel becomes checked; unchecking is ignored because the newly
        /// checked panel's own handler sets the Type.
        /// </summary>
        private void DefaultAlpha_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpDefaultAlpha.Checked)
            {
                _alphamatrix.Type = AlphaMatrixType.DefaultAllZeroes;
            }
        }

        private void CustomPriorAlpha_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpCustomPriorAlpha.Checked)
            {
                _alphamatrix.Type = AlphaMatrixType.CustomPriors;
            }
        }

        /// <summary>
        /// The covariates panel sits directly below this one (Top 450 = 20 + 430), so it moves by
        /// the same amount as the control grows. Expanding by 100 pixels takes Height from 850 to
        /// 950 and the covariates Top from 450 to 550.
        /// </summary>
        private void CustomPriorAlpha_HeightChanged(object sender, int iNumPixels)
        {
            Height += iNumPixels;
            rdpCovariates.Top += iNumPixels;
        }

        /// <summary>
        /// The means editor holds a 1×N matrix; row 0 is copied into a length-N vector. A 1×3
        /// matrix [[1, 2, 3]] becomes [1, 2, 3].
        /// </summary>
        private void PriorAlphaMeans_MatrixChanged(object sender, EventArgs e)
        {
            double[,] matrix = viewPriorAlphaMeans.Matrix;

            var vector = new double[matrix.ColumnCount()];
            for (int i = 0; i < vector.Length; i++)
            {
                vector[i] = matrix[0, i];
            }

            _alphamatrix.CustomPriorAlphaMeans = vector;
        }

        /// <summary>
        /// The variances go to CustomPriorAlphaVariances as a 2-D matrix with no conversion.
        /// </summary>
        private void PriorAlphaVariances_MatrixChanged(object sender, EventArgs e)
        {
            _alphamatrix.CustomPriorAlphaVariances = viewPriorAlphaVariances.Matrix;
        }

        private void Covariates_CheckedChanged(object sender, EventArgs e)
        {
            if (rdpCovariates.Checked)
            {
                _alphamatrix.Type = AlphaMatrixType.Covariates;
            }
        }

        /// <summary>
        /// The covariates panel is the last one, so only the control's height changes and no other
        /// panel moves.
        /// </summary>
        private void Covariates_HeightChanged(object sender, int iNumPixels)
        {
            Height += iNumPixels;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Does nothing until Initialize has supplied a non-null object.
        /// </summary>
        private void LoadInfo()
        {
            if (_alphamatrix != null)
            {
                switch (_alphamatrix.Type)
                {
                    case AlphaMatrixType.DefaultAllZeroes:
                        rdpDefaultAlpha.Checked = true;
                        break;

                    case AlphaMatrixType.CustomPriors:
                        rdpCustomPriorAlpha.Checked = true;
                        break;

                    case AlphaMatrixType.Covariates:
                        rdpCovariates.Checked = true;
                        break;
                }

                // Editors are enabled from the selection made just above, so only the chosen
                // option's views are editable when loading finishes.
                viewPriorAlphaMeans.Enabled = rdpCustomPriorAlpha.Checked;
                viewPriorAlphaVariances.Enabled = rdpCustomPriorAlpha.Checked;
                viewCovariates.Enabled = rdpCovariates.Checked;

                double[] vector = _alphamatrix.CustomPriorAlphaMeans;
                // The stored vector is shown as a one-row matrix: [2.5, -1] becomes a 1×2 matrix.
                // A null or empty vector gives a 1×1 matrix instead, so the editor always has at
                // least one cell.
                if (vector != null && vector.Length > 0)
                {
                    var m = new double[1, vector.Length];
                    for (int i = 0; i < vector.Length; i++)
                    {
                        m[0, i] = vector[i];
                    }

                    viewPriorAlphaMeans.Matrix = m;
                }
                else
                {
                    viewPriorAlphaMeans.Matrix = new double[1, 1];
                }

                double[,] matrix = _alphamatrix.CustomPriorAlphaVariances;
                // A null matrix, or one with no rows, is likewise replaced by a 1×1 matrix.
                if (matrix != null && matrix.RowCount() > 0)
                {
                    viewPriorAlphaVariances.Matrix = matrix;
                }
                else
                {
                    viewPriorAlphaVariances.Matrix = new double[1, 1];
                }

                viewCovariates.RefreshDisplay();
            }
        }

        #endregion


        #region Private member vars

        /// <summary>
        /// Stays null until Initialize runs.
        /// </summary>
        private IAlphaMatrixInfo _alphamatrix = null;

        #endregion
    }
}
