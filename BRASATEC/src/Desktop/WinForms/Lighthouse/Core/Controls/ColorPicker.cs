/*
 * Wraps a WPF color picker in a WinForms control: an ElementHost shows a ColorPickerControl bound
 * to a ColorPickerControlViewModel, with a caption label to its left. Color exposes the view
 * model's nullable color as a hex string by way of ColorHelpers. Initialize must be called after
 * construction to create the view model; until then Color reads as an empty string and ignores
 * writes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class ColorPicker : UserControl
    {
        private ColorPickerControlViewModel _wpfViewModel;

        #region Public Events

        //--------------------------------
        // Caption
        //--------------------------------

        public event EventHandler CaptionPropNameChanged;

        /// <summary>
        /// Shown in the designer's Custom category. The default matches the text set in
        /// InitializeComponent.
        /// </summary>
        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue("Color")]
        [Description("Caption to show next to the color")]
        public string Caption
        {
            get { return lblCaption.Text; }
            set
            {
                lblCaption.Text = value;
                // Raised after every assignment, even when the text is unchanged.
                CaptionPropNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        //--------------------------------
        // Color
        //--------------------------------

        [Browsable(false)]
        public string Color
        {
            get
            {
                if(_wpfViewModel == null)
                {
                    return string.Empty;
                }
                // A null color reads as an empty string.
                return ColorHelpers.NullableColorToHex(_wpfViewModel.Color, string.Empty);
            }
            set
            {
                if(_wpfViewModel == null)
                {
                    return;
                }
                System.Windows.Media.Color? result;
                // Text that is not valid hex clears the color instead of keeping the old one.
                if(ColorHelpers.TryHexToNullableColor(value, out result))
                {
                    _wpfViewModel.Color = result;
                }
                else
                {
                    _wpfViewModel.Color = null;
                }
            }
        }

        #endregion

        public ColorPicker()
        {
            InitializeComponent();
        }

        public void Initialize(IDialogService dialogService)
        {
            // Each call creates a new view model and a new hosted control, so any color set
            // earlier is dropped.
            _wpfViewModel = new ColorPickerControlViewModel();

            // Instantiate the WPF UserControl and bind it to an instance of the ViewModel
            wpfHost.Child = new ColorPickerControl { DataContext = _wpfViewModel };
        }

        #region Component Designer generated code

        /// <summary>
        /// Required by Windows Forms Designer
        /// </summary>
        private IContainer components;

        private ToolTip tipMain;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Integration.ElementHost wpfHost;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            // Disposes the container, which owns tipMain.
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Places a right-aligned caption 238 pixels wide beside a 53 by 24 host at x 244, both
        /// anchored top-right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.lblCaption = new System.Windows.Forms.Label();
            this.wpfHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); this.lblCaption.BackColor = System.Drawing.SystemColors.Control;
            this.lblCaption.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCaption.Location = new System.Drawing.Point(0, 5);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCaption.Size = new System.Drawing.Size(238, 17);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Color";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // wpfHost
            // 
            this.wpfHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.wpfHost.Location = new System.Drawing.Point(244, 5);
            this.wpfHost.Name = "wpfHost";
            this.wpfHost.Size = new System.Drawing.Size(53, 24);
            this.wpfHost.TabIndex = 1;
            // 
            // ColorPicker
            // 
            this.AutoSize = true; 
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.wpfHost);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(300, 29);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
