using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  [ExcludeFromCodeCoverage]
  public partial class DataGeneratorAdvancedSettingsForm : Form
  {
    #region Constructors

    public DataGeneratorAdvancedSettingsForm() => InitializeComponent();

    #endregion

    #region Properties

    public DataGeneratorSettings Settings { get; private set; }

    #endregion

    #region Initialization

    /// <summary>
    /// Initializes the dialog box with the setting that will be used to generate data.
    /// </summary>
    /// <param name="settings">Respondent generator settings</param>
    public void Initialize(DataGeneratorSettings settings)
    {
      // Edits go to a copy, so the caller's settings stay unchanged if the dialog is cancelled.
      Settings = settings.Clone();

      // Offer up to four times the number of CPU cores in ComboBox
      var maxCpuCores = Environment.ProcessorCount * 4;
      for (var i = 1; i <= maxCpuCores; i++)
      {
        cboSimultRespondents.Items.Add(i);
      }
      // IndexOf gives -1 when the stored count is outside 1 to four times the core count, e.g. 40
      // on an 8-core machine offers only 1 to 32.
      cboSimultRespondents.SelectedIndex = cboSimultRespondents.Items.IndexOf(Settings.SimultaneousRespondents);
      
      // Fall back to the largest offered value if the stored number is not in the list
      if (cboSimultRespondents.SelectedIndex == -1)
      {
        cboSimultRespondents.SelectedIndex = cboSimultRespondents.Items.Count - 1;
      }

      nudAnswerRate.Value = Settings.AnswerRate;
      nudCompletionRate.Value = Settings.CompletionRate;

      var delay = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<int>("BrowserPageWait", 0);
      // The trackbar throws on values outside 0 to its Maximum of 8, so a stored wait is clamped
      // first, e.g. 12 becomes 8.
      if (delay < 0)
      {
        tbDelay.Value = 0;
      }
      else if (delay > tbDelay.Maximum)
      {
        tbDelay.Value = tbDelay.Maximum;
      }
      else
      {
        tbDelay.Value = delay;
      }

      // Keep fields a consistent distance from each other
      nudAnswerRate.Left = lblAnswerRate.Right + 5;
      lblAnswerRatePercent.Left = nudAnswerRate.Right + 5;
      nudCompletionRate.Left = lblCompletionRate.Right + 5;
      lblCompletionRatePercent.Left = nudCompletionRate.Right + 5;
      cboSimultRespondents.Left = lblSimultRespondents.Right + 5;
      lblNote.Left = cboSimultRespondents.Right + 5;
      tbDelay.Left = lblPageDelay.Right + 5;
      // Short sits under the left end of the trackbar and Long 74 pixels further right.
      lblShort.Left = tbDelay.Left + 3;
      lblLong.Left = lblShort.Left + 74;
    }

    #endregion

    #region Event Handling
    
    private void OkButton_Click(object sender, EventArgs e)
    {
      // Update Settings with selections
      Settings.SimultaneousRespondents = (int)cboSimultRespondents.SelectedItem;
      
      Settings.CompletionRate = Convert.ToInt32(nudCompletionRate.Value);
      Settings.AnswerRate = Convert.ToInt32(nudAnswerRate.Value);
      // Reloading before the change keeps other settings saved elsewhere from being overwritten by
      // a stale copy.
      LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
      LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting<int>("BrowserPageWait", tbDelay.Value);
      LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
      DialogResult = DialogResult.OK;
    }

    #endregion
  }
}
