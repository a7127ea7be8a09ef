/*
 * Dialog of checkboxes that turn off syntax colouring and per-language prompting, kept as booleans
 * in the shared application settings. On load it reloads the settings, ticks one box per stored
 * key, and then applies the master box's state to the language boxes. One master checkbox disables
 * the five per-language boxes while it is checked. Writing the boxes back is a separate public
 * method that the form never calls itself.
 */
#region

using System;
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public class TextEditorOptions : Form
{
    #region Fields

    /// <summary>
    /// Prefix joined with "." to each key name below, and also used as the form's Name.
    /// </summary>
    private const string m_strSection = "TextEditorOptions";

    /// <summary>
    /// Key suffix; the full key is m_strSection + "." + suffix, for example
    /// "TextEditorOptions.DisableColorPrompt".
    /// </summary>
    private const string m_strNoColorPrompt = "DisableColorPrompt";

    private const string m_strNoHTMLPrompt = "DisableHTMLPrompt";

    private const string m_strNoCSSPrompt = "DisableCSSPrompt";

    private const string m_strNoJSPrompt = "DisableJSPrompt";

    private const string m_strNoUnverifiedPerlPrompt = "DisableUnverifiedPerlPrompt";

    private const string m_strNoBRASATECPrompt = "DisableBRASATECPrompt";

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckBox chkDisablePromptUnverifiedPerl;
    private System.Windows.Forms.CheckBox chkDisablePromptBRASATEC;
    private System.Windows.Forms.CheckBox chkDisablePromptJS;
    private System.Windows.Forms.CheckBox chkDisablePromptCSS;
    private System.Windows.Forms.Label lblDisablePrompting;
    private System.Windows.Forms.CheckBox chkDisableHighlightingANDPrompting;
    private System.Windows.Forms.CheckBox chkDisablePromptHTML;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Button cmdCancel;

    #endregion

    #region methods

    public TextEditorOptions()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Reloads the settings store first, then sets each box from its key. The six keys match those
    /// written by SaveWinProperties, so saving and then loading restores the same boxes.
    /// </summary>
    private void LoadWinProperties()
    {
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

        this.chkDisableHighlightingANDPrompting.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoColorPrompt, false);
        this.chkDisablePromptCSS.Checked                = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoCSSPrompt, false);
        this.chkDisablePromptHTML.Checked               = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoHTMLPrompt, false);
        this.chkDisablePromptJS.Checked                 = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoJSPrompt, false);
        this.chkDisablePromptBRASATEC.Checked                = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoBRASATECPrompt, false);
        this.chkDisablePromptUnverifiedPerl.Checked     = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(m_strSection + "." + m_strNoUnverifiedPerlPrompt, false);
    }

    /// <summary>
    /// Order is Load, then the six SetSetting calls, then a single Save. Nothing in this class
    /// calls it; OK and Cancel only set DialogResult, so saving is left to whatever code shows the
    /// form.
    /// </summary>
    public void SaveWinProperties()
    {
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoColorPrompt, this.chkDisableHighlightingANDPrompting.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoCSSPrompt, this.chkDisablePromptCSS.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoHTMLPrompt, this.chkDisablePromptHTML.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoJSPrompt, this.chkDisablePromptJS.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoBRASATECPrompt, this.chkDisablePromptBRASATEC.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(m_strSection + "." + m_strNoUnverifiedPerlPrompt, this.chkDisablePromptUnverifiedPerl.Checked);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
    }

    /// <summary>
    /// Setting Checked in code raises CheckedChanged but not Click. The handler is therefore called
    /// directly so that the language boxes' Enabled state matches the loaded master value. The null
    /// sender is never read.
    /// </summary>
    private void TextEditorOptions_Load(object sender, EventArgs e)
    {
        this.LoadWinProperties();
        chkDisableHighlightingANDPrompting_Click(null, new EventArgs());
    }

    /// <summary>
    /// While the master box is checked, the five language boxes are disabled but keep their Checked
    /// values. Those values are still saved, and unchecking the master brings the earlier choices
    /// back into use.
    /// </summary>
    private void chkDisableHighlightingANDPrompting_Click(object sender, EventArgs e)
    {
        this.chkDisablePromptHTML.Enabled            = !this.chkDisableHighlightingANDPrompting.Checked;
        this.chkDisablePromptCSS.Enabled             = !this.chkDisableHighlightingANDPrompting.Checked;
        this.chkDisablePromptJS.Enabled              = !this.chkDisableHighlightingANDPrompting.Checked;
        this.chkDisablePromptBRASATEC.Enabled             = !this.chkDisableHighlightingANDPrompting.Checked;
        this.chkDisablePromptUnverifiedPerl.Enabled  = !this.chkDisableHighlightingANDPrompting.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null)) this.components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Only the master checkbox has a Click handler wired. OK and Cancel close the dialog purely
    /// through their DialogResult values.
    /// </summary>
    private void InitializeComponent()
    {
        this.chkDisablePromptUnverifiedPerl = new System.Windows.Forms.CheckBox();
        this.chkDisablePromptBRASATEC = new System.Windows.Forms.CheckBox();
        this.chkDisablePromptJS = new System.Windows.Forms.CheckBox();
        this.chkDisablePromptCSS = new System.Windows.Forms.CheckBox();
        this.lblDisablePrompting = new System.Windows.Forms.Label();
        this.chkDisableHighlightingANDPrompting = new System.Windows.Forms.CheckBox();
        this.chkDisablePromptHTML = new System.Windows.Forms.CheckBox();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.SuspendLayout();
        //
        //chkDisablePromptUnverifiedPerl
        //
        this.chkDisablePromptUnverifiedPerl.AutoSize = true;
        this.chkDisablePromptUnverifiedPerl.Location = new System.Drawing.Point(41, 152);
        this.chkDisablePromptUnverifiedPerl.Name = "chkDisablePromptUnverifiedPerl";
        this.chkDisablePromptUnverifiedPerl.Size = new System.Drawing.Size(95, 17);
        this.chkDisablePromptUnverifiedPerl.TabIndex = 6;
        this.chkDisablePromptUnverifiedPerl.Text = "Unverified Perl";
        this.chkDisablePromptUnverifiedPerl.UseVisualStyleBackColor = true;
        //
        //chkDisablePromptBRASATEC
        //
        this.chkDisablePromptBRASATEC.AutoSize = true;
        this.chkDisablePromptBRASATEC.Location = new System.Drawing.Point(41, 129);
        this.chkDisablePromptBRASATEC.Name = "chkDisablePromptBRASATEC";
        this.chkDisablePromptBRASATEC.Size = new System.Drawing.Size(101, 17);
        this.chkDisablePromptBRASATEC.TabIndex = 5;
        this.chkDisablePromptBRASATEC.Text = "CalvaVel";
        this.chkDisablePromptBRASATEC.UseVisualStyleBackColor = true;
        //
        //chkDisablePromptJS
        //
        this.chkDisablePromptJS.AutoSize = true;
        this.chkDisablePromptJS.Location = new System.Drawing.Point(41, 106);
        this.chkDisablePromptJS.Name = "chkDisablePromptJS";
        this.chkDisablePromptJS.Size = new System.Drawing.Size(76, 17);
        this.chkDisablePromptJS.TabIndex = 4;
        this.chkDisablePromptJS.Text = "JavaScript";
        this.chkDisablePromptJS.UseVisualStyleBackColor = true;
        //
        //chkDisablePromptCSS
        //
        this.chkDisablePromptCSS.AutoSize = true;
        this.chkDisablePromptCSS.Location = new System.Drawing.Point(41, 83);
        this.chkDisablePromptCSS.Name = "chkDisablePromptCSS";
        this.chkDisablePromptCSS.Size = new System.Drawing.Size(47, 17);
        this.chkDisablePromptCSS.TabIndex = 3;
        this.chkDisablePromptCSS.Text = "CSS";
        this.chkDisablePromptCSS.UseVisualStyleBackColor = true;
        //
        //lblDisablePrompting
        //
        this.lblDisablePrompting.AutoSize = true;
        this.lblDisablePrompting.Location = new System.Drawing.Point(9, 37);
        this.lblDisablePrompting.Name = "lblDisablePrompting";
        this.lblDisablePrompting.Size = new System.Drawing.Size(224, 13);
        this.lblDisablePrompting.TabIndex = 12;
        this.lblDisablePrompting.Text = "Disable Prompting for the following languages:";
        //
        //chkDisableHighlightingANDPrompting
        //
        this.chkDisableHighlightingANDPrompting.AutoSize = true;
        this.chkDisableHighlightingANDPrompting.Location = new System.Drawing.Point(12, 12);
        this.chkDisableHighlightingANDPrompting.Name = "chkDisableHighlightingANDPrompting";
        this.chkDisableHighlightingANDPrompting.Size = new System.Drawing.Size(274, 17);
        this.chkDisableHighlightingANDPrompting.TabIndex = 1;
        this.chkDisableHighlightingANDPrompting.Text = "Disable Color Syntax Highlighting and ALL Prompting";
        this.chkDisableHighlightingANDPrompting.UseVisualStyleBackColor = true;
        this.chkDisableHighlightingANDPrompting.Click += new System.EventHandler(this.chkDisableHighlightingANDPrompting_Click);
        //
        //chkDisablePromptHTML
        //
        this.chkDisablePromptHTML.AutoSize = true;
        this.chkDisablePromptHTML.Location = new System.Drawing.Point(41, 60);
        this.chkDisablePromptHTML.Name = "chkDisablePromptHTML";
        this.chkDisablePromptHTML.Size = new System.Drawing.Size(56, 17);
        this.chkDisablePromptHTML.TabIndex = 2;
        this.chkDisablePromptHTML.Text = "HTML";
        this.chkDisablePromptHTML.UseVisualStyleBackColor = true;
        //
        //cmdOK
        //
        this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.cmdOK.Location = new System.Drawing.Point(126, 183);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 7;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        //
        //cmdCancel
        //
        this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(211, 183);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 8;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        //
        //TextEditorOptions
        //
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(310, 215);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.chkDisablePromptUnverifiedPerl);
        this.Controls.Add(this.chkDisablePromptBRASATEC);
        this.Controls.Add(this.chkDisablePromptJS);
        this.Controls.Add(this.chkDisablePromptCSS);
        this.Controls.Add(this.lblDisablePrompting);
        this.Controls.Add(this.chkDisableHighlightingANDPrompting);
        this.Controls.Add(this.chkDisablePromptHTML);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = m_strSection;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Text Editor Options";
        this.Load += new System.EventHandler(this.TextEditorOptions_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
