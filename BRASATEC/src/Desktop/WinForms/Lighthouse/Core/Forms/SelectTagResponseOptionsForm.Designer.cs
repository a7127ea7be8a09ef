namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	partial class SelectTagResponseOptionsForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Label lblResponseOptions;
		private System.Windows.Forms.TextBox txtResponseOptions;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.lblResponseOptions = new System.Windows.Forms.Label();
			this.txtResponseOptions = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(224, 67);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "&Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.Location = new System.Drawing.Point(141, 67);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 2;
			this.btOK.Text = "&OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// lblResponseOptions
			// 
			this.lblResponseOptions.AutoSize = true;
			this.lblResponseOptions.Location = new System.Drawing.Point(13, 13);
			this.lblResponseOptions.Name = "lblResponseOptions";
			this.lblResponseOptions.Size = new System.Drawing.Size(223, 13);
			this.lblResponseOptions.TabIndex = 0;
			this.lblResponseOptions.Text = "How many Response Options would you like?";
			// 
			// txtResponseOptions
			// 
			this.txtResponseOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtResponseOptions.Location = new System.Drawing.Point(16, 29);
			this.txtResponseOptions.Name = "txtResponseOptions";
			this.txtResponseOptions.Size = new System.Drawing.Size(44, 20);
			this.txtResponseOptions.TabIndex = 1;
			this.txtResponseOptions.Text = "4";
			this.txtResponseOptions.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtResponseOptions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtResponseOptions_KeyPress);
			// 
			// SelectTagResponseOptionsForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(312, 102);
			this.ControlBox = false;
			this.Controls.Add(this.txtResponseOptions);
			this.Controls.Add(this.lblResponseOptions);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "SelectTagResponseOptionsForm";
			this.ShowInTaskbar = false;
			this.Text = "SELECT Tag Response Options";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
