using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Cbc;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Files.Readers.Cbc.LegacyCho;

namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    /// <summary>
    ///     A form that converts a .cho file to a .csv file.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChoToCSVConverterForm : Form
    {
        /// <summary>
        /// Nested here, so it is a distinct type from the delegate of the same name in
        /// ChoToChsConverterForm.
        /// </summary>
        public delegate void TextReportHandler(string strReport);

        #region Events

        /// <summary>
        /// Raised when the results of the conversion should be reported to the user.
        /// </summary>
        public event TextReportHandler ReportToUser;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChoToCSVConverterForm"/> class.
        /// </summary>
        public ChoToCSVConverterForm()
        {
            // InitializeComponent clears the browser's filter and default folder, so they are set
            // after it.
            this.InitializeComponent();

            //Set the default folder
            this.DefaultFolder  = Directory.GetCurrentDirectory();
            this.CurrentCulture = CultureInfo.CurrentCulture;

            this.browserCho.FileFilter = LegacyChoiceFileReader.ChoFileFilter;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Sets the default folder.
        /// </summary>
        public string DefaultFolder
        {
            set
            {
                this.browserCho.DefaultFolder = value;
            }
        }

        public CultureInfo CurrentCulture { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for when the Choice file name has changed.
        /// </summary>
        /// <param name="d">The new file name.</param>
        void Browser_FileNameChanged(string d)
        {
            // Begin stays disabled until a named source file passes the browser's validation.
            this.toolStripLabelBegin.Enabled = !String.IsNullOrEmpty(this.browserCho.FileName) && this.browserCho.IsValid;
        }

        /// <summary>
        /// Event handler for the Begin button.
        /// </summary>
        /// <param name="sender">The object that sent the E_Click event.</param>
        /// <param name="e">The event args from the E_Click event.</param>
        void Begin_Click(Object sender, EventArgs e)
        {
            String strMessage = String.Empty;

            try
            {
                //Get the source filename
                String strCho = this.browserCho.FileName;

                //Get the destination filename
                String strCsv = Path.ChangeExtension(strCho, ".csv");

                this.browserCho.Enabled = false;

                //Make the status strip progress bar visible
                this.toolStripProgress.Visible  = true;
                this.toolStripProgress.Style    = ProgressBarStyle.Marquee;

                this.toolStripLabelBegin.Visible    = false;
                this.toolStripLabelCancel.Visible   = false;

                // The output sits beside the source, so study.cho becomes study.csv in the same
                // folder. CancellationToken.None means this form cannot stop a run.
                if (!BRASATEC.Desktop.Data.Cbc.DataFileInfo.ChoToCsvConverter.Convert(strCsv, strCho, this.CurrentCulture, CancellationToken.None, ref strMessage))
                {
                    // A false result carries its reason in strMessage; throwing it routes that
                    // reason to the shared error text.
                    throw new Exception(strMessage);
                }
                strMessage = String.Format("The file '{0}' has been written successfully.", strCsv);
            }
            catch (Exception ex)
            {
                strMessage = String.Format("The following error occurred: {0}", ex.Message);
            }
            finally
            {
                //Hide the status strip progress bar
                this.toolStripProgress.Visible      = false;

                // Restored on success and failure so another export can be started.
                this.toolStripLabelBegin.Visible    = true;
                this.browserCho.Enabled             = true;
                
                //Show a message
                if (this.ReportToUser != null)
                {
                    // Reported only to subscribers; without one the user sees nothing.
                    this.ReportToUser(strMessage);
                }
            }
        }

        #endregion
    }
}
