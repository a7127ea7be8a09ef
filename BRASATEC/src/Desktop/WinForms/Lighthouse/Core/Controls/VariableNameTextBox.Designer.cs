using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class VariableNameTextBox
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
		_textBox = new System.Windows.Forms.TextBox();
		SuspendLayout();
		// 
		// _textBox
		// 
		_textBox.Dock = System.Windows.Forms.DockStyle.Fill;
		_textBox.Location = new System.Drawing.Point(0, 0);
		_textBox.MaxLength = 0;
		_textBox.Name = "_textBox";
		_textBox.Size = new System.Drawing.Size(200, 20);
		_textBox.TabIndex = 0;
		_textBox.TextChanged += TextBox_TextChanged;
		_textBox.KeyDown += TextBox_KeyDown;
		_textBox.KeyPress += TextBox_KeyPress;
		// 
		// VariableNameTextBox
		// 
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		Controls.Add(_textBox);
		MaximumSize = new System.Drawing.Size(5000, 20);
		MinimumSize = new System.Drawing.Size(20, 20);
		Name = "VariableNameTextBox";
		Size = new System.Drawing.Size(200, 20);
		ResumeLayout(false);
		PerformLayout();
	}

	#endregion

	private System.Windows.Forms.TextBox _textBox;
}
