/*
 * Lets the user pick a part-worth .hbu file, a calibration file and a min/max response scale, then
 * runs CbcUtilityCalibrate on a worker thread and writes the result beside the input. The two
 * browser handlers keep Begin enabled only while both file names are non-empty and valid. Begin
 * locks the inputs, creates the cancellation source that Cancel signals, and restores the UI when
 * the run ends. Progress reports are marshalled back to the UI thread. Initialize supplies the
 * browse folder and the callback that receives the success text.
 */
using BRASATEC.Analysis.Cbc.UtilityCalibration;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.OperationResult;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc
{
    [ExcludeFromCodeCoverage]
    public partial class UtilityCalibrateForm : Form
    {
        private Action<string> _reportCallback;
        private CancellationTokenSource _cancelSource;

        public UtilityCalibrateForm()
        {
            InitializeComponent();

            // Skips the runtime-only filter setup while the form is hosted in the designer.
            if (DesignMode)
                return;

            // Replaces the filters set in InitializeComponent, so changes to these filters belong
            // here.
            browserHbu.FileFilter = "Part Worths File (*.hbu)|*.hbu";
            browserCal.FileFilter = Files.Readers.Conjoint.LegacyCalib.LegacyCalibFileReader.FileFilter;
        }

        public void Initialize(string defaultFolder, Action<string> reportCallback)
        {
            browserHbu.DefaultFolder = defaultFolder;
            browserCal.DefaultFolder = defaultFolder;
            // The callback may be null; Begin invokes it with ?. so no report is sent.
            _reportCallback = reportCallback;
        }

        private void BrowserHbu_FileNameChanged(string e)
        {
            // Suggests a calibration file only when none is chosen yet, e.g. project.hbu becomes
            // project with the reader's calibration extension.
            if (string.IsNullOrEmpty(browserCal.FileName) && !string.IsNullOrEmpty(browserHbu.FileName) && browserHbu.IsValid)
                browserCal.FileName = Path.ChangeExtension(browserHbu.FileName, Files.Readers.Conjoint.LegacyCalib.LegacyCalibFileReader.FileExtension);

            // Same rule as in BrowserCal_FileNameChanged; both handlers must stay in sync.
            toolStripLabelBegin.Enabled = !string.IsNullOrEmpty(browserHbu.FileName)
                && browserHbu.IsValid && !string.IsNullOrEmpty(browserCal.FileName) && browserCal.IsValid;
        }

        private void BrowserCal_FileNameChanged(string strFileName)
        {
            toolStripLabelBegin.Enabled = !string.IsNullOrEmpty(browserHbu.FileName)
                && browserHbu.IsValid && !string.IsNullOrEmpty(browserCal.FileName) && browserCal.IsValid;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Null before the first Begin, so Cancel then does nothing.
            _cancelSource?.Cancel();
        }

        private async void Begin_ClickAsync(object sender, EventArgs e)
        {
            try
            {
                // Paths are lowercased, so 'C:\Data\Project.hbu' gives the output
                // 'c:\data\project_calib.hbu'.
                string strHbu = browserHbu.FileName.ToLower();
                string strOutput = strHbu.Replace(".hbu", "_calib.hbu");
                string strCal = browserCal.FileName.ToLower();

                // Disable inputs and enable cancel.
                browserHbu.Enabled = false;
                browserCal.Enabled = false;
                toolStripStatus.Visible = true;
                toolStripProgress.Visible = true;
                toolStripProgress.Style = ProgressBarStyle.Continuous;
                toolStripLabelBegin.Visible = false;
                toolStripLabelBegin.Enabled = false;
                toolStripLabelCancel.Visible = true;
                Cursor.Current = Cursors.WaitCursor;
                // A fresh source for each run, disposed in the finally block.
                _cancelSource = new CancellationTokenSource();

                double dMin = numMin.Value;
                double dMax = numMax.Value;
                var calib = new CbcUtilityCalibrate();
                // The Progress is built inside the Task.Run lambda, on a pool thread with no UI
                // synchronization context, so ReportProgress must marshal to the UI itself.
                var create = await Task.Run(() => calib.Calibrate(strCal, strHbu, strOutput, dMin, dMax, true, new Progress<ProgressUpdate>(ReportProgress), _cancelSource.Token));

                // Error handling.
                if (create.Status == OperationResultStatus.Cancelled)
                    throw new OperationCanceledException();
                if (create.Status == OperationResultStatus.Error)
                    throw new Exception(create.Message);

                // Report the success of the operation.
                string con = create.Model;
                con += string.Format("The file '{0}' has been written successfully.", strOutput);
                _reportCallback?.Invoke(con);
            }
            catch (OperationCanceledException)
            {
                // Done.
            }
            catch (Exception ex)
            {
                // Any other failure, including an Error result, is shown to the user here.
                MessageBox.Show(ex.Message, "Calibrate Part Worths", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs on success, cancel and error alike, so the form always returns to its idle
                // state.
                browserHbu.Enabled = true;
                browserCal.Enabled = true;
                toolStripStatus.Visible = false;
                toolStripProgress.Visible = false;
                toolStripLabelBegin.Visible = true;
                toolStripLabelBegin.Enabled = true;
                toolStripLabelCancel.Visible = false;
                _cancelSource?.Dispose();
            }
        }

        private void ReportProgress(ProgressUpdate update)
        {
            this.InvokeIfRequired(() =>
                {
                    toolStripStatus.Text = update.Status;
                    // Value is a fraction scaled to percent; 0.375 gives 37.5, which
                    // Convert.ToInt32 rounds to 38.
                    toolStripProgress.Value = Convert.ToInt32(update.Value * 100);
                    System.Diagnostics.Trace.WriteLine(string.Format("{0}:{1}", update.Value * 100, update.Status));
                    // Pumps pending messages so the status text and bar repaint immediately.
                    System.Windows.Forms.Application.DoEvents();
                });
        }
    }
}
