/*
 * A user control for picking a single CSV data file and showing read-only text about its response
 * type and 'none' option. The file name, default folder, validity and change event are passed
 * straight through to the embedded file browser, whose filter is fixed to *.csv. The ResponseType
 * and NoneOption setters only rewrite label text. They throw for values that a single CSV file
 * cannot represent, and any value they do not handle leaves the label's "not available" default in
 * place.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    [ExcludeFromCodeCoverage]
    public partial class SingleCSVFileView : UserControl
    {
        public event Action<String> FileNameChanged
        {
            add { this.browserDataFile.FileNameChanged += value; }
            remove { this.browserDataFile.FileNameChanged -= value; }
        }

        /// <summary>
        /// Only the base control, the data file label and the browser forward clicks; the labels
        /// inside the information group do not.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
                this.lblDataFile.MouseClick += value;
                this.browserDataFile.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                this.lblDataFile.MouseClick -= value;
                this.browserDataFile.MouseClick -= value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DataFile
        {
            get { return this.browserDataFile.FileName; }
            set { this.browserDataFile.FileName = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DefaultFolder
        {
            get { return this.browserDataFile.DefaultFolder; }
            set { this.browserDataFile.DefaultFolder = value; }
        }

        public Boolean IsValidDataFile
        {
            get { return this.browserDataFile.IsValid; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CbcChoiceTaskResponseType ResponseType
        {
            set
            {
                switch (value)
                {
                    // PerTask and PerConcept share one description, because the text covers both
                    // discrete choice and chip allocation.
                    case CbcChoiceTaskResponseType.PerTask:
                    case CbcChoiceTaskResponseType.PerConcept:
                        this.lblResponseType.Text = "The data file contains discrete choice (per task) or chip allocation (per concept) responses.";
                        break;
                    case CbcChoiceTaskResponseType.BestWorst: // best-worst scaling is not supported in single csv file. A chip allocation task should be used.
                        // The exception is thrown before the label changes, so the label keeps its
                        // previous text.
                        throw new NotSupportedException();
                    case CbcChoiceTaskResponseType.PerContext:
                        // In label text "&&" is shown as a single "&", because a single "&" would
                        // be taken as a mnemonic marker.
                        this.lblResponseType.Text = "The data file contains best/worst (best && worst responses per task) responses.";
                        break;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CbcChoiceTaskNoneOption NoneOption
        {
            set
            {
                switch (value)
                {
                    case CbcChoiceTaskNoneOption.NotPresent:
                        this.lblNoneType.Text = $"A 'none' option is not included";
                        break;

                    case CbcChoiceTaskNoneOption.Present:
                        this.lblNoneType.Text = $"A 'none' option is included";
                        break;

                    case CbcChoiceTaskNoneOption.DualResponse:
                        // This is a plain Exception, unlike the NotSupportedException thrown in
                        // ResponseType, so a catch written for one of them will not catch the
                        // other.
                        throw new Exception("Dual response none is not a valid none option for single csv files");
                }
            }
        }

        public SingleCSVFileView()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, which creates the browser and sets its
            // filter to an empty string.
            this.browserDataFile.FileFilter = "Comma-separated values (*.csv)|*.csv";
        }
    }
}
