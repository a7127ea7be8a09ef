/*
 * Lays out a caption label, a color well, a no-color picture and a palette button in one row to
 * edit a color held as hex text. The Color setter is the only place the stored value changes, and
 * it also swaps which picture shows. The button click and a double-click on either picture run the
 * same handler, which opens PaletteForm under the button and writes its result back through Color.
 * Setting Caption raises CaptionPropNameChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A caption, a color well and a button that opens a palette. The color is held as hex text
    /// without '#'. An empty value shows the no-color picture instead of the well.
    /// </summary>
    public class ColorPicker : UserControl
    {
        private IContainer components;
        private ToolTip tipMain;
        /// <summary>
        /// picNoColor and picColorWell share one location and size, so the Color setter keeps
        /// exactly one of them visible.
        /// </summary>
        private PictureBox picNoColor;
        private Button btSelectColor;
        private PictureBox picColorWell;
        private Label lblCaption;

        /// <summary>
        /// Raised after every Caption assignment, even when the text is unchanged.
        /// </summary>
        public event EventHandler CaptionPropNameChanged;

        /// <summary>
        /// This hides the base Enabled. It enables each child, but the control itself stays
        /// enabled. The getter reports the caption's state.
        /// </summary>
        [Browsable(false)]
        public new bool Enabled
        {
            get
            {
                return this.lblCaption.Enabled;
            }
            set
            {
                this.lblCaption.Enabled = value;
                this.picColorWell.Enabled = value;
                this.picNoColor.Enabled = value;
                this.btSelectColor.Enabled = value;
            }
        }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue("Color")]
        [Description("Caption to show next to the color")]
        public string Caption
        {
            get
            {
                return this.lblCaption.Text;
            }
            set
            {
                this.lblCaption.Text = value;
                // The handler is copied to a local first, so it cannot become null between the
                // check and the call.
                EventHandler titlePropNameChanged = this.CaptionPropNameChanged;
                if (titlePropNameChanged == null)
                    return;
                titlePropNameChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public string Color
        {
            get
            {
                // Always returned in upper case, whatever case was stored.
                return this._color.ToUpper();
            }
            set
            {
                // Values that HexColor.IsValidHexColor rejects are ignored and the current color
                // is kept.
                if (!HexColor.IsValidHexColor(value))
                    return;
                this._color = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.picNoColor.Visible = true;
                    this.picColorWell.Visible = false;
                }
                else
                {
                    this.picNoColor.Visible = false;
                    this.picColorWell.Visible = true;
                    // The '#' is added here because the stored value has none.
                    this.picColorWell.BackColor = ColorTranslator.FromHtml("#" + this._color);
                }
            }
        }

        /// <summary>
        /// Starts empty, which matches the designer state where the no-color picture shows and the
        /// well is hidden.
        /// </summary>
        private string _color = string.Empty;

        public ColorPicker() => this.InitializeComponent();

        private void btSelectColor_Click(object eventSender, EventArgs e)
        {
            // The palette opens just below the button's lower-left corner, converted to screen
            // coordinates.
            Point point = new Point(this.btSelectColor.Left, this.btSelectColor.Bottom);
            Point screen = this.PointToScreen(point);
            // The palette is seeded with the current color, which the getter has already
            // upper-cased.
            PaletteForm paletteForm = new PaletteForm()
            {
                Color = this.Color,
                Location = screen,
            };
            // ShowDialog blocks until the palette closes, so the write-back below reads its final
            // color.
            paletteForm.ShowDialog();
            // Whatever the palette holds after closing is applied, and it goes through the same
            // validation in the Color setter.
            this.Color = paletteForm.Color;
        }

        protected override void Dispose(bool Disposing)
        {
            if (Disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(Disposing);
        }

        /// <summary>
        /// The well, the no-color picture and the button anchor top-right while the caption
        /// stretches, so widening the control grows only the caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorPicker));
            this.tipMain = new ToolTip(this.components);
            this.picNoColor = new PictureBox();
            this.btSelectColor = new Button();
            this.picColorWell = new PictureBox();
            this.lblCaption = new Label();
            ((ISupportInitialize)this.picNoColor).BeginInit();
            ((ISupportInitialize)this.picColorWell).BeginInit();
            this.SuspendLayout();
            // 
            // picNoColor
            // 
            this.picNoColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picNoColor.BackColor = SystemColors.Control;
            this.picNoColor.BorderStyle = BorderStyle.Fixed3D;
            this.picNoColor.Cursor = Cursors.Default;
            this.picNoColor.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.picNoColor.Image = (Image)resources.GetObject("picNoColor.Image");
            this.picNoColor.Location = new Point(244, 1);
            this.picNoColor.Name = "picNoColor";
            this.picNoColor.Size = new Size(25, 25);
            this.picNoColor.TabIndex = 1;
            this.picNoColor.TabStop = false;
            this.picNoColor.DoubleClick += new EventHandler(this.btSelectColor_Click);
            // 
            // btSelectColor
            // 
            this.btSelectColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btSelectColor.BackColor = SystemColors.Control;
            this.btSelectColor.Cursor = Cursors.Default;
            this.btSelectColor.Font = new Font("Marlett", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)2);
            this.btSelectColor.ForeColor = SystemColors.ControlText;
            this.btSelectColor.Location = new Point(275, 1);
            this.btSelectColor.Name = "btSelectColor";
            this.btSelectColor.RightToLeft = RightToLeft.No;
            this.btSelectColor.Size = new Size(25, 25);
            this.btSelectColor.TabIndex = 3;
            this.btSelectColor.Text = "u";
            this.btSelectColor.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btSelectColor.UseVisualStyleBackColor = true;
            this.btSelectColor.Click += new EventHandler(this.btSelectColor_Click);
            // 
            // picColorWell
            // 
            this.picColorWell.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picColorWell.BackColor = SystemColors.Control;
            this.picColorWell.BorderStyle = BorderStyle.Fixed3D;
            this.picColorWell.Cursor = Cursors.Default;
            this.picColorWell.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.picColorWell.Location = new Point(244, 1);
            this.picColorWell.Name = "picColorWell";
            this.picColorWell.Size = new Size(25, 25);
            this.picColorWell.TabIndex = 2;
            this.picColorWell.TabStop = false;
            this.picColorWell.Visible = false;
            this.picColorWell.DoubleClick += new EventHandler(this.btSelectColor_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblCaption.BackColor = SystemColors.Control;
            this.lblCaption.Cursor = Cursors.Default;
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.lblCaption.ForeColor = SystemColors.ControlText;
            this.lblCaption.Location = new Point(0, 1);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.RightToLeft = RightToLeft.No;
            this.lblCaption.Size = new Size(238, 25);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Color";
            this.lblCaption.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ColorPicker
            // 
            this.Controls.Add(this.picNoColor);
            this.Controls.Add(this.btSelectColor);
            this.Controls.Add(this.picColorWell);
            this.Controls.Add(this.lblCaption);
            this.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.Name = "ColorPicker";
            this.Size = new Size(300, 26);
            ((ISupportInitialize)this.picNoColor).EndInit();
            ((ISupportInitialize)this.picColorWell).EndInit();
            this.ResumeLayout(false);
        }
    }
}
