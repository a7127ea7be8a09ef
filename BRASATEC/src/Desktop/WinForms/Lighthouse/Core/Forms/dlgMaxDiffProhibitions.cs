/*
 * A WinForms dialog for editing the pairwise prohibitions among the items of a MaxDiff exercise.
 * The left list shows every item, with an icon marking whether it takes part in any prohibition.
 * Selecting an item fills the right checkbox list with all the other items, checked where a pair
 * is prohibited, and checking or unchecking adds or removes that pair in Prohibitions. Import
 * replaces all pairs from a CSV file of 1-based item numbers, and Export writes them in the same
 * form. ItemsList and Prohibitions must be set before Load runs, and Exercise and MaxDiffManager
 * before OK is pressed.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.IO;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class dlgMaxDiffProhibitions : Form
    {
        /// <summary>
        /// Estimated pixel width of one character, used to size the left list's only column to its
        /// longest line.
        /// </summary>
        private const int CharWidth = 6;
        /// <summary>
        /// Upper limit, in characters, on that column width, so the width never exceeds 256 * 6 =
        /// 1536 pixels.
        /// </summary>
        private const int ListViewMaxChars = 256;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Set while code itself changes check states in the right list, so
        /// lvProhibitRight_ItemCheck ignores those changes instead of adding or removing
        /// prohibitions.
        /// </summary>
        private bool m_bManualRefreshRight;
        private IContainer components;
        private ToolTip tipMain;
        private ListView lvProhibitLeft;
        private ImageList imgProhibitIcon;
        private Button btDelete;
        private ListView lvProhibitRight;
        private Button btExport;
        private Button btImport;
        private Button btCancel;
        private Button btOK;
        private Label Label2;
        private Label Label1;
        private ColumnHeader columnHeader1;

        public MaxDiffExercise Exercise { private get; set; }

        public PredefinedList ItemsList { private get; set; }

        public IMaxDiffManager MaxDiffManager { private get; set; }

        /// <summary>
        /// Edited in place by the handlers below; cmdOK_Click puts it into the candidate design
        /// params.
        /// </summary>
        public MaxDiffDesignProhibitionList Prohibitions { get; set; }

        /// <summary>
        /// Assigned in Load and passed to the help viewer when help is requested.
        /// </summary>
        public string HelpContextId { get; set; }

        public dlgMaxDiffProhibitions(IDialogService dialogService)
        {
            _dialogService = dialogService;

            InitializeComponent();
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            // Only Cancel aborts; any other answer clears every pair and resets the icons.
            if (_dialogService.Present(
                    "Are you sure you want to delete ALL the prohibitions in this MaxDiff exercise?",
                    "Lighthouse Studio", UserInteractionOption.OKCancel,
                    UserInteractionIcon.Question) == UserInteractionResult.Cancel)
            {
                return;
            }

            RemoveAllProhibitions();
        }

        private void cmdExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds a default path from the exercise name plus "_Prohibitions" and ".csv",
                // used only to seed the save dialog's folder and file name.
                var file = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, true, Exercise.Name, "_Prohibitions",
                    ".csv");
                string fileName;
                using (var exportedFile = new SaveFileDialog())
                {
                    exportedFile.FileName = Path.GetFileName(file);
                    exportedFile.InitialDirectory = Path.GetDirectoryName(file);
                    exportedFile.Title = "Export MaxDiff Prohibitions";
                    exportedFile.Filter = "Comma-separated values (*.csv)|*.csv";
                    // The built-in overwrite prompt is off because the code below asks itself,
                    // rejects read-only files, and deletes the old file first.
                    exportedFile.OverwritePrompt = false;
                    if (_dialogService.Show(exportedFile, true) != true)
                    {
                        return;
                    }

                    // Remembers the chosen folder as the current directory for later file dialogs.
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(exportedFile.FileName));
                    if (File.Exists(exportedFile.FileName))
                    {
                        if (_dialogService.Present(
                                "The following file already exists on your computer:\n\n" + exportedFile.FileName +
                                "\n\nWould you like to overwrite this file?", "Lighthouse Studio",
                                UserInteractionOption.OKCancel, UserInteractionIcon.Question) ==
                            UserInteractionResult.Cancel)
                        {
                            return;
                        }

                        var fileInfo = new FileInfo(exportedFile.FileName);
                        if (fileInfo.IsReadOnly)
                        {
                            // Thrown into the catch below, which restores the cursor and shows
                            // this text as an error.
                            throw new Exception("The following file is currently a read-only file:\n\n" +
                                                exportedFile.FileName +
                                                "\n\nPlease make the file writable, or choose another file.");
                        }

                        // Removes the existing file so that Create starts a fresh one.
                        fileInfo.Delete();
                    }

                    this.Cursor = Cursors.WaitCursor;
                    fileName = exportedFile.FileName;
                }

                var writer = new Utf8File();
                writer.Create(fileName, false);
                // Pairs are stored zero-based but written one-based; for example, a stored pair
                // (0, 3) becomes the line "1,4", and import subtracts one again.
                for (var i = 0; i < Prohibitions.Count; i++)
                {
                    Prohibitions.GetProhibition(i, out var item1, out var item2);
                    writer.WriteLine((item1 + 1) + "," + (item2 + 1));
                }

                writer.Close();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                _dialogService.Present(
                    "The following error occurred while exporting the MaxDiff prohibitions:\n\n" + ex.Message,
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            Utf8File reader = null;
            try
            {
                // Asks for confirmation only when there is something to lose; with no
                // prohibitions, import goes straight to the file dialog.
                if (Prohibitions.Count > 0 && UserInteractionResult.Cancel == _dialogService.Present(
                        "Importing prohibitions will delete ALL the current prohibitions in this MaxDiff exercise.\n\nAre you sure you want to continue?",
                        "Lighthouse Studio", UserInteractionOption.OKCancel,
                        UserInteractionIcon.Question))
                {
                    return;
                }

                string file;
                using (var inputFile = new OpenFileDialog())
                {
                    inputFile.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
                    inputFile.Title = "Import MaxDiff Prohibitions";
                    inputFile.Filter = FileFilters.BuildFilter(new[]
                    {
                        "Comma-separated values (*.csv)|*.csv",
                        "All Files (*.*)|*.*"
                    });
                    if (_dialogService.Show(inputFile, true) != true)
                    {
                        return;
                    }

                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName((inputFile.FileName)));
                    this.Cursor = Cursors.WaitCursor;
                    file = inputFile.FileName;
                }

                var openedReader = new Utf8File();
                openedReader.OpenForRead(file);
                // Assigned only after the file opened, so the catch block closes only a file that
                // is actually open.
                reader = openedReader;
                // Clears all current pairs before reading, so the file fully replaces them rather
                // than merging with them.
                RemoveAllProhibitions();
                while (!reader.AtEndOfFile())
                {
                    var line = reader.ReadLine();
                    // Blank or whitespace-only lines are skipped, but they still advance
                    // reader.LineNum for error messages.
                    if (line.Trim() != "")
                    {
                        var items = line.Split(',');
                        // The upper bound is 1 only for exactly two fields; "3,5" passes, while
                        // "3" or "3,5,7" is rejected.
                        if (items.GetUpperBound(0) != 1)
                        {
                            throw new Exception("There are not two items on line " + reader.LineNum + ".");
                        }

                        // Requires numeric text with no decimal point, so "2.0" is rejected even
                        // though it parses as a number.
                        if (!NumericHelpers.IsDouble(items[0], false) || items[0].IndexOf('.') >= 0)
                        {
                            throw new Exception("The first item on line " + reader.LineNum + " is not a valid item.");
                        }

                        if (!NumericHelpers.IsDouble(items[1], false) || items[1].IndexOf('.') >= 0)
                        {
                            throw new Exception("The second item on line " + reader.LineNum + " is not a valid item.");
                        }

                        var item1 = Convert.ToInt32(items[0]);
                        var item2 = Convert.ToInt32(items[1]);
                        // Items are numbered 1 to ItemsList.Count in the file; with 10 items, 0 or
                        // 11 is rejected.
                        if (item1 < 1 || item1 > ItemsList.Count)
                        {
                            throw new Exception("The first item on line " + reader.LineNum +
                                                " is out of range.  It should be between 1 and " + ItemsList.Count +
                                                ".");
                        }

                        if (item2 < 1 || item2 > ItemsList.Count)
                        {
                            throw new Exception("The second item on line " + reader.LineNum +
                                                " is out of range.  It should be between 1 and " + ItemsList.Count +
                                                ".");
                        }

                        if (item1 == item2)
                        {
                            throw new Exception("The items on line " + reader.LineNum + " are the same.");
                        }

                        // A pair already added from an earlier line is treated as an error rather
                        // than skipped.
                        if (Prohibitions.Contains(item1 - 1, item2 - 1))
                        {
                            throw new Exception("The prohibition on line " + reader.LineNum +
                                                " already exists in the file.");
                        }

                        Prohibitions.Add(item1 - 1, item2 - 1);
                    }
                }

                reader.Close();
                reader = null;
                // Updates every left icon and rebuilds the right list for the current selection.
                RefreshProhibitions();
                this.Cursor = Cursors.Default;
                _dialogService.Present("The prohibitions were imported successfully.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Info);
            }
            catch (Exception ex)
            {
                // Any failure discards the partly imported pairs, so a failed import leaves no
                // prohibitions at all, not the earlier ones.
                reader?.Close();
                RemoveAllProhibitions();
                this.Cursor = Cursors.Default;
                _dialogService.Present(
                    "The following error occurred while importing MaxDiff prohibitions:\n\n" + ex.Message,
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The candidate params come from Clone and receive the edited list; the manager
            // decides whether they may be applied, and on refusal the dialog stays open.
            var newDesignParams = Exercise.DesignParams.Clone();
            newDesignParams.Prohibitions = Prohibitions;
            if (!MaxDiffManager.AllowSetDesignParams(Exercise, newDesignParams))
            {
                return;
            }

            // Setting DialogResult on a modal form closes it with OK; the caller then reads
            // Prohibitions.
            DialogResult = DialogResult.OK;
        }

        private void dlgMaxDiffProhibitions_Load(object sender, EventArgs e)
        {
            HelpContextId = "HID_WEB_MaxDiffProhibitions";
            // Starts 20 pixels narrower than the list and widens to fit the longest estimated
            // line.
            var colWidth = lvProhibitLeft.Width - 20;
            var maxDigits = ItemsList.Count.ToString().Length;
            for (var i = 0; i < ItemsList.Count; i++)
            {
                // Pads with two spaces per missing digit so labels line up; with 12 items, item 3
                // becomes "3. " plus two spaces, and item 10 becomes "10. " with none.
                var line = i + 1 + ". " + new string(' ', (maxDigits - (i + 1).ToString().Length) * 2) +
                           ItemsList[i].FriendlyLabelOrDisplayTextIfNone;
                if (Prohibitions.HasProhibitedItems(i))
                {
                    lvProhibitLeft.Items.Add(line, "prohibited");
                }
                else
                {
                    lvProhibitLeft.Items.Add(line, "empty");
                }

                // The estimate is length times CharWidth; a 70-character line asks for 420 pixels.
                if (line.Length * CharWidth > colWidth)
                {
                    colWidth = line.Length * CharWidth;
                }
            }

            if (colWidth > ListViewMaxChars * CharWidth)
            {
                colWidth = ListViewMaxChars * CharWidth;
            }

            lvProhibitLeft.Columns[0].Width = colWidth;
            if (lvProhibitLeft.Items.Count > 0)
            {
                // Keeps the first item unselected, so the right list starts empty until the user
                // picks an item.
                lvProhibitLeft.Items[0].Selected = false;
            }
        }

        private void lvProhibitLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first, so with no selection the right list stays empty.
            lvProhibitRight.Items.Clear();
            if (lvProhibitLeft.SelectedIndices.Count == 0)
            {
                return;
            }

            var index = lvProhibitLeft.SelectedIndices[0];
            // The right list skips the selected item, so right position j holds item j when j <
            // index and item j + 1 otherwise; with index 2, item 4 sits at position 3.
            for (var i = 0; i < ItemsList.Count; i++)
            {
                if (i != index)
                {
                    lvProhibitRight.Items.Add(ItemsList[i].FriendlyLabelOrDisplayTextIfNone);
                }
            }

            // Suppresses ItemCheck while the existing pairs are checked, so they are not added a
            // second time.
            m_bManualRefreshRight = true;
            var selectedItem = new List<int>(Prohibitions.GetItemsProhibitedWith(index));
            // Maps each item prohibited with the selection to its right-list position using the
            // skip rule above.
            for (var i = selectedItem.Count - 1; i >= 0; i--)
            {
                if (selectedItem[i] < index)
                {
                    lvProhibitRight.Items[selectedItem[i]].Selected = true;
                    lvProhibitRight.Items[selectedItem[i]].Checked = true;
                }
                else
                {
                    lvProhibitRight.Items[selectedItem[i] - 1].Selected = true;
                    lvProhibitRight.Items[selectedItem[i] - 1].Checked = true;
                }
            }

            m_bManualRefreshRight = false;
        }

        private void lvProhibitRight_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // e.Index is a right-list position, not an item index; NewValue is the state about to
            // be applied.
            var item2 = e.Index;
            var prohibit = e.NewValue == CheckState.Checked;
            // Changes made by code during refresh or clearing must not alter Prohibitions.
            if (m_bManualRefreshRight)
            {
                return;
            }

            // The right list only has items while a left item is selected, so index 0 of the
            // selection is expected to exist here.
            var item1 = lvProhibitLeft.SelectedIndices[0];
            // Undoes the skip of the selected item; with left selection 2, right position 2 is
            // item 3, and position 1 stays item 1.
            if (item2 >= item1)
            {
                item2++;
            }

            if (prohibit)
            {
                Prohibitions.Add(item1, item2);
                // Both items get the icon because a prohibition involves both of them.
                lvProhibitLeft.SelectedItems[0].ImageKey = "prohibited";
                lvProhibitLeft.Items[item2].ImageKey = "prohibited";
            }
            else
            {
                Prohibitions.Remove(item1, item2);
                // An icon returns to "empty" only when that item has no remaining pair with any
                // other item.
                if (!Prohibitions.HasProhibitedItems(item1))
                {
                    lvProhibitLeft.SelectedItems[0].ImageKey = "empty";
                }

                if (!Prohibitions.HasProhibitedItems(item2))
                {
                    lvProhibitLeft.Items[item2].ImageKey = "empty";
                }
            }
        }

        private void dlgMaxDiffProhibitions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            // Marks the request as handled so that no further help processing runs after the topic
            // is shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Clears the pairs, resets every left icon, and unchecks the right list under the
        /// manual-refresh flag so that ItemCheck does nothing. The right list holds one item fewer
        /// than ItemsList, or none at all, which is why the index is bounds-checked.
        /// </summary>
        private void RemoveAllProhibitions()
        {
            Prohibitions.Clear();
            for (var i = 0; i < ItemsList.Count; i++)
            {
                lvProhibitLeft.Items[i].ImageKey = "empty";
                if (lvProhibitRight.Items.Count > 0 && i < lvProhibitRight.Items.Count)
                {
                    m_bManualRefreshRight = true;
                    lvProhibitRight.Items[i].Checked = false;
                    m_bManualRefreshRight = false;
                }
            }
        }

        /// <summary>
        /// Recomputes every left icon from Prohibitions, then calls the selection handler directly
        /// to rebuild and re-check the right list.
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

        /// <summary>
        /// Disposes the components container, which owns the tooltip and image list created with
        /// it, before base disposal.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the handlers. The image list key names
        /// "empty" and "prohibited" set here are the ImageKey values used throughout. With
        /// ControlBox off, the Cancel button and Escape are the ways to cancel the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(dlgMaxDiffProhibitions));
            this.tipMain = new ToolTip(this.components);
            this.lvProhibitLeft = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.imgProhibitIcon = new ImageList(this.components);
            this.btDelete = new Button();
            this.lvProhibitRight = new ListView();
            this.btExport = new Button();
            this.btImport = new Button();
            this.btCancel = new Button();
            this.btOK = new Button();
            this.Label2 = new Label();
            this.Label1 = new Label();
            this.SuspendLayout();
            // 
            // lvProhibitLeft
            // 
            this.lvProhibitLeft.Columns.AddRange(new[] { this.columnHeader1 });
            this.lvProhibitLeft.FullRowSelect = true;
            this.lvProhibitLeft.HeaderStyle = ColumnHeaderStyle.None;
            this.lvProhibitLeft.HideSelection = false;
            this.lvProhibitLeft.Location = new Point(8, 24);
            this.lvProhibitLeft.MultiSelect = false;
            this.lvProhibitLeft.Name = "lvProhibitLeft";
            this.lvProhibitLeft.Size = new Size(377, 497);
            this.lvProhibitLeft.SmallImageList = this.imgProhibitIcon;
            this.lvProhibitLeft.TabIndex = 1;
            this.lvProhibitLeft.UseCompatibleStateImageBehavior = false;
            this.lvProhibitLeft.View = View.Details;
            this.lvProhibitLeft.SelectedIndexChanged += new EventHandler(this.lvProhibitLeft_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 357;
            // 
            // imgProhibitIcon
            // 
            this.imgProhibitIcon.ImageStream =
                (ImageListStreamer)resources.GetObject("imgProhibitIcon.ImageStream");
            this.imgProhibitIcon.TransparentColor = Color.Transparent;
            this.imgProhibitIcon.Images.SetKeyName(0, "empty");
            this.imgProhibitIcon.Images.SetKeyName(1, "prohibited");
            // 
            // btDelete
            // 
            this.btDelete.Location = new Point(200, 536);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new Size(89, 25);
            this.btDelete.TabIndex = 6;
            this.btDelete.Text = "Delete All";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new EventHandler(this.cmdDelete_Click);
            // 
            // lvProhibitRight
            // 
            this.lvProhibitRight.CheckBoxes = true;
            this.lvProhibitRight.FullRowSelect = true;
            this.lvProhibitRight.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvProhibitRight.HideSelection = false;
            this.lvProhibitRight.Location = new Point(392, 24);
            this.lvProhibitRight.MultiSelect = false;
            this.lvProhibitRight.Name = "lvProhibitRight";
            this.lvProhibitRight.Size = new Size(393, 497);
            this.lvProhibitRight.TabIndex = 3;
            this.lvProhibitRight.UseCompatibleStateImageBehavior = false;
            this.lvProhibitRight.View = View.List;
            this.lvProhibitRight.ItemCheck += new ItemCheckEventHandler(this.lvProhibitRight_ItemCheck);
            // 
            // btExport
            // 
            this.btExport.Location = new Point(104, 536);
            this.btExport.Name = "btExport";
            this.btExport.Size = new Size(89, 25);
            this.btExport.TabIndex = 5;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new EventHandler(this.cmdExport_Click);
            // 
            // btImport
            // 
            this.btImport.Location = new Point(8, 536);
            this.btImport.Name = "btImport";
            this.btImport.Size = new Size(89, 25);
            this.btImport.TabIndex = 4;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new EventHandler(this.cmdImport_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(696, 536);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(89, 25);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Location = new Point(600, 536);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(89, 25);
            this.btOK.TabIndex = 7;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // Label2
            // 
            this.Label2.Location = new Point(392, 8);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(153, 17);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "from appearing with item(s)";
            // 
            // Label1
            // 
            this.Label1.Location = new Point(8, 8);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(153, 17);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "Prohibit item";
            // 
            // dlgMaxDiffProhibitions
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(794, 569);
            this.ControlBox = false;
            this.Controls.Add(this.lvProhibitLeft);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lvProhibitRight);
            this.Controls.Add(this.btExport);
            this.Controls.Add(this.btImport);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "dlgMaxDiffProhibitions";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MaxDiff Prohibitions";
            this.Load += new EventHandler(this.dlgMaxDiffProhibitions_Load);
            this.HelpRequested += new HelpEventHandler(this.dlgMaxDiffProhibitions_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
