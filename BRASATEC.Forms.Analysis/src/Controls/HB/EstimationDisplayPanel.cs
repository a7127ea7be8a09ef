/*
 * Shows a row of labelled value boxes, one child Cell per label, laid out by the flow panel and
 * scrolled when they do not fit. Initialize builds the cells with a zero value and optional
 * cycling colors, and gives them all the tallest preferred height. The Values setter then replaces
 * each cell's text in order, using the shared number format that Culture and Precision rebuild.
 * Values must hold exactly as many entries as Initialize created cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls.HB
{
    public class EstimationDisplayPanel : FlowLayoutPanel
    {
        #region "Fields"

        private CultureInfo _culture = CultureInfo.CurrentCulture;
        private Int32 _precision = 2;
        /// <summary>
        /// Format used for every value shown. It is built from a fresh culture with user overrides
        /// off, so only the culture's own settings plus the chosen digit count apply.
        /// </summary>
        private System.Globalization.NumberFormatInfo _nfi;

        #endregion "Fields"

        #region "Properties"

        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                // Changing Culture or Precision affects only values formatted afterwards; text
                // already in the cells stays until Values is set again.
                _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
                _nfi.NumberDecimalDigits = _precision;
            }
        }

        public Int32 Precision
        {
            get { return _precision; }
            set
            {
                _precision = value;
                _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
                _nfi.NumberDecimalDigits = _precision;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] GraphColors { get; set; }

        /// <summary>
        /// Counts the child controls, which are the cells that Initialize added.
        /// </summary>
        public Int32 NumVariables
        {
            get { return Controls.Count; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Double[] Values
        {
            set
            {
                // A count mismatch throws before any cell changes, for example 3 values for 4
                // cells.
                if (value.Length != Controls.Count)
                {
                    throw new Exception("The number of values does not match the number of cells.");
                }

                for (var i = 0; i < value.Length; i++)
                {
                    ((Cell)Controls[i]).Value = value[i].ToString("F", _nfi);
                }
                // Repaints the cells so the new text shows at once.
                Refresh();
            }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Builds the format from the default culture and precision, so values format correctly
        /// before Culture or Precision is ever set.
        /// </summary>
        public EstimationDisplayPanel()
        {
            BackColor = SystemColors.AppWorkspace;
            BorderStyle = BorderStyle.FixedSingle;
            AutoScroll = true;
            _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
            _nfi.NumberDecimalDigits = _precision;
            DoubleBuffered = true;
        }

        #endregion "Constructors"

        #region "General Functions"

        public void Initialize(IEnumerable<String> labels)
        {
            Controls.Clear();
            // Every cell starts at zero formatted to the current precision, which is two decimals
            // at the default of 2.
            var init = (0.0).ToString("F", _nfi);
            if (GraphColors == null)
            {
                foreach (var label in labels)
                {
                    Controls.Add(new Cell { Label = label, Value = init });
                }
            }
            else
            {
                // Colors cycle by index: with 5 labels and 3 colors, the cells get colors 0, 1, 2,
                // 0, 1.
                var labelArray = labels.ToArray();
                for (var i = 0; i < labelArray.Length; i++)
                {
                    Controls.Add(new Cell { Label = labelArray[i], Value = init, Color = GraphColors[i % GraphColors.Length] });
                }
            }

            // Find the max height:
            var h = 0;
            // Each cell measures its label against its current size. All cells then get the
            // largest height so the row lines up.
            foreach (Control control in Controls)
            {
                var prevh = h;
                var size = control.GetPreferredSize(control.Size);
                h = Math.Max(prevh, size.Height);
            }
            foreach (var control in Controls)
            {
                ((Control)control).Height = h;
            }
        }

        #endregion "General Functions"

        #region "Inner Classes"

        /// <summary>Class used as the cell for the display.</summary>
        private class Cell : System.Windows.Forms.Control
        {
            #region "Fields"

            /// <summary>The default getHeight of a value to display at the bottom of the control in pixels.</summary>
            private readonly Int32 _defaultHeight = 22;

            #endregion "Fields"

            #region "Properties"

            /// <summary>Gets or sets the label for the panel.</summary>
            /// <returns>The label for the panel.</returns>
            public String Label { get; set; }

            /// <summary>Gets or sets the bottom value for the panel.</summary>
            /// <returns>The bottom value for the panel.</returns>
            /// <remarks>This should be a string already formatted to the appropriate number of places.</remarks>
            public String Value { get; set; }

            /// <summary>
            /// Color of the 3-pixel bar above the value strip. It defaults to the system control
            /// color, which matches the label background when no graph colors are given.
            /// </summary>
            public Color Color { get; set; }

            #endregion "Properties"

            #region "Constructors"

            /// <summary>Initializes a new instance of the <see cref="Cell"/> class.</summary>
            public Cell()
            {
                // Default size is 100 by 50; the panel replaces the height in Initialize.
                Size = new Size(100, 50);
                Margin = new Padding(0, 0, 0, 0);
                DoubleBuffered = true;
                Color = SystemColors.Control;
            }

            #endregion "Constructors"

            #region "Protected Functions"

            protected override void OnPaint(PaintEventArgs e)
            {
                var g = e.Graphics;
                g.CompositingQuality = CompositingQuality.HighSpeed;
                g.FillRectangle(SystemBrushes.Control, ClientRectangle);
                // The bottom _defaultHeight pixels form the value strip, and the area above them
                // holds the label.
                g.FillRectangle(SystemBrushes.Window, 0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width, _defaultHeight);
                g.DrawRectangle(SystemPens.WindowFrame, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                // This line marks the top of the value strip, and the color bar drawn next sits
                // just above it, inside the label area.
                g.DrawLine(SystemPens.WindowFrame, 0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width - 1, ClientRectangle.Height - _defaultHeight);

                // Fill in the color:
                g.FillRectangle(new SolidBrush(Color), 1, ClientRectangle.Height - _defaultHeight - 3, ClientRectangle.Width - 2, 3);

                // Shared by both texts; text that does not fit its rectangle is cut with an
                // ellipsis.
                var fmt = new StringFormat();
                fmt.Alignment = StringAlignment.Center;
                fmt.LineAlignment = StringAlignment.Center;
                fmt.Trimming = StringTrimming.EllipsisCharacter;

                // Draw the top label
                var rLabel = new RectangleF(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - _defaultHeight);
                g.DrawString(Label, Font, SystemBrushes.WindowText, rLabel, fmt);

                // Now, draw the value:
                var rValue = new RectangleF(0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width - 1, _defaultHeight);
                g.DrawString(Value, Font, SystemBrushes.WindowText, rValue, fmt);

                g.CompositingQuality = CompositingQuality.Default;
                base.OnPaint(e);
            }

            /// <summary>
            /// Keeps the proposed width. The height is 30 plus the larger of 1.1 times the label's
            /// measured height and the strip height, rounded up and capped at 100. A label 15 high
            /// gives max(16.5, 22) = 22, so 52. A label 80 high gives 88, so 118, which is capped
            /// to 100.
            /// </summary>
            public override Size GetPreferredSize(Size sizeProposed)
            {
                using (var g = CreateGraphics())
                {
                    var sizeText = g.MeasureString(Label, Font, sizeProposed);
                    var minRemainSize = Math.Max(sizeText.Height * 1.1f, (Single)_defaultHeight);
                    var newHeight = Math.Min(Convert.ToInt32(Math.Ceiling(30 + (Double)minRemainSize)), 100);
                    return new Size(sizeProposed.Width, newHeight);
                }
            }

            #endregion "Protected Functions"
        }

        #endregion "Inner Classes"
    }
}
