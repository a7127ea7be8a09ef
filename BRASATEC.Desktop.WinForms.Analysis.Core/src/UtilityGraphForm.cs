/*
 * Gives a caller-driven estimation loop a live window. Each interface call stores titles,
 * statistics or per-iteration utilities in fields and the graph object, then pumps messages with
 * DoEvents so timers and clicks still run during the loop. Two timers copy that buffered state to
 * the screen: every 3 seconds the text boxes, and every 5 seconds a background worker renders the
 * graph at the picture box size and hands the image back to the UI thread. The stop button only
 * sets _bCanceled, which the caller polls or which ends PumpGraphUntilClose.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Threading;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Analysis.Core
{
  [ExcludeFromCodeCoverage]
  public partial class UtilityGraphForm : System.Windows.Forms.Form, IUtilityGraph, IUtilityGraph2, IUtilityGraph3
  {
    /// <summary>
    /// Set by the button and cleared by ShowGraph; the form never closes itself, the caller reads
    /// this flag.
    /// </summary>
    private bool _bCanceled = false;
    private readonly BRASATEC.Analysis.LegacyHb.UtilityGraph _graph = new BRASATEC.Analysis.LegacyHb.UtilityGraph();
    private string _stats = string.Empty;
    private readonly StringBuilder _strbUtils = new StringBuilder();
    private ProgressForm _frmProgress = null;
    private string _strCancelMsg = "Are you sure you want to stop estimation?  You will be able to return later to restart where you left off.";
    /// <summary>
    /// Makes the first SetGraphUtilities call fill the text boxes at once instead of after the
    /// first 3-second tick.
    /// </summary>
    private bool _bInitialize = true;
    /// <summary>
    /// Once set, the button stops without asking for confirmation.
    /// </summary>
    private bool _bFinished = false;

    #region Constructor and Event Handlers
    public UtilityGraphForm()
    {
      InitializeComponent();
      _graph.DefaultPointRadius = 1;
    }
    private void btClose_Click(object sender, EventArgs e)
    {
      if (_bFinished || System.Windows.Forms.MessageBox.Show(_strCancelMsg, "Cancel", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
      {
        _bCanceled = true;
      }
    }
    #endregion

    private void timerUtilities_Tick(object sender, EventArgs e)
    {
      // Skips the tick while a render is still running, so at most one graph image is built at a
      // time.
      if (!worker.IsBusy)
      {
        worker.RunWorkerAsync(picGraph.Size);
      }
    }

    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      var image = _graph.CreateGraph((Size)e.Argument);
      // Runs on the worker thread, so the image is assigned through BeginInvoke rather than
      // touching the control directly.
      picGraph.BeginInvoke((Action)(() => picGraph.Image = image));
    }

    private void timerStats_Tick(object sender, EventArgs e)
    {
      // Strips and rebuilds line breaks so every break is CRLF, which a multiline TextBox needs to
      // show separate lines.
      txtStats.Text = _stats.Trim().Replace("\r", "").Replace("\n", "\r\n");
      txtUtils.Text = _strbUtils.ToString();
    }

    private void txtStats_Enter(object sender, EventArgs e)
    {
      // Moves focus off the read-only box back to the button.
      btClose.Focus();
    }

    private void txtUtils_Enter(object sender, EventArgs e)
    {
      btClose.Focus();
    }

    #region IUtilityGraph3
    public void SetParentWindow(int hWnd)
    {
      Parent = FromChildHandle(new IntPtr(hWnd));
    }
    public void ShowGraph(string strTitle)
    {
      Text = strTitle;
      _bCanceled = false;
      _bFinished = false;
      Show();
    }
    public void SetGraphLegendText(string strTitle, string strHorzAxis, string strVertAxis)
    {
      _graph.Title = strTitle;
      _graph.HorizontalAxis = strHorzAxis;
      _graph.VerticalAxis = strVertAxis;
    }
    public void SetGraphXScale(int iXConvergence, int iTotalIters)
    {
      _graph.ConvergencePoint = iXConvergence;
      _graph.TotalIterations = iTotalIters;
    }
    public void SetGraphStatistics(string strStats)
    {
      _stats = strStats;
      // Pumping here lets the timers and the stop button work while the caller's loop keeps the
      // thread busy.
      System.Windows.Forms.Application.DoEvents();
    }
    public void SetGraphUtilities(int iIteration, ref double[] adGraphUtils, ref double[] adDisplayUtils)
    {
      _graph.AddIteration(iIteration, adGraphUtils);

      _strbUtils.Clear();
      for (int i = 0; i < adDisplayUtils.Length; i++)
      {
        // Each value takes 8 characters with two decimals, ten per line: 12 values give one line
        // of 10 and one of 2.
        _strbUtils.AppendFormat("{0,8:F2} ", adDisplayUtils[i]);
        if ((i + 1) % 10 == 0) { _strbUtils.AppendLine(); }
      }
      if (_bInitialize)
      {
        _bInitialize = false;
        timerStats_Tick(this, EventArgs.Empty);
      }

      System.Windows.Forms.Application.DoEvents();

    }
    public void PumpGraph()
    {
      System.Windows.Forms.Application.DoEvents();
    }
    public void PumpGraphUntilClose()
    {
      _bFinished = true;
      btClose.Text = "The estimation is complete.  Click here to close.";
      // Holds the caller here, polling every 100 ms, until the user clicks the button.
      while (!_bCanceled)
      {
        Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();
      }
    }
    public void HideGraph()
    {
      Hide();
    }
    #endregion

    #region IUtilityGraph2
    public void ShowProgress(string strTitle)
    {
      _frmProgress = new BRASATEC.Desktop.WinForms.Application.ProgressForm();
      _frmProgress.EnableCancel(false);
      _frmProgress.SetParameters(0, 100, 1);
      _frmProgress.Text = strTitle;
      _frmProgress.Show();
    }
    public void RestoreProgressWaitCursor()
    {
      _frmProgress.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }
    public void PumpProgress()
    {
      System.Windows.Forms.Application.DoEvents();
    }
    public void AddProgressMessage(string strText, double dProgress)
    {
      // dProgress is a fraction mapped onto the 0 to 100 range set in ShowProgress; 0.375 gives
      // 37.5, which Convert.ToInt32 rounds to 38.
      _frmProgress.SetPosition(Convert.ToInt32(dProgress * 100), strText);
      System.Windows.Forms.Application.DoEvents();
    }
    public void HideProgress()
    {
      _frmProgress.Hide();
      // The progress methods need a new ShowProgress before they can be used again.
      _frmProgress = null;
    }
    #endregion

    #region IUtilityGraph
    public void DisplayStats(bool bDisplayStats)
    {
    }
    public void DisplayGraph(bool bDisplayGraph)
    {
    }
    public void DisplayUtils(bool bDisplayUtils)
    {
      txtUtils.Visible = bDisplayUtils;
    }
    public void SetCancelMsg(string strMsg)
    {
      _strCancelMsg = strMsg;
    }
    #endregion

    /// <summary>
    /// Lets the caller pump messages and learn in one call whether the user asked to stop.
    /// </summary>
    public bool PumpGraphCheckIsCanceled()
    {
      System.Windows.Forms.Application.DoEvents();
      return _bCanceled;
    }

    public void SetGraphingSkipFactor(int iSkipFactor)
    {
    }
  }
}
