/*
 * Edits the pairwise item prohibitions of a MaxDiff exercise in a two-list dialog. The left list
 * shows every item, with an icon marking whether it takes part in any prohibition. Selecting an
 * item fills the right list with all the other items, checked where a prohibition exists, and
 * checking or unchecking a box edits the shared Prohibitions list at once and updates both items'
 * icons. Import and Export move the list to and from CSV lines of 1-based item pairs, Delete All
 * clears it, and OK closes only if the exercise accepts design parameters that carry the edited
 * list. ItemsList and Prohibitions must be set before the form loads, since Load reads both.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
    //===========================================================
    //Description:
    //  creates the form to specify prohibition.
    //===========================================================
    public partial class dlgMaxDiffProhibitions : Form, IJintControlProviderForm, IJintControlProvider
    {
        /// <summary>
        /// Multiplied by a label's length to estimate its width in pixels when sizing the left
        /// column.
        /// </summary>
        private const int CharWidth = 6; // rough estimation of no. of pixels per char.
        /// <summary>
        /// Caps the estimated column width at 256 * 6 = 1536 pixels, however long a label is.
        /// </summary>
        private const int ListViewMaxChars = 256;

        //[ Public properties ]------------------------------------------

        //==========================================================
        // Description:
        //   Exercise whose prohibitions are edited.
        //==========================================================
        public MaxDiffExercise Exercise
        {
            // Read by Export for the default file name and by OK to validate the edited design
            // parameters.
            private get;
            set;
        }

        //==========================================================
        // Description:
        //   Items that can be prohibited.
        //==========================================================
        public PredefinedList ItemsList
        {
            // Left-list index i is always item index i, and Count sets the valid range 1..Count
            // for imported items.
            private get;
            set;
        }

        //==========================================================
        // Description:
        //   Manager that validates the changed design parameters.
        //==========================================================
        public MaxDiffManager MaxDiffManager
        {
            private get;
            set;
        }

        //==========================================================
        // Description:
        //   Prohibitions being edited.
        //==========================================================
        public MaxDiffDesignProhibitionList Prohibitions
        {
            // Changed in place by the check boxes, Import and Delete All; nothing in this form
            // restores it when the dialog is cancelled.
            get;
            set;
        }

        /// <summary>
        /// Set in Load and passed to the help viewer when help is requested.
        /// </summary>
        public string HelpContextId { get; set; }

        //[ Construction/Initialization ]---------------------------------

        //==========================================================
        // Description:
        //   Constructor
        //==========================================================
        public dlgMaxDiffProhibitions()
        {
            InitializeComponent();
        }

        //[ Functionality ]---------------------------------

        private void cmdDelete_Click(Object sender, System.EventArgs e)
        {
            // Any answer but Yes leaves the prohibitions unchanged.
            DialogResult result = MessageBox.Show("Are you sure you want to delete ALL the prohibitions in this MaxDiff exercise?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
                return;

            RemoveAllProhibitions();
        }

        /// <summary>
        /// Writes each prohibition as one CSV line to a file the user picks.
        /// </summary>
        private void cmdExport_Click(Object sender, System.EventArgs e)
        {
            try
            {
                // Proposes the exercise name with an "_Prohibitions" suffix and a .csv extension.
                string defaultFileName = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, true, Exercise.Name, "_Prohibitions", ".csv");
                SaveFileDialog dlgExport = new SaveFileDialog();
                dlgExport.FileName = Path.GetFileName(defaultFileName);
                dlgExport.InitialDirectory = Path.GetDirectoryName(defaultFileName);
                dlgExport.Title = "Export MaxDiff Prohibitions";
                dlgExport.Filter = "CSV (Comma Delimited) (*.csv)|*.csv";
                // The built-in overwrite prompt is off because the code below asks itself and then
                // deletes the existing file before writing.
                dlgExport.OverwritePrompt = false;
                using (dlgExport)
                {
                    if (dlgExport.ShowDialog() == DialogResult.Cancel)
                        return;
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgExport.FileName));

                    if (File.Exists(dlgExport.FileName))
                    {
                        DialogResult response = MessageBox.Show("The following file already exists on your computer:\n\n" + dlgExport.FileName + "\n\nWould you like to overwrite this file?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (response == DialogResult.No)
                        {
                            return;
                        }
                        else
                        {
                            FileInfo fileInfo = new FileInfo(dlgExport.FileName);
                            if (fileInfo.IsReadOnly)
                            {
                                // Thrown so the catch below reports it; the existing file is left
                                // untouched.
                                throw new Exception("The following file is currently a read-only file:\n\n" + dlgExport.FileName +
                                    "\n\nPlease make the file writable, or choose another file.");
                            }
                            fileInfo.Delete();
                        }
                    }

                    this.Cursor = Cursors.WaitCursor;
                    // Reuses defaultFileName to carry the chosen path out of the using block,
                    // after which the dialog is disposed.
                    defaultFileName = dlgExport.FileName;
                }

                Utf8File file = new Utf8File();
                file.Create(defaultFileName, false);
                for (int i = 0; i < this.Prohibitions.Count; i++)
                {
                    int item1, item2;
                    this.Prohibitions.GetProhibition(i, out item1, out item2);
                    // Items are held 0-based but written 1-based, so the pair (0, 4) becomes the
                    // line "1,5".
                    file.WriteLine((item1 + 1).ToString() + "," +
                        (item2 + 1).ToString());
                }
                file.Close();

                this.Cursor = Cursors.Default;
            }
            catch (Exception exp)
            {
                // Restores the cursor on failure, since the WaitCursor set above would otherwise
                // remain.
                this.Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while exporting the MaxDiff prohibitions:\n\n" + exp.Message, System.Windows.Forms.Application.ProductName);
            }

        }

        private void cmdImport_Click(Object sender, System.EventArgs e)
        {
            Utf8File file = null;
            try
            {
                // The warning is shown only when there is something to lose.
                if (this.Prohibitions.Count > 0)
                {
                    DialogResult result = MessageBox.Show("Importing prohibitions will delete ALL the current prohibitions in this MaxDiff exercise.\n\nAre you sure you want to continue?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                        return;
                }

                string strCurDir;
                using (OpenFileDialog dlgImport = new OpenFileDialog())
                {
                    dlgImport.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
                    dlgImport.Title = "Import MaxDiff Prohibitions";
                    dlgImport.Filter = FileFilters.BuildFilter(new string[] { "CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*" });
                    if (dlgImport.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgImport.FileName));
                    this.Cursor = Cursors.WaitCursor;
                    // Holds the chosen file's full path despite its name.
                    strCurDir = dlgImport.FileName;
                }

                file = new Utf8File();
                file.OpenForRead(strCurDir);
                // Clears the existing prohibitions only after the file has opened, so a file that
                // fails to open leaves them intact.
                RemoveAllProhibitions();
                while (!file.AtEndOfFile())
                {
                    string strLine = file.ReadLine();
                    // Blank or whitespace-only lines are skipped without error.
                    if (strLine.Trim() != "")
                    {
                        string[] strArray = strLine.Split(',');
                        // Requires exactly two fields: "3,4,5" has an upper bound of 2 and "3" has
                        // 0, and both are rejected.
                        if (strArray.GetUpperBound(0) != 1)
                            throw new Exception("There are not two items on line " + file.LineNum + ".");
                        // The IsDouble test plus the no-'.' test accepts whole numbers only, so
                        // "2.0" fails here.
                        if (!NumericHelpers.IsDouble(strArray[0], false) || strArray[0].IndexOf('.') >= 0)
                            throw new Exception("The first item on line " + file.LineNum + " is not a valid item.");
                        if (!NumericHelpers.IsDouble(strArray[1], false) || strArray[1].IndexOf('.') >= 0)
                            throw new Exception("The second item on line " + file.LineNum + " is not a valid item.");
                        // A value too large for an int makes Convert throw, which is reported
                        // through the catch like any other error.
                        int lngItem1 = Convert.ToInt32(strArray[0]);
                        int lngItem2 = Convert.ToInt32(strArray[1]);
                        if (lngItem1 < 1 || lngItem1 > ItemsList.Count)
                            throw new Exception("The first item on line " + file.LineNum + " is out of range.  It should be between 1 and " + ItemsList.Count + ".");
                        if (lngItem2 < 1 || lngItem2 > ItemsList.Count)
                            throw new Exception("The second item on line " + file.LineNum + " is out of range.  It should be between 1 and " + ItemsList.Count + ".");
                        // An item cannot be prohibited with itself.
                        if (lngItem1 == lngItem2)
                            throw new Exception("The items on line " + file.LineNum + " are the same.");
                        // Membership is checked before adding, so a pair repeated in the file is
                        // reported; the catch then discards everything imported anyway.
                        bool alreadyExists = Prohibitions.Contains(lngItem1 - 1, lngItem2 - 1);
                        Prohibitions.Add(lngItem1 - 1, lngItem2 - 1);
                        if (alreadyExists)
                            throw new Exception("The prohibition on line " + file.LineNum + " already exists in the file.");
                    }
                }
                file.Close();

                // Rebuilds the left icons and the right list's check boxes from the newly loaded
                // list.
                RefreshProhibitions();

                this.Cursor = Cursors.Default;

                MessageBox.Show("The prohibitions were imported successfully.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exp)
            {
                // The file may still be null if the failure came before it was created.
                file?.Close();
                // A failed import leaves no prohibitions at all, not the set that was there before
                // the import began.
                RemoveAllProhibitions();

                this.Cursor = Cursors.Default;

                MessageBox.Show("The following error occurred while importing MaxDiff prohibitions:\n\n" + exp.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void cmdOK_Click(Object sender, System.EventArgs e)
        {
            // A copy of the design parameters carries the edited list, so the exercise's own
            // parameters are not changed here.
            var designParams = Exercise.DesignParams.Clone();
            designParams.Prohibitions = Prohibitions;
            // If the exercise rejects the parameters the dialog stays open for further edits.
            if (!Exercise.AllowSetDesignParams(designParams)) return;
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void dlgMaxDiffProhibitions_Load(Object sender, System.EventArgs e)
        {
            this.HelpContextId = "HID_WEB_MaxDiffProhibitions";

            int i;
            // The column starts just narrower than the list so that no horizontal scroll bar
            // appears for short labels.
            int maxWidth = lvProhibitLeft.Width - 20; // 20 is height of scroll bar.
            int numOfDigits;
            string item;

            // Number of digits in the largest item number, e.g. 2 when there are 12 items.
            numOfDigits = ItemsList.Count.ToString().Length;

            for (i = 0; i < ItemsList.Count; i++)
            {
                // Pads short numbers with two spaces per missing digit so labels line up: with 12
                // items, item 3 gets "3. " plus two spaces.
                item = (i + 1) + ". " + new String(' ', 2 * (numOfDigits - (i + 1).ToString().Length)) + ItemsList[i].FriendlyLabelOrDisplayTextIfNone;

                if (Prohibitions.GetItemsProhibitedWith(i).Any())
                {
                    lvProhibitLeft.Items.Add(item, "prohibited");
                }
                else
                {
                    lvProhibitLeft.Items.Add(item, "empty");
                }

                // Widens the column for long labels: a 70-character entry estimates 420 pixels,
                // wider than the 357 default.
                if (item.Length * CharWidth > maxWidth)
                {
                    maxWidth = item.Length * CharWidth;
                }
            }

            if (maxWidth > ListViewMaxChars * CharWidth)
            {
                maxWidth = ListViewMaxChars * CharWidth;
            }
            this.lvProhibitLeft.Columns[0].Width = maxWidth;

            if (this.lvProhibitLeft.Items.Count > 0)
            {
                // Deselect first item.
                this.lvProhibitLeft.Items[0].Selected = false;
            }
        }

        /// <summary>
        /// The right list holds every item except the selected one, so item j appears at right
        /// index j when j is below the selection and at j - 1 when above; with item 2 selected,
        /// item 5 sits at index 4.
        /// </summary>
        private void lvProhibitLeft_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int i, lngItem1;
            // Cleared first, so the right list stays empty whenever nothing is selected on the
            // left.
            lvProhibitRight.Items.Clear();
            if (this.lvProhibitLeft.SelectedIndices.Count == 0)
            {
                return;
            }
            lngItem1 = lvProhibitLeft.SelectedIndices[0];

            for (i = 0; i < ItemsList.Count; i++)
            {
                if (i == lngItem1)
                {
                    continue;
                }

                lvProhibitRight.Items.Add(ItemsList[i].FriendlyLabelOrDisplayTextIfNone);
            }

            // Raising the flag makes ItemCheck ignore these programmatic checks, which would
            // otherwise re-add prohibitions that already exist.
            m_bManualRefreshRight = true;
            var prohItems = new List<int>(Prohibitions.GetItemsProhibitedWith(lngItem1));
            for (i = prohItems.Count - 1; i >= 0; i--)
            {
                if (prohItems[i] < lngItem1)
                {
                    lvProhibitRight.Items[prohItems[i]].Selected = true;
                    lvProhibitRight.Items[prohItems[i]].Checked = true;
                }
                else
                {
                    lvProhibitRight.Items[prohItems[i] - 1].Selected = true;
                    lvProhibitRight.Items[prohItems[i] - 1].Checked = true;
                }
            }
            m_bManualRefreshRight = false;

        }

        /// <summary>
        /// True while code, not the user, sets check boxes in the right list.
        /// </summary>
        private bool m_bManualRefreshRight;
        private void lvProhibitRight_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            int lngItem2 = e.Index;
            // ItemCheck fires before the box changes, so NewValue holds the state being applied.
            bool lbValue = (e.NewValue == CheckState.Checked);

            if (m_bManualRefreshRight)
                return;

            // The right list is filled only while a left item is selected, so index 0 exists
            // whenever a user can check a box.
            int lngItem1 = this.lvProhibitLeft.SelectedIndices[0];
            // Reverses the index shift used when filling the right list: with item 2 selected,
            // right index 4 maps back to item 5.
            if (lngItem2 >= lngItem1)
                lngItem2++;

            // Adding a prohibition marks both items as prohibited.
            if (lbValue)
            {
                Prohibitions.Add(lngItem1, lngItem2);
                lvProhibitLeft.SelectedItems[0].ImageKey = "prohibited";
                lvProhibitLeft.Items[lngItem2].ImageKey = "prohibited";
            }
            else
            {
                // After removal, an icon goes back to "empty" only for an item that has no
                // prohibitions left with any other item.
                Prohibitions.Remove(lngItem1, lngItem2);
                if (!Prohibitions.GetItemsProhibitedWith(lngItem1).Any())
                {
                    lvProhibitLeft.SelectedItems[0].ImageKey = "empty";
                }
                if (!Prohibitions.GetItemsProhibitedWith(lngItem2).Any())
                {
                    lvProhibitLeft.Items[lngItem2].ImageKey = "empty";
                }
            }
        }

        private void dlgMaxDiffProhibitions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);

            // Marks the request handled so it goes no further once the topic has been shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Clears the list, resets every left icon, and unchecks the right list's boxes under the
        /// flag so ItemCheck does not try to remove pairs that are already gone.
        /// </summary>
        private void RemoveAllProhibitions()
        {
            Prohibitions.Clear();

            for (int i = 0; i < ItemsList.Count; i++)
            {
                lvProhibitLeft.Items[i].ImageKey = "empty";
                // The right list has one entry fewer than ItemsList, or none at all, so the index
                // is bounds-checked.
                if (lvProhibitRight.Items.Count > 0 && i < lvProhibitRight.Items.Count)
                {
                    m_bManualRefreshRight = true;
                    lvProhibitRight.Items[i].Checked = false;
                    m_bManualRefreshRight = false;
                }
            }
        }

        /// <summary>
        /// Sets each left icon from the current list, then reruns the selection handler so the
        /// right list's check boxes match as well.
        /// </summary>
        private void RefreshProhibitions()
        {
            for (int i = 0; i < ItemsList.Count; i++)
            {
                if (!Prohibitions.GetItemsProhibitedWith(i).Any())
                {
                    lvProhibitLeft.Items[i].ImageKey = "empty";
                }
                else
                {
                    lvProhibitLeft.Items[i].ImageKey = "prohibited";
                }
            }

            lvProhibitLeft_SelectedIndexChanged(lvProhibitLeft, new EventArgs());

        }

        #region IJintControlProvider Implementation

        /// <summary>
        /// Wraps the form and its list views and buttons under fixed names for the control-provider
        /// interface; the labels are not included.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // FYI: The order of these controls in the JintEvaluativeControls list expresses their ordinal tab stop position for modern recorded UI. Only fields marked 
            // as TabStop=true actually contribute to the tab order.
            yield return new JintWinFormsForm(this, "FormMaxDiffProhibitions");
            yield return new JintWinFormsListView(this.lvProhibitLeft, "ListViewLeft");
            yield return new JintWinFormsListView(this.lvProhibitRight, "ListViewRight");
            yield return new JintWinFormsButton(this.btImport, "ButtonImport");
            yield return new JintWinFormsButton(this.btExport, "ButtonExport");
            yield return new JintWinFormsButton(this.btDelete, "ButtonDelete");
            yield return new JintWinFormsButton(this.btOK, "ButtonOK");
            yield return new JintWinFormsButton(this.btCancel, "ButtonCancel");
        }

        #endregion
    }
}
