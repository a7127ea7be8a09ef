using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.IO;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Provides a consistent control for displaying a CSV filename and allowing
    /// a user to browse for it.
    /// </summary>
    public partial class CSVFileView : UserControl
    {
        private void lblDescription_SizeChanged(object sender, EventArgs e)
        {
            // The label wraps, so its height changes with the width. For example, a 13-pixel label
            // puts the browser at 16; a 20-pixel browser then ends at 36, making the control 37
            // high.
            browserDataFile.Top = lblDescription.Bottom + 3;
            this.Height = browserDataFile.Bottom + 1;
        }
        /// <summary>
        /// Occurs when the filename changes.
        /// </summary>
        public event FileOperationHandler FileNameChanged
        {
            // Subscriptions are forwarded straight to the inner browser.
            add { browserDataFile.FileNameChanged += value; }
            remove { browserDataFile.FileNameChanged -= value; }
        }
        /// <summary>
        /// Occurs when the user clicks in the control.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            // This hides the base event. Handlers attached through a Control-typed reference bind
            // only to the base event and miss clicks on the label and browser.
            add
            {
                base.MouseClick += value;
                lblDescription.MouseClick += value;
                browserDataFile.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                lblDescription.MouseClick -= value;
                browserDataFile.MouseClick -= value;
            }
        }

        /// <summary>
        /// Gets or sets the description text.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            // The designer attributes make the description text show in the designer and be saved
            // there.
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }
        /// <summary>
        /// Gets or sets the data filename.
        /// </summary>
        public string DataFile
        {
            get { return browserDataFile.FileName; }
            set { browserDataFile.FileName = value; }
        }

        /// <summary>
        /// Gets or sets the default folder to open for the data file.
        /// </summary>
        public string DefaultFolder
        {
            get { return browserDataFile.DefaultFolder; }
            set { browserDataFile.DefaultFolder = value; }
        }

        /// <summary>
        /// Gets whether the current data file is valid.
        /// </summary>
        public bool IsValidDataFile
        {
            // Validity is decided entirely by the browser.
            get { return browserDataFile.IsValid; }
        }
        /// <summary>
        /// Initializes the control.
        /// </summary>
        public CSVFileView()
        {
            InitializeComponent();
            // This replaces the empty filter set by the designer.
            browserDataFile.FileFilter = CSVFile.FileFilter;
            // Applies the same layout as the size-changed handler to the initial label size.
            browserDataFile.Top = lblDescription.Bottom + 3;
            this.Height = browserDataFile.Bottom + 1;
        }
    }
}
