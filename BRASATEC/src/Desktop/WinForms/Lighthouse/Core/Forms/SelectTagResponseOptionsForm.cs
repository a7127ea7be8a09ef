/*
 * Small modal dialog that asks for a number of response options, starting from "4". Typing is
 * limited to numeric characters, and OK hands back the box's raw text through Response.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using StringHelpers=BRASATEC.Desktop.Data.Lighthouse.Application.Core.StringHelpers;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
    [ExcludeFromCodeCoverage]
	public partial class SelectTagResponseOptionsForm : Form
	{
		public SelectTagResponseOptionsForm() {
			this.InitializeComponent();
		}


		/// <summary>
		/// Control characters such as Backspace pass through, and Char.IsNumber accepts any Unicode
		/// numeric character, not only 0 to 9.
		/// </summary>
		private void txtResponseOptions_KeyPress(object sender, KeyPressEventArgs e) {
			// We only allow numbers to be used
			if (Char.IsControl(e.KeyChar) == false && Char.IsNumber(e.KeyChar) == false) {
				e.Handled = true;
			}
		}

		private void btOK_Click(object sender, EventArgs e) {
			this.Response = this.txtResponseOptions.Text;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Stays null until OK is pressed, then holds the raw text, which may be empty.
		/// </summary>
		public String Response { get; private set; }
	}
}
