/*
 * Edits a DataGeneratorSettings object in place: the Load handler copies its values into the
 * controls, and OK writes them back and closes with DialogResult.OK. Settings must be assigned
 * before the form loads. The browser page wait is kept separately, in the global form settings
 * under BrowserPageWait, not in Settings. Cancel leaves both untouched.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.Forms
{
  public partial class DataGeneratorAdvancedForm : Form
  {
    #region properties
    public Classes.DataGeneratorSettings Settings { get; set; }
    #endregion
    #region Constructors
    public DataGeneratorAdvancedForm()
    {
      this.InitializeComponent();
    }
    #endregion
    #region Methods

    void Save()
    {
      Settings.SimultaneousRespondents = (int)cboSimultRespondents.SelectedItem;
      Settings.CompletionRate = Convert.ToInt32(nudCompletionRate.Value);
      Settings.AnswerRate = Convert.ToInt32(nudAnswerRate.Value);

      //save browser delay:
      Classes.GlobalVariablesSingleton.FormSettings.Load(); //sanity check
      Classes.GlobalVariablesSingleton.FormSettings.SetSetting("BrowserPageWait", tbDelay.Value);
      Classes.GlobalVariablesSingleton.FormSettings.Save();
    }
    #endregion
    #region Form Events
    private void DataGeneratorAdvancedForm_Load(object sender, EventArgs e)
    {
      // Offers 1 to four times the processor count; with 4 processors the list is 1 to 16.
      for (Int32 i = Environment.ProcessorCount * 4, iLoop = 1; iLoop <= i; iLoop += 1)
      {
        cboSimultRespondents.Items.Add(iLoop);
      }

      cboSimultRespondents.SelectedIndex = cboSimultRespondents.Items.IndexOf(Settings.SimultaneousRespondents);
      // A stored value outside the list, such as 20 with 16 items, falls back to the largest
      // choice.
      if (cboSimultRespondents.SelectedIndex == -1)
        cboSimultRespondents.SelectedIndex = cboSimultRespondents.Items.Count - 1;

      nudAnswerRate.Value = Settings.AnswerRate;
      nudCompletionRate.Value = Settings.CompletionRate;

      if (Classes.GlobalVariablesSingleton.FormSettings != null)
      {
        //load browser delay
        int delay = Classes.GlobalVariablesSingleton.FormSettings.GetSetting("BrowserPageWait", 0);
        // Clamps the stored wait to the trackbar range 0 to 8, so a stored 12 shows as 8.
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
      }

      //adjust some positions
      nudAnswerRate.Left = lblAnswerRate.Right + 5;
      lblAnswerRatePercent.Left = nudAnswerRate.Right + 5;
      nudCompletionRate.Left = lblCompletionRate.Right + 5;
      lblCompletionRatePercent.Left = nudCompletionRate.Right + 5;
      cboSimultRespondents.Left = lblSimultRespondents.Right + 5;
      lblNote.Left = cboSimultRespondents.Right + 5;
      tbDelay.Left = lblPageDelay.Right + 5;
      // Keeps the designer spacing: the Short label sits 3 px right of the trackbar, and Long sits
      // 74 px right of Short.
      lblShort.Left = tbDelay.Left + 3;
      lblLong.Left = lblShort.Left + 74;
    }
    #endregion

    #region Button Events

    private void cmdOk_Click(object sender, EventArgs e)
    {
      Save();
      this.DialogResult = DialogResult.OK;
    }
    #endregion
  }
}
