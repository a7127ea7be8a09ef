namespace BRASATEC.ZaldeVia.Controls
{
	partial class CbcCountsAdvancedSettingsControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private BRASATEC.Forms.Controls.GroupPanel groupCountsBanner;
        private System.Windows.Forms.ListView lvBanners;
        private System.Windows.Forms.ColumnHeader columnBanners;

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
            this.groupCountsBanner = new BRASATEC.Forms.Controls.GroupPanel();
            this.lvBanners = new System.Windows.Forms.ListView();
            this.columnBanners = new System.Windows.Forms.ColumnHeader();
            this.groupCountsBanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupCountsBanner
            // 
            this.groupCountsBanner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupCountsBanner.BackColor = System.Drawing.SystemColors.Control;
            this.groupCountsBanner.Controls.Add(this.lvBanners);
            this.groupCountsBanner.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupCountsBanner.Location = new System.Drawing.Point(3, 3);
            this.groupCountsBanner.Name = "groupCountsBanner";
            this.groupCountsBanner.Size = new System.Drawing.Size(494, 203);
            this.groupCountsBanner.StartColor = System.Drawing.SystemColors.Control;
            this.groupCountsBanner.TabIndex = 12;
            this.groupCountsBanner.TabStop = false;
            this.groupCountsBanner.Text = "Banners (Column Variables)";
            // 
            // lvBanners
            // 
            this.lvBanners.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvBanners.CheckBoxes = true;
            this.lvBanners.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnBanners});
            this.lvBanners.FullRowSelect = true;
            this.lvBanners.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvBanners.HideSelection = false;
            this.lvBanners.Location = new System.Drawing.Point(0, 20);
            this.lvBanners.Name = "lvBanners";
            this.lvBanners.Size = new System.Drawing.Size(494, 183);
            this.lvBanners.TabIndex = 0;
            this.lvBanners.UseCompatibleStateImageBehavior = false;
            this.lvBanners.View = System.Windows.Forms.View.Details;
            // 
            // columnBanners
            // 
            this.columnBanners.Text = "";
            this.columnBanners.Width = 520;
            // 
            // CbcCountsAdvancedSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupCountsBanner);
            this.Name = "CbcCountsAdvancedSettingsControl";
            this.Size = new System.Drawing.Size(500, 206);
            this.groupCountsBanner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion
	}
}
