/*
 * Lets the user choose a file either by typing or browsing in a file browser, or by picking from a
 * list of recent files shown with their last write dates. FileName prefers the browser's text and
 * falls back to the selected list row. A double-click on a listed file that exists raises
 * RecentFileSelected.
 */
using System;
using System.Windows.Forms;

using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    public partial class RecentFileView : UserControl
    {
        public event FileOperationHandler RecentFileSelected;
        public event FileOperationHandler FileNameChanged
        {
            add
            {
                // Subscriptions go straight to the embedded browser, which raises the event
                // itself.
                browserFile.FileNameChanged += value;
            }

            remove
            {
                browserFile.FileNameChanged -= value;
            }
        }

        /// <summary>
        /// Hides the base event so that a handler also hears clicks on the header, the list and the
        /// browser, not just on the control's own surface.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
                lblHeader.MouseClick += value;
                lvRecentList.MouseClick += value;
                browserFile.MouseClick += value;
            }

            remove
            {
                base.MouseClick -= value;
                lblHeader.MouseClick -= value;
                lvRecentList.MouseClick -= value;
                browserFile.MouseClick -= value;
            }
        }

        public string FileFilter { get { return browserFile.FileFilter; } set { browserFile.FileFilter = value; } }
        public string BrowseDialogTitle { get { return browserFile.BrowseDialogTitle; } set { browserFile.BrowseDialogTitle = value; } }
        public string BrowseDefaultFolder { get { return browserFile.DefaultFolder; } set { browserFile.DefaultFolder = value; } }
        public string HeaderText { get { return lblHeader.Text; } set { lblHeader.Text = value; } }
        /// <summary>
        /// A non-empty browser name wins; otherwise the first column of the selected row is used,
        /// and with neither the result is empty.
        /// </summary>
        public string FileName { get { return (browserFile.FileName.Length!=0) ? browserFile.FileName : ((lvRecentList.SelectedIndices.Count>0) ? lvRecentList.Items[lvRecentList.SelectedIndices[0]].SubItems[0].Text : string.Empty); } set { browserFile.FileName = value; } }
        /// <summary>
        /// Write-only: rebuilds the list, showing each path with its last write date, or "Not
        /// found" when the file is missing. A null array throws in the loop.
        /// </summary>
        public string[] RecentFiles { set { lvRecentList.Items.Clear(); foreach (string file in value) { var strTime = "Not found"; if (System.IO.File.Exists(file)) { strTime = System.IO.File.GetLastWriteTime(file).ToShortDateString(); } lvRecentList.Items.Add(new ListViewItem(new string[] { file, strTime })); } } }

        public RecentFileView()
        {
            InitializeComponent();
        }

        private void lvRecentList_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the File column filling the rest of the list; for example, a width of 600 with
            // Last Access at 80 gives 600 - 80 - 22 = 498.
            columnFile.Width = lvRecentList.Width - columnLastAccess.Width - 22;
        }

        private void lvRecentList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvRecentList.SelectedIndices.Count > 0)
            {
                var file = lvRecentList.Items[lvRecentList.SelectedIndices[0]].SubItems[0].Text;

                // Rows for missing files are ignored, so the event only names files that exist at
                // that moment.
                if (System.IO.File.Exists(file))
                {
                    RecentFileSelected?.Invoke(file);
                }
            }
        }
    }
}
