using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
  /// <summary>
  /// Represents a ComboBox control in which the items can have an
  /// image to the left of the text.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class ImageComboBox : ComboBox
  {
    private readonly List<int> _imageIndices = new List<int>();

    public ImageComboBox()
    {
      DropDownStyle = ComboBoxStyle.DropDownList;
      FormattingEnabled = true;
      DrawMode = DrawMode.OwnerDrawFixed;
      // This helps with flicker
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    public ImageList ImageList { get; set; }

    /// <summary>
    /// The combo box itself, for callers written against a wrapper that held its combo box
    /// (ZaldeVia's ACBC settings and question list manager).
    /// </summary>
    public ComboBox ComboBox => this;

    public int Add(object item, int imageIndex = -1)
    {
      int i = Items.Add(item);
      // Kept parallel to Items by index; this holds only while items are added through Add and
      // removed through Clear.
      _imageIndices.Insert(i, imageIndex);
      return i;
    }

    /// <summary>
    /// An unknown key gives -1, so the item is drawn without an image; ImageList must be set first.
    /// </summary>
    public int Add(object item, string imageKey) => Add(item, ImageList.Images.IndexOfKey(imageKey));

    public void Clear()
    {
      Items.Clear();
      _imageIndices.Clear();
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      e.DrawBackground();
      // Index -1 is drawn for an empty selection, so only the background and focus rectangle
      // appear.
      if (e.Index >= 0)
      {
        var p = new Point(e.Bounds.Left, e.Bounds.Top);
        var i = _imageIndices[e.Index];
        if (i >= 0)
        {
          Image img = ImageList.Images[i];
          Rectangle bounds = e.Bounds;
          // The image is drawn square at the row height, inset by one pixel, and the text starts
          // after it.
          bounds.Width = Math.Min(bounds.Width, bounds.Height);
          bounds.Inflate(-1, -1);
          e.Graphics.DrawImage(img, bounds);
          p.X = bounds.Right;
        }
        var b = new SolidBrush(e.ForeColor);
        e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, b, p);
        b.Dispose();
      }
      e.DrawFocusRectangle();
      base.OnDrawItem(e);
    }

    /// <summary>
    /// The colours are set by hand so the disabled state gets the system grey text on button face
    /// colour.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      if (Enabled)
      {
        ForeColor = SystemColors.WindowText;
        BackColor = SystemColors.Window;
      }
      else
      {
        ForeColor = SystemColors.GrayText;
        BackColor = SystemColors.ButtonFace;
      }
      base.OnEnabledChanged(e);
    }
  }
}
