/*
 * Lets the user pick a project file either by browsing or from a list of recent files. FileName
 * prefers whatever the file browser holds and falls back to the selected list row. The RecentFiles
 * setter rebuilds the list, and a double-click on an existing file raises RecentFileSelected.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public partial class RecentFileView : UserControl
    {
        public event Action<string> FileNameChanged { add { browserFile.FileNameChanged += value; } remove { browserFile.FileNameChanged -= value; } }
        public event Action<string> RecentFileSelected;
        /// <summary>
        /// Hides the base event and subscribes the handler to the control and to each child, so a
        /// click anywhere in the view reaches it.
        /// </summary>
        new public event MouseEventHandler MouseClick { add { base.MouseClick += value; lblHeader.MouseClick += value; lvRecentList.MouseClick += value; browserFile.MouseClick += value;} remove { base.MouseClick -= value; lblHeader.MouseClick -= value; lvRecentList.MouseClick -= value; browserFile.MouseClick -= value; } }

        public string FileFilter { get { return browserFile.FileFilter; } set { browserFile.FileFilter = value; } }
        public string BrowseDialogTitle { get { return browserFile.BrowseDialogTitle; } set { browserFile.BrowseDialogTitle = value; } }
        public string BrowseDefaultFolder { get { return browserFile.DefaultFolder; } set { browserFile.DefaultFolder = value; } }

        public string HeaderText { get { return lblHeader.Text; } set { lblHeader.Text = value; } }

        public string FileName
        {
            get
            {
                // Non-empty browser text wins over a list selection. With neither, the result is
                // empty.
                if (browserFile.FileName.Length > 0)
                    return browserFile.FileName;

                if (lvRecentList.SelectedIndices.Count > 0)
                    return lvRecentList.Items[lvRecentList.SelectedIndices[0]].SubItems[0].Text;

                return string.Empty;
            }
            set { browserFile.FileName = value; }
        }

        public string[] RecentFiles
        {
            set
            {
                lvRecentList.Items.Clear();
                foreach (string projectFile in value)
                {
                    // Missing files stay in the list, marked "Not found". The date uses the
                    // current culture's short format.
                    string modifyTime = "Not found";
                    if (File.Exists(projectFile))
                    {
                        modifyTime = File.GetLastWriteTime(projectFile).ToShortDateString();
                    }

                    lvRecentList.Items.Add(new ListViewItem(new string[] { projectFile, modifyTime }));
                }
            }
        }

        public RecentFileView()
        {
            this.InitializeComponent();
        }

        private void lvRecentList_SizeChanged(object sender, EventArgs e)
        {
            // The file column takes the width left after the Last Access column and 22 more
            // pixels. At 600 wide, with the 80-pixel column, that gives 498.
            columnFile.Width = lvRecentList.Width - columnLastAccess.Width - 22;
        }

        private void lvRecentList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvRecentList.SelectedIndices.Count > 0)
            {
                string fileName = lvRecentList.Items[lvRecentList.SelectedIndices[0]].SubItems[0].Text;
                // Existence is checked again at click time, so an entry listed as "Not found"
                // raises nothing.
                if (File.Exists(fileName) && RecentFileSelected != null)
                {
                    RecentFileSelected(fileName);
                }
            }
        }
    }
}
