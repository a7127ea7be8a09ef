/*
 * Shows a font as a one-line label next to a button that opens the standard font dialog. The label
 * itself holds the current font: Font reads and writes lblFont.Font, and FormatFontString rebuilds
 * the label text whenever the font changes.
 */
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Core
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class FontSelectionView : UserControl
    {
        public Font Font
        {
            get { return lblFont.Font; }
            set
            {
                lblFont.Font = value;
                lblFont.Text = FormatFontString(value);
            }
        }

        public FontSelectionView()
        {
            InitializeComponent();
        }

        protected override void SetBoundsCore(int x,
                                              int y,
                                              int width,
                                              int height,
                                              BoundsSpecified specified)
        {
            // Height is pinned at 23, the height of the label and the button, whatever a caller or
            // the layout asks for.
            base.SetBoundsCore(x,
                               y,
                               width,
                               23,
                               specified);
        }

        private void btChange_Click(object sender,
                                    System.EventArgs e)
        {
            // The dialog opens on the current font. On Cancel nothing changes. No event is raised
            // on OK either, so hosts read Font afterwards.
            var fontDlg = new FontDialog { Font = lblFont.Font };

            if (fontDlg.ShowDialog() == DialogResult.OK)
            {
                lblFont.Font = fontDlg.Font;
                lblFont.Text = FormatFontString(lblFont.Font);
            }
        }

        /// <summary>
        /// A bold, italic font named Arial gives "Arial, S pt (Bold, Italic)", where S is the size
        /// from ToFriendlyString(2). A regular font gets no brackets.
        /// </summary>
        private string FormatFontString(Font fnt)
        {
            string strSize = fnt.SizeInPoints.ToFriendlyString(2);
            string strStyle = fnt.Name + ", " + strSize + " pt";

            if (fnt.Bold || fnt.Italic)
            {
                strStyle += @" (";
                if (fnt.Bold)
                {
                    strStyle += @"Bold";
                }
                if (fnt.Bold && fnt.Italic)
                {
                    strStyle += @", ";
                }
                if (fnt.Italic)
                {
                    strStyle += @"Italic";
                }
                strStyle += @")";
            }
            return strStyle;
        }
    }
}
