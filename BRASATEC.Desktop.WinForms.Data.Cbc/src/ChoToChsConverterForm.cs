using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Cbc;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Files.Readers.Cbc.LegacyCho;

namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    /// <summary>
    ///     A form that converts a .cho file and an optional response file to a .chs file.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChoToChsConverterForm : Form
    {
        /// <summary>
        /// The delegate for reporting results to the user.
        /// </summary>
        /// <param name="strReport">The results of the conversion.</param>
        public delegate void TextReportHandler(string strReport);

        #region Events

        /// <summary>
        /// Raised when the results of the conversion should be reported to the user.
        /// </summary>
        public event TextReportHandler ReportToUser;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChoToChsConverterForm"/> class.
        /// </summary>
        public ChoToChsConverterForm()
        {
            // InitializeComponent sets each browser's filter and default folder to empty, so the
            // assignments below must come after it.
            this.InitializeComponent();

            //Set the default folder
            this.DefaultFolder = Directory.GetCurrentDirectory();
            // Captured once here and passed to the converter on Begin; callers can assign a
            // different culture before then.
            this.CurrentCulture = CultureInfo.CurrentCulture;

            this.browserCho.FileFilter = LegacyChoiceFileReader.ChoFileFilter;
            this.browserResponse.FileFilter = "Comma-separated values (*.csv)|*.csv";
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
                this.browserResponse.DefaultFolder = value;
            }
        }

        /// <summary>
        /// Culture passed to the converter; defaults to the current culture when the form is built.
        /// </summary>
        public CultureInfo CurrentCulture           { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for when the Choice file name or Response file name has changed.
        /// </summary>
        /// <param name="d">The new file name.</param>
        void Browser_FileNameChanged(string d)
        {
            // Begin needs a named source file that passes the browser's validation; the response
            // file is optional and checked below.
            this.toolStripLabelBegin.Enabled    = !String.IsNullOrEmpty(this.browserCho.FileName)   && this.browserCho.IsValid;

            //Only disable if a filename exists, but is not valid
            if (!String.IsNullOrEmpty(this.browserResponse.FileName) && !this.browserResponse.IsValid)
            {
                // An empty response name leaves Begin as the source check set it.
                this.toolStripLabelBegin.Enabled = false;
            }
        }

        /// <summary>
        /// Event handler for the Begin button.
        /// </summary>
        /// <param name="sender">The object that sent the E_Click event.</param>
        /// <param name="e">The event args from the E_Click event.</param>
        void Begin_Click(Object sender, EventArgs e)
        {
            String strMessage   = String.Empty;

            try
            {
                //Get the source filename
                String strCho       = this.browserCho.FileName;

                //Create the output .chs filename
                String strChs       = Path.ChangeExtension(strCho, LegacyChoiceFileReader.ChsFileExtension);

                //Get the source .csv response data filename
                String strResponse  = this.browserResponse.FileName;

                this.browserCho     .Enabled = false;
                this.browserResponse.Enabled = false;

                //Make the status strip progress bar visible
                this.toolStripProgress      .Visible = true;
                this.toolStripProgress      .Style   = ProgressBarStyle.Marquee;

                this.toolStripLabelBegin    .Visible = false;
                this.toolStripLabelCancel   .Visible = false;

                if (!BRASATEC.Desktop.Data.Cbc.DataFileInfo.ChoToChsConverter.Convert(strChs, strCho, strResponse, this.CurrentCulture, ref strMessage))
                {
                    // A false result carries its reason in strMessage; throwing it sends failures
                    // and exceptions through the same report below.
                    throw new Exception(strMessage);
                }
                strMessage = String.Format("The file '{0}' has been written successfully.", strChs);
            }
            catch (Exception ex)
            {
                strMessage  = String.Format("The following error occurred: {0}", ex.Message);
            }
            finally
            {
                //Hide the status strip progress bar
                this.toolStripProgress.Visible      = false;

                // Runs on success and failure alike, so the user can start another conversion.
                this.toolStripLabelBegin.Visible    = true;
                
                //Show a message
                if (this.ReportToUser != null)
                {
                    // Raised once per click, and only when subscribed; with no handler the outcome
                    // is not shown.
                    this.ReportToUser(strMessage);
                }
            }
        }

        #endregion
    }
}
