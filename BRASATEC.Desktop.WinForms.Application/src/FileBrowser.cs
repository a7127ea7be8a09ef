using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Represents a user control that can be used to enter a filename.
    /// It has a textbox and a button used to browse for the filename.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    [ExcludeFromCodeCoverage]
    [DefaultEvent("FileNameChanged")]
    public class FileBrowser : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The textbox holding the filename.
        /// </summary>
        private TextBox txtFileName;

        /// <summary>
        /// The button used to browse for the file.
        /// </summary>
        private DropDownButton btBrowse;

        /// <summary>
        /// The dialog used to browse for the file.
        /// </summary>
        private OpenFileDialog dlgOpenFile;

        /// <summary>
        /// The tooltip showing validation messages.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// The layout table holding the textbox and the button.
        /// </summary>
        private TableLayoutPanel table;

        /// <summary>
        /// Occurs when [file name changed].
        /// </summary>
        public event Action<string> FileNameChanged;
        /// <summary>
        /// Occurs when the control is clicked.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            // Subscribing to the control and both children means a click anywhere on it reaches
            // the handler. Remove must mirror add exactly.
            add
            {
                base.MouseClick += value;
                txtFileName.MouseClick += value;
                btBrowse.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                txtFileName.MouseClick -= value;
                btBrowse.MouseClick -= value;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the browse button.
        /// </summary>
        public string BrowseButtonText
        {
            get { return btBrowse.Text; }
            set { btBrowse.Text = value; }
        }

        /// <summary>
        /// Gets or sets the title of the Open File Dialog. Setting it here sets the internal dialog title.
        /// </summary>
        public string BrowseDialogTitle
        {
            get { return dlgOpenFile.Title; }
            set { dlgOpenFile.Title = value; }
        }

        /// <summary>
        /// Gets or sets the file filter used when the user browses for the file.
        /// </summary>
        public string FileFilter
        {
            get => dlgOpenFile.Filter;
            set
            {
                // A new filter can change whether the current name is valid, so the text is
                // revalidated. With empty text no check runs, and IsValid keeps its previous
                // value.
                if (dlgOpenFile.Filter != value)
                {
                    dlgOpenFile.Filter = value;
                    if (!string.IsNullOrEmpty(txtFileName.Text))
                    {
                        txtFileName_TextChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the file specified.
        /// </summary>
        public string FileName
        {
            get => txtFileName.Text;
            set => txtFileName.Text = value;
        }

        /// <summary>
        /// Gets or sets the initial folder used for the file browse dialog.
        /// </summary>
        public string DefaultFolder
        {
            get => dlgOpenFile.InitialDirectory;
            set => dlgOpenFile.InitialDirectory = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the file must exist.
        /// This is needed in case the file can be a new file.
        /// </summary>
        public bool FileMustExist
        {
            // This also switches the existence check in txtFileName_TextChanged on or off.
            get => dlgOpenFile.CheckFileExists;
            set => dlgOpenFile.CheckFileExists = value;
        }

        /// <summary>
        /// Gets or sets the text displayed when the file does not exist.
        /// </summary>
        public string FileNotFoundText { get; set; } = "The file does not exist.";

        /// <summary>
        /// Gets or sets the text displayed when the specified file is invalid.
        /// </summary>
        public string InvalidExtensionText { get; set; } = "The file does not have a correct extension.";

        /// <summary>
        /// Gets or sets the text displayed when the specified file has invalid characters.
        /// </summary>
        public string InvalidCharactersText { get; set; } = "The filename has invalid characters.";

        /// <summary>
        /// Gets or sets a value indicating whether to show the split button and the context menu strip.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowContextMenuSplit
        {
            get => btBrowse.ShowSplit;
            set => btBrowse.ShowSplit = value;
        }

        /// <summary>
        /// Gets or sets the ContextMenuStrip for the contorl.
        /// This is useful when using the split button.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            // Routed to the browse button, so the UserControl itself never holds this menu.
            get => btBrowse.ContextMenuStrip;
            set => btBrowse.ContextMenuStrip = value;
        }

        /// <summary>
        /// Gets a value indicating whether the text entered is valid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets or sets the color of the text when it is error free.
        /// </summary>
        public Color TextColor { get; set; } = SystemColors.WindowText;

        /// <summary>
        /// Gets or sets the color of the text when it is in error.
        /// </summary>
        public Color ErrorColor { get; set; } = Color.Red;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileBrowser"/> class.
        /// </summary>
        public FileBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Performs the work of setting the specified bounds of this control.
        /// We have control over the height that is set here.
        /// </summary>
        /// <param name="x">The new <see cref="Control.Left"/> property value of the control.</param>
        /// <param name="y">The new <see cref="Control.Top"/> property value of the control.</param>
        /// <param name="width">The new <see cref="Control.Width"/> property value of the control.</param>
        /// <param name="height">The new <see cref="Control.Height"/> property value of the control.</param>
        /// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) => base.SetBoundsCore(x, y, width, Math.Max(btBrowse.Height, txtFileName.Height), specified);

        /// <summary>
        /// Handles the Click event of the btBrowse control.
        /// It uses an OpenFileDialog to browse for the filename.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btBrowse_Click(object sender, EventArgs e)
        {
            // Assigning Text raises TextChanged, which validates and raises FileNameChanged. If
            // the chosen path equals the current text, neither happens.
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                txtFileName.Text = dlgOpenFile.FileName;
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtFileName control.
        /// This method performs validation of the text. It can make sure that the characters
        /// that are entered are valid Windows filename characters.
        /// It can check to ensure that the file exists or that the extension is correct.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // Checks run in order and later ones are skipped once one fails. The tooltip therefore
            // shows a single message, the first failure.
            bool isInError = false;
            // Clearing first means valid text leaves no stale message behind.
            toolTip.RemoveAll();
            // Whitespace-only text counts as no file.
            if (string.IsNullOrWhiteSpace(txtFileName.Text))
            {
                isInError = true;
                toolTip.SetToolTip(txtFileName, "No file has been specified.");
            }
            else
            {
                if (!FileHelpers.IsValidFileName(txtFileName.Text))
                {
                    isInError = true;
                    toolTip.SetToolTip(txtFileName, InvalidCharactersText);
                }
                // Existence is checked only when FileMustExist is set, so names for new files can
                // pass.
                if (!isInError && dlgOpenFile.CheckFileExists && !File.Exists(txtFileName.Text))
                {
                    isInError = true;
                    toolTip.SetToolTip(txtFileName, FileNotFoundText);
                }
                // A "*.*" pattern anywhere in the filter accepts any extension.
                if (!isInError && !IncludesFilter("*.*"))
                {
                    // Example: "C:\data\report.xlsx" gives "*.xlsx". A name with no extension
                    // gives "*", which matches only a literal "*" pattern.
                    var extension = string.Format("*{0}", Path.GetExtension(txtFileName.Text));
                    if (!IncludesFilter(extension))
                    {
                        isInError = true;
                        toolTip.SetToolTip(txtFileName, InvalidExtensionText);
                    }
                }
            }

            txtFileName.ForeColor = isInError ? ErrorColor : TextColor;
            IsValid = !isInError;
            // Raised on every change, valid or not; callers read IsValid to tell.
            FileNameChanged?.Invoke(txtFileName.Text);
        }

        /// <summary>
        /// Browses for a file by calling the btBrowse click event handler.
        /// </summary>
        public void Browse() => btBrowse_Click(this, EventArgs.Empty);

        /// <summary>
        /// Filter text alternates description and patterns, as in "Text
        /// (*.txt)|*.txt;*.log|All|*.*". Odd indices hold the patterns, so this checks "*.txt",
        /// "*.log" and "*.*". An empty filter accepts everything.
        /// </summary>
        private bool IncludesFilter(string strExt)
        {
            var strFilter = dlgOpenFile.Filter.ToLower();
            if (string.IsNullOrEmpty(strFilter))
                return true;

            var elements = strFilter.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // An odd count means a description without patterns. This exception propagates out of
            // txtFileName_TextChanged and the FileFilter setter.
            if (elements.Length % 2 == 1) throw new Exception("The file filter could not be parsed correctly.");

            for (var i = 1; i < elements.Length; i += 2)
            {
                var extensions = elements[i].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var extension in extensions)
                    if (string.Compare(extension.Trim(), strExt, true) == 0)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip too.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            txtFileName = new TextBox();
            btBrowse = new DropDownButton();
            dlgOpenFile = new OpenFileDialog();
            toolTip = new ToolTip(components);
            table = new TableLayoutPanel();
            table.SuspendLayout();
            SuspendLayout();
            // 
            // txtFileName
            // 
            txtFileName.Dock = DockStyle.Fill;
            txtFileName.Location = new Point(0, 0);
            txtFileName.Margin = new Padding(0);
            txtFileName.Multiline = true;
            txtFileName.Name = "txtFileName";
            txtFileName.Size = new Size(392, 24);
            txtFileName.TabIndex = 0;
            txtFileName.TextChanged += txtFileName_TextChanged;
            // 
            // btBrowse
            // 
            btBrowse.AutoSize = true;
            btBrowse.Dock = DockStyle.Fill;
            btBrowse.Location = new Point(398, 0);
            btBrowse.Margin = new Padding(6, 0, 0, 0);
            btBrowse.Name = "btBrowse";
            btBrowse.Size = new Size(102, 24);
            btBrowse.TabIndex = 1;
            btBrowse.Text = "Browse...";
            btBrowse.UseVisualStyleBackColor = true;
            btBrowse.Click += btBrowse_Click;
            // 
            // table
            // 
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle());
            table.Controls.Add(btBrowse, 1, 0);
            table.Controls.Add(txtFileName, 0, 0);
            table.Dock = DockStyle.Fill;
            table.Location = new Point(0, 0);
            table.Name = "table";
            table.RowCount = 1;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Size = new Size(500, 24);
            table.TabIndex = 2;
            // 
            // FileBrowser
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(table);
            Name = "FileBrowser";
            Size = new Size(500, 24);
            table.ResumeLayout(false);
            table.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
