/*
 * Keeps a most-recently-used list of file paths and shows it as the submenu of a
 * ToolStripMenuItem. Initialize stores the open callback and hooks the parent menu's
 * DropDownOpening, so the submenu is rebuilt from the list each time the parent opens. Add and
 * Remove keep the newest file first and the list within MaxMRUEntries, and GetFileList returns a
 * copy for storing. Long paths are shortened for display by PathCompactPathEx. Each item's tooltip
 * keeps the full path, which the click handler passes to the callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;



namespace BRASATEC.Application
{
    public class MRUMenuManager
    {
        #region Member Variables

        /// <summary>
        /// Cap on the list length, default 4; MaxMRUEntries keeps it at 1 or more.
        /// </summary>
        private int _maxNumberOfFiles = 4;
        /// <summary>
        /// Longest menu text in characters before a path is compacted, default 40;
        /// MaxDisplayNameLength never sets it below 10.
        /// </summary>
        private int _maxDisplayLength = 40;
        private FileOperationHandler _openRecentHandler;

        // Track files
        private List<string> _fileNames = new List<string>();

        ToolStripMenuItem _menuItemMRU;
        /// <summary>
        /// Menu that owns the MRU item; its DropDownOpening event triggers the rebuild.
        /// </summary>
        ToolStripMenuItem _menuItemParent;

        #endregion

		#region Win32 API

		/// <summary>
		/// Shell API that shortens a path by putting an ellipsis in place of inner parts so it fits
		/// a character count.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		static extern bool PathCompactPathEx(StringBuilder pszOut, string pszPath, uint cchMax, uint reserved);

		#endregion

		#region Properties

		public int MaxDisplayNameLength
        {
            get
            {
                return _maxDisplayLength;
            }
            set
            {
                _maxDisplayLength = value;
                // Must be at least ten
                if (_maxDisplayLength < 10)
                {
                    _maxDisplayLength = 10;
                }
            }
        }

        /// <summary>
        /// Lowering the limit drops entries from the end, which are the oldest: with six files and
        /// a new limit of 4, indices 4 and 5 are removed. Values below 1 become 1.
        /// </summary>
        public int MaxMRUEntries
        {
            get
            {
                return _maxNumberOfFiles;
            }
            set
            {
                _maxNumberOfFiles = value;
                // Must be at least one
                if (_maxNumberOfFiles < 1)
                {
                    _maxNumberOfFiles = 1;
                }
                if (_fileNames.Count > _maxNumberOfFiles)
                {
                    _fileNames.RemoveRange(_maxNumberOfFiles, _fileNames.Count - _maxNumberOfFiles);
                }
            }
        }

        #endregion 

        #region Constructors
		
		public MRUMenuManager()
        {
        }
 
		public MRUMenuManager(FileOperationHandler delOpenHandler, ToolStripMenuItem menuItemMRU, string[] astrFiles)
        {
            Initialize(delOpenHandler, menuItemMRU, astrFiles);
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// A null delegate, a null MRU item, or an item whose owner is not a ToolStripMenuItem each
        /// end in an exception. A null or empty file array leaves the current list unchanged;
        /// otherwise blank entries are dropped.
        /// </summary>
        public void Initialize(FileOperationHandler delOpenHandler, ToolStripMenuItem menuItemMRU, string[] astrFiles)
        {
            if (delOpenHandler == null)
            {
                throw new Exception("MRUMenuManager: The delegate is null.");
            }

            _openRecentHandler = delOpenHandler;

            _menuItemMRU = menuItemMRU;

            try
            {
                // If this cast throws, the finally block still runs with the parent null and
                // raises the "Cannot find parent" exception, which replaces the cast error.
                _menuItemParent = (ToolStripMenuItem)_menuItemMRU.OwnerItem;
            }
            finally
            {
                if (_menuItemParent != null)
                {
                    _menuItemParent.DropDownOpening += OnMRUParentPopup;
                }
                else
                {
                    throw new Exception("MRUMenuManager: Cannot find parent of MRU menu item");
                }
            }

            if (astrFiles != null && astrFiles.Length > 0)
            {
                _fileNames = new List<string>(astrFiles);
                // Remove any empty strings from the list
                _fileNames.RemoveAll(str => str.Trim().Length == 0);
            }
        }

        /// <summary>
        /// Moves an existing entry to the front, or inserts a new one there. With [a,b,c,d] and a
        /// limit of 4, Add("c") gives [c,a,b,d], while Add("e") first drops d and gives [e,a,b,c].
        /// </summary>
        public void Add(string strFile)
        {
            Remove(strFile);

            if (_fileNames.Count == _maxNumberOfFiles)
            {
                _fileNames.RemoveAt(_maxNumberOfFiles - 1);
            }

            _fileNames.Insert(0, strFile);
        }

        /// <summary>
        /// Removes only the first entry equal to strFile by exact, case-sensitive comparison; a
        /// file not in the list is ignored.
        /// </summary>
        public void Remove(string strFile)
        {
            for(int iter=0; iter<_fileNames.Count; iter++)
            {
                if(_fileNames[iter] == strFile)
                {
                    _fileNames.RemoveAt(iter);
                    break;
                }
            }
        }

        /// <summary>
        /// Blank entries are purged from the stored list itself before a copy is returned.
        /// </summary>
        public string[] GetFileList()
        {
            _fileNames.RemoveAll(str => str.Trim().Length == 0);
            return _fileNames.ToArray();
        }

        /// <summary>
        /// The submenu is built afresh on every opening, so it reflects all Add and Remove calls
        /// made since the last one. The MRU item is disabled when the list is empty.
        /// </summary>
        private void OnMRUParentPopup(object sender, EventArgs e)
        {
            // Clear any existing menu entries
            _menuItemMRU.DropDownItems.Clear();

            // Enable this MRU 'file' menu based on availability of entries
            _menuItemMRU.Enabled = (_fileNames.Count > 0);

            if (_menuItemMRU.Enabled)
            {
                // Add the new list of MRU's to the menu
                foreach (string strFile in _fileNames)
                {
                    // The text may be compacted, so the full path goes into ToolTipText, and
                    // OnMRUClicked reads it back from there.
                    var menuItem = new ToolStripMenuItem(GetDisplayName(strFile), null, OnMRUClicked)
                    {
                        ToolTipText = strFile,
                    };

                    _menuItemMRU.DropDownItems.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// MRU file event to support handling the MRU click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMRUClicked(object sender, EventArgs e)
        {
            try
            {
                var item = (ToolStripMenuItem)sender;
                if (item != null)
                {
                    var strFilename = item.ToolTipText;

                    if (strFilename.Length > 0)
                    {
                        // Exceptions from the callback, or from a sender that is not a menu item,
                        // are caught below and only written to Trace.
                        _openRecentHandler(strFilename);
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle exception, if it still occurs
                Trace.WriteLine("Exception in OnMRUClicked: " + ex.Message);
            }
        }

        /// <summary>
        /// Charactor truncation function
        /// </summary>
        /// <param name="strLongName"></param>
        /// <returns></returns>
        private string GetDisplayName(string strLongName)
        {
            // Paths at or under the limit are shown as they are. Longer ones are compacted, and
            // the full path is shown if the API call fails.
            if(strLongName.Length <= _maxDisplayLength)
            {
                // Return as is
                return strLongName;
            }
            else
            {
                // The buffer's capacity is the full path length, enough for any result no longer
                // than the original.
                var strShortName = new StringBuilder(strLongName.Length);
                //(1) If text length is greater than max. display length
                //(2) String small than passed as a param for Max filepath length
                //(3) Convert subtituted count to 32 bit int
                //(4) Last param is reserved field (must be zero)
                if (PathCompactPathEx(strShortName, strLongName, Convert.ToUInt32(_maxDisplayLength), 0))
                {
                    return strShortName.ToString();
                }
                else
                {
                    return strLongName;
                }
            }
        }
    
        #endregion Member Functions
    }
}
