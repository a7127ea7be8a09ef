/*
 * Lets the user edit the forbidden item pairs of a MaxDiff exercise in a two-pane dialog, and
 * exchange those pairs with CSV files. The caller sets ItemsList and Prohibitions, and sets
 * Exercise for OK and export, before showing the form. Load fills the left list from ItemsList
 * with an icon per item. Selecting a left item fills the right checkbox list with every other
 * item, checked where a prohibition exists. Checking or unchecking edits Prohibitions directly,
 * and Import, Delete All and the helper methods keep the left icons and right checks in step with
 * it, using m_bManualRefreshRight so that check changes made by code are not taken as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Modal dialog whose OK succeeds only when the exercise accepts design parameters carrying the
    /// edited prohibitions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MaxDiffProhibitionsForm : Form
    {
        /// <summary>
        /// Rough pixel width per character, used in Load to widen the left column to fit long item
        /// labels.
        /// </summary>
        private const int CharWidth = 6;
        /// <summary>
        /// ListViewMaxChars times CharWidth gives 1536, the cap applied to the column width in
        /// Load.
        /// </summary>
        private const int ListViewMaxChars = 256;

        /// <summary>
        /// Supplies the project label and folder used as the default file name and start folder for
        /// import and export.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Read in OK, where its design parameters are cloned, and in export, where its name forms
        /// part of the default file name.
        /// </summary>
        public MaxDiffExercise Exercise { private get; set; }

        /// <summary>
        /// Item order fixes the zero-based indexes used by Prohibitions; the file format and the
        /// left list show them one-based.
        /// </summary>
        public PredefinedList ItemsList { private get; set; }

        public MaxDiffManager MaxDiffManager { private get; set; }

        /// <summary>
        /// Changed in place by every edit on this form; pairs are stored with zero-based item
        /// indexes.
        /// </summary>
        public MaxDiffDesignProhibitionList Prohibitions { get; set; }

        /// <summary>
        /// Overwritten in Load, so a value set before the form loads is replaced.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// True while code, not the user, sets check boxes in the right list;
        /// lvProhibitRight_ItemCheck returns early while it is set, so those changes don't add or
        /// remove prohibitions.
        /// </summary>
        private bool m_bManualRefreshRight;

        public MaxDiffProhibitionsForm(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            InitializeComponent();
        }

        /// <summary>
        /// Asks for confirmation before clearing every pair; answering No leaves Prohibitions
        /// untouched.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Are you sure you want to delete ALL the prohibitions in this MaxDiff exercise?",
                    "Lighthouse Studio", UserInteractionOption.YesNo,
                    UserInteractionIcon.Question) == UserInteractionResult.No)
            {
                return;
            }

            RemoveAllProhibitions();
        }

        /// <summary>
        /// Writes one line per prohibition as two one-based item numbers separated by a comma, so
        /// the stored pair (0, 4) becomes "1,5". Any exception, including the read-only one thrown
        /// below, is shown in an error box instead of propagating.
        /// </summary>
        private void cmdExport_Click(object sender, EventArgs e)
        {
            try
            {
                using (var saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.FileName = _lighthouseProject.GetProjectLabel() + "_" + Exercise.Name +
                                              "_Prohibitions.csv";
                    saveFileDialog.InitialDirectory = _lighthouseProject.GetProjectFolder(true);
                    saveFileDialog.Title = "Export MaxDiff Prohibitions";
                    saveFileDialog.Filter = "Comma-separated values (*.csv)|*.csv";
                    // The dialog's own overwrite prompt is off because the code below asks itself
                    // and also checks the read-only flag.
                    saveFileDialog.OverwritePrompt = false;

                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true).GetValueOrDefault() == false)
                    {
                        return;
                    }

                    if (File.Exists(saveFileDialog.FileName))
                    {
                        if (
                            LighthouseApplicationSingleton.Instance.DialogService.Present(
                                "The following file already exists on your computer:\n\n" +
                                saveFileDialog.FileName + "\n\n" + "Would you like to overwrite this file?",
                                "Lighthouse Studio", UserInteractionOption.YesNo,
                                UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            return;
                        }

                        var fileInfo = new FileInfo(saveFileDialog.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            throw new Exception("The following file is currently a read-only file:\n\n" +
                                                saveFileDialog.FileName + "\n\n" +
                                                "Please make the file writable, or choose another file.");
                        }

                        fileInfo.Delete();
                    }

                    Cursor = Cursors.WaitCursor;

                    var stream = saveFileDialog.FileName;
                    var fileStream = new FileStream(stream, FileMode.Create, FileAccess.Write);
                    // UTF-8 without a byte order mark, so no BOM bytes come before the first
                    // number of the first line.
                    var streamWriter = new StreamWriter(fileStream, new UTF8Encoding(false));

                    for (var i = 0; i < Prohibitions.Count; i++)
                    {
                        int item1, item2;
                        Prohibitions.GetProhibition(i, out item1, out item2);
                        streamWriter.WriteLine((item1 + 1) + "," + (item2 + 1));
                    }

                    streamWriter.Close();
                }

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;

                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The following error occurred while exporting the MaxDiff prohibitions:\n\n" + ex.Message,
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Replaces all prohibitions with pairs read from a CSV file. The list is cleared before
        /// the first line is read, and any error clears it again in the catch block, so a failed
        /// import leaves no prohibitions rather than a partial set.
        /// </summary>
        private void cmdImport_Click(object sender, EventArgs e)
        {
            try
            {
                // The question is asked only when there is something to lose; with zero
                // prohibitions the file dialog opens directly.
                if (Prohibitions.Count > 0 &&
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Importing prohibitions will delete ALL the current prohibitions in this MaxDiff exercise.\n\n" +
                        "Are you sure you want to continue?",
                        "Lighthouse Studio", UserInteractionOption.YesNo,
                        UserInteractionIcon.Question) == UserInteractionResult.No)
                {
                    return;
                }

                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.InitialDirectory = _lighthouseProject.GetProjectFolder(true);
                    openFileDialog.Title = "Import MaxDiff Prohibitions";
                    openFileDialog.Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*";

                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog, true).GetValueOrDefault() == false)
                    {
                        return;
                    }

                    Cursor = Cursors.WaitCursor;

                    var stream = openFileDialog.FileName;
                    using (var streamReader = new StreamReader(stream))
                    {
                        var lineNumber = 0;

                        RemoveAllProhibitions();

                        while (!streamReader.EndOfStream)
                        {
                            var line = streamReader.ReadLine();
                            lineNumber++;

                            // Blank or whitespace-only lines are skipped but still counted, so
                            // line numbers in error messages match the file.
                            if (line.Trim() == "")
                            {
                                continue;
                            }

                            var items = line.Split(',');
                            // An upper bound of 1 means exactly two fields: "3" (bound 0) and
                            // "3,7,9" (bound 2) are both rejected.
                            if (items.GetUpperBound(0) != 1)
                            {
                                throw new Exception("There are not two items on line " + lineNumber.ToString() + ".");
                            }
                            // A field must pass IsDouble and contain no period, which rejects
                            // values such as "2.0" before Convert.ToInt32 runs.
                            if (!NumericHelpers.IsDouble(items[0], false) || items[0].IndexOf('.') >= 0)
                            {
                                throw new Exception("The first item on line " + lineNumber.ToString() +
                                                    " is not a valid item.");
                            }
                            if (!NumericHelpers.IsDouble(items[1], false) || items[1].IndexOf('.') >= 0)
                            {
                                throw new Exception("The second item on line " + lineNumber.ToString() +
                                                    " is not a valid item.");
                            }

                            var item1 = Convert.ToInt32(items[0]);
                            var item2 = Convert.ToInt32(items[1]);

                            // Range is checked on the one-based numbers: with 10 items, 0 and 11
                            // fail while 1 through 10 pass.
                            if (item1 < 1 || item1 > ItemsList.Count)
                            {
                                throw new Exception("The first item on line " + lineNumber.ToString() +
                                                    " is out of range.  It should be between 1 and " +
                                                    ItemsList.Count.ToString() + ".");
                            }
                            if (item2 < 1 || item2 > ItemsList.Count)
                            {
                                throw new Exception("The second item on line " + lineNumber.ToString() +
                                                    " is out of range.  It should be between 1 and " +
                                                    ItemsList.Count.ToString() + ".");
                            }
                            if (item1 == item2)
                            {
                                throw new Exception("The items on line " + lineNumber.ToString() + " are the same.");
                            }
                            // Since the list was cleared before reading, a pair found here came
                            // from an earlier line of the same file.
                            if (Prohibitions.Contains(item1 - 1, item2 - 1))
                            {
                                throw new Exception("The prohibition on line " + lineNumber.ToString() +
                                                    " already exists in the file.");
                            }

                            // Stored zero-based: the line "3,7" adds the pair (2, 6).
                            Prohibitions.Add(item1 - 1, item2 - 1);
                        }

                        streamReader.Close();
                    }

                    // Icons were not updated while adding, so they and the right list are rebuilt
                    // once after the whole file is read.
                    RefreshProhibitions();
                    Cursor = Cursors.Default;

                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "The prohibitions were imported successfully.",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }
            catch (Exception ex)
            {
                RemoveAllProhibitions();
                Cursor = Cursors.Default;

                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The following error occurred while importing MaxDiff prohibitions:\n\n" + ex.Message,
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Gives the exercise a clone of its design parameters with the edited Prohibitions for
        /// validation; if it refuses, the dialog stays open and DialogResult is left unset.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            var newDesignParams = Exercise.DesignParams.Clone();
            newDesignParams.Prohibitions = Prohibitions;
            if (!Exercise.AllowSetDesignParams(newDesignParams))
            {
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fills the left list and sizes its column. Each label is the one-based number, a period
        /// and space, two spaces for each digit it is short of the largest number, then the item
        /// text; with 12 items, item 3 gets two extra spaces after "3. " while item 12 gets none.
        /// </summary>
        private void dlgMaxDiffProhibitions_Load(object sender, EventArgs e)
        {
            HelpContextId = "maxdiff-prohibitions";
            var columnWidth = lvProhibitLeft.Width - 20;
            var digits = ItemsList.Count.ToString().Length;

            // Place each item in list view with prohibit image
            for (var itemIndex = 0; itemIndex < ItemsList.Count; itemIndex++)
            {
                var string1 = (itemIndex + 1) + ". " + new string(' ', (digits - (itemIndex + 1).ToString().Length) * 2) +
                              ItemsList[itemIndex].GetInternalLabelOrDisplayText();

                if (Prohibitions.HasProhibitedItems(itemIndex))
                {
                    lvProhibitLeft.Items.Add(string1, "prohibited");
                }
                else
                {
                    lvProhibitLeft.Items.Add(string1, "empty");
                }

                // Column width starts at the list width minus 20 and grows to label length times
                // CharWidth; a 70-character label asks for 420 pixels.
                if (string1.Length * CharWidth > columnWidth)
                {
                    columnWidth = string1.Length * CharWidth;
                }
            }

            // 1536 is ListViewMaxChars times CharWidth, so the column never grows past what 256
            // characters would need.
            if (columnWidth > 1536)
            {
                columnWidth = 1536;
            }

            lvProhibitLeft.Columns[0].Width = columnWidth;

            if (lvProhibitLeft.Items.Count > 0)
            {
                // Makes sure the first row is not selected, so the right list stays empty until
                // the user picks an item.
                lvProhibitLeft.Items[0].Selected = false;
            }
        }

        /// <summary>
        /// Rebuilds the right list for the selected left item. The right list leaves out the
        /// selected item, so the indexes of items above it shift down by one: with item 2 selected,
        /// item 0 stays at row 0 and item 5 appears at row 4.
        /// </summary>
        private void lvProhibitLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvProhibitRight.Items.Clear();

            if (lvProhibitLeft.SelectedIndices.Count == 0)
            {
                return;
            }

            var selectedIndex = lvProhibitLeft.SelectedIndices[0];
            for (var i = 0; i < ItemsList.Count; i++)
            {
                if (i != selectedIndex)
                {
                    lvProhibitRight.Items.Add(ItemsList[i].GetInternalLabelOrDisplayText());
                }
            }

            // The checks set below are made by code, so ItemCheck must ignore them.
            m_bManualRefreshRight = true;

            var prohibitedItems = new List<int>(Prohibitions.GetItemsProhibitedWith(selectedIndex));
            for (var i = prohibitedItems.Count - 1; i >= 0; i--)
            {
                if (prohibitedItems[i] < selectedIndex)
                {
                    lvProhibitRight.Items[prohibitedItems[i]].Selected = true;
                    lvProhibitRight.Items[prohibitedItems[i]].Checked = true;
                }
                else
                {
                    lvProhibitRight.Items[prohibitedItems[i] - 1].Selected = true;
                    lvProhibitRight.Items[prohibitedItems[i] - 1].Checked = true;
                }
            }

            m_bManualRefreshRight = false;
        }

        /// <summary>
        /// Turns a user's check or uncheck into a prohibition change between the selected left item
        /// and the item behind the clicked right row. It relies on a left item being selected; the
        /// right list is only filled while one is.
        /// </summary>
        private void lvProhibitRight_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var itemProhibit = e.Index;
            var prohibitNewValue = (e.NewValue == CheckState.Checked);

            if (m_bManualRefreshRight)
            {
                return;
            }

            var selectedItem = lvProhibitLeft.SelectedIndices[0];
            // Maps a right row back to an item index by undoing the skip of the selected item:
            // with item 2 selected, row 2 is item 3 and row 1 is item 1.
            if (itemProhibit >= selectedItem)
            {
                itemProhibit++;
            }

            // Adding marks both items as prohibited; removing resets each icon to empty only if
            // that item has no other prohibitions left.
            if (prohibitNewValue)
            {
                Prohibitions.Add(selectedItem, itemProhibit);
                lvProhibitLeft.SelectedItems[0].ImageKey = "prohibited";
                lvProhibitLeft.Items[itemProhibit].ImageKey = "prohibited";
            }
            else
            {
                Prohibitions.Remove(selectedItem, itemProhibit);
                if (!Prohibitions.HasProhibitedItems(selectedItem))
                {
                    lvProhibitLeft.SelectedItems[0].ImageKey = "empty";
                }
                if (!Prohibitions.HasProhibitedItems(itemProhibit))
                {
                    lvProhibitLeft.Items[itemProhibit].ImageKey = "empty";
                }
            }
        }

        private void dlgMaxDiffProhibitions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the topic named by HelpContextId; setting Handled stops the request from being
            // passed on.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }
        
        #region (Private) Methods

        /// <summary>
        /// Clears Prohibitions and resets the screen to match. Every left icon becomes empty, and
        /// every right check box is cleared under the guard flag so ItemCheck does not try to
        /// remove pairs again. The right list has one row fewer than ItemsList, or none when no
        /// left item is selected, hence the bounds checks.
        /// </summary>
        private void RemoveAllProhibitions()
        {
            Prohibitions.Clear();

            for (var i = 0; i < ItemsList.Count; i++)
            {
                lvProhibitLeft.Items[i].ImageKey = "empty";
                if (lvProhibitRight.Items.Count > 0)
                {
                    if (i < lvProhibitRight.Items.Count)
                    {
                        m_bManualRefreshRight = true;
                        lvProhibitRight.Items[i].Checked = false;
                        m_bManualRefreshRight = false;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes every left icon from Prohibitions, then calls the selection handler to
        /// rebuild the right list's check boxes for the current selection.
        /// </summary>
        private void RefreshProhibitions()
        {
            for (var i = 0; i < ItemsList.Count; i++)
            {
                if (!Prohibitions.HasProhibitedItems(i))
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
        
        #endregion

        #region Windows Designer Code

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip and image list,
        /// along with the form.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }
        private IContainer components;
        private ToolTip tipMain;
        private ListView lvProhibitLeft;
        private ColumnHeader columnHeader1;
        /// <summary>
        /// Holds the two icons keyed "empty" and "prohibited"; the code sets ImageKey to these
        /// names, so renaming a key loses the icon.
        /// </summary>
        private ImageList imgProhibitIcon;
        private Button btDelete;
        /// <summary>
        /// Checkbox list in List view; its ItemCheck event is where user edits to Prohibitions
        /// happen.
        /// </summary>
        private ListView lvProhibitRight;
        private Button btExport;
        private Button btImport;
        private Button btCancel;
        private Button btOK;
        private Label Label2;
        private Label Label1;

        /// <summary>
        /// Wires the buttons and lists to the handlers above. Cancel closes the form through its
        /// DialogResult without any handler, so edits already made to Prohibitions stay in that
        /// object.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tipMain = new System.Windows.Forms.ToolTip(components);
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MaxDiffProhibitionsForm));
            lvProhibitLeft = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            imgProhibitIcon = new System.Windows.Forms.ImageList(components);
            btDelete = new System.Windows.Forms.Button();
            lvProhibitRight = new System.Windows.Forms.ListView();
            btExport = new System.Windows.Forms.Button();
            btImport = new System.Windows.Forms.Button();
            btCancel = new System.Windows.Forms.Button();
            btOK = new System.Windows.Forms.Button();
            Label2 = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // lvProhibitLeft
            // 
            lvProhibitLeft.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
            lvProhibitLeft.FullRowSelect = true;
            lvProhibitLeft.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            lvProhibitLeft.HideSelection = false;
            lvProhibitLeft.Location = new System.Drawing.Point(8, 24);
            lvProhibitLeft.MultiSelect = false;
            lvProhibitLeft.Name = "lvProhibitLeft";
            lvProhibitLeft.Size = new System.Drawing.Size(377, 497);
            lvProhibitLeft.SmallImageList = imgProhibitIcon;
            lvProhibitLeft.TabIndex = 1;
            lvProhibitLeft.UseCompatibleStateImageBehavior = false;
            lvProhibitLeft.View = System.Windows.Forms.View.Details;
            lvProhibitLeft.SelectedIndexChanged += new EventHandler(lvProhibitLeft_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            columnHeader1.Width = 357;
            // 
            // imgProhibitIcon
            // 
            imgProhibitIcon.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imgProhibitIcon.ImageStream");
            imgProhibitIcon.TransparentColor = System.Drawing.Color.Transparent;
            imgProhibitIcon.Images.SetKeyName(0, "empty");
            imgProhibitIcon.Images.SetKeyName(1, "prohibited");
            // 
            // btDelete
            // 
            btDelete.Location = new System.Drawing.Point(200, 536);
            btDelete.Name = "btDelete";
            btDelete.Size = new System.Drawing.Size(89, 25);
            btDelete.TabIndex = 6;
            btDelete.Text = "Delete All";
            btDelete.UseVisualStyleBackColor = true;
            btDelete.Click += new EventHandler(cmdDelete_Click);
            // 
            // lvProhibitRight
            // 
            lvProhibitRight.CheckBoxes = true;
            lvProhibitRight.FullRowSelect = true;
            lvProhibitRight.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            lvProhibitRight.HideSelection = false;
            lvProhibitRight.Location = new System.Drawing.Point(392, 24);
            lvProhibitRight.MultiSelect = false;
            lvProhibitRight.Name = "lvProhibitRight";
            lvProhibitRight.Size = new System.Drawing.Size(393, 497);
            lvProhibitRight.TabIndex = 3;
            lvProhibitRight.UseCompatibleStateImageBehavior = false;
            lvProhibitRight.View = System.Windows.Forms.View.List;
            lvProhibitRight.ItemCheck += new ItemCheckEventHandler(lvProhibitRight_ItemCheck);
            // 
            // btExport
            // 
            btExport.Location = new System.Drawing.Point(104, 536);
            btExport.Name = "btExport";
            btExport.Size = new System.Drawing.Size(89, 25);
            btExport.TabIndex = 5;
            btExport.Text = "Export";
            btExport.UseVisualStyleBackColor = true;
            btExport.Click += new EventHandler(cmdExport_Click);
            // 
            // btImport
            // 
            btImport.Location = new System.Drawing.Point(8, 536);
            btImport.Name = "btImport";
            btImport.Size = new System.Drawing.Size(89, 25);
            btImport.TabIndex = 4;
            btImport.Text = "Import";
            btImport.UseVisualStyleBackColor = true;
            btImport.Click += new EventHandler(cmdImport_Click);
            // 
            // btCancel
            // 
            btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btCancel.Location = new System.Drawing.Point(696, 536);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(89, 25);
            btCancel.TabIndex = 8;
            btCancel.Text = "&Cancel";
            btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            btOK.Location = new System.Drawing.Point(600, 536);
            btOK.Name = "btOK";
            btOK.Size = new System.Drawing.Size(89, 25);
            btOK.TabIndex = 7;
            btOK.Text = "&OK";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += new EventHandler(cmdOK_Click);
            // 
            // Label2
            // 
            Label2.Location = new System.Drawing.Point(392, 8);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(153, 17);
            Label2.TabIndex = 2;
            Label2.Text = "from appearing with item(s)";
            // 
            // Label1
            // 
            Label1.Location = new System.Drawing.Point(8, 8);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(153, 17);
            Label1.TabIndex = 0;
            Label1.Text = "Prohibit item";
            // 
            // MaxDiffProhibitionsForm
            // 
            AcceptButton = btOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(794, 569);
            ControlBox = false;
            Controls.Add(lvProhibitLeft);
            Controls.Add(btDelete);
            Controls.Add(lvProhibitRight);
            Controls.Add(btExport);
            Controls.Add(btImport);
            Controls.Add(btCancel);
            Controls.Add(btOK);
            Controls.Add(Label2);
            Controls.Add(Label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgMaxDiffProhibitions";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "MaxDiff Prohibitions";
            Load += new EventHandler(dlgMaxDiffProhibitions_Load);
            HelpRequested += new HelpEventHandler(dlgMaxDiffProhibitions_HelpRequested);
            ResumeLayout(false);
        }

        #endregion
    }
}
