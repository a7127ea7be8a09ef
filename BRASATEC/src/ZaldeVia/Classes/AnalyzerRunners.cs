/*
 * Five analyzers each run one clustering engine over the project's records and store what it
 * produces. Every Run follows one pipeline: set the busy state, start the progress interface,
 * build a data provider from the model's variables and filters, adjust it, and run the engine with
 * the progress reporter and cancellation token. An Error or Canceled status is returned before any
 * output is written. On success, the Excel report goes to the "report" output file, then
 * membership records, and last the dendrograms are either written (hierarchical only) or deleted.
 * A finally block closes the progress interface on every path, thrown exceptions included.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Dbscan;
using BRASATEC.Analysis.Cluster.Ensemble;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Runs hierarchical clustering over a batch of group counts; the only analyzer here that saves
    /// dendrograms rather than deleting them.
    /// </summary>
    internal class HierarchicalAnalyzer : IAnalyzer
    {
        /// <summary>
        /// Supplies the variables, filters and settings passed to the provider, adjuster, engine
        /// and report generator, and keys every DataManager write for this run.
        /// </summary>
        private readonly ClusteringAnalysisModel _analysisModel;

        /// <summary>
        /// The project whose records are read and whose DataManager receives the report,
        /// memberships and dendrograms.
        /// </summary>
        public ILighthouseProject LighthouseProject { get; }

        public HierarchicalAnalyzer(ILighthouseProject lighthouseProject, ClusteringAnalysisModel analysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = analysisModel;
        }

        /// <summary>
        /// Returns Error with the engine's message, Canceled with a fixed message, or Success
        /// carrying the start time; exceptions from loading, reporting or saving propagate to the
        /// caller after the finally block runs.
        /// </summary>
        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window)
        {
            UIServices.SetBusyState();
            // Taken before any data is loaded, so the recorded start includes loading and
            // adjustment time; this is local time, not UTC.
            var startTime = DateTime.Now;
            // Yields the progress reporter and the cancellation token handed to the engine; it
            // must be matched by the EndInterfaceProgress call in finally.
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            // Created before the try block and given the invariant culture rather than the user's
            // current culture.
            var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            try
            {
                // Reported before the data provider is built, so the interface shows activity
                // while records load.
                progress.Report(new ProgressUpdate( 0.0, "Preparing to run...", null));

                // Reads only the model's variables, with the model's filters applied to the
                // records.
                IClusteringDataProvider baseProvider = new ClusterRecordDataProvider( LighthouseProject,  _analysisModel.Variables, _analysisModel.Filters);
                // Labels are taken from the unadjusted provider; the adjusted provider is the one
                // the engine, report and membership records use.
                var categoricalVariableLabels = ClusterCategoricalVariables.Collect(baseProvider);
                // The third argument is true here and in the K-means, HDBSCAN and ensemble runs,
                // but false in the latent class run.
                var provider = ClusterDataAdjuster.Adjust(baseProvider, _analysisModel, true);

                // After ConfigureAwait(false) the rest of Run, including the DataManager calls and
                // EndInterfaceProgress in finally, may continue on a thread-pool thread instead of
                // the calling thread.
                OperationResult<BatchHierarchicalClusterResults> result =  await (new HierarchicalClustering(provider, _analysisModel, new DefaultClusterEngineConfiguration())).Cluster(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                // Both failure statuses are checked before result.Model is read; any other status
                // falls through to report generation.
                if (result.Status == OperationResultStatus.Error)
                {
                    return new(OperationResultStatus.Error, result.Message, null);
                }

                // The engine's own message is dropped and replaced with a fixed one.
                if (result.Status == OperationResultStatus.Canceled)
                {
                    return new(OperationResultStatus.Canceled, "The run was canceled.", null);
                }

                // Builds the whole report in memory; nothing is written to the project until the
                // workbook is saved below.
                HierarchicalClusteringReportGenerator.Generate( reportGrid, result.Model, provider, _analysisModel, categoricalVariableLabels);
                // The workbook is serialized to a memory stream and ToArray copies the full
                // contents, so the stream is disposed only after the bytes are handed over.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                        reportGrid.Workbook.SaveAs(memoryStream);
                        await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }
                // One (group count, membership) pair per entry in ResultsByGroupCount; for
                // example, results for 2, 3 and 4 groups give three pairs, all passed with the
                // adjusted provider.
                await LighthouseProject.DataManager.UpdateClusterMemberships( _analysisModel, ClusterMembershipRecords.Build(provider,  result.Model.ResultsByGroupCount.Select( (kv) => (kv.Key, kv.Value.Membership)))).ConfigureAwait(false);
                // One dendrogram record per group count, holding that count's root nodes.
                await LighthouseProject.DataManager.UpdateClusterDendrograms( _analysisModel, result.Model.ResultsByGroupCount.Select( (kv) => new ClusterDendrogramRecord { GroupCount = kv.Key,  Roots = kv.Value.Dendrograms })).ConfigureAwait(false);

                // The engine's model is not returned; callers get only the start time, and the
                // outputs live in the project.
                return new(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                // Runs on the early Error and Canceled returns too, so the progress interface
                // never stays open.
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }
        }
    }

    /// <summary>
    /// Same pipeline as the hierarchical analyzer with the batch K-means engine; because it yields
    /// no dendrograms, any stored for the model are cleared.
    /// </summary>
    internal class KMeansAnalyzer : IAnalyzer
    {
        private readonly ClusteringAnalysisModel _analysisModel;

        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// The model is stored under the same field name as in the other analyzers.
        /// </summary>
        public KMeansAnalyzer(ILighthouseProject lighthouseProject, ClusteringAnalysisModel kMeansAnalysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = kMeansAnalysisModel;
        }

        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window)
        {
            UIServices.SetBusyState();
            var startTime = DateTime.Now;
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            try
            {
                progress.Report(new ProgressUpdate( 0.0, "Preparing to run...", null));

                IClusteringDataProvider baseProvider = new ClusterRecordDataProvider( LighthouseProject,  _analysisModel.Variables, _analysisModel.Filters);
                var categoricalVariableLabels = ClusterCategoricalVariables.Collect(baseProvider);
                var provider = ClusterDataAdjuster.Adjust(baseProvider, _analysisModel, true);

                // The batch result maps each group count to its membership, the shape the
                // membership step below expects.
                OperationResult<BatchClusterResults> result = await (new BatchKMeansClustering(provider, _analysisModel, new DefaultClusterEngineConfiguration())).Cluster(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                if (result.Status == OperationResultStatus.Error)
                {
                    return new(OperationResultStatus.Error, result.Message, null);
                }

                if (result.Status == OperationResultStatus.Canceled)
                {
                    return new(OperationResultStatus.Canceled, "The run was canceled.", null);
                }

                // Categorical labels collected from the unadjusted provider are passed to the
                // report, as in the hierarchical run.
                BatchKMeansClusteringReportGenerator.Generate( reportGrid, result.Model, provider, _analysisModel, categoricalVariableLabels);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(memoryStream);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }
                // Memberships are written for every group count the batch produced.
                await LighthouseProject.DataManager.UpdateClusterMemberships( _analysisModel, ClusterMembershipRecords.Build(provider, result.Model.ResultsByGroupCount.Select( (kv) => (kv.Key, kv.Value.Membership)))).ConfigureAwait(false);
                // Removes any dendrogram records stored for this model, since this engine produces
                // none to replace them.
                await LighthouseProject.DataManager.DeleteClusterDendrograms( _analysisModel).ConfigureAwait(false);

                return new(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }
        }
    }

        /// <summary>
        /// Latent class variant: it collects no categorical labels and adjusts the data with false
        /// instead of true.
        /// </summary>
        internal class LatentClassClusteringAnalyzer : IAnalyzer
    {
        private readonly ClusteringAnalysisModel _analysisModel;

        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// Holds the project and model for use in Run.
        /// </summary>
        public LatentClassClusteringAnalyzer(ILighthouseProject lighthouseProject, ClusteringAnalysisModel analysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = analysisModel;
        }

        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window)
        {
            UIServices.SetBusyState();
            var startTime = DateTime.Now;
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            try
            {
                progress.Report(new ProgressUpdate( 0.0, "Preparing to run...", null));

                // Here one variable holds both providers; reassigning it below means the engine,
                // report and memberships all get the adjusted provider.
                IClusteringDataProvider provider = new ClusterRecordDataProvider( LighthouseProject,  _analysisModel.Variables, _analysisModel.Filters);
                // False is passed here, unlike the true passed by the other four analyzers.
                provider = ClusterDataAdjuster.Adjust(provider, _analysisModel, false);

                // The batch latent class engine returns results keyed by group count, like the
                // K-means and hierarchical engines.
                OperationResult<BatchLatentClassClusterResults> result = await (new BatchLatentClassClustering(provider, _analysisModel, new DefaultClusterEngineConfiguration())).Cluster(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                if (result.Status == OperationResultStatus.Error)
                {
                    return new(OperationResultStatus.Error, result.Message, null);
                }

                if (result.Status == OperationResultStatus.Canceled)
                {
                    return new(OperationResultStatus.Canceled, "The run was canceled.", null);
                }

                // The report generator takes no categorical label argument here.
                BatchLatentClassClusteringReportGenerator.Generate( reportGrid, result.Model, provider, _analysisModel);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(memoryStream);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }
                // Memberships for each group count are built from the adjusted provider.
                await LighthouseProject.DataManager.UpdateClusterMemberships( _analysisModel, ClusterMembershipRecords.Build(provider, result.Model.ResultsByGroupCount.Select( (kv) => (kv.Key, kv.Value.Membership)))).ConfigureAwait(false);
                // Dendrograms for this model are removed, as in the other non-hierarchical runs.
                await LighthouseProject.DataManager.DeleteClusterDendrograms( _analysisModel).ConfigureAwait(false);

                return new(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }
        }
    }

    /// <summary>
    /// HDBSCAN run: the engine returns a single result, not a batch keyed by group count.
    /// </summary>
    internal class HdbscanAnalyzer : IAnalyzer
    {
        private readonly ClusteringAnalysisModel _analysisModel;
        public ILighthouseProject LighthouseProject { get; }

        public HdbscanAnalyzer(ILighthouseProject lighthouseProject, ClusteringAnalysisModel analysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = analysisModel;
        }

        /// <summary>
        /// Same status handling and output order as the other analyzers.
        /// </summary>
        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window)
        {
            UIServices.SetBusyState();
            var startTime = DateTime.Now;
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            try
            {
                progress.Report(new ProgressUpdate( 0.0, "Preparing to run...", null));

                IClusteringDataProvider baseProvider = new ClusterRecordDataProvider( LighthouseProject,  _analysisModel.Variables, _analysisModel.Filters);
                var categoricalVariableLabels = ClusterCategoricalVariables.Collect(baseProvider);
                var provider = ClusterDataAdjuster.Adjust(baseProvider, _analysisModel, true);

                // The single ClusterResults carries its own group count and membership.
                OperationResult<ClusterResults> result = await (new HdbscanClustering(provider, _analysisModel, new DefaultClusterEngineConfiguration())).Cluster(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                if (result.Status == OperationResultStatus.Error)
                {
                    return new(OperationResultStatus.Error, result.Message, null);
                }

                if (result.Status == OperationResultStatus.Canceled)
                {
                    return new(OperationResultStatus.Canceled, "The run was canceled.", null);
                }

                // Gets the single result and the categorical labels from the unadjusted provider.
                HdbscanClusteringReportGenerator.Generate( reportGrid, result.Model, provider, _analysisModel, categoricalVariableLabels);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(memoryStream);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }
                // The single result is wrapped in a one-element array so the same Build call used
                // for batches still applies; GroupCount comes from the model the engine returned.
                await LighthouseProject.DataManager.UpdateClusterMemberships( _analysisModel, ClusterMembershipRecords.Build(provider, new[] { (result.Model.GroupCount, result.Model.Membership) })).ConfigureAwait(false);
                // No dendrograms come from this engine, so any stored for the model are deleted.
                await LighthouseProject.DataManager.DeleteClusterDendrograms( _analysisModel).ConfigureAwait(false);

                return new(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }
        }
    }

    /// <summary>
    /// Ensemble run: can add a second provider over a separate variable list alongside the adjusted
    /// main provider.
    /// </summary>
    internal class EnsembleAnalyzer : IAnalyzer
    {
        private readonly ClusteringAnalysisModel _analysisModel;
        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// The model's CustomEnsembleVariables decide whether Run builds a second provider.
        /// </summary>
        public EnsembleAnalyzer(ILighthouseProject lighthouseProject, ClusteringAnalysisModel ensembleAnalysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = ensembleAnalysisModel;
        }

        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window)
        {
            UIServices.SetBusyState();
            var startTime = DateTime.Now;
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;
            var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

            try
            {
                progress.Report(new ProgressUpdate( 0.0, "Preparing to run...", null));

                IClusteringDataProvider baseProvider = new ClusterRecordDataProvider( LighthouseProject,  _analysisModel.Variables, _analysisModel.Filters);
                var categoricalVariableLabels = ClusterCategoricalVariables.Collect(baseProvider);
                var provider = ClusterDataAdjuster.Adjust(baseProvider, _analysisModel, true);

                // Stays null unless CustomEnsembleVariables is non-null and holds at least one
                // entry; the engine then receives null.
                IClusteringDataProvider? customProvider = null;
                if (_analysisModel.CustomEnsembleVariables?.Any() ?? false)
                {
                    // Reads the custom variables with the same filters as the main provider but is
                    // not passed through ClusterDataAdjuster.
                    customProvider = new ClusterRecordDataProvider(LighthouseProject, _analysisModel.CustomEnsembleVariables,
                        _analysisModel.Filters);
                }
                // The custom provider goes to the engine only; the report and membership steps use
                // the adjusted main provider.
                var rawResult = await (new EnsembleClustering(provider, _analysisModel, new DefaultClusterEngineConfiguration(), customProvider)).Cluster(progress, progressInterfaceResult.CancellationToken).ConfigureAwait(false);
                OperationResult<BatchClusterResults>? result = rawResult;

                // Statuses are handled exactly as in the other analyzers.
                if (result.Status == OperationResultStatus.Error)
                {
                    return new(OperationResultStatus.Error, result.Message, null);
                }

                if (result.Status == OperationResultStatus.Canceled)
                {
                    return new(OperationResultStatus.Canceled, "The run was canceled.", null);
                }

                // The report and the later membership records use the adjusted main provider, not
                // the custom one.
                EnsembleClusteringReportGenerator.Generate( reportGrid, result.Model, provider,  _analysisModel, categoricalVariableLabels);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                        reportGrid.Workbook.SaveAs(memoryStream);
                        await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }
                // One membership entry per group count in the batch result.
                await LighthouseProject.DataManager.UpdateClusterMemberships( _analysisModel, ClusterMembershipRecords.Build(provider, result.Model.ResultsByGroupCount.Select( (kv) => (kv.Key, kv.Value.Membership)))).ConfigureAwait(false);
                // Dendrograms for the model are deleted because this engine produces none.
                await LighthouseProject.DataManager.DeleteClusterDendrograms( _analysisModel).ConfigureAwait(false);

                return new(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                // Closes the progress interface whichever way Run exits.
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }
        }
    }
}
