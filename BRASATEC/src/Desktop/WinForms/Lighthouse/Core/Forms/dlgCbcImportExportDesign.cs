/*
 * Lets a caller pick either a design import or a design export and the options for it, then read
 * the choice back from properties after the dialog closes. The caller sets the option properties
 * before showing it; Load copies them into the check boxes and clears Import and Export. The
 * import or export button copies the boxes back through Save, sets its own flag and closes, while
 * Cancel only closes, leaving both flags false.
 */
using System;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public partial class dlgCbcImportExportDesign
	{
		/// <summary>
		/// Every option starts false, and Load copies these values over the designer's checked
		/// defaults.
		/// </summary>
		public dlgCbcImportExportDesign()
		{
			ImportRandomTasks = false;
			ImportIgnoreFirstRow = false;
			ImportFixedTasks = false;
			Import = false;
			ExportRandomTasks = false;
			ExportFixedTasks = false;
			Export = false;
			InitializeComponent();
		}

		public string HelpContextId { get; set; }

		public bool Export { get; private set; }

		public bool ExportFixedTasks { get; set; }

		public bool ExportRandomTasks { get; set; }

		public bool Import { get; private set; }

		public bool ImportFixedTasks { get; set; }

		public bool ImportIgnoreFirstRow { get; set; }

		public bool ImportRandomTasks { get; set; }

		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}

		private void cmdHelp_Click(System.Object sender, System.EventArgs e)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
		}


		private void cmdImportDesign_Click(System.Object sender, System.EventArgs e)
		{
			// Save runs first so the caller reads the options shown on screen.
			Save();
			Import = true;
			Close();
		}

		private void cmdExportDesign_Click(System.Object sender, System.EventArgs e)
		{
			Save();
			Export = true;
			Close();
		}

		private void dlgCbcImportExportDesign_Load(object sender, System.EventArgs e)
		{
			Export = false;
			Import = false;
			// This replaces any value the caller set beforehand.
			HelpContextId = "HID_WEB_CBC_EXPORTING";
			chkImportIgnoreFirstRow.Checked = ImportIgnoreFirstRow;
			chkImportFixed.Checked = ImportFixedTasks;
			chkImportRandom.Checked = ImportRandomTasks;
			chkExportFixed.Checked = ExportFixedTasks;
			chkExportRandom.Checked = ExportRandomTasks;
		}

		/// <summary>
		/// Cancel never calls this, so the option properties then keep their earlier values.
		/// </summary>
		private void Save()
		{
			ImportIgnoreFirstRow = chkImportIgnoreFirstRow.Checked;
			ImportRandomTasks = chkImportRandom.Checked;
			ImportFixedTasks = chkImportFixed.Checked;
			ExportRandomTasks = chkExportRandom.Checked;
			ExportFixedTasks = chkExportFixed.Checked;
		}

		private void dlgCbcImportExportDesign_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			// Marking it handled keeps the request from going on to the parent.
			hlpevent.Handled = true;
		}
	}
}
