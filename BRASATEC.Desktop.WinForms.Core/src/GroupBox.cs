using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace BRASATEC.Desktop.WinForms.Core
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class GroupBox : System.Windows.Forms.GroupBox
    {
        /// <summary>
        /// False leaves only the caption on the plain background.
        /// </summary>
        [Browsable(true), DefaultValue(true)]
        public bool DrawBox { get; set; }

        public GroupBox()
        {
            DrawBox = true;
        }

        /// <summary>
        /// The base painting is covered by the full background fill, so frame and caption come only
        /// from this method.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //Erase the background
            e.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

            //Get the Graphics object and save the previous smoothing mode
            SmoothingMode smoothingMode = e.Graphics.SmoothingMode;

            //Set the smoothing mode to one that makes text look better
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The frame starts 6 pixels down so the caption, drawn at y 0, sits across its top
            // edge.
            var modRect = new Rectangle(ClientRectangle.X,
                                        ClientRectangle.Y + 6,
                                        ClientRectangle.Width,
                                        ClientRectangle.Height - 6);
            // The caption starts 7 pixels in, over a cleared 2-pixel strip one pixel wider than
            // the text, and at least 1 pixel wide when Text is empty. Example: a 40-pixel caption
            // clears 41 pixels from x 7 on rows 6 and 7.
            if (DrawBox)
            {
                //Draw the form GroupBox
                GroupBoxRenderer.DrawGroupBox(e.Graphics,
                                              modRect,
                                              Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled);
            }

            //Set the text start point
            int intStart = modRect.X + 7;

            //Get the width of the rectangle that behind the text
            int intTextWidth = Math.Max(1,
                                        Convert.ToInt32(e.Graphics.MeasureString(Text,
                                                                                 Font).Width));

            //Erase the text part that is drawn behind this part of the groupbox
            e.Graphics.FillRectangle(new SolidBrush(BackColor),
                                     intStart,
                                     modRect.Y,
                                     intTextWidth + 1,
                                     2);

            //Draw the text onto the group box
            e.Graphics.DrawString(Text,
                                  Font,
                                  new SolidBrush(ForeColor),
                                  intStart,
                                  0);

            //Restore the previous smoothing mode
            e.Graphics.SmoothingMode = smoothingMode;
        }
    }
}
