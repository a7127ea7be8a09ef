/*
 * A user control that lets the user pick one of three data file layouts, choose the data file and,
 * for the two-file CSV layout, a response file, and set the response type and none option, writing
 * each choice into an ICBCData model. Initialize pushes the model's values into the controls, and
 * the control handlers then write user changes back through the model's setters. Picking a layout
 * shows or hides the response file row and the additional-information group, resizes the control
 * and reports the height difference through HeightChanged. Context-menu items hand a file path to
 * the host through events rather than acting on the file themselves.
 */
#region Using Directives

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BRASATEC.Data.CBC;
using BRASATEC.Application;

#endregion

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// CBCDataFileView
    /// </summary>
    public class CBCDataFileView : UserControl
    {
        #region Delegates

        /// <summary>
        /// Carries the current layout, the data file path and the respondent file path, so a
        /// subscriber gets the whole file selection in one call.
        /// </summary>
        public delegate void DataFileChangedHandler(DataFileTypes enumType, string strDataFile, string strResponseFile);
        /// <summary>
        /// Passes a single file path; used by every menu-driven event below.
        /// </summary>
        public delegate void FileOperationHandler(string strFile);

        #endregion

        #region Events

        /// <summary>
        /// Raised only when the data file name changes, not when the response file changes.
        /// </summary>
        public event DataFileChangedHandler DataFileChanged;
        /// <summary>
        /// These four are raised only from the context menus, and only when the path is non-empty,
        /// the file exists and a handler is attached.
        /// </summary>
        public event FileOperationHandler EditDataFile;
        public event FileOperationHandler EditResponseFile;
        public event FileOperationHandler SummaryDataFile;
        public event FileOperationHandler ExtractDemographics;
        /// <summary>
        /// Receives the signed height change in pixels, negative when the control shrinks.
        /// </summary>
        public event HeightChangedHandler HeightChanged;

        #endregion

        #region Member Variables

        /// <summary>
        /// The model read by Initialize and written by every handler; it is null until Initialize
        /// runs, so user interaction must not come first.
        /// </summary>
        ICBCData DataInfo;

        System.ComponentModel.IContainer components;
        private RadioButton rdLegacyCho;
        private RadioButton rdSingleCSV;
        private RadioButton rdDualCSV;
        private Label lblLayout;
        private FileBrowser browserDataFile;
        private Label lblDataFile;
        private Label lblResponseFile;
        private FileBrowser browserResponseFile;
        private ContextMenuStrip menuData;
        private ToolStripMenuItem menuDataBrowse;
        private ToolStripMenuItem menuDataEdit;
        private ToolStripMenuItem menuDataSummary;
        private ContextMenuStrip menuResponse;
        private ToolStripMenuItem menuResponseBrowse;
        private ToolStripMenuItem menuResponseEdit;
        private GroupPanel groupDataInfo;
        private ToolStripMenuItem menuDataExtract;
        private ComboBox cbNoneOption;
        private Label lblNoneType;
        private Label lblResponseType;
        private ComboBox cbResponseType;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a CBCDataFileView object.
        /// </summary>
        public CBCDataFileView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stores the model first, because setting a radio button or combo selection below fires
        /// its handler, which writes the same value back to DataInfo.
        /// </summary>
        public void Initialize(ICBCData data)
        {
            DataInfo = data;

            // Checking a radio runs its CheckedChanged handler, which re-applies the layout and
            // resizes; a file type outside the three cases checks nothing and leaves the designer
            // layout.
            switch (DataInfo.GetFileType())
            {
                case DataFileTypes.LegacyCho: rdLegacyCho.Checked = true; break;
                case DataFileTypes.SingleCSV: rdSingleCSV.Checked = true; break;
                case DataFileTypes.DualCSV: rdDualCSV.Checked = true; break;
            }

            browserDataFile.FileName = DataInfo.GetDataFile();
            browserResponseFile.FileName = DataInfo.GetRespondentFile();

            // Combo indices follow the item order set in InitializeComponent: 0 discrete choice, 1
            // chip allocation, 2 best/worst; an unmatched value leaves the selection as it was.
            switch (DataInfo.GetResponseType())
            {
                case ChoiceTaskResponseType.DiscreteChoice:
                    cbResponseType.SelectedIndex = 0;
                    break;
                case ChoiceTaskResponseType.ChipAllocation:
                    cbResponseType.SelectedIndex = 1;
                    break;
                case ChoiceTaskResponseType.BestWorst:
                    cbResponseType.SelectedIndex = 2;
                    break;
                default:
                    break;
            }
            // Same index mapping as the response type: 0 no none option, 1 single none, 2 dual
            // none.
            switch (DataInfo.GetNoneOption())
            {
                case ChoiceTaskNoneOption.None:
                    cbNoneOption.SelectedIndex = 0;
                    break;
                case ChoiceTaskNoneOption.SingleNone:
                    cbNoneOption.SelectedIndex = 1;
                    break;
                case ChoiceTaskNoneOption.DualNone:
                    cbNoneOption.SelectedIndex = 2;
                    break;
                default:
                    break;
            }
        }

        #region Events Handling

        /// <summary>
        /// Handles the CheckedChanged event of the rdLegacyCho control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void rdLegacyCho_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button losing its check and the one gaining it, so
            // only the newly checked button acts.
            if (rdLegacyCho.Checked)
            {
                DataInfo.SetFileType(DataFileTypes.LegacyCho);

                lblDataFile.Visible = true;
                lblDataFile.Text = "Data file";

                browserDataFile.Visible = true;
                // The filter comes from the model for this layout, replacing whatever the previous
                // layout set.
                browserDataFile.FileFilter = DataInfo.GetFileFilter(DataFileTypes.LegacyCho);
                // The legacy layout is the only one where summary and extract follow the file's
                // validity; the other layouts force them off.
                menuDataEdit.Enabled = browserDataFile.IsValid;
                menuDataSummary.Enabled = browserDataFile.IsValid;
                menuDataExtract.Enabled = browserDataFile.IsValid;
                // The legacy layout uses one file, so the response row and the
                // additional-information group are hidden.
                lblResponseFile.Visible = false;
                browserResponseFile.Visible = false;
                groupDataInfo.Visible = false;

                // With the designer positions the data browser ends at 96 + 20 = 116, so Height
                // becomes 117; from the designer height of 245 the event reports -128.
                var height = Height;
                Height = browserDataFile.Bottom + 1;
                HeightChanged?.Invoke(this, Height - height);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rdSingleCSV control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void rdSingleCSV_CheckedChanged(object sender, EventArgs e)
        {
            if (rdSingleCSV.Checked)
            {
                // Same single-file layout as legacy, except summary and extract stay disabled
                // whatever file is chosen.
                DataInfo.SetFileType(DataFileTypes.SingleCSV);

                lblDataFile.Visible = true;
                lblDataFile.Text = "Data file";

                browserDataFile.Visible = true;
                browserDataFile.FileFilter = DataInfo.GetFileFilter(DataFileTypes.SingleCSV);
                menuDataEdit.Enabled = browserDataFile.IsValid;
                menuDataSummary.Enabled = false;
                menuDataExtract.Enabled = false;
                lblResponseFile.Visible = false;
                browserResponseFile.Visible = false;
                groupDataInfo.Visible = false;

                var height = Height;
                Height = browserDataFile.Bottom + 1;
                HeightChanged?.Invoke(this, Height - height);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rdDualCSV control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void rdDualCSV_CheckedChanged(object sender, EventArgs e)
        {
            if (rdDualCSV.Checked)
            {
                // The only layout that shows the response file row and the response type and none
                // option settings.
                DataInfo.SetFileType(DataFileTypes.DualCSV);

                lblDataFile.Visible = true;
                // In this layout the first file is the design, so only the label changes; the same
                // browser and model field are used.
                lblDataFile.Text = "Design file";

                browserDataFile.Visible = true;
                browserDataFile.FileFilter = DataInfo.GetFileFilter(DataFileTypes.DualCSV);
                menuDataEdit.Enabled = browserDataFile.IsValid;
                menuDataSummary.Enabled = false;
                menuDataExtract.Enabled = false;
                lblResponseFile.Visible = true;
                browserResponseFile.Visible = true;
                // The response browser gets the same dual-CSV filter, replacing its designer
                // default.
                browserResponseFile.FileFilter = DataInfo.GetFileFilter(DataFileTypes.DualCSV);
                menuResponseEdit.Enabled = browserResponseFile.IsValid;
                groupDataInfo.Visible = true;
                // The group sits 5 px below the response browser: with designer values 138 + 20 +
                // 5 = 163, so Height becomes 163 + 80 = 243, a change of +126 from the legacy
                // height of 117.
                groupDataInfo.Top = browserResponseFile.Bottom + 5;

                var height = Height;
                Height = groupDataInfo.Bottom;
                HeightChanged?.Invoke(this, Height - height);
            }
        }

        /// <summary>
        /// Handles the FileNameChanged event of the browserDataFile control.
        /// </summary>
        /// <param name="strFileName">Name of the file.</param>
        private void browserDataFile_FileNameChanged(string strFileName)
        {
            // The model is updated before the event is raised, so subscribers reading DataInfo
            // already see the new name.
            DataInfo.SetDataFile(strFileName);

            DataFileChanged?.Invoke(DataInfo.GetFileType(), strFileName, DataInfo.GetRespondentFile());

            menuDataEdit.Enabled = browserDataFile.IsValid;

            // Summary and extract track validity only in the legacy layout; in the CSV layouts
            // they keep the disabled state set when the layout was chosen.
            if (rdLegacyCho.Checked)
            {
                menuDataSummary.Enabled = browserDataFile.IsValid;
                menuDataExtract.Enabled = browserDataFile.IsValid;
            }
        }

        /// <summary>
        /// Handles the FileNameChanged event of the browserResponseFile control.
        /// </summary>
        /// <param name="strFileName">Name of the file.</param>
        private void browserResponseFile_FileNameChanged(string strFileName)
        {
            // Response file changes update the model and the edit item but raise no
            // DataFileChanged event.
            DataInfo.SetRespondentFile(strFileName);

            menuResponseEdit.Enabled = browserResponseFile.IsValid;
        }

        /// <summary>
        /// Handles the Click event of the menuDataBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuDataBrowse_Click(object sender, EventArgs e)
        {
            // The Browse item opens the browser's own dialog, so a chosen file arrives through
            // browserDataFile_FileNameChanged.
            browserDataFile.Browse();
        }

        /// <summary>
        /// Handles the Click event of the menuDataEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuDataEdit_Click(object sender, EventArgs e)
        {
            var strFile = browserDataFile.FileName;

            // The edit item is enabled from IsValid, but existence is checked again at click time;
            // with no subscriber the click does nothing.
            if (strFile.Length > 0 && File.Exists(strFile) && EditDataFile != null)
            {
                EditDataFile(strFile);
            }
        }

        /// <summary>
        /// Handles the Click event of the menuDataSummary control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuDataSummary_Click(object sender, EventArgs e)
        {
            var strFile = browserDataFile.FileName;

            // Only reachable in the legacy layout, where this item can be enabled.
            if (strFile.Length > 0 && File.Exists(strFile) && SummaryDataFile != null)
            {
                SummaryDataFile(strFile);
            }
        }

        /// <summary>
        /// Handles the Click event of the menuResponseBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuResponseBrowse_Click(object sender, EventArgs e)
        {
            browserResponseFile.Browse();
        }

        /// <summary>
        /// Handles the Click event of the menuResponseEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuResponseEdit_Click(object sender, EventArgs e)
        {
            var strFile = browserResponseFile.FileName;

            // Same checks as the data file edit, applied to the response file path.
            if (strFile.Length > 0 && File.Exists(strFile) && EditResponseFile != null)
            {
                EditResponseFile(strFile);
            }
        }

        /// <summary>
        /// Handles the Click event of the menuDataExtract control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void menuDataExtract_Click(object sender, EventArgs e)
        {
            var strFile = browserDataFile.FileName;

            // Like summary, this item is enabled only in the legacy layout.
            if (strFile.Length > 0 && File.Exists(strFile) && ExtractDemographics != null)
            {
                ExtractDemographics(strFile);
            }
        }

        ///<summary>
        /// Handles the ResponseType combo click event.
        /// </summary>
        private void cbResponseType_SelectedIndexChanged(object sender, EventArgs e)
        { 
            // In the legacy layout the group is hidden and combo changes are ignored, so the
            // model's response type is left unchanged.
            if (rdLegacyCho.Checked)
                return;
            // An index of -1, meaning no selection, matches no case and changes nothing.
            switch (cbResponseType.SelectedIndex)
            {
                case 0: //DiscreteChoice
                    DataInfo.SetResponseType(ChoiceTaskResponseType.DiscreteChoice);
                    break;
                case 1: //ChipAllocation
                    DataInfo.SetResponseType(ChoiceTaskResponseType.ChipAllocation);

                    break;
                case 2: //BestWorst
                    DataInfo.SetResponseType(ChoiceTaskResponseType.BestWorst);
                    break;
            }
        }

        ///<summary>
        /// Handles the NoneOption combo click event.
        /// </summary>
        private void cbNoneOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // As with the response type, the none option is not written while the legacy layout is
            // selected.
            if (rdLegacyCho.Checked)
                return;
            switch (cbNoneOption.SelectedIndex)
            {
                case 0: //No none option
                    DataInfo.SetNoneOption(ChoiceTaskNoneOption.None);
                    break;
                case 1: //Single None Option
                    DataInfo.SetNoneOption(ChoiceTaskNoneOption.SingleNone);

                    break;
                case 2: //Dual None Option
                    DataInfo.SetNoneOption(ChoiceTaskNoneOption.DualNone);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the two context menus, which were created with it as their
            // container, so disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rdLegacyCho = new System.Windows.Forms.RadioButton();
            this.rdSingleCSV = new System.Windows.Forms.RadioButton();
            this.rdDualCSV = new System.Windows.Forms.RadioButton();
            this.lblLayout = new System.Windows.Forms.Label();
            this.menuData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuDataBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDataExtract = new System.Windows.Forms.ToolStripMenuItem();
            this.lblDataFile = new System.Windows.Forms.Label();
            this.lblResponseFile = new System.Windows.Forms.Label();
            this.menuResponse = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuResponseBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuResponseEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.groupDataInfo = new GroupPanel();
            this.browserDataFile = new FileBrowser();
            this.browserResponseFile = new FileBrowser();
            this.cbNoneOption = new System.Windows.Forms.ComboBox();
            this.lblNoneType = new System.Windows.Forms.Label();
            this.lblResponseType = new System.Windows.Forms.Label();
            this.cbResponseType = new System.Windows.Forms.ComboBox();
            this.menuData.SuspendLayout();
            this.menuResponse.SuspendLayout();
            this.groupDataInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdLegacyCho
            // 
            this.rdLegacyCho.AutoSize = true;
            this.rdLegacyCho.Location = new System.Drawing.Point(6, 16);
            this.rdLegacyCho.Margin = new System.Windows.Forms.Padding(15, 3, 15, 0);
            this.rdLegacyCho.Name = "rdLegacyCho";
            this.rdLegacyCho.Size = new System.Drawing.Size(154, 17);
            this.rdLegacyCho.TabIndex = 0;
            this.rdLegacyCho.TabStop = true;
            this.rdLegacyCho.Text = "BRASATEC CHO/CHS layout";
            this.rdLegacyCho.UseVisualStyleBackColor = true;
            this.rdLegacyCho.CheckedChanged += new System.EventHandler(this.rdLegacyCho_CheckedChanged);
            // 
            // rdSingleCSV
            // 
            this.rdSingleCSV.AutoSize = true;
            this.rdSingleCSV.Location = new System.Drawing.Point(6, 36);
            this.rdSingleCSV.Margin = new System.Windows.Forms.Padding(3, 3, 15, 0);
            this.rdSingleCSV.Name = "rdSingleCSV";
            this.rdSingleCSV.Size = new System.Drawing.Size(129, 17);
            this.rdSingleCSV.TabIndex = 1;
            this.rdSingleCSV.TabStop = true;
            this.rdSingleCSV.Text = "CSV layout (single file)";
            this.rdSingleCSV.UseVisualStyleBackColor = true;
            this.rdSingleCSV.CheckedChanged += new System.EventHandler(this.rdSingleCSV_CheckedChanged);
            // 
            // rdDualCSV
            // 
            this.rdDualCSV.AutoSize = true;
            this.rdDualCSV.Location = new System.Drawing.Point(6, 56);
            this.rdDualCSV.Name = "rdDualCSV";
            this.rdDualCSV.Size = new System.Drawing.Size(193, 17);
            this.rdDualCSV.TabIndex = 2;
            this.rdDualCSV.TabStop = true;
            this.rdDualCSV.Text = "CSV layout (design & response files)";
            this.rdDualCSV.UseMnemonic = false;
            this.rdDualCSV.UseVisualStyleBackColor = true;
            this.rdDualCSV.CheckedChanged += new System.EventHandler(this.rdDualCSV_CheckedChanged);
            // 
            // lblLayout
            // 
            this.lblLayout.AutoSize = true;
            this.lblLayout.Location = new System.Drawing.Point(0, 0);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Size = new System.Drawing.Size(65, 13);
            this.lblLayout.TabIndex = 3;
            this.lblLayout.Text = "Data format:";
            // 
            // menuData
            // 
            this.menuData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDataBrowse,
            this.menuDataEdit,
            this.menuDataSummary,
            this.menuDataExtract});
            this.menuData.Name = "menuData";
            this.menuData.Size = new System.Drawing.Size(237, 92);
            // 
            // menuDataBrowse
            // 
            this.menuDataBrowse.Name = "menuDataBrowse";
            this.menuDataBrowse.Size = new System.Drawing.Size(236, 22);
            this.menuDataBrowse.Text = "&Browse...";
            this.menuDataBrowse.Click += new System.EventHandler(this.menuDataBrowse_Click);
            // 
            // menuDataEdit
            // 
            this.menuDataEdit.Name = "menuDataEdit";
            this.menuDataEdit.Size = new System.Drawing.Size(236, 22);
            this.menuDataEdit.Text = "&View/Edit...";
            this.menuDataEdit.Click += new System.EventHandler(this.menuDataEdit_Click);
            // 
            // menuDataSummary
            // 
            this.menuDataSummary.Name = "menuDataSummary";
            this.menuDataSummary.Size = new System.Drawing.Size(236, 22);
            this.menuDataSummary.Text = "&Summary...";
            this.menuDataSummary.Click += new System.EventHandler(this.menuDataSummary_Click);
            // 
            // menuDataExtract
            // 
            this.menuDataExtract.Name = "menuDataExtract";
            this.menuDataExtract.Size = new System.Drawing.Size(236, 22);
            this.menuDataExtract.Text = "&Extract Demographics to CSV...";
            this.menuDataExtract.Click += new System.EventHandler(this.menuDataExtract_Click);
            // 
            // lblDataFile
            // 
            this.lblDataFile.AutoSize = true;
            this.lblDataFile.Location = new System.Drawing.Point(0, 83);
            this.lblDataFile.Name = "lblDataFile";
            this.lblDataFile.Size = new System.Drawing.Size(46, 13);
            this.lblDataFile.TabIndex = 5;
            this.lblDataFile.Text = "Data file";
            // 
            // lblResponseFile
            // 
            this.lblResponseFile.AutoSize = true;
            this.lblResponseFile.Location = new System.Drawing.Point(0, 122);
            this.lblResponseFile.Name = "lblResponseFile";
            this.lblResponseFile.Size = new System.Drawing.Size(71, 13);
            this.lblResponseFile.TabIndex = 7;
            this.lblResponseFile.Text = "Response file";
            // 
            // menuResponse
            // 
            this.menuResponse.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuResponseBrowse,
            this.menuResponseEdit});
            this.menuResponse.Name = "menuAction";
            this.menuResponse.Size = new System.Drawing.Size(134, 48);
            // 
            // menuResponseBrowse
            // 
            this.menuResponseBrowse.Name = "menuResponseBrowse";
            this.menuResponseBrowse.Size = new System.Drawing.Size(133, 22);
            this.menuResponseBrowse.Text = "&Browse...";
            this.menuResponseBrowse.Click += new System.EventHandler(this.menuResponseBrowse_Click);
            // 
            // menuResponseEdit
            // 
            this.menuResponseEdit.Name = "menuResponseEdit";
            this.menuResponseEdit.Size = new System.Drawing.Size(133, 22);
            this.menuResponseEdit.Text = "&View/Edit...";
            this.menuResponseEdit.Click += new System.EventHandler(this.menuResponseEdit_Click);
            // 
            // groupDataInfo
            // 
            this.groupDataInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDataInfo.BackColor = System.Drawing.SystemColors.Window;
            this.groupDataInfo.Controls.Add(this.cbNoneOption);
            this.groupDataInfo.Controls.Add(this.lblNoneType);
            this.groupDataInfo.Controls.Add(this.lblResponseType);
            this.groupDataInfo.Controls.Add(this.cbResponseType);
            this.groupDataInfo.EndColor = System.Drawing.SystemColors.Window;
            this.groupDataInfo.Location = new System.Drawing.Point(0, 165);
            this.groupDataInfo.Name = "groupDataInfo";
            this.groupDataInfo.ShowClose = false;
            this.groupDataInfo.Size = new System.Drawing.Size(600, 80);
            this.groupDataInfo.StartColor = System.Drawing.SystemColors.Window;
            this.groupDataInfo.TabIndex = 9;
            this.groupDataInfo.TabStop = false;
            this.groupDataInfo.Text = "Additional data file information";
            // 
            // browserDataFile
            // 
            this.browserDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserDataFile.BrowseButtonText = "Browse...";
            this.browserDataFile.BrowseDialogTitle = "Select data file";
            this.browserDataFile.ContextMenuStrip = this.menuData;
            this.browserDataFile.DefaultFolder = "";
            this.browserDataFile.ErrorColor = System.Drawing.Color.Red;
            this.browserDataFile.FileFilter = "";
            this.browserDataFile.FileMustExist = true;
            this.browserDataFile.FileName = "";
            this.browserDataFile.FileNotFoundText = "The file does not exist.";
            this.browserDataFile.InvalidCharactersText = "The filename has invalid characters (." +
    "";
            this.browserDataFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDataFile.Location = new System.Drawing.Point(0, 96);
            this.browserDataFile.Margin = new System.Windows.Forms.Padding(0);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.ShowContextMenuSplit = true;
            this.browserDataFile.Size = new System.Drawing.Size(600, 20);
            this.browserDataFile.TabIndex = 4;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserDataFile.FileNameChanged += new BRASATEC.Application.FileOperationHandler(this.browserDataFile_FileNameChanged);
            // 
            // browserResponseFile
            // 
            this.browserResponseFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserResponseFile.BrowseButtonText = "Browse...";
            this.browserResponseFile.BrowseDialogTitle = "Select response file";
            this.browserResponseFile.ContextMenuStrip = this.menuResponse;
            this.browserResponseFile.DefaultFolder = "";
            this.browserResponseFile.ErrorColor = System.Drawing.Color.Red;
            this.browserResponseFile.FileFilter = "CSV Files (*.csv)|*.csv";
            this.browserResponseFile.FileMustExist = true;
            this.browserResponseFile.FileName = "";
            this.browserResponseFile.FileNotFoundText = "The file does not exist.";
            this.browserResponseFile.InvalidCharactersText = "The filename has invalid characters (." +
    "";
            this.browserResponseFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserResponseFile.Location = new System.Drawing.Point(0, 138);
            this.browserResponseFile.Name = "browserResponseFile";
            this.browserResponseFile.ShowContextMenuSplit = true;
            this.browserResponseFile.Size = new System.Drawing.Size(600, 20);
            this.browserResponseFile.TabIndex = 6;
            this.browserResponseFile.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserResponseFile.FileNameChanged += new BRASATEC.Application.FileOperationHandler(this.browserResponseFile_FileNameChanged);
            // 
            // cbNoneOption
            // 
            this.cbNoneOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNoneOption.FormattingEnabled = true;
            this.cbNoneOption.Items.AddRange(new object[] {
            "A \'none\' option is not included",
            "A \'none\' option is included",
            "A \'dual response none\' option is included"});
            this.cbNoneOption.Location = new System.Drawing.Point(91, 50);
            this.cbNoneOption.Name = "cbNoneOption";
            this.cbNoneOption.Size = new System.Drawing.Size(300, 21);
            this.cbNoneOption.TabIndex = 17;
            this.cbNoneOption.SelectedIndexChanged += new System.EventHandler(this.cbNoneOption_SelectedIndexChanged);
            // 
            // lblNoneType
            // 
            this.lblNoneType.AutoSize = true;
            this.lblNoneType.Location = new System.Drawing.Point(3, 53);
            this.lblNoneType.Name = "lblNoneType";
            this.lblNoneType.Size = new System.Drawing.Size(67, 13);
            this.lblNoneType.TabIndex = 16;
            this.lblNoneType.Text = "None Option";
            // 
            // lblResponseType
            // 
            this.lblResponseType.AutoSize = true;
            this.lblResponseType.Location = new System.Drawing.Point(3, 26);
            this.lblResponseType.Name = "lblResponseType";
            this.lblResponseType.Size = new System.Drawing.Size(82, 13);
            this.lblResponseType.TabIndex = 15;
            this.lblResponseType.Text = "Response Type";
            // 
            // cbResponseType
            // 
            this.cbResponseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResponseType.FormattingEnabled = true;
            this.cbResponseType.Items.AddRange(new object[] {
            "Discrete choice (single response per task)",
            "Chip allocation (response for each concept)",
            "Best/Worst (best and worst responses for each task)"});
            this.cbResponseType.Location = new System.Drawing.Point(91, 23);
            this.cbResponseType.Name = "cbResponseType";
            this.cbResponseType.Size = new System.Drawing.Size(300, 21);
            this.cbResponseType.TabIndex = 14;
            this.cbResponseType.SelectedIndexChanged += new System.EventHandler(this.cbResponseType_SelectedIndexChanged);
            // 
            // CBCDataFileView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupDataInfo);
            this.Controls.Add(this.browserDataFile);
            this.Controls.Add(this.lblResponseFile);
            this.Controls.Add(this.browserResponseFile);
            this.Controls.Add(this.lblDataFile);
            this.Controls.Add(this.lblLayout);
            this.Controls.Add(this.rdDualCSV);
            this.Controls.Add(this.rdSingleCSV);
            this.Controls.Add(this.rdLegacyCho);
            this.Name = "CBCDataFileView";
            this.Size = new System.Drawing.Size(600, 245);
            this.menuData.ResumeLayout(false);
            this.menuResponse.ResumeLayout(false);
            this.groupDataInfo.ResumeLayout(false);
            this.groupDataInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
