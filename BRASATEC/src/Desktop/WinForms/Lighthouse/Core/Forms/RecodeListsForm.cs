/*
 * Modal dialog that wraps a RecodeMapControl with OK and Cancel buttons. Callers call Initialize
 * before showing it, which seeds both RecodeMap and the control. On OK the control is verified; on
 * success the control saves, its map is copied back into RecodeMap, and the dialog closes with OK.
 * Cancel closes through the button's DialogResult, leaving RecodeMap as it was passed in.
 */
using System;

using System.Drawing;
using System.Windows.Forms;


using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class RecodeListsForm : System.Windows.Forms.Form
{
    #region Fields

    private System.ComponentModel.IContainer components;
    private RecodeMapControl _recodeMapControl;
    private Button _cancelButton;
    private Button _okButton;
    private TableLayoutPanel _tableLayoutPanel;

    #endregion

    #region Constructors and Destructor

    public RecodeListsForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Methods

    public void Initialize(ILighthouseProject lighthouseProject, string recodeMap)
    {
        RecodeMap = recodeMap;
        _recodeMapControl.Initialize(lighthouseProject, RecodeMap);
    }

    #endregion

    #region Properties

    /// <summary>
    /// After Cancel this still holds the value given to Initialize.
    /// </summary>
    public string RecodeMap { get; private set; }

    #endregion

    #region Event Handlers

    private void RecodeListsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("list-recode");
        // Marking the event handled stops it from going on to the parent's help handling.
        hlpevent.Handled = true;
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        // On failure DialogResult is left unset, so the dialog stays open for correction.
        if (!_recodeMapControl.Verify())
        {
            _ = LighthouseApplicationSingleton.Instance.DialogService.Present("Only one recode map can be checked.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
            return;
        }
        // Save runs before GetRecodeMap so the returned map includes the pending edits.
        _recodeMapControl.Save();
        RecodeMap = _recodeMapControl.GetRecodeMap();
        // Setting DialogResult closes the modal dialog.
        DialogResult = DialogResult.OK;
    }
    #endregion

    #region Designer

    private void InitializeComponent()
    {
        this._recodeMapControl = new RecodeMapControl();
        this._cancelButton = new Button();
        this._okButton = new Button();
        this._tableLayoutPanel = new TableLayoutPanel();
        this._tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // _recodeMapControl
        //
        this._tableLayoutPanel.SetColumnSpan(this._recodeMapControl, 3);
        this._recodeMapControl.Dock = DockStyle.Fill;
        this._recodeMapControl.Location = new Point(3, 3);
        this._recodeMapControl.Name = "_recodeMapControl";
        this._recodeMapControl.Size = new Size(768, 514);
        this._recodeMapControl.TabIndex = 2;
        //
        // _cancelButton
        //
        this._cancelButton.DialogResult = DialogResult.Cancel;
        this._cancelButton.Dock = DockStyle.Fill;
        this._cancelButton.Location = new Point(675, 523);
        this._cancelButton.Margin = new Padding(3, 3, 10, 3);
        this._cancelButton.Name = "_cancelButton";
        this._cancelButton.Size = new Size(89, 25);
        this._cancelButton.TabIndex = 37;
        this._cancelButton.Text = "&Cancel";
        this._cancelButton.UseVisualStyleBackColor = true;
        //
        // _okButton
        //
        this._okButton.Dock = DockStyle.Fill;
        this._okButton.Location = new Point(580, 523);
        this._okButton.Name = "_okButton";
        this._okButton.Size = new Size(89, 25);
        this._okButton.TabIndex = 36;
        this._okButton.Text = "&OK";
        this._okButton.UseVisualStyleBackColor = true;
        this._okButton.Click += new EventHandler(this.OkButton_Click);
        //
        // _tableLayoutPanel
        //
        this._tableLayoutPanel.ColumnCount = 3;
        this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        this._tableLayoutPanel.Controls.Add(this._recodeMapControl, 0, 0);
        this._tableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
        this._tableLayoutPanel.Controls.Add(this._okButton, 1, 1);
        this._tableLayoutPanel.Dock = DockStyle.Fill;
        this._tableLayoutPanel.Location = new Point(5, 5);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.RowCount = 2;
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.Size = new Size(774, 551);
        this._tableLayoutPanel.TabIndex = 38;
        //
        // RecodeListsForm
        //
        this.AcceptButton = this._okButton;
        this.AutoScaleMode = AutoScaleMode.Inherit;
        this.CancelButton = this._cancelButton;
        this.ClientSize = new Size(784, 561);
        this.ControlBox = false;
        this.Controls.Add(this._tableLayoutPanel);
        this.MinimumSize = new Size(800, 600);
        this.Name = "RecodeListsForm";
        this.Padding = new Padding(5);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Show;
        this.Text = "Recode List Values";
        this.HelpRequested += new HelpEventHandler(this.RecodeListsForm_HelpRequested);
        this._tableLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
