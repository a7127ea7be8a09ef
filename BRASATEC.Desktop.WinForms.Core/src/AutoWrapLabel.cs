using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>
/// A Windows Form Label that automatically wraps itself around its text and maintains a constant width.
/// </summary>
[ExcludeFromCodeCoverage]
public class AutoWrapLabel : System.Windows.Forms.Label
{
    /// <summary>
    /// Because the autowrap label takes care of its own sizing,
    /// it forcibly overrides the AutoSize function and hides it from the forms designer.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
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
    /// The base constructor sets only that autosize is false so that it has
    /// no way of overruling the autowrap functionality.
    /// </summary>
    public AutoWrapLabel()
    {
        // AutoSize must stay false. With it on, the label sizes its width to the text and the
        // wrapping below never takes effect.
        AutoSize = false;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // A change of width changes where lines wrap, so the height is recomputed. Setting Height
        // to the same value raises no further resize, so this doesn't loop.
        FitToContents();
    }
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        FitToContents();
    }

    /// <summary>
    /// Keeps Width fixed and sets Height to what the wrapped text needs. The 0 in the proposed size
    /// leaves the height unconstrained.
    /// </summary>
    private void FitToContents()
    {
        System.Drawing.Size proposedSize = GetPreferredSize(new System.Drawing.Size(Width, 0));
        Height = proposedSize.Height;
    }
}
