/*
 * Builds the ensemble's partition matrix, with one row per respondent and one 0/1 column per group
 * of each base clustering. CreatePortfolio first checks any custom variables. Unless those
 * variables replace the generated portfolio, it runs that portfolio, and then it appends the
 * custom variables. The generated part turns the settings into per-method settings, runs each
 * clustering on the same records, and dummy-codes each successful membership; a failed run adds
 * nothing. Custom variables are dummy-coded by their distinct values, and any variable with a
 * single value is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;
using System.Globalization;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    internal static class EnsemblePortfolio
    {
        /// <summary>
        /// Throws when the custom variables cover a different number of respondents than the
        /// records. It also throws when neither source yields a column, for example when every
        /// clustering failed and every custom variable is constant.
        /// </summary>
        public static EnsembleDataMatrix CreatePortfolio(
            IList<ClusterDataRecord> records,
            IEnsembleSettings settings,
            IClusterEngineConfiguration engineConfiguration,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken,
            IClusteringDataProvider customEnsembleProvider = null)
        {
            var portfolio = new EnsembleDataMatrix(records.Count);
            // Custom variables count only when there is at least one record and the first record
            // has at least one variable; the first record's width is taken as the width of every
            // record.
            var hasCustomEnsemble = customEnsembleProvider != null
                                    && customEnsembleProvider.Count > 0
                                    && customEnsembleProvider[0].Variables.Length > 0;
            if (hasCustomEnsemble && customEnsembleProvider.Count != records.Count)
            {
                throw new ArgumentException(
                    $"The custom ensemble variables describe {customEnsembleProvider.Count} respondents but the basis data describes {records.Count}. They must cover the same respondents.");
            }

            // Generated solutions are skipped only when custom variables are present and the mode
            // is Replace; with no custom variables, Replace still builds the generated portfolio.
            if (!hasCustomEnsemble || settings.CustomEnsembleMode != CustomEnsembleMode.Replace)
            {
                BuildGeneratedPortfolio(records, settings, engineConfiguration, progress, cancellationToken, portfolio);
            }
            if (hasCustomEnsemble)
            {
                progress?.Report(double.NaN, "Adding custom ensemble variables...");
                AddCustomEnsembleColumns(portfolio, customEnsembleProvider);
            }
            if (portfolio.ColumnCount == 0)
            {
                throw new Exception("The ensemble did not produce any partition columns. Add portfolio entries, or select custom ensemble variables with at least two categories.");
            }

            return portfolio;
        }

        private static void BuildGeneratedPortfolio(
            IList<ClusterDataRecord> records,
            IEnsembleSettings settings,
            IClusterEngineConfiguration engineConfiguration,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken,
            EnsembleDataMatrix portfolios)
        {
            var methodSettings = settings.ToPortfolioSettings();
            // Settings run in list order, so the column blocks follow the order
            // ToPortfolioSettings gives: hierarchical, then k-means, then latent class.
            for (var i = 0; i < methodSettings.Count; i++)
            {
                switch (methodSettings[i])
                {
                    case IHierarchicalSettings hierarchicalSettings:
                        // One hierarchical run yields a result per requested group count, and each
                        // result becomes its own block of columns; a failed run yields null and
                        // contributes nothing.
                        foreach (var result in RunHierarchical(records, hierarchicalSettings, engineConfiguration, cancellationToken) ?? new ClusterResults[0])
                        {
                            var groupCount = result.GroupCount;
                            // Groups are numbered from 1. For example, a three-group solution
                            // gives headings ending 1/3, 2/3 and 3/3, one per dummy column in
                            // group order.
                            var headings = Enumerable.Range(1, groupCount)
                                                     .Select(g => $"Hierarchical ({hierarchicalSettings.LinkageMethod}) {g}/{groupCount}")
                                                     .ToArray();
                            portfolios.AddDataColumns(headings, result.Membership.DummyCode());
                        }
                        break;

                    case IKMeansSettings kMeansSettings:
                    {
                        var result = RunKMeans(records, kMeansSettings, engineConfiguration, cancellationToken);
                        if (result != null)
                        {
                            var groupCount = result.GroupCount;
                            var headings = Enumerable.Range(1, groupCount)
                                                     .Select(g => $"k-means (k={kMeansSettings.GroupCount}) {g}/{groupCount}")
                                                     .ToArray();
                            portfolios.AddDataColumns(headings, result.Membership.DummyCode());
                        }
                        break;
                    }

                    case ILatentClassSettings latentClassSettings:
                    {
                        var result = RunLatentClass(records, latentClassSettings, engineConfiguration, cancellationToken);
                        if (result != null)
                        {
                            var groupCount = result.GroupCount;
                            var headings = Enumerable.Range(1, groupCount)
                                                     .Select(g => $"Latent Class (k={latentClassSettings.GroupCount}) {g}/{groupCount}")
                                                     .ToArray();
                            portfolios.AddDataColumns(headings, result.Membership.DummyCode());
                        }
                        break;
                    }
                }

                // The current value passed is the zero-based index, while the message counts from
                // one.
                progress?.Report(i, 0, methodSettings.Count, $"Completed {i + 1} of {methodSettings.Count} portfolio solutions...");

                Task.Yield();
                // Cancellation is checked after each method finishes, in addition to the token
                // passed into each clustering run.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Appends one dummy-coded block per custom variable. Example: values 3, 1, 3, 2 give
        /// sorted categories 1, 2, 3, so the first row gets a 1 in the third column, and the
        /// headings read label = 1, label = 2, label = 3.
        /// </summary>
        private static void AddCustomEnsembleColumns(
            EnsembleDataMatrix portfolio,
            IClusteringDataProvider customEnsembleProvider)
        {
            int count = customEnsembleProvider.Count;
            int variableCount = customEnsembleProvider[0].Variables.Length;
            var labels = customEnsembleProvider.VariableLabels;
            for (int v = 0; v < variableCount; v++)
            {
                // A label is used when one exists at that position; otherwise, including when
                // labels are null, the heading falls back to Custom plus the one-based variable
                // number.
                string variableLabel = labels != null && v < labels.Count ? labels[v] : $"Custom {v + 1}";
                var raw = new double[count];
                for (int i = 0; i < count; i++)
                {
                    raw[i] = customEnsembleProvider[i].Variables[v];
                }
                // Only varying categories are dummy-coded; a constant variable carries no
                // cluster information.
                var categories = raw.Distinct().OrderBy(value => value).ToList();
                if (categories.Count < 2)
                {
                    continue;
                }
                var categoryIndex = new Dictionary<double, int>();
                for (int i = 0; i < categories.Count; i++)
                {
                    categoryIndex[categories[i]] = i;
                }
                // Each row gets exactly one 1, in its category's column; every raw value has a key
                // because the categories came from those same values.
                var dummies = new double[count, categories.Count];
                for (int i = 0; i < count; i++)
                {
                    dummies[i, categoryIndex[raw[i]]] = 1;
                }
                var headings = categories.Select(value => variableLabel + " = " + FormatCategory(value)).ToArray();
                portfolio.AddDataColumns(headings, dummies);
            }
        }

        /// <summary>
        /// Whole finite numbers print without decimals, so 2.0 gives 2 and 2.5 gives 2.5. Infinity
        /// is excluded because Math.Floor leaves it unchanged, and invariant culture keeps the
        /// decimal point independent of locale.
        /// </summary>
        private static string FormatCategory(double value)
        {
            if (value == Math.Floor(value) && !double.IsInfinity(value))
            {
                return ((long)value).ToString(CultureInfo.InvariantCulture);
            }

            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Records that already implement the provider are used directly; any others are wrapped.
        /// </summary>
        private static IClusteringDataProvider AsProvider(IList<ClusterDataRecord> records)
        {
            return records as IClusteringDataProvider
                   ?? new ClusteringDataProvider(records);
        }

        private static ClusterResults[] RunHierarchical(
            IList<ClusterDataRecord> records,
            IHierarchicalSettings settings,
            IClusterEngineConfiguration engineConfiguration,
            CancellationToken cancellationToken)
        {
            // Blocks on the asynchronous Cluster call with no progress reporter, so each run
            // completes before the next one starts.
            var result = new HierarchicalClustering(AsProvider(records), settings, engineConfiguration)
                         .Cluster(null, cancellationToken)
                         .GetAwaiter().GetResult();
            // Any status other than Success becomes null, which the caller treats as an empty
            // contribution.
            if (result.Status == Shared.OperationResult.OperationResultStatus.Success)
            {
                return result.Model.ResultsByGroupCount.Values.ToArray();
            }

            return null;
        }

        private static ClusterResults RunKMeans(
            IList<ClusterDataRecord> records,
            IKMeansSettings settings,
            IClusterEngineConfiguration engineConfiguration,
            CancellationToken cancellationToken)
        {
            var result = new KMeansClustering(AsProvider(records), settings, engineConfiguration)
                         .Cluster(null, cancellationToken)
                         .GetAwaiter().GetResult();
            // As with hierarchical runs, a failed run returns null, and the caller adds no columns
            // for it.
            if (result.Status == Shared.OperationResult.OperationResultStatus.Success)
            {
                return result.Model;
            }

            return null;
        }

        private static LatentClassClusterResults RunLatentClass(
            IList<ClusterDataRecord> records,
            ILatentClassSettings settings,
            IClusterEngineConfiguration engineConfiguration,
            CancellationToken cancellationToken)
        {
            var result = new LatentClassClustering(AsProvider(records), settings, engineConfiguration)
                         .Cluster(null, cancellationToken)
                         .GetAwaiter().GetResult();
            if (result.Status == Shared.OperationResult.OperationResultStatus.Success)
            {
                return result.Model;
            }

            return null;
        }
    }
}
