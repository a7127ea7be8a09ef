extern alias MaxDiffLatentClassLib;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.Desktop.ApiProvider.Perltools.Models;
using LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.Utilities.Conjoint;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using MaxDiffLatentClassLib::BRASATEC.Analysis.MaxDiff.LatentClass;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Analyze Respondent data with Latent Class Logit
	/// </summary>
	public class MaxDiffLogitAnalyzer : MaxDiffAnalyzerBase, IMaxDiffLatentClassSettings
	{

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="lighthouseProject"></param>
		/// <param name="exercise"></param>
		/// <param name="analysisModel"></param>
		public MaxDiffLogitAnalyzer(ILighthouseProject lighthouseProject, MaxDiffExercise exercise, MaxDiffExerciseAnalysisModel analysisModel) : base(lighthouseProject, exercise, analysisModel)
		{
		}

		/// <summary>
		/// Calculates the Latent Class Logit utilities
		/// </summary>
		public override async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
		{
			// This check runs before the try block, so a license failure throws without starting
			// progress and without reaching the finally block.
			if(Exercise.IsLicenseExceeded(out var reason))
			{
				throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "MaxDiff Logit"));
			}

			// The start time is captured here and passed to the successful AnalyzerResult.
			var t1 = DateTime.Now;

			// The current cursor is saved so the finally block can restore it after the wait
			// cursor is shown.
			var cursor =Cursor.Current;


			// The progress reporter and cancellation token from this call are passed to every long
			// step; EndInterfaceProgress in the finally block is its counterpart.
			var interfaceProgressResult =utilityRunManagerViewModel.StartInterfaceProgress(true, true);
			var progress =interfaceProgressResult.Progress;
			IList<Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult> onTheFlyResults =null;

			try
			{
				Cursor.Current =Cursors.WaitCursor;
				Initialize(utilityRunManagerViewModel, window.GetWin32Window());

				var itemsPerSet = this.Exercise.DesignParams.NumItemsPerSet;
				// WorstOnly gives best=false and worst=true, BestOnly gives best=true and
				// worst=false, and any other setting includes both.
				var bestIncluded = AnalysisModel.LogitSettings.IncludedResponses != MaxDiffIncludedResponses.WorstOnly;
				var worstIncluded = AnalysisModel.LogitSettings.IncludedResponses != MaxDiffIncludedResponses.BestOnly;
				// The parent list supplies the item labels for the data provider and the columns
				// of the on-the-fly report, while the exercise list drives data and respondent
				// building.
				var exerciseList = GetList(out var parentList);
				progress.Report(new ProgressUpdate(0,"Preparing to estimate...",null));
				var dataTable =GetDataTable(AnalysisType.MaxDiffLogit, exerciseList,false);
				PrepDbAnchoredScalingDirectLogic();

				// To track warning messages encountered while building respondents
				var listWarnings =new StringCollection();
				var runStats =new MaxDiffRunStats(itemsPerSet, bestIncluded, worstIncluded);
				var respCreationWarnings =new List<string>();
				// GetRespondents fills listWarnings, runStats and respCreationWarnings as side
				// effects; runStats.TotalResps is what decides the empty-data failure below.
				var respondents =GetRespondents(exerciseList,"Preparing Respondent ", dataTable, listWarnings, runStats, ref respCreationWarnings, progress, interfaceProgressResult.CancellationToken);
				if(runStats.TotalResps ==0)
				{
					return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, "No respondents with MaxDiff data were found. Please check your settings and/or respondent data.", null);
				}

				// Before we estimate we will show the data builder to make sure they are happy with the data.
				var dataBuildProvider =new MaxDiffUncodedDataProvider(parentList.Select(x => x.GetInternalLabelOrDisplayText()).ToArray(), itemsPerSet, GetAnchorMethod(), respondents, GetIncludedResponses(), MissingItemInfo);
				// The build report is filled from the uncoded data provider so the user can
				// inspect the coded data before the estimation starts.
				var buildReport =new ReportGridData();
				dataBuildProvider.BuildReport.GetBuildReport(buildReport, GetDualAnchorText());

				var buildViewer =new BuildReportGridForm();
				buildViewer.Initialize(buildReport, CultureInfo.InvariantCulture, default(UserInteractionIcon));
				// Any dialog result other than OK, including closing the window, ends the run as
				// Canceled before any estimation work.
				if(buildViewer.ShowDialog(window.GetWin32Window()) !=DialogResult.OK)
				{
					return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
				}

				// Passing this gives the engine the settings properties at the end of the class.
				// ConfigureAwait(false) does not force the rest of Run back onto the captured
				// context.
				var emp =await new MaxDiffLatentClassLib::BRASATEC.Analysis.MaxDiff.LatentClass.MaxDiffLatentClass(dataBuildProvider, MissingItemInfo, this).EstimateAsync(progress, interfaceProgressResult.CancellationToken).ConfigureAwait(false);

				// A failed estimation passes the engine's own message through, while a canceled
				// one gets a fixed message below.
				if(emp.Status == OperationResultStatus.Failure)
				{
					return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, emp.Message, null);
				}

				if(emp.Status == OperationResultStatus.Canceled)
				{
					return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The estimation was canceled.", null);
				}

				//Generate OTF Scores
				if (AnalysisModel.RecreateOnTheFly)
				{
					// On-the-fly scores are computed only when RecreateOnTheFly is set, against
					// the port of the application's local test server. Otherwise onTheFlyResults
					// stays null.
					onTheFlyResults =await new MaxDiffOnTheFlyScores(null).ComputeScoresAsync(LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, respondents, parentList, MissingItemInfo, progress, interfaceProgressResult.CancellationToken).ConfigureAwait(false);
				}

				// The report is built in memory. FinishedWriting must run before the workbook is
				// saved at the end.
				var writer =new ClosedXmlReportGrid(CultureInfo.InvariantCulture);
				writer.BeginWriting(false, "");
				MaxDiffLatentClassReportGenerator.GenerateLogit(emp.Model, writer,this, AnalysisModel.ShowCovarianceMatrix,true);

				// Both conditions are checked because onTheFlyResults is null whenever the scores
				// were not requested.
				if (AnalysisModel.RecreateOnTheFly && onTheFlyResults != null)
				{
					GenerateOnTheFlyReport(onTheFlyResults, writer, parentList);
				}

				// The settings summary is written after the logit results and the optional
				// on-the-fly tab, so it comes last in the workbook.
				AnalysisHelpers.GetSettingsSummarySheet(writer, AnalysisModel, LighthouseProject);

				writer.FinishedWriting();

				double logLik = 0;
				double[] dScores=null, dLocalCertainty=null;
				string sResponseID=null;
				// Only dScores is used afterwards; the response ID, log-likelihood and certainty
				// filled by this call are discarded.
				emp.Model.GetRespondent(0, 1, ref sResponseID, ref logLik, ref dLocalCertainty, ref dScores);
				// A single record with ID "1", fit 1 and weight 1 holds the pooled scores, so the
				// run stores one aggregate row rather than one row per respondent.
				var  lighthouseUtilityRecords=new List<LighthouseUtilityRecord>()
				{
					new LighthouseUtilityRecord()
					{
						ID="1",
						Fit=1,
						Weight=1,
						Utilities=dScores
					}
				};
				// Utilities are stored before the report file, so a failure while saving the
				// workbook leaves the utilities already written.
				await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, lighthouseUtilityRecords).ConfigureAwait(false);

				using (var output =new MemoryStream())
				{
					writer.Workbook.SaveAs(output);


					// The workbook bytes are stored as the analysis output named "report".
					await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel,"report", output.ToArray()).ConfigureAwait(false);
				}

				return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(t1));
			}
			finally
			{
				// This runs on every return after the try begins, including failure, cancel and
				// thrown exceptions, so progress always ends and the cursor is restored.
				utilityRunManagerViewModel.EndInterfaceProgress();
				Cursor.Current = cursor;
			}
		}


		/// <summary>
		/// Writes a tab with two tables, scores and then rankings, each with one header row from
		/// the item list and one row per result. A row lines up with the header only when Utilities
		/// and Ranks have one entry per list item, because their lengths drive the loops.
		/// </summary>
		private void GenerateOnTheFlyReport(IList<Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult> onTheFlyResults, IReportGrid reportGrid, PredefinedList predefinedList)
		{
			// Add tab with Scores
			reportGrid.AddTab("On-the-fly Scores");

			// Add Heading (Title)
			reportGrid.Write("On-the-fly Results", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Bold,null, ReportGridFontStyles.Bold);
			reportGrid.LineFeed();
			reportGrid.Write("Warning: \"On the fly\" scores are rough estimates and Hierarchical Bayes should be used to produce your final utilities.", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.None, Color.DarkRed);
			reportGrid.LineFeed(2);

			// Add Scores table
			reportGrid.Write("Scores", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Bold,null, ReportGridFontStyles.Bold);
			reportGrid.LineFeed();
			reportGrid.Write("Respondent Number", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold,null);
			reportGrid.Write("Fit statistic (RLH)", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold,null);
			reportGrid.Write("Percent Certainty (R²)", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold,null);
			for (var i = 0; i < predefinedList.Count; i++)
			{
				reportGrid.Write(predefinedList[i].GetInternalLabelOrDisplayText(), ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold);
			}
			reportGrid.LineFeed();

			foreach (var result in onTheFlyResults)
			{
				reportGrid.Write(result.ID, ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
				reportGrid.Write(result.RLH, ReportGridContentType.Text,5, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
				reportGrid.Write(result.RSQ, ReportGridContentType.Text,5, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
				for (var i = 0; i < result.Utilities.Length; i++)
				{
					// double.Epsilon marks an item that has no score for this respondent and is
					// shown as N/A instead of a number.
					if (result.Utilities[i] == double.Epsilon) //Not including value
					{
						reportGrid.Write("N/A", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
					}
					else
					{
						reportGrid.Write(result.Utilities[i], ReportGridContentType.Text,5, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
					}
				}

				reportGrid.LineFeed();
			}

			reportGrid.LineFeed(2);

			// Add Rankings table
			reportGrid.Write("Rankings", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Bold,null, ReportGridFontStyles.Bold);
			reportGrid.LineFeed();

			reportGrid.Write("Respondent Number", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold,null);
			for (var i = 0; i < predefinedList.Count; i++)
			{
				reportGrid.Write(predefinedList[i].GetInternalLabelOrDisplayText(), ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.Borders | ReportGridCellStyles.Bold);
			}

			reportGrid.LineFeed();
			foreach (var result in onTheFlyResults)
			{
				reportGrid.Write(result.ID, ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
				for (var i = 0; i < result.Ranks.Length; i++)
				{
					// A rank of -1 marks an item that has no rank for this respondent and is shown
					// as N/A.
					if (result.Ranks[i] == -1) //Not including value
					{
						reportGrid.Write("N/A", ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
					}
					else
					{
						reportGrid.Write(result.Ranks[i], ReportGridContentType.Text,null, ReportGridAlignment.Left, ReportGridCellStyles.None,null);
					}
				}
				reportGrid.LineFeed();
			}
		}

		/// <summary>
		/// Returns the max degree of parallelism for the model.
		/// Negative one (-1) = Use the maximum available.
		/// One (1) = Use classic single threaded implementation.
		/// Greater than one = Request the number of threads (clamped to count available)
		/// </summary>
		public int MaxDegreeOfParallelism => -1;

		/// <summary>
		/// Returns the array of group sizes to count solutions for (minimum size of 1)
		/// </summary>
		public int[] SolutionGroupSizes => new int[] { 1 };

		/// <summary>
		/// Returns the number of model replications to perform
		/// </summary>
		public int ReplicationCount => 1;

		/// <summary>
		/// Returns the maximum number of iterations before terminating the model
		/// </summary>
		public int MaxIterations => (int)AnalysisModel.LogitSettings.MaxIterations;

		/// <summary>
		/// Returns the convergence limit before terminating the model
		/// </summary>
		public double ConvergenceLimit => (double)AnalysisModel.LogitSettings.ConvergenceLimit;

		/// <summary>
		/// Returns the constraints used by the model.  Each entry should be a pair of numbers that represent item constraints.
		/// </summary>
		public int[][] Constraints
		{
			get
			{
				// Each stored constraint becomes an array, and only its first two entries are
				// read. For example, [3, 5] becomes ItemA=3 and ItemB=5. An entry with fewer than
				// two values throws an index exception.
				var constraints = AnalysisModel.Constraints.Select(x => x.ToArray()).ToArray();
				var standardConstraints = new List<MaxDiffConstraint>();
				for (var i = 0; i < constraints.Length; i++)
				{
					var constraint = new MaxDiffConstraint
					{
						ItemA = constraints[i][0],
						ItemB = constraints[i][1]
					};
					standardConstraints.Add(constraint);
				}

				// The pairs are coded with the item count and anchor method. The property rebuilds
				// this array on every read, so changes to AnalysisModel.Constraints are picked up
				// the next time it is read.
				return MaxDiffConstraintCoder.Code(standardConstraints, ItemCount, GetAnchorMethod());
			}
		}

		/// <summary>
		/// Returns true to use scale constraints
		/// </summary>
		public bool UseScaleConstraints => false;

		/// <summary>
		/// Returns the random number seed to use for this analysis. Zero (0) = Do not seed
		/// </summary>
		public int RandomSeed => 1;
	}
}
