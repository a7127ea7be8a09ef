using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// Represents a control the user can use to browse for a folder.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    [ExcludeFromCodeCoverage]
    [DefaultEvent("FolderChanged")]
    public class FolderBrowser : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The textbox holding the folder.
        /// </summary>
        private TextBox txtFolder;

        /// <summary>
        /// The button used to browse for the folder.
        /// </summary>
        private Button btBrowse;

        /// <summary>
        /// The dialog used to browse for the folder.
        /// </summary>
        private FolderBrowserDialog dlgSelectFolder;

        /// <summary>
        /// The layout table holding the textbox and the button.
        /// </summary>
        private TableLayoutPanel table;

        /// <summary>
        /// Called when [folder changed].
        /// </summary>
        public event Action<string> FolderChanged;

        /// <summary>
        /// Occurs when the control is clicked.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            // Subscribing to the control and both children means a click anywhere on it reaches
            // the handler. Remove must mirror add.
            add
            {
                base.MouseClick += value;
                txtFolder.MouseClick += value;
                btBrowse.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                txtFolder.MouseClick -= value;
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
        /// Gets or sets the title description of the FolderBrowser dialog.
        /// </summary>
        public string BrowseDialogTitle
        {
            get { return dlgSelectFolder.Description; }
            set { dlgSelectFolder.Description = value; }
        }

        /// <summary>
        /// Gets or sets the folder specified by the user.
        /// </summary>
        public string Folder
        {
            get { return txtFolder.Text; }
            // Setting the text here or typing in the box does not raise FolderChanged and performs
            // no validation.
            set { txtFolder.Text = value; }
        }

        /// <summary>
        /// Gets or sets the default folder.
        /// </summary>
        public string DefaultFolder
        {
            // Backed by the dialog's SelectedPath, so after a successful browse this returns the
            // folder just chosen, not the value first set.
            get { return dlgSelectFolder.SelectedPath; }
            set { dlgSelectFolder.SelectedPath = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderBrowser"/> class.
        /// </summary>
        public FolderBrowser()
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
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) => base.SetBoundsCore(x, y, width, Math.Max(btBrowse.Height, txtFolder.Height), specified);

        /// <summary>
        /// Handles the Click event of the btBrowse control.
        /// It uses a FolderBrowser to browse for the folder.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btBrowse_Click(object sender, EventArgs e)
        {
            // FolderChanged is raised only after the dialog closes with OK. Edits typed into the
            // text box never raise it.
            if (dlgSelectFolder.ShowDialog() == DialogResult.OK)
            {
                txtFolder.Text = dlgSelectFolder.SelectedPath;
                FolderChanged?.Invoke(txtFolder.Text);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates a container here, so components stays null; the
            // child controls are disposed by base.Dispose.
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
            txtFolder = new TextBox();
            btBrowse = new Button();
            dlgSelectFolder = new FolderBrowserDialog();
            table = new TableLayoutPanel();
            table.SuspendLayout();
            SuspendLayout();
            // 
            // txtFolder
            // 
            txtFolder.Dock = DockStyle.Fill;
            txtFolder.Location = new System.Drawing.Point(0, 0);
            txtFolder.Margin = new Padding(0);
            txtFolder.Multiline = true;
            txtFolder.Name = "txtFolder";
            txtFolder.Size = new System.Drawing.Size(419, 24);
            txtFolder.TabIndex = 0;
            // 
            // btBrowse
            // 
            btBrowse.AutoSize = true;
            btBrowse.Dock = DockStyle.Fill;
            btBrowse.Location = new System.Drawing.Point(425, 0);
            btBrowse.Margin = new Padding(6, 0, 0, 0);
            btBrowse.Name = "btBrowse";
            btBrowse.Size = new System.Drawing.Size(75, 24);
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
            table.Controls.Add(txtFolder, 0, 0);
            table.Dock = DockStyle.Fill;
            table.Location = new System.Drawing.Point(0, 0);
            table.Name = "table";
            table.RowCount = 1;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Size = new System.Drawing.Size(500, 24);
            table.TabIndex = 2;
            // 
            // FolderBrowser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(table);
            Name = "FolderBrowser";
            Size = new System.Drawing.Size(500, 24);
            table.ResumeLayout(false);
            table.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
