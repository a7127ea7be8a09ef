using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class UnixPermissionsUserControl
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
		_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		_readCheckBox = new System.Windows.Forms.CheckBox();
		_writeCheckBox = new System.Windows.Forms.CheckBox();
		_executeCheckBox = new System.Windows.Forms.CheckBox();
		_permissionsGroupBox = new System.Windows.Forms.GroupBox();
		_tableLayoutPanel.SuspendLayout();
		_permissionsGroupBox.SuspendLayout();
		SuspendLayout();
		// 
		// _tableLayoutPanel
		// 
		_tableLayoutPanel.AutoSize = true;
		_tableLayoutPanel.ColumnCount = 3;
		_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
		_tableLayoutPanel.Controls.Add(_readCheckBox, 0, 0);
		_tableLayoutPanel.Controls.Add(_writeCheckBox, 1, 0);
		_tableLayoutPanel.Controls.Add(_executeCheckBox, 2, 0);
		_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		_tableLayoutPanel.Location = new System.Drawing.Point(3, 16);
		_tableLayoutPanel.Name = "_tableLayoutPanel";
		_tableLayoutPanel.RowCount = 1;
		_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		_tableLayoutPanel.Size = new System.Drawing.Size(213, 31);
		_tableLayoutPanel.TabIndex = 0;
		// 
		// _readCheckBox
		// 
		_readCheckBox.AutoSize = true;
		_readCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
		_readCheckBox.Location = new System.Drawing.Point(3, 3);
		_readCheckBox.Name = "_readCheckBox";
		_readCheckBox.Size = new System.Drawing.Size(65, 25);
		_readCheckBox.TabIndex = 0;
		_readCheckBox.Text = "Read";
		_readCheckBox.UseVisualStyleBackColor = true;
		_readCheckBox.CheckedChanged += ReadCheckBox_CheckedChanged;
		// 
		// _writeCheckBox
		// 
		_writeCheckBox.AutoSize = true;
		_writeCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
		_writeCheckBox.Location = new System.Drawing.Point(74, 3);
		_writeCheckBox.Name = "_writeCheckBox";
		_writeCheckBox.Size = new System.Drawing.Size(65, 25);
		_writeCheckBox.TabIndex = 1;
		_writeCheckBox.Text = "Write";
		_writeCheckBox.UseVisualStyleBackColor = true;
		_writeCheckBox.CheckedChanged += WriteCheckBox_CheckedChanged;
		// 
		// _executeCheckBox
		// 
		_executeCheckBox.AutoSize = true;
		_executeCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
		_executeCheckBox.Location = new System.Drawing.Point(145, 3);
		_executeCheckBox.Name = "_executeCheckBox";
		_executeCheckBox.Size = new System.Drawing.Size(65, 25);
		_executeCheckBox.TabIndex = 2;
		_executeCheckBox.Text = "Execute";
		_executeCheckBox.UseVisualStyleBackColor = true;
		_executeCheckBox.CheckedChanged += ExecuteCheckBox_CheckedChanged;
		// 
		// _permissionsGroupBox
		// 
		_permissionsGroupBox.AutoSize = true;
		_permissionsGroupBox.Controls.Add(_tableLayoutPanel);
		_permissionsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
		_permissionsGroupBox.Location = new System.Drawing.Point(0, 0);
		_permissionsGroupBox.Name = "_permissionsGroupBox";
		_permissionsGroupBox.Size = new System.Drawing.Size(219, 50);
		_permissionsGroupBox.TabIndex = 1;
		_permissionsGroupBox.TabStop = false;
		_permissionsGroupBox.Text = "Permissions";
		// 
		// UnixPermissionsUserControl
		// 
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		AutoSize = true;
		Controls.Add(_permissionsGroupBox);
		MinimumSize = new System.Drawing.Size(219, 50);
		Name = "UnixPermissionsUserControl";
		Size = new System.Drawing.Size(219, 50);
		_tableLayoutPanel.ResumeLayout(false);
		_tableLayoutPanel.PerformLayout();
		_permissionsGroupBox.ResumeLayout(false);
		_permissionsGroupBox.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	#endregion

	private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
	private System.Windows.Forms.GroupBox _permissionsGroupBox;
	private System.Windows.Forms.CheckBox _readCheckBox;
	private System.Windows.Forms.CheckBox _writeCheckBox;
	private System.Windows.Forms.CheckBox _executeCheckBox;
}
