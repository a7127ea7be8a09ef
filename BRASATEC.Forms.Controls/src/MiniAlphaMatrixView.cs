/*
 * A user control puts a covariate list inside a collapsible checkbox panel, so that the user can
 * switch an alpha matrix between the covariate and custom types. Its events and most of its
 * properties forward directly to the two child controls. Initialize has to be called before the
 * checkbox can toggle, because the checked-changed handler writes through the stored matrix.
 * Height changes reported by the panel resize the whole control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.HB;
using BRASATEC.Forms;

namespace BRASATEC.Forms.Controls;

public class MiniAlphaMatrixView : UserControl
{
    private IAlphaMatrixInfo _alphaMatrix;
    private IContainer components;
    private CheckBoxPanel rdpCovariates;
    private CovariateInfoView viewCovariates;
    /// <summary>
    /// The add and remove accessors attach handlers to the child's own event, so the child raises
    /// them rather than this control.
    /// </summary>
    public event HeightChangedHandler HeightChanged
    {
        add { rdpCovariates.HeightChanged += value; }
        remove { rdpCovariates.HeightChanged -= value; }
    }

    public event EventHandler AlphaMatrixTypeChanged
    {
        add { rdpCovariates.CheckedChanged += value; }
        remove { rdpCovariates.CheckedChanged -= value; }
    }

    public event EventHandler RefreshCovariates
    {
        add { viewCovariates.RefreshCovariates += value; }
        remove { viewCovariates.RefreshCovariates -= value; }
    }

    public bool CovariatesClosed
    {
        get { return rdpCovariates.Closed; }
        set { rdpCovariates.Closed = value; }
    }

    [DefaultValue(true)]
    public bool ShowTypeColumn
    {
        get { return viewCovariates.ShowTypeColumn; }
        set { viewCovariates.ShowTypeColumn = value; }
    }

    [DefaultValue(true)]
    public bool ShowCategoryColumn
    {
        get { return viewCovariates.ShowCategoryColumn; }
        set { viewCovariates.ShowCategoryColumn = value; }
    }

    [DefaultValue(true)]
    public bool EnableLabelEditing
    {
        get { return viewCovariates.EnableLabelEditing; }
        set { viewCovariates.EnableLabelEditing = value; }
    }

    [DefaultValue(true)]
    public bool EnableTypeEditing
    {
        get { return viewCovariates.EnableTypeEditing; }
        set { viewCovariates.EnableTypeEditing = value; }
    }

    [DefaultValue(true)]
    public bool EnableCategoryEditing
    {
        get { return viewCovariates.EnableCategoryEditing; }
        set { viewCovariates.EnableCategoryEditing = value; }
    }

    [DefaultValue(true)]
    public bool AllowCovariateColumnSorting
    {
        get { return viewCovariates.AllowColumnSorting; }
        set
        {
            viewCovariates.AllowColumnSorting = value;
        }
    }

    [DefaultValue(100)]
    public int TitleCenterOffset
    {
        get { return rdpCovariates.CheckBoxCenterOffset; }
        set { rdpCovariates.CheckBoxCenterOffset = value; }
    }

    public MiniAlphaMatrixView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The list is filled and disabled first. If setting Checked raises CheckedChanged, the handler
    /// writes the type back to the matrix, so any type other than Covariate would become Custom.
    /// </summary>
    public void Initialize(IAlphaMatrixInfo alpha)
    {
        _alphaMatrix = alpha;
        viewCovariates.Initialize(alpha);
        viewCovariates.Enabled = false;
        rdpCovariates.Checked = _alphaMatrix.Type == AlphaMatrixType.Covariate;
        viewCovariates.RefreshDisplay();
    }

    public void RefreshDisplay()
    {
        viewCovariates.RefreshDisplay();
    }

    /// <summary>
    /// Only the checkbox is set here. The matrix type follows through rdpCovariates_CheckedChanged
    /// whenever that event fires.
    /// </summary>
    public void RestoreDefaults(AlphaMatrixType enumType)
    {
        rdpCovariates.Checked = enumType == AlphaMatrixType.Covariate;
    }

    private void rdpCovariates_CheckedChanged(object sender, EventArgs e)
    {
        _alphaMatrix.Type = rdpCovariates.Checked ? AlphaMatrixType.Covariate : AlphaMatrixType.Custom;
    }

    /// <summary>
    /// The panel reports a signed delta rather than a new height. For example, a delta of -380 on a
    /// height of 400 leaves 20.
    /// </summary>
    private void rdpCovariates_HeightChanged(object sender, int iNumPixels)
    {
        Height += iNumPixels;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both panel handlers are wired here, so they are live from construction, before Initialize
    /// stores a matrix.
    /// </summary>
    private void InitializeComponent()
    {
        rdpCovariates = new CheckBoxPanel();
        viewCovariates = new CovariateInfoView();
        rdpCovariates.SuspendLayout();
        SuspendLayout();
        rdpCovariates.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        rdpCovariates.BackColor = SystemColors.Window;
        rdpCovariates.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
        rdpCovariates.CloseGlyphAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
        rdpCovariates.Controls.Add(viewCovariates);
        rdpCovariates.HeaderEndColor = SystemColors.ControlLightLight;
        rdpCovariates.HeaderStartColor = SystemColors.Control;
        rdpCovariates.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
        rdpCovariates.Location = new System.Drawing.Point(0, 0);
        rdpCovariates.Margin = new System.Windows.Forms.Padding(0);
        rdpCovariates.Name = "rdpCovariates";
        rdpCovariates.Size = new System.Drawing.Size(580, 400);
        rdpCovariates.TabIndex = 5;
        rdpCovariates.TabStop = false;
        rdpCovariates.Text = "Use covariates";
        rdpCovariates.HeightChanged += rdpCovariates_HeightChanged;
        rdpCovariates.CheckedChanged += rdpCovariates_CheckedChanged;
        viewCovariates.Dock = DockStyle.Fill;
        viewCovariates.Location = new System.Drawing.Point(0, 20);
        viewCovariates.Name = "viewCovariates";
        viewCovariates.ReadOnly = false;
        viewCovariates.Size = new System.Drawing.Size(580, 380);
        viewCovariates.TabIndex = 0;
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(rdpCovariates);
        Margin = new System.Windows.Forms.Padding(0);
        Name = "SimpleAlphaMatrixView";
        Size = new System.Drawing.Size(580, 400);
        rdpCovariates.ResumeLayout(false);
        ResumeLayout(false);
    }
}
