/*
 * A progress bar that draws centred text over the standard bar. DisplayType chooses the text: a
 * percentage, a "value / maximum" count, or fixed ManualText. WndProc lets the base control paint
 * first; then, on each WM_PAINT, AdditionalPaint draws the text onto the window handle using
 * TextColor and Font. Setting DisplayType or ManualText invalidates the control, so the text is
 * redrawn. The constructor turns on double buffering, and CreateParams adds the composited
 * extended style, which paints the window and its children double-buffered.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class ProgressBarEx : ProgressBar
    {
        private const int WM_PAINT = 0x0F;
        private const int WS_EX_COMPOSITED = 0x2000000;

        /// <summary>
        /// None skips text drawing entirely. Manual shows ManualText exactly as set.
        /// </summary>
        public enum TextDisplayType
        {
            None,
            Percent,
            Count,
            Manual
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Color of text on bar.")]
        public Color TextColor { get; set; } = SystemColors.ControlText;

        public ProgressBarEx()
        {
            // Enable double buffering for the ProgressBar
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region Members

        private TextDisplayType _style = TextDisplayType.Percent;
        private string _manualText = "";
        #endregion

        #region Properties

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("What type of text to display on the progress bar.")]
        public TextDisplayType DisplayType
        {
            get { return _style; }
            set
            {
                // Invalidating forces a WM_PAINT, which is where the new text gets drawn.
                _style = value;
                Invalidate();
            }
        }


        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("If DisplayType is Manual, the text to display.")]
        public string ManualText
        {
            get { return _manualText; }
            set
            {
                _manualText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Overridden only to make Font browsable and always editor-visible. Get and set pass
        /// straight through to the base.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cpar = base.CreateParams;
                // Combined with OR so the extended styles the base already requests are kept.
                cpar.ExStyle = cpar.ExStyle | WS_EX_COMPOSITED;
                return cpar;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// When windows sends message to control then this event is fired 
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Base processing comes first so the bar is fully painted before the text goes on top.
            // Drawing first would let the bar paint over the text.
            base.WndProc(ref m);

            // WM_PAINT = 0x0F, This message is sent when Windows or an application makes a request to repaint a portion of an application's window.
            if (m.Msg == WM_PAINT)
            {
                AdditionalPaint(m);
            }
        }

        /// <summary>
        /// This function add string at centre of progress bar.
        /// </summary>
        private void AdditionalPaint(Message m)
        {
            if (DisplayType == TextDisplayType.None)
                return;

            // Create display text
            string displayText = GetDisplayText();

            // create the graphics object to draw on window
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                // The whole control size is the layout rectangle. With both alignments centred,
                // the text sits in its middle, and NoWrap keeps it on one line.
                RectangleF rect = new RectangleF(0, 0, Width, Height);

                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap)
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                using (Brush brush = new SolidBrush(TextColor))
                {
                    g.DrawString(displayText, Font, brush, rect, stringFormat);
                }
            }
        }

        private string GetDisplayText()
        {
            string displayText;
            switch (DisplayType)
            {
                case TextDisplayType.None:
                    displayText = string.Empty;
                    break;
                case TextDisplayType.Percent:
                    // The percentage is taken of Maximum, not of the Minimum-to-Maximum range.
                    // Example: Value 37 with Maximum 200 gives 3700 / 200 = 18.5. Convert.ToInt32
                    // rounds that half to even, so it shows "18 %".
                    displayText = string.Format("{0} %", Convert.ToInt32(Value * 100d / Maximum));
                    break;
                case TextDisplayType.Count:
                    // Shows the raw numbers, as in "37 / 200".
                    displayText = string.Format("{0} / {1}", Value, Maximum);
                    break;
                case TextDisplayType.Manual:
                    displayText = ManualText;
                    break;
                default:
                    // Reached only by a numeric enum value outside the four named members, since
                    // DisplayType stores any value it is given.
                    throw new NotImplementedException();
            }
            return displayText;
        }
        #endregion

    }
}
