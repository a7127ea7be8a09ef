/*
 * A small tool window with 24 colour swatches in an 8-column grid, and No color and More colors
 * buttons below them. Every choice goes through Close(string), which stores the hex text in Color
 * and sets DialogResult to OK; a form shown with ShowDialog closes on that. Escape sets Cancel and
 * leaves Color untouched. More colors opens the system ColorDialog, seeded from Color when it
 * holds six hex digits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// Borderless drop-down palette opened by ColorPicker. Color is hex text without '#', empty for
    /// no colour; clicking a swatch or "No color" sets it and closes the form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PaletteForm : Form
    {
        private static readonly Color[] Swatches =
        {
            System.Drawing.Color.Black, System.Drawing.Color.DimGray, System.Drawing.Color.Gray, System.Drawing.Color.Silver, System.Drawing.Color.White, System.Drawing.Color.Maroon, System.Drawing.Color.Red, System.Drawing.Color.Orange,
            System.Drawing.Color.Yellow, System.Drawing.Color.Olive, System.Drawing.Color.Green, System.Drawing.Color.Lime, System.Drawing.Color.Teal, System.Drawing.Color.Cyan, System.Drawing.Color.Navy, System.Drawing.Color.Blue,
            System.Drawing.Color.Purple, System.Drawing.Color.Magenta, System.Drawing.Color.Brown, System.Drawing.Color.Pink, System.Drawing.Color.LightBlue, System.Drawing.Color.LightGreen, System.Drawing.Color.LightYellow, System.Drawing.Color.Beige,
        };

        private const int SwatchSize = 18;
        private const int Columns = 8;

        public string Color { get; set; } = string.Empty;

        public PaletteForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            // KeyPreview sends Escape to OnKeyDown even while a swatch button has focus.
            KeyPreview = true;

            for (int i = 0; i < Swatches.Length; i++)
            {
                // Swatch i sits at column i % 8 and row i / 8, 2 pixels in from the edge: swatch
                // 10 lands at (2 + 2*18, 2 + 1*18) = (38, 20). Tag keeps the colour for
                // Swatch_Click.
                var swatch = new Button
                {
                    BackColor = Swatches[i],
                    FlatStyle = FlatStyle.Flat,
                    Size = new Size(SwatchSize, SwatchSize),
                    Location = new Point(2 + (i % Columns) * SwatchSize, 2 + (i / Columns) * SwatchSize),
                    Tag = Swatches[i],
                };
                swatch.Click += Swatch_Click;
                Controls.Add(swatch);
            }

            // Ceiling division: 24 swatches in 8 columns give 3 rows, so No color starts at y = 4
            // + 3*18 = 58.
            int rows = (Swatches.Length + Columns - 1) / Columns;
            var noColor = new Button
            {
                Text = "No color",
                Location = new Point(2, 4 + rows * SwatchSize),
                Size = new Size(Columns * SwatchSize, 22),
            };
            noColor.Click += (s, e) => Close(string.Empty);
            Controls.Add(noColor);

            var more = new Button
            {
                Text = "More colors...",
                Location = new Point(2, noColor.Bottom + 2),
                Size = new Size(Columns * SwatchSize, 22),
            };
            more.Click += More_Click;
            Controls.Add(more);

            // The width is the 144-pixel grid plus a 2-pixel margin on each side. The height ends
            // 2 pixels below More colors: 58 + 22 + 2 + 22 + 2 = 106.
            ClientSize = new Size(4 + Columns * SwatchSize, more.Bottom + 2);
        }

        private void Swatch_Click(object sender, EventArgs e) => Close(((Color)((Control)sender).Tag).ToHexColor());

        private void More_Click(object sender, EventArgs e)
        {
            using (var dialog = new ColorDialog())
            {
                // Only a six-digit value seeds the dialog; an empty Color, or any other text the
                // validator accepts, leaves the dialog's default colour.
                if (HexColor.IsValidHexColor(Color) && Color.Length == 6)
                    dialog.Color = ColorTranslator.FromHtml("#" + Color);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Close(dialog.Color.ToHexColor());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                // Color keeps its previous value, so callers must check DialogResult before
                // reading it.
                DialogResult = DialogResult.Cancel;
            }
        }

        private void Close(string color)
        {
            Color = color;
            DialogResult = DialogResult.OK;
        }
    }
}
