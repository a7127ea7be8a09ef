/*
 * Runs an interaction search for a CBC or ACBC exercise. It checks that the exercise is ready,
 * clones the exercise and its analysis settings, and opens the dialog that matches the exercise
 * type. The dialog works on the clones and returns the nullable date and time that this method
 * passes back; other analysis types open nothing and return null.
 */
namespace BRASATEC.ZaldeVia.Classes
{
  using ZalmeRex.Core;
  using BRASATEC.Analysis.ACBC;
  using BRASATEC.Analysis.CBC;
  using BRASATEC.ZaldeVia.Forms;
  using BRASATEC.ZaldeVia.Interfaces;
  using BRASATEC.ZaldeVia.Modules;
  using BRASATEC.ZaldeVia.ViewModels;
  using System;
  using System.Collections.ObjectModel;
  using System.Windows;
  using WPF.Core;

  public class InteractionSearchTool : Analyzer
  {
    public InteractionSearchTool(IDialogService dialogService, ILicenseManager licenseManager)
      : base(dialogService, licenseManager)
    { }

    public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window)
    {
      // The run manager view model is passed to the dialog as its reporter.
      IReporter reporter = utilityRunManagerViewModel;

      string strReason = "";
      // The setting checked depends on the exercise type: ACBC uses the ACBC interaction search
      // setting and every other type uses the CBC one; a failed check throws with the reason text
      // that the check filled in.
      if (!oExercise.VerifyForAnalysis(oExercise.AnalysisType == EExerciseType.Enum.ACBC ? EAnalysisSettings.Enum.ACBC_INTERACTION_SEARCH : EAnalysisSettings.Enum.CBC_INTERACTION_SEARCH, oExerciseAna, ref strReason))
        throw new Exception(strReason);

      // Cloning lets the dialog change the exercise and settings without touching the caller's
      // objects.
      IExercise oCurrentExercisee = (IExercise)oExercise.Clone();
      IExerciseAna oCurrentExerciseAna = null;
      if (oExerciseAna != null)
        oCurrentExerciseAna = (IExerciseAna)oExerciseAna.Clone();

      DateTime? result = null;
      switch (oCurrentExercisee.AnalysisType)
      {
        case EExerciseType.Enum.CBC:
          dlgCBCInteractionSearchTool dlgInteractionSearchTool = new dlgCBCInteractionSearchTool(DialogService, strRunName, (CbcExercise)oCurrentExercisee, (CCbcExerciseAna)oCurrentExerciseAna, LicenseManager);
          // The settings summary is built from the original settings, but the respondent count
          // comes from the clone.
          result = dlgInteractionSearchTool.BeginInteractionSearchTool(window, reporter, GetSettingsSummarySheet(oExerciseAna, oCurrentExerciseAna.RespondentCountMatchingFilter, AnalysisSettingsEnum.CBC_INTERACTION_SEARCH));
          break;
        case EExerciseType.Enum.ACBC:
          dlgACBCInteractionSearchTool dlgACbcInteractionSearchTool = new dlgACBCInteractionSearchTool(DialogService, LicenseManager, strRunName, (AcbcExercise)oCurrentExercisee, (CAcbcExerciseAna)oCurrentExerciseAna);
          result = dlgACbcInteractionSearchTool.BeginInteractionSearchTool(window, reporter, GetSettingsSummarySheet(oExerciseAna, oCurrentExerciseAna.RespondentCountMatchingFilter, AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH));
          break;
      }
      return result;
    }
    public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
    {
      return new ObservableCollection<MiscFileOptions>();
    }

    public override void Dispose()
    {
      // Nothing to do
    }

    public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions { get; set; }

    public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions { get; set; }

    public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions { get; set; }
  }
}
