/*
 * Shows a caption beside either a color swatch or a no-color image, plus a button that opens a
 * PaletteForm. The hex string in _color is the control's state. The Color setter checks it with
 * HexColor and chooses which of the two overlapping pictures is visible. The button, and a
 * double-click on either picture, run btSelectColor_Click, which passes the chosen value back
 * through that setter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class ColorPicker : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tipMain;
        private System.Windows.Forms.PictureBox picNoColor;
        private System.Windows.Forms.Button btSelectColor;
        private System.Windows.Forms.PictureBox picColorWell;
        private System.Windows.Forms.Label lblCaption;

        public ColorPicker() => InitializeComponent();

        public event EventHandler CaptionPropNameChanged;

        /// <summary>
        /// Declared with new, so it hides Control.Enabled rather than overriding it. The four child
        /// controls switch only when the property is set through a ColorPicker reference, and the
        /// getter reports the label's state.
        /// </summary>
        [Browsable(false)]
        public new bool Enabled
        {
            get => lblCaption.Enabled;

            set
            {
                lblCaption.Enabled = value;
                picColorWell.Enabled = value;
                picNoColor.Enabled = value;
                btSelectColor.Enabled = value;
            }
        }

        [Browsable(true)]
        [Category("Custom"), DefaultValue("Color"), Description("Caption to show next to the color")]
        public string Caption
        {
            get => lblCaption.Text;

            set
            {
                lblCaption.Text = value;
                CaptionPropNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public string Color
        {
            // Returned in uppercase, so a value set as "ff8000", if the validator accepts it,
            // reads back as "FF8000".
            get => _color.ToUpper();

            set
            {
                // A value the validator rejects is ignored, and the previous color and pictures
                // stay as they were.
                if (HexColor.IsValidHexColor(value))
                {
                    _color = value;
                    if (string.IsNullOrEmpty(value))
                    {
                        picNoColor.Visible = true;
                        picColorWell.Visible = false;
                    }
                    else
                    {
                        picNoColor.Visible = false;
                        picColorWell.Visible = true;
                        picColorWell.BackColor = ColorTranslator.FromHtml("#" + _color);
                    }
                }
            }
        }

        private string _color = string.Empty;

        private void btSelectColor_Click(object eventSender, EventArgs e)
        {
            var point = new Point(btSelectColor.Left, btSelectColor.Bottom);
            point = PointToScreen(point);
            // The dialog opens at the button's bottom-left corner, in screen coordinates, with the
            // current color selected. Its Color is copied back however the dialog was closed.
            var paletteForm = new PaletteForm { Color = Color, Location = point };
            _ = paletteForm.ShowDialog();
            Color = paletteForm.Color;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The swatch and the no-color picture share one position and size. The swatch starts
        /// hidden, which matches the empty initial color.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPicker));
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.picNoColor = new System.Windows.Forms.PictureBox();
            this.btSelectColor = new System.Windows.Forms.Button();
            this.picColorWell = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picNoColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picColorWell)).BeginInit();
            this.SuspendLayout();
            // 
            // picNoColor
            // 
            this.picNoColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picNoColor.BackColor = System.Drawing.SystemColors.Control;
            this.picNoColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picNoColor.Cursor = System.Windows.Forms.Cursors.Default;
            this.picNoColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picNoColor.Image = ((System.Drawing.Image)(resources.GetObject("picNoColor.Image")));
            this.picNoColor.Location = new System.Drawing.Point(244, 1);
            this.picNoColor.Name = "picNoColor";
            this.picNoColor.Size = new System.Drawing.Size(25, 25);
            this.picNoColor.TabIndex = 1;
            this.picNoColor.TabStop = false;
            this.picNoColor.DoubleClick += new System.EventHandler(this.btSelectColor_Click);
            // 
            // btSelectColor
            // 
            this.btSelectColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btSelectColor.BackColor = System.Drawing.SystemColors.Control;
            this.btSelectColor.Cursor = System.Windows.Forms.Cursors.Default;
            this.btSelectColor.Font = new System.Drawing.Font("Marlett", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btSelectColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btSelectColor.Location = new System.Drawing.Point(275, 1);
            this.btSelectColor.Name = "btSelectColor";
            this.btSelectColor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btSelectColor.Size = new System.Drawing.Size(25, 25);
            this.btSelectColor.TabIndex = 3;
            this.btSelectColor.Text = "u";
            this.btSelectColor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btSelectColor.UseVisualStyleBackColor = true;
            this.btSelectColor.Click += new System.EventHandler(this.btSelectColor_Click);
            // 
            // picColorWell
            // 
            this.picColorWell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picColorWell.BackColor = System.Drawing.SystemColors.Control;
            this.picColorWell.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picColorWell.Cursor = System.Windows.Forms.Cursors.Default;
            this.picColorWell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picColorWell.Location = new System.Drawing.Point(244, 1);
            this.picColorWell.Name = "picColorWell";
            this.picColorWell.Size = new System.Drawing.Size(25, 25);
            this.picColorWell.TabIndex = 2;
            this.picColorWell.TabStop = false;
            this.picColorWell.Visible = false;
            this.picColorWell.DoubleClick += new System.EventHandler(this.btSelectColor_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.BackColor = System.Drawing.SystemColors.Control;
            this.lblCaption.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCaption.Location = new System.Drawing.Point(0, 1);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCaption.Size = new System.Drawing.Size(238, 25);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Color";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColorPicker
            // 
            this.Controls.Add(this.picNoColor);
            this.Controls.Add(this.btSelectColor);
            this.Controls.Add(this.picColorWell);
            this.Controls.Add(this.lblCaption);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(300, 26);
            ((System.ComponentModel.ISupportInitialize)(this.picNoColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picColorWell)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
