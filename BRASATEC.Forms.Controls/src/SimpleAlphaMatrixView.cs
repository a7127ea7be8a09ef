using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.HB;
using BRASATEC.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Defines a control that can be used to view the information of an <see cref="IAlphaMatrixInfo"/> instance.
    /// </summary>
    public partial class SimpleAlphaMatrixView : UserControl
    {
        #region Fields

        /// <summary>
        /// Assigned only by Initialize. The checked-changed and matrix handlers read it without a
        /// null check, so Initialize must run before the user can change anything.
        /// </summary>
        private IAlphaMatrixInfo _alphaMatrix;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleAlphaMatrixView"/> class.
        /// </summary>
        public SimpleAlphaMatrixView()
        {
            InitializeComponent();
        }
        #endregion

        #region Initializers

        /// <summary>
        /// Initializes the control with the alpha information.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        public void Initialize(IAlphaMatrixInfo alpha)
        {
            _alphaMatrix = alpha;

            // The covariate grid is built here and again by LoadInfo below, so Initialize fills it
            // twice.
            viewCovariates.Initialize(alpha);

            LoadInfo();

            // Hooked after LoadInfo so that loading the stored values into the matrix views does
            // not write them straight back. Each call to Initialize adds these handlers once more.
            viewPriorAlphaMeans.MatrixValueChanged += viewPriorAlphaMeans_MatrixChanged;
            // Resizing the means grid also writes the array back, so its length follows the column
            // count.
            viewPriorAlphaMeans.MatrixDimensionsChanged += viewPriorAlphaMeans_MatrixChanged;

            viewPriorAlphaVariances.MatrixValueChanged += viewPriorAlphaVariances_MatrixChanged;
            viewPriorAlphaVariances.MatrixDimensionsChanged += viewPriorAlphaVariances_MatrixChanged;
        }


        /// <summary>
        /// Refreshes the display, reloading all the values from the alpha matrix.
        /// </summary>
        public void RefreshDisplay()
        {
            // Only the covariate grid is reloaded. The radio selection and the prior matrices keep
            // their current state.
            viewCovariates.RefreshDisplay();
        }

        /// <summary>
        /// Restores the defaults.
        /// </summary>
        public void RestoreDefaults(AlphaMatrixType enumType)
        {
            // Set the last state back
            switch (enumType)
            {
                // Setting Checked raises CheckedChanged, whose handler writes the same type back
                // to the alpha matrix. A value outside these three leaves the selection unchanged.
                case AlphaMatrixType.Default:
                    rdpDefaultAlpha.Checked = true;
                    break;
                case AlphaMatrixType.CustomPrior:
                    rdpCustomPriorAlpha.Checked = true;
                    break;
                case AlphaMatrixType.CovariateStructure:
                    rdpCovariates.Checked = true;
                    break;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the height of any radio panels change
        /// </summary>
        public event HeightChangedHandler HeightChanged
        {
            // The default panel is left out because it has ShowClose off and a fixed 20-pixel
            // height.
            add
            {
                this.rdpCustomPriorAlpha.HeightChanged += value;
                this.rdpCovariates.HeightChanged += value;
            }

            remove
            {
                this.rdpCustomPriorAlpha.HeightChanged -= value;
                this.rdpCovariates.HeightChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the type of the alpha matrix changes.
        /// </summary>
        public event EventHandler AlphaMatrixTypeChanged
        {
            // Raised for every CheckedChanged of the three panels, with that panel as sender
            // rather than this control.
            add
            {
                this.rdpDefaultAlpha.CheckedChanged += value;
                this.rdpCustomPriorAlpha.CheckedChanged += value;
                this.rdpCovariates.CheckedChanged += value;
            }

            remove
            {
                this.rdpDefaultAlpha.CheckedChanged -= value;
                this.rdpCustomPriorAlpha.CheckedChanged -= value;
                this.rdpCovariates.CheckedChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the Refresh Covariates command is initiated.
        /// </summary>
        public event EventHandler RefreshCovariates
        {
            add
            {
                // Subscribing also shows the covariate refresh toolstrip, and a handler that is
                // already subscribed is not added twice.
                this.viewCovariates.RefreshCovariates += value;
            }

            remove
            {
                this.viewCovariates.RefreshCovariates -= value;
            }
        }
        #endregion

        #region Control Event Handlers

        /// <summary>
        /// Acts only on the panel being checked, so an event from a panel being cleared does not
        /// overwrite the type.
        /// </summary>
        private void rdpDefaultAlpha_CheckedChanged(object sender, EventArgs e)
        {
            // If this is checked, then make sure the enum type is the default
            if (rdpDefaultAlpha.Checked)
                _alphaMatrix.Type = AlphaMatrixType.Default;
        }

        private void rdpCustomPriorAlpha_CheckedChanged(object sender, EventArgs e)
        {
            // If this is checked, then make sure the enum type is the custom prior
            if (rdpCustomPriorAlpha.Checked)
                _alphaMatrix.Type = AlphaMatrixType.CustomPrior;
        }

        /// <summary>
        /// The custom panel sits directly above the covariates panel (20 + 430 = 450), so this
        /// control grows and the covariates panel shifts by the same amount. For example, -410
        /// moves the covariates panel from 450 to 40 and shrinks this control from 850 to 440.
        /// </summary>
        private void rdpCustomPriorAlpha_HeightChanged(object sender, int iNumPixels)
        {
            // Set the height of this control plus the number of pixels
            this.Height += iNumPixels;

            // Update position of the next control
            rdpCovariates.Top += iNumPixels;
        }

        private void viewPriorAlphaMeans_MatrixChanged(object sender, EventArgs e)
        {
            // Since we only allow a single row, 
            // we must transpose the means into a single dimensional array

            double[,] means = viewPriorAlphaMeans.Matrix;

            // Only row 0 is read, matching the single row LoadInfo creates. A 1x3 grid of 1.5, 0,
            // -2 becomes the array [1.5, 0, -2].
            double[] arrMeans = new double[means.ColumnCount()];

            for (int col=0; col < arrMeans.Length; col++)
            {
                arrMeans[col] = means[0, col];
            }
                
            _alphaMatrix.CustomPriorAlphaMeans = arrMeans;
        }

        private void viewPriorAlphaVariances_MatrixChanged(object sender, EventArgs e)
        {
            // Set the prior variances based on the entered matrix
            _alphaMatrix.CustomPriorAlphaVariances = viewPriorAlphaVariances.Matrix;
        }

        private void rdpCovariates_CheckedChanged(object sender, EventArgs e)
        {
            // If this is checked, then make sure the enum type is the covariate structure
            if (rdpCovariates.Checked)
                _alphaMatrix.Type = AlphaMatrixType.CovariateStructure;
        }

        /// <summary>
        /// The covariates panel is last, so only this control's height has to follow.
        /// </summary>
        private void rdpCovariates_HeightChanged(object sender, int iNumPixels)
        {
            // Set the height of this control plus the number of pixels
            this.Height += iNumPixels;
        }
        #endregion

        #region Private Methods

        private void LoadInfo()
        {
            // With no alpha matrix, every child view keeps whatever it showed before.
            if (_alphaMatrix != null)
            {
                // Configure the control based on what's loaded in the alpha information

                // set the selected radio button
                switch (_alphaMatrix.Type)
                {
                    case AlphaMatrixType.Default:
                        rdpDefaultAlpha.Checked = true;
                        break;
                    case AlphaMatrixType.CustomPrior:
                        rdpCustomPriorAlpha.Checked = true;
                        break;
                    case AlphaMatrixType.CovariateStructure:
                        rdpCovariates.Checked = true;
                        break;
                }

                // Enabled is taken from the stored type at load, and the checked-changed handlers
                // here do not update it.
                viewPriorAlphaMeans.Enabled = rdpCustomPriorAlpha.Checked;
                viewPriorAlphaVariances.Enabled = rdpCustomPriorAlpha.Checked;

                viewCovariates.Enabled = rdpCovariates.Checked;

                // set the values
                // Note: only use a single row - not multiple rows for the means
                double[] arrMeans = _alphaMatrix.CustomPriorAlphaMeans;
                // Null or empty means show a 1x1 zero grid instead. On the first load the value
                // handlers are not hooked yet, so that placeholder is not stored.
                if (arrMeans != null && arrMeans.Length > 0)
                {
                    double[,] means = new double[1, arrMeans.Length];

                    for (int col=0; col < arrMeans.Length; col++)
                    {
                        means[0, col] = arrMeans[col];
                    }

                    viewPriorAlphaMeans.Matrix = means;
                }
                else
                    viewPriorAlphaMeans.Matrix = new double[1,1];

                // Set the prior variances matrix
                double[,] arrICovariances = _alphaMatrix.CustomPriorAlphaVariances;
                // The same 1x1 fallback applies to a null or zero-row variance matrix.
                if (arrICovariances != null && arrICovariances.RowCount() > 0)
                    viewPriorAlphaVariances.Matrix = arrICovariances;
                else
                    viewPriorAlphaVariances.Matrix = new double[1,1];

                viewCovariates.RefreshDisplay();

            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the prior alpha GroupBox is closed.
        /// </summary>
        public bool PriorAlphaClosed
        {
            get { return this.rdpCustomPriorAlpha.Closed; }
            set { this.rdpCustomPriorAlpha.Closed = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the covariates GroupBox is closed.
        /// </summary>
        public bool CovariatesClosed
        {
            get { return this.rdpCovariates.Closed; }
            set { this.rdpCovariates.Closed = value; }
        }


        /// <summary>
        /// Gets or sets the center offset for the title/buttons in <see cref="RadioPanel"/>s.
        /// </summary>
        [System.ComponentModel.DefaultValue(100)]
        public int TitleCenterOffset
        {
            // Reads the default panel only, since the setter keeps all three panels equal.
            get { return this.rdpDefaultAlpha.RadioCenterOffset; }
            set
            {
                this.rdpDefaultAlpha.RadioCenterOffset = value;
                this.rdpCustomPriorAlpha.RadioCenterOffset = value;
                this.rdpCovariates.RadioCenterOffset = value;
            }
        }
        #endregion


    }
}
