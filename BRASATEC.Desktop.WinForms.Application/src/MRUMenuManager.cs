/*
 * Keeps an in-memory list of recent file paths, newest first, and rebuilds the submenu of a given
 * menu item from that list each time the item's parent drop-down opens. Initialize must run first.
 * It stores the open callback, hooks the parent's DropDownOpening event and seeds the list. After
 * that, Add, Remove and MaxMRUEntries edit the list, and the next opening of the menu shows the
 * change. Each entry's text is shortened by the Windows shell path-compaction call, while its
 * tooltip keeps the full path that a click passes to the callback.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public class MRUMenuManager
    {
        #region Fields
        /// <summary>
        /// Receives the full path of the clicked entry; only Initialize sets it.
        /// </summary>
        private Action<string> _openRecentAction;
        /// <summary>
        /// Index 0 holds the most recent file, and trimming always drops entries from the end.
        /// </summary>
        private readonly List<string> _fileNames = new List<string>();
        private int _maxNumberOfFiles = 4;
        private int _maxDisplayLength = 40;
        private ToolStripMenuItem _mruMenuItem;
        private ToolStripMenuItem _parentMenuItem;
        #endregion

        /// <summary>
        /// Shell call that fits a path into cchMax characters by replacing middle parts with an
        /// ellipsis; cchMax counts the terminating null.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool PathCompactPathEx(
            StringBuilder pszOut,
            string pszPath,
            uint cchMax,
            uint reserved);

        public MRUMenuManager()
        {
        }

        public MRUMenuManager(Action<string> openRecentAction, ToolStripMenuItem mruMenuItem, string[] recentFiles)
        {
            this.Initialize(openRecentAction, mruMenuItem, recentFiles);
        }

        #region Properties

        public int MaxDisplayNameLength
        {
            get => this._maxDisplayLength;

            set
            {
                this._maxDisplayLength = value;

                // Values below 10 are raised to 10, so setting 3 stores 10.
                if (this._maxDisplayLength < 10)
                {
                    this._maxDisplayLength = 10;
                }
            }
        }

        public int MaxMRUEntries
        {
            get => this._maxNumberOfFiles;

            set
            {
                this._maxNumberOfFiles = value;
                // The limit is clamped to at least one, and lowering it drops the oldest entries
                // at once: going from 4 to 2 on [a,b,c,d] leaves [a,b].
                if (this._maxNumberOfFiles < 1)
                {
                    this._maxNumberOfFiles = 1;
                }

                while (this._fileNames.Count > this._maxNumberOfFiles)
                {
                    this._fileNames.RemoveAt(this._fileNames.Count - 1);
                }
            }
        }

        #endregion

        #region Public Methods
        // the opening action should be responsible for exceptions caused by not being
        // able to open the recent file.  At the least it should display some user feedback,
        // but also should remove the file from the mru list if it can't conceivably re-open it
        public void Initialize(Action<string> openRecentAction, ToolStripMenuItem mruMenuItem, string[] recentFiles)
        {
            this._openRecentAction = openRecentAction ?? throw new ArgumentNullException(nameof(openRecentAction));
            this._mruMenuItem = mruMenuItem;

            // If mruMenuItem is null or its owner is not a ToolStripMenuItem, the try throws; the
            // finally block then finds no parent and throws its own exception, which replaces the
            // first one.
            try
            {
                this._parentMenuItem = (ToolStripMenuItem)this._mruMenuItem.OwnerItem;
            }
            finally
            {
                if (this._parentMenuItem != null)
                {
                    // The submenu is rebuilt from scratch on every opening of the parent, so list
                    // edits since the last opening always show; an empty list leaves the item
                    // disabled with no children.
                    this._parentMenuItem.DropDownOpening += new System.EventHandler((e, __) =>
                    {
                        this._mruMenuItem.DropDownItems.Clear();
                        this._mruMenuItem.Enabled = this._fileNames.Count > 0;

                        if (this._mruMenuItem.Enabled)
                        {
                            foreach (var name in this._fileNames)
                            {
                                // The menu text is the compacted path, and the full path goes in
                                // ToolTipText, which the click handler reads back to get the file
                                // to open.
                                var newItem = new ToolStripMenuItem(
                                    this.MakeCompactName(name), null,
                                    new EventHandler((sender, _) =>
                                    {
                                        // Any exception from the open callback is written to Trace
                                        // and swallowed, so a failed open does not escape the menu
                                        // click.
                                        try
                                        {
                                            if (sender is ToolStripMenuItem clickedItem)
                                            {
                                                var fileName = clickedItem.ToolTipText;

                                                if (!string.IsNullOrWhiteSpace(fileName))
                                                {
                                                    this._openRecentAction(fileName);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Trace.WriteLine("Exception in OnMRUClicked: " + ex.Message);
                                        }
                                    }))
                                {
                                    ToolTipText = name,
                                };

                                this._mruMenuItem.DropDownItems.Add(newItem);
                            }
                        }
                    });
                }
                else
                {
                    throw new Exception("MRUMenuManager: Cannot find parent of MRU menu item");
                }
            }

            // A null or empty array leaves the current list untouched. Otherwise the list is
            // replaced by the non-blank paths in their given order, and it is not cut to
            // MaxMRUEntries here.
            if (recentFiles != null && recentFiles.Length > 0)
            {
                this._fileNames.Clear();
                this._fileNames.AddRange(recentFiles.Where(x => !string.IsNullOrWhiteSpace(x)));
            }
        }

        public void Add(string recentFile)
        {
            // Removing the path first keeps each path listed once and moves a reopened path to the
            // front. With limit 4, [a,b,c,d] plus c gives [c,a,b,d], and [a,b,c,d] plus e gives
            // [e,a,b,c].
            this.Remove(recentFile);

            // Remove empty file names.
            this._fileNames.RemoveAll(x => string.IsNullOrWhiteSpace(x));

            // Add the new file at the beginning.
            this._fileNames.Insert(0, recentFile);

            while (this._fileNames.Count > this._maxNumberOfFiles)
            {
                this._fileNames.RemoveAt(this._fileNames.Count - 1);
            }
        }

        /// <summary>
        /// Matching uses ==, so it is exact and case-sensitive; only the first match is removed,
        /// and a path that is not present is ignored.
        /// </summary>
        public void Remove(string recentFile)
        {
            for (int i = 0; i < this._fileNames.Count; i++)
            {
                if (this._fileNames[i] == recentFile)
                {
                    this._fileNames.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Blank entries are stripped from the stored list itself, not only from the returned copy.
        /// </summary>
        public string[] GetFileList()
        {
            // Remove empty names.
            this._fileNames.RemoveAll(x => string.IsNullOrWhiteSpace(x));
            return this._fileNames.ToArray();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Paths no longer than MaxDisplayNameLength come back unchanged. Longer ones are compacted
        /// to fewer than that many characters; with the default 40, a 60-character path shows at
        /// most 39. If the shell call fails, the full path is shown.
        /// </summary>
        private string MakeCompactName(string longName)
        {
            if (longName.Length <= this._maxDisplayLength)
            {
                return longName;
            }

            // The capacity equals the path length, which here exceeds cchMax, so the buffer holds
            // the compacted output.
            StringBuilder sb = new StringBuilder(longName.Length);

            if (PathCompactPathEx(sb, longName, Convert.ToUInt32(this._maxDisplayLength), 0))
            {
                return sb.ToString();
            }

            return longName;
        }
        #endregion
    }
}
