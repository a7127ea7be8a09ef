using BRASATEC.ZaldeVia.Extensions;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class SurveyLinksView
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		_respondentVariablesLink = new System.Windows.Forms.LinkLabel();
		_respondentVariablesLinkCopyButton = new System.Windows.Forms.Button();
		_respondentVarLinkLabel = new System.Windows.Forms.Label();
		_accessLinkLabel = new System.Windows.Forms.Label();
		_accessLink = new System.Windows.Forms.LinkLabel();
		_accessLinkCopyButton = new System.Windows.Forms.Button();
		_adminModuleLinkLabel = new System.Windows.Forms.Label();
		_adminModuleLink = new System.Windows.Forms.LinkLabel();
		_adminModuleLinkCopyButton = new System.Windows.Forms.Button();
		_timer = new System.Windows.Forms.Timer(components);
		_tableLayoutPanel.SuspendLayout();
		SuspendLayout();
		// 
		// _tableLayoutPanel
		// 
		_tableLayoutPanel.ColumnCount = 2;
		_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		_tableLayoutPanel.Controls.Add(_respondentVariablesLink, 0, 3);
		_tableLayoutPanel.Controls.Add(_respondentVariablesLinkCopyButton, 1, 2);
		_tableLayoutPanel.Controls.Add(_respondentVarLinkLabel, 0, 2);
		_tableLayoutPanel.Controls.Add(_accessLinkLabel, 0, 0);
		_tableLayoutPanel.Controls.Add(_accessLink, 0, 1);
		_tableLayoutPanel.Controls.Add(_accessLinkCopyButton, 1, 0);
		_tableLayoutPanel.Controls.Add(_adminModuleLinkLabel, 0, 4);
		_tableLayoutPanel.Controls.Add(_adminModuleLink, 0, 5);
		_tableLayoutPanel.Controls.Add(_adminModuleLinkCopyButton, 1, 4);
		_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		_tableLayoutPanel.Name = "_tableLayoutPanel";
		_tableLayoutPanel.RowCount = 6;
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.Size = new System.Drawing.Size(400, 300);
		_tableLayoutPanel.TabIndex = 0;
		// 
		// _respondentVariablesLink
		// 
		_respondentVariablesLink.AutoSize = true;
		_respondentVariablesLink.Dock = System.Windows.Forms.DockStyle.Fill;
		_respondentVariablesLink.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_respondentVariablesLink.Location = new System.Drawing.Point(3, 119);
		_respondentVariablesLink.Name = "_respondentVariablesLink";
		_respondentVariablesLink.Size = new System.Drawing.Size(363, 81);
		_respondentVariablesLink.TabIndex = 0;
		_respondentVariablesLink.TabStop = true;
		_respondentVariablesLink.Text = "Respondent Link (w/ Variables)";
		_respondentVariablesLink.UseMnemonic = false;
		_respondentVariablesLink.LinkClicked += RespondentVariablesLink_LinkClicked;
		// 
		// _respondentVariablesLinkCopyButton
		// 
		_respondentVariablesLinkCopyButton.FlatAppearance.BorderSize = 0;
		_respondentVariablesLinkCopyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		_respondentVariablesLinkCopyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
		_respondentVariablesLinkCopyButton.Location = new System.Drawing.Point(372, 103);
		_respondentVariablesLinkCopyButton.Name = "_respondentVariablesLinkCopyButton";
		_respondentVariablesLinkCopyButton.Padding = new System.Windows.Forms.Padding(3);
		_tableLayoutPanel.SetRowSpan(_respondentVariablesLinkCopyButton, 2);
		_respondentVariablesLinkCopyButton.Size = new System.Drawing.Size(25, 25);
		_respondentVariablesLinkCopyButton.TabIndex = 1;
		_respondentVariablesLinkCopyButton.UseVisualStyleBackColor = true;
		_respondentVariablesLinkCopyButton.Click += RespondentVariablesLinkCopyButton_Click;
		// 
		// _respondentVarLinkLabel
		// 
		_respondentVarLinkLabel.AutoSize = true;
		_respondentVarLinkLabel.BackColor = System.Drawing.SystemColors.Control;
		_respondentVarLinkLabel.Location = new System.Drawing.Point(3, 103);
		_respondentVarLinkLabel.Margin = new System.Windows.Forms.Padding(3);
		_respondentVarLinkLabel.Name = "_respondentVarLinkLabel";
		_respondentVarLinkLabel.Size = new System.Drawing.Size(159, 13);
		_respondentVarLinkLabel.TabIndex = 3;
		_respondentVarLinkLabel.Text = "Respondent Link (w/ Variables):";
		// 
		// _accessLinkLabel
		// 
		_accessLinkLabel.AutoSize = true;
		_accessLinkLabel.BackColor = System.Drawing.SystemColors.Control;
		_accessLinkLabel.Location = new System.Drawing.Point(3, 3);
		_accessLinkLabel.Margin = new System.Windows.Forms.Padding(3);
		_accessLinkLabel.Name = "_accessLinkLabel";
		_accessLinkLabel.Size = new System.Drawing.Size(91, 13);
		_accessLinkLabel.TabIndex = 0;
		_accessLinkLabel.Text = "Respondent Link:";
		// 
		// _accessLink
		// 
		_accessLink.AutoSize = true;
		_accessLink.Dock = System.Windows.Forms.DockStyle.Fill;
		_accessLink.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_accessLink.Location = new System.Drawing.Point(3, 19);
		_accessLink.Name = "_accessLink";
		_accessLink.Size = new System.Drawing.Size(363, 81);
		_accessLink.TabIndex = 2;
		_accessLink.TabStop = true;
		_accessLink.Text = "Access Link";
		_accessLink.UseMnemonic = false;
		_accessLink.LinkClicked += AccessLink_LinkClicked;
		// 
		// _accessLinkCopyButton
		// 
		_accessLinkCopyButton.FlatAppearance.BorderSize = 0;
		_accessLinkCopyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		_accessLinkCopyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
		_accessLinkCopyButton.Location = new System.Drawing.Point(372, 3);
		_accessLinkCopyButton.Name = "_accessLinkCopyButton";
		_accessLinkCopyButton.Padding = new System.Windows.Forms.Padding(3);
		_tableLayoutPanel.SetRowSpan(_accessLinkCopyButton, 2);
		_accessLinkCopyButton.Size = new System.Drawing.Size(25, 25);
		_accessLinkCopyButton.TabIndex = 3;
		_accessLinkCopyButton.UseVisualStyleBackColor = true;
		_accessLinkCopyButton.Click += AccessLinkCopyButton_Click;
		// 
		// _adminModuleLinkLabel
		// 
		_adminModuleLinkLabel.AutoSize = true;
		_adminModuleLinkLabel.BackColor = System.Drawing.SystemColors.Control;
		_adminModuleLinkLabel.Location = new System.Drawing.Point(3, 203);
		_adminModuleLinkLabel.Margin = new System.Windows.Forms.Padding(3);
		_adminModuleLinkLabel.Name = "_adminModuleLinkLabel";
		_adminModuleLinkLabel.Size = new System.Drawing.Size(100, 13);
		_adminModuleLinkLabel.TabIndex = 6;
		_adminModuleLinkLabel.Text = "Admin Module Link:";
		// 
		// _adminModuleLink
		// 
		_adminModuleLink.AutoSize = true;
		_adminModuleLink.Dock = System.Windows.Forms.DockStyle.Fill;
		_adminModuleLink.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_adminModuleLink.Location = new System.Drawing.Point(3, 219);
		_adminModuleLink.Name = "_adminModuleLink";
		_adminModuleLink.Size = new System.Drawing.Size(363, 81);
		_adminModuleLink.TabIndex = 4;
		_adminModuleLink.TabStop = true;
		_adminModuleLink.Text = "Admin Module Link";
		_adminModuleLink.UseMnemonic = false;
		_adminModuleLink.LinkClicked += AdminModuleLink_LinkClicked;
		// 
		// _adminModuleLinkCopyButton
		// 
		_adminModuleLinkCopyButton.FlatAppearance.BorderSize = 0;
		_adminModuleLinkCopyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		_adminModuleLinkCopyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
		_adminModuleLinkCopyButton.Location = new System.Drawing.Point(372, 203);
		_adminModuleLinkCopyButton.Name = "_adminModuleLinkCopyButton";
		_adminModuleLinkCopyButton.Padding = new System.Windows.Forms.Padding(3);
		_tableLayoutPanel.SetRowSpan(_adminModuleLinkCopyButton, 2);
		_adminModuleLinkCopyButton.Size = new System.Drawing.Size(25, 25);
		_adminModuleLinkCopyButton.TabIndex = 5;
		_adminModuleLinkCopyButton.UseVisualStyleBackColor = true;
		_adminModuleLinkCopyButton.Click += AdminModuleLinkCopyButton_Click;
		// 
		// _timer
		// 
		_timer.Interval = 2000;
		_timer.Tick += Timer_Tick;
		// 
		// SurveyLinksView
		// 
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		Controls.Add(_tableLayoutPanel);
		Name = "SurveyLinksView";
		Size = new System.Drawing.Size(400, 300);
		_tableLayoutPanel.ResumeLayout(false);
		_tableLayoutPanel.PerformLayout();
		ResumeLayout(false);
	}

	#endregion

	private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
	private System.Windows.Forms.Label _accessLinkLabel;
	private System.Windows.Forms.LinkLabel _accessLink;
	private System.Windows.Forms.Button _accessLinkCopyButton;
	private System.Windows.Forms.Label _adminModuleLinkLabel;
	private System.Windows.Forms.LinkLabel _adminModuleLink;
	private System.Windows.Forms.Button _adminModuleLinkCopyButton;
	private System.Windows.Forms.Timer _timer;
	private System.Windows.Forms.LinkLabel _respondentVariablesLink;
	private System.Windows.Forms.Button _respondentVariablesLinkCopyButton;
	private System.Windows.Forms.Label _respondentVarLinkLabel;
}
