/*
 * Shows a scrolling row of owner-drawn cells, one per estimated variable, each with a label area
 * above a fixed-height value strip and a thin colored bar. Initialize must run first: it builds
 * the cells from the labels, colors them from GraphColors if that is set, and gives every cell the
 * same height. The Values setter then formats each number with the shared NumberFormatInfo and
 * repaints. Culture and Precision both rebuild that format, so the decimals shown follow Precision
 * under the chosen culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Analysis.Core
{
  [ExcludeFromCodeCoverage]
  public class EstimationDisplayPanel : FlowLayoutPanel
  {
    private CultureInfo _culture = CultureInfo.CurrentCulture;
    private int _precision = 2;
    /// <summary>
    /// Formats every displayed number through the "F" specifier, which uses NumberDecimalDigits, so
    /// with Precision 3 and a culture using a period, 1.5 shows as "1.500".
    /// </summary>
    private NumberFormatInfo _nfi;
    public CultureInfo Culture
    {
      get { return _culture; }
      set
      {
        _culture = value;
        // Building a new CultureInfo with useUserOverride false gives a writable NumberFormat
        // without user overrides, so setting the digit count leaves the shared culture unchanged.
        _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
        _nfi.NumberDecimalDigits = _precision;
      }
    }
    public int Precision
    {
      get { return _precision; }
      set
      {
        _precision = value;
        _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
        _nfi.NumberDecimalDigits = _precision;
      }
    }
    /// <summary>
    /// Counts child controls, which Initialize fills with cells only.
    /// </summary>
    public int NumVariables { get { return Controls.Count; } }
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double[] Values
    {
      set
      {
        // Values map to cells by position, in the order the labels were passed to Initialize.
        if (value.Length != Controls.Count) { throw new Exception("The number of values does not match the number of cells."); } //ASSERT
        for (int i = 0; i < value.Length; i++)
        {
          ((Cell)Controls[i]).Value = value[i].ToString("F", _nfi);
        }
        // Setting Cell.Value does not invalidate the cell, so the repaint here is what makes new
        // values visible.
        Refresh();
      }
    }
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color[] GraphColors { get; set; }
    public EstimationDisplayPanel()
    {
      BackColor = SystemColors.AppWorkspace;
      BorderStyle = BorderStyle.FixedSingle;
      AutoScroll = true;

      _nfi = new CultureInfo(_culture.Name, false).NumberFormat;
      _nfi.NumberDecimalDigits = _precision;

      DoubleBuffered = true;
    }
    public void Initialize(IEnumerable<string> labels)
    {
      Controls.Clear();
      // Every cell starts out showing zero in the current format.
      string strValue = 0d.ToString("F", _nfi);
      if (GraphColors == null)
      {
        foreach (string label in labels) { Controls.Add(new Cell { Label = label, Value = strValue }); }
      }
      else
      {
        string[] arrLabels = labels.ToArray();
        for (int i = 0; i < arrLabels.Length; i++)
        {
          Controls.Add(new Cell { Label = arrLabels[i], Value = strValue, Color = GraphColors[i % GraphColors.Length] });
        }
      }

      // Uses the tallest preferred height for all cells, so cells that wrap onto several rows line
      // up.
      int iHeight = 0;
      foreach (Control c in Controls) { iHeight = Math.Max(iHeight, c.GetPreferredSize(c.Size).Height); }
      foreach (Control c in Controls) { c.Height = iHeight; }
    }

    /// <summary>
    /// Draws its label centered in the top part and its value in the bottom _defaultHeight pixels,
    /// trimming either with an ellipsis if it does not fit.
    /// </summary>
    private class Cell : Control
    {
      public string Label { get; set; }
      public string Value { get; set; }
      public Color Color { get; set; }
      private readonly int _defaultHeight = 22;
      public Cell()
      {
        Size = new Size(100, 50);
        Margin = new Padding(0, 0, 0, 0);
        DoubleBuffered = true;
        Color = SystemColors.Control;
      }
      protected override void OnPaint(PaintEventArgs e)
      {
        Graphics graph = e.Graphics;
        graph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;

        graph.FillRectangle(SystemBrushes.Control, ClientRectangle);
        graph.FillRectangle(SystemBrushes.Window, 0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width, _defaultHeight);
        graph.DrawRectangle(SystemPens.WindowFrame, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
        graph.DrawLine(SystemPens.WindowFrame, 0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width - 1, ClientRectangle.Height - _defaultHeight);
        // Draws the 3-pixel color bar just above the divider line between label and value.
        graph.FillRectangle(new SolidBrush(Color), 1, ClientRectangle.Height - _defaultHeight - 3, ClientRectangle.Width - 2, 3);

        StringFormat format = new StringFormat
        {
          Alignment = StringAlignment.Center,
          LineAlignment = StringAlignment.Center,
          Trimming = StringTrimming.EllipsisCharacter
        };
        RectangleF labelRectangle = new RectangleF(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - _defaultHeight);
        graph.DrawString(Label, Font, SystemBrushes.WindowText, labelRectangle, format);

        RectangleF valueRectangle = new RectangleF(0, ClientRectangle.Height - _defaultHeight, ClientRectangle.Width - 1, _defaultHeight);
        graph.DrawString(Value, Font, SystemBrushes.WindowText, valueRectangle, format);

        graph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;

        base.OnPaint(e);
      }
      public override Size GetPreferredSize(Size sizeProposed)
      {
        using (var g = CreateGraphics())
        {
          // Measuring with the proposed size lets the label wrap to the cell width, so long labels
          // report a taller height.
          SizeF size = g.MeasureString(Label, Font, sizeProposed);
          double dHeight = Math.Max((size.Height * 1.1f), _defaultHeight);
          // Label area is 1.1 times the text height but at least 22, plus 30, capped at 100: text
          // 15 px tall gives max(16.5, 22) = 22, so 52; text 80 px tall gives 88 + 30 = 118,
          // capped to 100.
          int h = Math.Min(Convert.ToInt32(Math.Ceiling(30 + dHeight)), 100);
          return new Size(sizeProposed.Width, h);
        }
      }
    }
  }
}
