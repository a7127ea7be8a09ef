/*
 * A Label that keeps its width and refits its height to the wrapped text whenever it is resized or
 * its text changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
  public class AutoWrapLabel : Label
  {
    [DefaultValue(false)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AutoSize
    {
      get
      {
        return base.AutoSize;
      }
      set
      {
        base.AutoSize = value;
      }
    }

    /// <summary>
    /// AutoSize stays off so the label never widens itself, and the width set by layout bounds the
    /// wrap.
    /// </summary>
    public AutoWrapLabel() => this.AutoSize = false;

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      this.FitToContents();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.FitToContents();
    }

    private void FitToContents()
    {
      // Measuring with a height of 0 lets only the current width limit the text.
      System.Drawing.Size preferredSize = this.GetPreferredSize(new System.Drawing.Size(this.Width, 0));
      this.Height = preferredSize.Height;
    }
  }
}
