/*
 * Lets the user edit two whole numbers, a first and a last randomized attribute, which the caller
 * sets through the two properties before showing the dialog and reads back afterwards. Load copies
 * the properties into the numeric text boxes. OK checks that both boxes hold numbers, then Save
 * copies their values back and the dialog closes with DialogResult.OK. Cancel closes without Save,
 * so the properties keep the values the caller set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

#nullable enable

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	public class dlgRandAttRange : Form {

		private readonly BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService _dialogService;

		//Used to set/get values from the calling form
		private int m_lFirstRandomAtt;
		private int m_lLastRandomAtt;

		private IContainer? components;
		private ToolTip ToolTipMain = null!;
		private Button cmdOK = null!;
		private Button cmdCancel = null!;
		private NumericTextBox ctlFirstRandomAtt = null!;
		private NumericTextBox ctlLastRandomAtt = null!;
		private Label lblLastRandomAtt = null!;
		private Label lblFirstRandomAtt = null!;

		public dlgRandAttRange(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService)
		{
			_dialogService = dialogService;
			InitializeComponent();
		}

		public int FirstRandomAtt {
			get {
				return m_lFirstRandomAtt;
			}
			set {
				m_lFirstRandomAtt = value;
			}
		}

		public int LastRandomAtt {
			get {
				return m_lLastRandomAtt;
			}
			set {
				m_lLastRandomAtt = value;
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// The first box is checked before the second, and each box's label text is passed to
		/// VerifyIsNumeric together with the dialog service. The first failure moves focus to that
		/// box and leaves the dialog open with nothing saved.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e) {
			//Verify that the values are numeric
			if ((!this.ctlFirstRandomAtt.VerifyIsNumeric(_dialogService, this.lblFirstRandomAtt.Text))) {
				this.ctlFirstRandomAtt.Focus();
				return;
			}

			if ((!this.ctlLastRandomAtt.VerifyIsNumeric(_dialogService, this.lblLastRandomAtt.Text))) {
				this.ctlLastRandomAtt.Focus();
				return;
			}

			this.Save();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void dlgRandAttRange_Load(object sender, EventArgs e) {
			//Set the textbox controls to the data properties passed in
			this.ctlFirstRandomAtt.TextAsLong = this.m_lFirstRandomAtt;

			this.ctlLastRandomAtt.TextAsLong = this.m_lLastRandomAtt;
		}

		//Save the results
		private void Save() {
			//Move the user-entered values to the data properties
			this.m_lFirstRandomAtt = this.ctlFirstRandomAtt.TextAsLong;
			this.m_lLastRandomAtt = this.ctlLastRandomAtt.TextAsLong;
		}

		protected override void Dispose(bool Disposing) {
			if (Disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Both text boxes are limited to three characters and start at zero until Load overwrites
		/// them with the property values.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent() {
			this.components = new Container();
			this.ToolTipMain = new ToolTip(this.components);
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.lblLastRandomAtt = new Label();
			this.lblFirstRandomAtt = new Label();
			this.ctlFirstRandomAtt = new NumericTextBox();
			this.ctlLastRandomAtt = new NumericTextBox();
			this.SuspendLayout();
			//
			// cmdOK
			//
			this.cmdOK.BackColor = SystemColors.Control;
			this.cmdOK.Cursor = Cursors.Default;
			this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Location = new Point(24, 80);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = RightToLeft.No;
			this.cmdOK.Size = new Size(89, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			//
			// cmdCancel
			//
			this.cmdCancel.BackColor = SystemColors.Control;
			this.cmdCancel.Cursor = Cursors.Default;
			this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Location = new Point(128, 80);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new Size(89, 25);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
			//
			// lblLastRandomAtt
			//
			this.lblLastRandomAtt.BackColor = SystemColors.Control;
			this.lblLastRandomAtt.Cursor = Cursors.Default;
			this.lblLastRandomAtt.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblLastRandomAtt.ForeColor = SystemColors.ControlText;
			this.lblLastRandomAtt.Location = new Point(24, 43);
			this.lblLastRandomAtt.Name = "lblLastRandomAtt";
			this.lblLastRandomAtt.RightToLeft = RightToLeft.No;
			this.lblLastRandomAtt.Size = new Size(137, 17);
			this.lblLastRandomAtt.TabIndex = 2;
			this.lblLastRandomAtt.Text = "Last Randomized Attribute";
			this.lblLastRandomAtt.TextAlign = ContentAlignment.TopRight;
			//
			// lblFirstRandomAtt
			//
			this.lblFirstRandomAtt.BackColor = SystemColors.Control;
			this.lblFirstRandomAtt.Cursor = Cursors.Default;
			this.lblFirstRandomAtt.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblFirstRandomAtt.ForeColor = SystemColors.ControlText;
			this.lblFirstRandomAtt.Location = new Point(24, 19);
			this.lblFirstRandomAtt.Name = "lblFirstRandomAtt";
			this.lblFirstRandomAtt.RightToLeft = RightToLeft.No;
			this.lblFirstRandomAtt.Size = new Size(137, 17);
			this.lblFirstRandomAtt.TabIndex = 0;
			this.lblFirstRandomAtt.Text = "First Randomized Attribute";
			this.lblFirstRandomAtt.TextAlign = ContentAlignment.TopRight;
			//
			// ctlFirstRandomAtt
			//
			this.ctlFirstRandomAtt.Location = new Point(168, 16);
			this.ctlFirstRandomAtt.MaxLength = 3;
			this.ctlFirstRandomAtt.Name = "ctlFirstRandomAtt";
			this.ctlFirstRandomAtt.Size = new Size(32, 20);
			this.ctlFirstRandomAtt.TabIndex = 1;
			this.ctlFirstRandomAtt.TextAsDouble = 0D;
			//
			// ctlLastRandomAtt
			//
			this.ctlLastRandomAtt.Location = new Point(168, 40);
			this.ctlLastRandomAtt.MaxLength = 3;
			this.ctlLastRandomAtt.Name = "ctlLastRandomAtt";
			this.ctlLastRandomAtt.Size = new Size(32, 20);
			this.ctlLastRandomAtt.TabIndex = 3;
			this.ctlLastRandomAtt.TextAsDouble = 0D;
			//
			// dlgRandAttRange
			//
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new Size(241, 120);
			this.ControlBox = false;
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.ctlFirstRandomAtt);
			this.Controls.Add(this.ctlLastRandomAtt);
			this.Controls.Add(this.lblLastRandomAtt);
			this.Controls.Add(this.lblFirstRandomAtt);
			this.Cursor = Cursors.Default;
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "dlgRandAttRange";
			this.RightToLeft = RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Randomize a Subset of Attributes";
			this.Load += new EventHandler(this.dlgRandAttRange_Load);
			this.ResumeLayout(false);
		}
	}
}
