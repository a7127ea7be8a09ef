namespace BRASATEC.Desktop.WinForms.Data.Cbc;

partial class ConstraintView
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstraintView));
		lbConstraints = new System.Windows.Forms.ListBox();
		tools = new System.Windows.Forms.ToolStrip();
		tsbtAdd = new System.Windows.Forms.ToolStripSplitButton();
		menuWizard = new System.Windows.Forms.ToolStripMenuItem();
		menuGrid = new System.Windows.Forms.ToolStripMenuItem();
		tsbtRemove = new System.Windows.Forms.ToolStripButton();
		tools.SuspendLayout();
		SuspendLayout();
		// 
		// lbConstraints
		// 
		lbConstraints.Dock = System.Windows.Forms.DockStyle.Fill;
		lbConstraints.IntegralHeight = false;
		lbConstraints.Location = new System.Drawing.Point(0, 25);
		lbConstraints.Name = "lbConstraints";
		lbConstraints.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
		lbConstraints.Size = new System.Drawing.Size(500, 275);
		lbConstraints.TabIndex = 1;
		lbConstraints.SelectedIndexChanged += Constraints_SelectedIndexChanged;
		// 
		// tools
		// 
		tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
		tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsbtAdd, tsbtRemove });
		tools.Location = new System.Drawing.Point(0, 0);
		tools.Name = "tools";
		tools.Size = new System.Drawing.Size(500, 25);
		tools.TabIndex = 0;
		tools.Text = "tools";
		// 
		// tsbtAdd
		// 
		tsbtAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuWizard, menuGrid });
		tsbtAdd.Image = (System.Drawing.Image)resources.GetObject("tsbtAdd.Image");
		tsbtAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
		tsbtAdd.Name = "tsbtAdd";
		tsbtAdd.Size = new System.Drawing.Size(70, 22);
		tsbtAdd.Text = "Add...";
		tsbtAdd.ButtonClick += Add_ButtonClick;
		// 
		// menuWizard
		// 
		menuWizard.Name = "menuWizard";
		menuWizard.Size = new System.Drawing.Size(174, 22);
		menuWizard.Text = "Add using wizard...";
		menuWizard.Click += Wizard_Click;
		// 
		// menuGrid
		// 
		menuGrid.Name = "menuGrid";
		menuGrid.Size = new System.Drawing.Size(174, 22);
		menuGrid.Text = "Add using grid...";
		menuGrid.Click += Grid_Click;
		// 
		// tsbtRemove
		// 
		tsbtRemove.Image = (System.Drawing.Image)resources.GetObject("tsbtRemove.Image");
		tsbtRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
		tsbtRemove.Name = "tsbtRemove";
		tsbtRemove.Size = new System.Drawing.Size(70, 22);
		tsbtRemove.Text = "Remove";
		tsbtRemove.Click += Remove_Click;
		// 
		// ConstraintView
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		Controls.Add(lbConstraints);
		Controls.Add(tools);
		Name = "ConstraintView";
		Size = new System.Drawing.Size(500, 300);
		tools.ResumeLayout(false);
		tools.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	#endregion

	private System.Windows.Forms.ListBox lbConstraints;
	private System.Windows.Forms.ToolStrip tools;
	private System.Windows.Forms.ToolStripSplitButton tsbtAdd;
	private System.Windows.Forms.ToolStripMenuItem menuWizard;
	private System.Windows.Forms.ToolStripMenuItem menuGrid;
	private System.Windows.Forms.ToolStripButton tsbtRemove;
}
