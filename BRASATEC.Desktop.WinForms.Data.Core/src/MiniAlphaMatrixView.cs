/*
 * Presents a checkbox panel that holds a covariate list filling its area, and exposes settings of
 * both the panel and the list as properties of its own. Initialize binds an alpha matrix, sets up
 * the list and sets the checkbox from the matrix's current type. After that,
 * Covariates_CheckedChanged writes Covariates or Default back to the matrix each time the checkbox
 * changes. Height changes reported by the panel are added to this control's own height.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    /// <summary>
    /// Checkbox panel that switches the bound alpha matrix between Normal and Covariate type and
    /// hosts its covariate list.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MiniAlphaMatrixView : UserControl
    {
        /// <summary>
        /// Assigned only in Initialize and read only by Covariates_CheckedChanged, which writes to
        /// it.
        /// </summary>
        IAlphaMatrixInfo _alphaMatrix;

        IContainer components;
        CheckBoxPanel rdpCovariates;
        CovariateInfoView viewCovariates;

        /// <summary>
        /// This event and AlphaMatrixTypeChanged are forwarded straight to the panel, so handlers
        /// receive the panel as sender, not this control.
        /// </summary>
        public event HeightChangedHandler HeightChanged
        {
            add => rdpCovariates.HeightChanged += value;
            remove => rdpCovariates.HeightChanged -= value;
        }

        public event EventHandler AlphaMatrixTypeChanged
        {
            add => rdpCovariates.CheckedChanged += value;
            remove => rdpCovariates.CheckedChanged -= value;
        }

        public bool CovariatesClosed
        {
            get => rdpCovariates.Closed;
            set => rdpCovariates.Closed = value;
        }

        /// <summary>
        /// DefaultValue affects only designer serialization and reset; the value at run time comes
        /// from the list control itself.
        /// </summary>
        [DefaultValue( true )]
        public bool ShowCovariatesTypeColumn
        {
            get => viewCovariates.ShowTypeColumn;
            set => viewCovariates.ShowTypeColumn = value;
        }

        [DefaultValue( true )]
        public bool ShowCovariatesCategoryColumn
        {
            get => viewCovariates.ShowCategoryColumn;
            set => viewCovariates.ShowCategoryColumn = value;
        }

        [DefaultValue( true )]
        public bool EnableCovariatesLabelEditing
        {
            get => viewCovariates.EnableLabelEditing;
            set => viewCovariates.EnableLabelEditing = value;
        }

        [DefaultValue( true )]
        public bool EnableCovariatesTypeEditing
        {
            get => viewCovariates.EnableTypeEditing;
            set => viewCovariates.EnableTypeEditing = value;
        }

        [DefaultValue( true )]
        public bool EnableCovariatesCategoryEditing
        {
            get => viewCovariates.EnableCategoryEditing;
            set => viewCovariates.EnableCategoryEditing = value;
        }

        [DefaultValue( true )]
        public bool AllowCovariateColumnSorting
        {
            get => viewCovariates.AllowColumnSorting;
            set => viewCovariates.AllowColumnSorting = value;
        }

        /// <summary>
        /// Maps to the panel's IndentedHeaderOffset.
        /// </summary>
        [DefaultValue( 100 )]
        public int TitleCenterOffset
        {
            get => rdpCovariates.IndentedHeaderOffset;
            set => rdpCovariates.IndentedHeaderOffset = value;
        }

        public MiniAlphaMatrixView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the checkbox can change, because the checked handler writes to
        /// _alphaMatrix. For the same reason, Checked is set only after _alphaMatrix is assigned.
        /// </summary>
        public void Initialize( IAlphaMatrixInfo alpha, Action refreshCovariatesAction )
        {
            _alphaMatrix = alpha;

            // Runs before Checked is set below, so the list is already bound to the matrix and
            // refresh action when the type is synced.
            viewCovariates.Initialize( alpha, refreshCovariatesAction );
            // Nothing in this control enables the list again.
            viewCovariates.Enabled = false;
            // Covariates gives a checked box; any other type gives an unchecked one.
            rdpCovariates.Checked = _alphaMatrix.Type == AlphaMatrixType.Covariates;
            // Refreshes once binding and checkbox state are both in place, so the list shows the
            // newly bound matrix.
            viewCovariates.RefreshDisplay();
        }

        public void RefreshDisplay()
        {
            viewCovariates.RefreshDisplay();
        }

        public void RestoreDefaults( AlphaMatrixType enumType )
        {
            // The alpha type is updated only through Covariates_CheckedChanged, not directly here.
            rdpCovariates.Checked = enumType == AlphaMatrixType.Covariates;
        }

        /// <summary>
        /// Only two types can result: unchecking always gives Default, even if the matrix held
        /// another non-Covariates type before.
        /// </summary>
        void Covariates_CheckedChanged( object i, EventArgs e )
        {
            _alphaMatrix.Type = rdpCovariates.Checked ? AlphaMatrixType.Covariates : AlphaMatrixType.Default;
        }

        /// <summary>
        /// The panel's pixel delta is added as given, so a negative value shrinks this control.
        /// </summary>
        void Covariates_HeightChanged( object e, int iNumPixels )
        {
            // For example, with Height 400 and a delta of -380, the control becomes 20 pixels
            // tall.
            Height += iNumPixels;
        }

        /// <summary>
        /// Disposes components if present, then the base control, which also disposes child
        /// controls such as the panel and list.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Places the panel at the origin at 580x400, anchored top, left and right, and docks the
        /// list to fill it. Both handlers are attached here, so they are active from construction,
        /// before Initialize runs.
        /// </summary>
        void InitializeComponent()
        {
            this.rdpCovariates = new BRASATEC.Desktop.WinForms.Core.CheckBoxPanel();
            this.viewCovariates = new BRASATEC.Desktop.WinForms.Data.Core.CovariateInfoView();
            this.rdpCovariates.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdpCovariates
            // 
            this.rdpCovariates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rdpCovariates.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCovariates.IndentedHeader = true;
            this.rdpCovariates.Controls.Add(this.viewCovariates);
            this.rdpCovariates.Location = new System.Drawing.Point(0, 0);
            this.rdpCovariates.Margin = new System.Windows.Forms.Padding(0);
            this.rdpCovariates.Name = "rdpCovariates";
            this.rdpCovariates.Size = new System.Drawing.Size(580, 400);
            this.rdpCovariates.TabIndex = 5;
            this.rdpCovariates.TabStop = false;
            this.rdpCovariates.Text = "Use covariates";
            this.rdpCovariates.CheckedChanged += new System.EventHandler(Covariates_CheckedChanged);
            this.rdpCovariates.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(Covariates_HeightChanged);
            // 
            // viewCovariates
            // 
            this.viewCovariates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewCovariates.Location = new System.Drawing.Point(0, 20);
            this.viewCovariates.Name = "viewCovariates";
            this.viewCovariates.Size = new System.Drawing.Size(580, 380);
            this.viewCovariates.TabIndex = 0;
            // 
            // MiniAlphaMatrixView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.rdpCovariates);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SimpleAlphaMatrixView";
            this.Size = new System.Drawing.Size(580, 400);
            this.rdpCovariates.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
