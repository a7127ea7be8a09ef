/*
 * Runs ACA/HB utility estimation for one exercise and stores each respondent's results under a
 * named utility run. ComputeClicked is the entry point: it rejects invalid combinations of
 * settings, builds the estimation input with AcaBuild, and asks the user to confirm in a report
 * dialog. It then hands the build file to AcaHbEngine. On success it reads back every respondent's
 * utilities, derives importances, writes them to the active respondents table, and saves the
 * engine's spreadsheet, with a settings summary sheet added, as the run's report bytes. The Write*
 * and Selected* properties all read the analysis settings cached by ComputeClicked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Alphaleonis.Win32.Filesystem;
using CoACAHBEngineLib;
using Infragistics.Documents.Excel;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.Numerical;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Data.Conjoint;
using BRASATEC.ZaldeVia.UtilityClasses;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using Attribute = BRASATEC.Data.Conjoint.Attribute;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.ZaldeVia.Classes
{
  public class AcaHb : Analyzer
  {
    public AcaHb( IDialogService dialogService, ILicenseManager licenseManager )
      : base( dialogService, licenseManager )
    {
    }
    
		/// <summary>
		/// Returns the start time when estimation succeeds. It returns null when the user quits at
		/// the confirmation dialog or when Estimate returns false. Invalid setting combinations
		/// throw before any build work starts.
		/// </summary>
		public override DateTime? ComputeClicked( IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, 
		                                          UtilityRunManagerViewModel utilityRunManagerViewModel, Window window )
    {
      DateTime dtStart = DateTime.Now;
      
      // These casts must run before WriteAnyFiles is read below, because that property goes
      // through m_oExerciseAna. An exercise or analysis of another type fails here with an invalid
      // cast.
      m_oExercise = (AcaExercise) oExercise;
      m_oExerciseAna = (CAcaExerciseAna) oExerciseAna;

      IReporter oReport = utilityRunManagerViewModel;
      
      var strPrefix = oExercise.Name + "_hb";
      
			// When any utility or report file option is selected, output goes to a folder created
			// for the run; otherwise the .hbu path lands in the system temp folder.
			string strTemp = WriteAnyFiles 
									? Analyzer.CreateAnalysisManagerPath( strRunName, window )
									: Path.GetTempPath();
			
      string strHbu = Path.Combine( strTemp, strPrefix + ".hbu" );

      CAcaExerciseAna acaAnal = (CAcaExerciseAna)oExerciseAna;
      AcaExercise ex = (AcaExercise) oExercise;
      // Calibration needs calibration answers, so asking for it with zero ACA_CALIBRATION
      // questions is rejected up front.
      if( acaAnal.CalibrateUtilities && ex.GetNumACAQuestions( EQuestionType.Enum.ACA_CALIBRATION ) == 0 )
      {
      	throw new Exception( "The ACA/HB advanced settings indicate utilities should be calibrated.  However, calibration concepts were not asked.\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue.");
      }
      
      // With custom importances taken from Equal or Group Means, the Pairs model may not use
      // importances as constraints. The next block also rejects the Pairs and Priors model for the
      // same two sources.
      if( !ex.UseDefaultImportances )
      {
        if( ex.ImportancesSource == EAcaImportancesSource.Enum.EQUAL || ex.ImportancesSource == EAcaImportancesSource.Enum.GROUP_MEANS )
        {
          if( acaAnal.AcaHbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS && acaAnal.UseImpsAsConstraints )
          {
            throw new Exception( "The ACA/HB advanced settings indicate importances should be used as constraints.  However, the importances source is \"Equal\" or \"Group Means.\"\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue." );
          }
        }
      }
      if( !ex.UseDefaultImportances )
      {
        if( ex.ImportancesSource == EAcaImportancesSource.Enum.EQUAL || ex.ImportancesSource == EAcaImportancesSource.Enum.GROUP_MEANS )
        {
          if( acaAnal.AcaHbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS_AND_PRIORS )
          {
            throw new Exception( "The ACA/HB advanced settings indicate a fit model of \"Pairs and Priors.\"  However, the importances source is \"Equal\" or \"Group Means.\"\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue." );
          }
        }
      }

      AcaBuild build = new AcaBuild( DialogService, LicenseManager );
      
      // Build fills BuildFile, BuildReport and the calibration answers and designs that are handed
      // to the engine below.
      build.Build( EAnalysisSettings.Enum.ACA_HB, (AcaExercise)oExercise, oExerciseAna, oReport, window.GetWin32Window(), this );
      
      string strBuildReport;
      using( Report2Form oForm = new Report2Form{ HelpContextId = "HID_WEB_DIFFERACA", Text = "Ready to Estimate Utilities", OkCaption = "Estimate Utilities", CancelCaption = "Quit", ReadOnly = true } )
      {
        // The dialog is read-only. Only Cancel (the Quit button) stops the run; any other result
        // goes on to estimation.
        strBuildReport = build.BuildReport + "\r\nThe data will be written to the following file: " + strHbu;
        oForm.Report = strBuildReport;
        JintMethods.ShowDialog( (IJintControlProviderForm)oForm, window.GetWin32Window() );
        if( oForm.DialogResult == System.Windows.Forms.DialogResult.Cancel )
        {
          return null;
        }
      }
      

      AcaHbEngine acaHbEngine = new AcaHbEngine();
      FarpointSpreadWrapper oFpSpread = new FarpointSpreadWrapper{ Spread = new FarPoint.Win.Spread.FpSpread() };
      acaHbEngine.FarPointSpreadWrapper = oFpSpread;
      acaHbEngine.CalibAnswers = build.CalibAnswers;
      acaHbEngine.CalibDesigns = build.CalibDesigns;
      acaHbEngine.Exercise = oExercise;
      acaHbEngine.ExerciseAna = oExerciseAna;
      acaHbEngine.HbuFile = strHbu;

      if( acaHbEngine.Estimate( build.BuildFile, window ) )
      {
        IACAHBUtilities est = (IACAHBUtilities)acaHbEngine.HbEngine;
        est.Reset();

        var results = new List<LighthouseUtilityRecord>();
        var utilityData = new double[0];
        int id = 0;
        double utilityFit = 0;
        // GetNextRespondent fills id, fit and utilities through ref parameters and returns false
        // when no respondent is left, so results holds one record per respondent the engine
        // yields.
        while( est.GetNextRespondent( ref id, ref utilityFit, ref utilityData ) )
        {
          double[] imps = UtilityConvert.GetImportances( m_oExerciseAna.GetAttributeModel( false ), utilityData );
          
          // Every record gets weight 1 and group number -1, and ID is the engine's numeric id as
          // text.
          var lighthouseUtilityRecord = new LighthouseUtilityRecord
          {
            ID = id.ToString(),
            UtilityFit = utilityFit,
            Weight = 1,
            Utilities = utilityData,
            LatentClassGroupNumber = -1,
            Importances = imps
          };
          
          results.Add( lighthouseUtilityRecord );
        }

        // The run's None parameter flag is set off before the utilities are written under the same
        // run name.
        RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter( strRunName, false );
        RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities( strRunName, results, false );
        
        // The summary sheet goes in at index 1, just after the engine's first sheet, and carries
        // the respondent count.
        oFpSpread.Spread.Sheets.Insert( 1, GetSettingsSummarySheet( m_oExerciseAna, results.Count.ToString(), AnalysisSettingsEnum.ACA_HB ) );
        
        // Every sheet is unprotected before export, and sheet 0 is made the active sheet of the
        // saved workbook.
        for( int i = 0; i < oFpSpread.SheetCount; i++ )
        {
          oFpSpread.Spread.Sheets[i].Protect = false;
        }
        oFpSpread.Sheet = 0;
        oFpSpread.Spread.ActiveSheet = oFpSpread.Spread.Sheets[0];
        
				// The workbook is saved to memory, not to disk, and its bytes are stored with the
				// run under the key "report".
				using( MemoryStream memoryStream = new MemoryStream() )
				{
					oFpSpread.Spread.SaveExcel( memoryStream, (FarPoint.Excel.ExcelSaveFlags)152 );
					RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles( strRunName, new List<KeyValuePair<string, byte[]>>
																																									{
																																										new KeyValuePair<string, byte[]>( "report", memoryStream.ToArray() )
																																									} );
				}
        
        return dtStart;
      }

      return null;
    }
    
#region IAnalyzer Properties

    
    /// <summary>
    /// Returns a new empty collection each call, so ACA/HB offers no misc file options.
    /// </summary>
    public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
    {
      return new ObservableCollection<MiscFileOptions>();
    }

    public bool WriteLay
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteUtilityOptions.Contains( UtilityFileOptions.UTILITIES_ONLINE_SIM );
      }
    }

    public bool WriteCsv
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteUtilityOptions.Contains( UtilityFileOptions.UTILITIES_ONLINE_SIM );
      }
    }

    public bool WriteHbu
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteUtilityOptions.Contains( UtilityFileOptions.UTILITIES_HBU );
      }
    }

    /// <summary>
    /// The null-conditional Count gives null for a null list, and null &gt; 0 is false, so a
    /// missing list counts as no report files.
    /// </summary>
    public bool WriteAnyReportFiles
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteReportOptions?.Count > 0;
      }
    }

    /// <summary>
    /// ComputeClicked uses this to choose between a run folder and the temp folder for the .hbu
    /// path.
    /// </summary>
    public bool WriteAnyFiles
    {
      get
      {
        return WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles;
      }
    }

    public override void Dispose()
    {
    }

    public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteReportOptions;
      }
      set
      {
        m_oExerciseAna.AcaHbSettings.FileWriteReportOptions = value;
      }
    }

    public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteUtilityOptions;
      }
      set
      {
        m_oExerciseAna.AcaHbSettings.FileWriteUtilityOptions = value;
      }
    }

    public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
    {
      get
      {
        return m_oExerciseAna.AcaHbSettings.FileWriteMiscOptions;
      }
      set
      {
        m_oExerciseAna.AcaHbSettings.FileWriteMiscOptions = value;
      }
    }

    #endregion

    /// <summary>
    /// Set only by ComputeClicked. Every settings-backed property dereferences m_oExerciseAna, so
    /// reading them before a compute throws a NullReferenceException.
    /// </summary>
    private AcaExercise m_oExercise;
    private CAcaExerciseAna m_oExerciseAna;

    /// <summary>
    /// Builds an effects-coded model that mirrors the exercise's attributes. Each attribute keeps
    /// its label and its a priori ranking, and any ranking other than best-to-worst or
    /// worst-to-best maps to NONE. Levels are numbered from 1, so a three-level attribute gets the
    /// values 1, 2 and 3.
    /// </summary>
    private IAttributeModel GetAttributeTable( AcaExercise oEx )
    {
      IAttributeModel oOut = new AttributeModel
      {
        AvailableCodingMethods = new[] { AttributeCodingMethod.EFFECTS }
      };

      for( int i = 0; i < oEx.AttManager.Count; i++ )
      {
        AttributeBase att = oEx.AttManager[i];
        Attribute oAtt = new Attribute
        {
          Label = att.FriendlyLabelOrDisplayTextIfNone,
          RankOrder = ( att.APrioriRanking == EAprioriRanking.Enum.BEST_TO_WORST ? AttributeRankOrder.BEST_TO_WORST
                          : ( att.APrioriRanking == EAprioriRanking.Enum.WORST_TO_BEST ? AttributeRankOrder.WORST_TO_BEST
                            : AttributeRankOrder.NONE ) )
        };
        AttributeLevel[] levels = new AttributeLevel[ att.LevelCount ];
        for( int j = 0; j < att.LevelCount; j++ )
        {
          levels[ j ] = new AttributeLevel
          {
            Value = j + 1,
            Label = att.GetLevel( j ).FriendlyLabelOrDisplayTextIfNone
          };
        }
        oAtt.Levels = levels;

        oOut.AddAttribute( oAtt );
        // Index i matches the attribute just added, because attributes are added in AttManager
        // order.
        oOut.SetAttributeCodingMethod( i, AttributeCodingMethod.EFFECTS );
      }

      return oOut;
    }
  }
}
