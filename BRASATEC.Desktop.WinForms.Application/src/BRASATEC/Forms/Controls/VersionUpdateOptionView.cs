using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Represents a view the user can use to select a version check option.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    [ExcludeFromCodeCoverage]
    public class VersionUpdateOptionView : UserControl
    {
        /// <summary>
        /// The combo box holding the version check options.
        /// </summary>
        private ComboBox cbOptions;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Backing Control
        /// </summary>
        private Label lblText;

        /// <summary>
        /// The layout table holding the label and the combo box.
        /// </summary>
        private TableLayoutPanel table;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionUpdateOptionView"/> class.
        /// </summary>
        public VersionUpdateOptionView()
        {
            InitializeComponent();

            // Selecting the first entry here keeps the Option getter from reaching its default
            // branch before the user picks anything, so a new view reports
            // CheckForNewVersionsAndUpdates.
            cbOptions.SelectedIndex = 0;
        }

        /// <summary>
        /// Gets the version check option selected in the UI.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VersionCheckOptions Option
        {
            get
            {
                // Index order must match the item order added in InitializeComponent: 0 "New
                // versions + updates", 1 "Updates only", 2 "Don't check for updates". Reordering
                // the items means changing both switches.
                switch (cbOptions.SelectedIndex)
                {
                    case 0:
                        return VersionCheckOptions.Latest;

                    case 1:
                        return VersionCheckOptions.Update;

                    case 2:
                        return VersionCheckOptions.Disable;

                    default:
                        // Reached when SelectedIndex is -1, which means nothing is selected, or
                        // when it points at an item beyond the three mapped here.
                        throw new Exception("The selected index is invalid.");
                }
            }
            set
            {
                // With DropDownList style the user cannot type free text, so SelectedIndex alone
                // carries the choice.
                switch (value)
                {
                    case VersionCheckOptions.Latest:
                        cbOptions.SelectedIndex = 0;
                        break;

                    case VersionCheckOptions.Update:
                        cbOptions.SelectedIndex = 1;
                        break;

                    case VersionCheckOptions.Disable:
                        cbOptions.SelectedIndex = 2;
                        break;

                    default:
                        // Reached for values outside the three named options, for example an
                        // integer cast to VersionCheckOptions.
                        throw new Exception("The selected option is invalid.");
                }
            }
        }

        /// <summary>
        /// Performs the work of setting the specified bounds of this control.
        /// We have control over the height that is set here.
        /// </summary>
        /// <param name="x">The new <see cref="P:System.Windows.Forms.Control.Left" /> property value of the control.</param>
        /// <param name="y">The new <see cref="P:System.Windows.Forms.Control.Top" /> property value of the control.</param>
        /// <param name="width">The new <see cref="P:System.Windows.Forms.Control.Width" /> property value of the control.</param>
        /// <param name="height">The new <see cref="P:System.Windows.Forms.Control.Height" /> property value of the control.</param>
        /// <param name="specified">A bitwise combination of the <see cref="T:System.Windows.Forms.BoundsSpecified" /> values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) => base.SetBoundsCore(x, y, width, cbOptions.Height, specified);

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
            cbOptions = new ComboBox();
            lblText = new Label();
            table = new TableLayoutPanel();
            table.SuspendLayout();
            SuspendLayout();
            // 
            // cbOptions
            // 
            cbOptions.Dock = DockStyle.Fill;
            cbOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            cbOptions.FormattingEnabled = true;
            cbOptions.Items.AddRange(new object[] { "New versions + updates", "Updates only", "Don't check for updates" });
            cbOptions.Location = new System.Drawing.Point(107, 0);
            cbOptions.Margin = new Padding(0);
            cbOptions.Name = "cbOptions";
            cbOptions.Size = new System.Drawing.Size(218, 21);
            cbOptions.TabIndex = 0;
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.Location = new System.Drawing.Point(0, 3);
            lblText.Margin = new Padding(0, 3, 0, 0);
            lblText.Name = "lblText";
            lblText.Size = new System.Drawing.Size(107, 13);
            lblText.TabIndex = 1;
            lblText.Text = "On startup, check for";
            lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // table
            // 
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(cbOptions, 1, 0);
            table.Controls.Add(lblText, 0, 0);
            table.Dock = DockStyle.Fill;
            table.Location = new System.Drawing.Point(0, 0);
            table.Name = "table";
            table.RowCount = 1;
            table.RowStyles.Add(new RowStyle());
            table.Size = new System.Drawing.Size(325, 21);
            table.TabIndex = 2;
            // 
            // VersionUpdateOptionView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(table);
            Name = "VersionUpdateOptionView";
            Size = new System.Drawing.Size(325, 21);
            table.ResumeLayout(false);
            table.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
