/*
 * Shows a description label above a picker for a demographics CSV file and keeps the chosen path
 * in an IDemographicFileInfo. Initialize loads the stored path into the picker. Each later
 * FileNameChanged writes the new path back, raises DemographicFileChanged and enables the
 * context-menu Edit and Open actions only while the picker reports a valid file. Edit passes the
 * path to EditDemographicFile subscribers, while Open starts it through Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    [ExcludeFromCodeCoverage]
    public partial class DemographicFileView : UserControl
    {
        private IDemographicFileInfo _demographics;

        public DemographicFileView()
        {
            InitializeComponent();

            browserDemographicFile.FileFilter = "Comma-separated values (*.csv)|*.csv";

            // Stacks the picker 3 pixels under the label and sizes the control to end 1 pixel
            // below it. lblDescription_SizeChanged repeats this when the label wraps.
            browserDemographicFile.Top = lblDescription.Bottom + 3;
            
            Height = browserDemographicFile.Bottom + 1;
        }

        public event Action<string> DemographicFileChanged;
        public event Action<string> EditDemographicFile;

        /// <summary>
        /// Text maps to the label, so the description can be set in the designer.
        /// </summary>
        [Browsable( true )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        public override string Text
        {
            get { return this.lblDescription.Text; }
            set { this.lblDescription.Text = value; }
        }

        /// <summary>
        /// Must be called before the file name can change, because the change handler writes into
        /// _demographics.
        /// </summary>
        public void Initialize( IDemographicFileInfo demographics, string defaultfolder )
        {
            _demographics = demographics;

            browserDemographicFile.FileName = _demographics.DemographicsFile;
            browserDemographicFile.DefaultFolder = defaultfolder;

            // Disable menu items for Edit and OpenExcel when there is no valid filename
            menuActionEdit.Enabled = browserDemographicFile.IsValid;
            menuActionOpenExcel.Enabled = browserDemographicFile.IsValid;
        }

        private void browserDemographicFile_FileNameChanged( string strFileName )
        {
            _demographics.DemographicsFile = strFileName;

            if( DemographicFileChanged != null )
                DemographicFileChanged.Invoke( strFileName );

            // Disable menu items for Edit and OpenExcel when there is no valid filename
            menuActionEdit.Enabled = browserDemographicFile.IsValid;
            menuActionOpenExcel.Enabled = browserDemographicFile.IsValid;
        }

        private void menuActionBrowse_Click( object sender, EventArgs e )
        {
            browserDemographicFile.Browse();
        }

        private void menuActionEdit_Click( object sender, EventArgs e )
        {
            string file = browserDemographicFile.FileName;

            // Raised only for a non-empty path to an existing file with a subscriber attached;
            // otherwise the click does nothing.
            if( file.Length > 0 && File.Exists( file ) && EditDemographicFile != null )
            {
                EditDemographicFile.Invoke( file );
            }
        }

        private void menuActionOpenExcel_Click( object sender, EventArgs e )
        {
            string file = browserDemographicFile.FileName;

            if( file.Length > 0 && File.Exists( file ) )
            {
                System.Diagnostics.Process.Start( file );
            }
        }

        private void lblDescription_SizeChanged( object sender, EventArgs e )
        {
            browserDemographicFile.Top = lblDescription.Bottom + 3;

            Height = browserDemographicFile.Bottom + 1;
        }
    }
}
