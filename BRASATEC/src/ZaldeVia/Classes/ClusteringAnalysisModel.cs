/*
 * Holds every setting of one clustering analysis (ensemble, k-means, hierarchical, HDBSCAN or
 * latent class) and serves those settings, through the interfaces it implements, to the analyzers
 * and settings windows it creates. The constructor fills in defaults and a fresh Id. Clone and
 * UpdateFromClone move settings between a working copy and the stored model, and equality compares
 * the persisted settings. ToSettingsDictionary writes flat keys under a caller-supplied prefix and
 * stamps them Version 4. LoadFromSettingsDictionary reads versions 1 to 4, sending version 1 to
 * its own loader, which keeps current values for missing keys. ShowSettingsWindow and
 * CreateAnalyzer both choose their work by AnalysisType.
 */
using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using LighthouseStudio.Core.ViewModels;
    using LighthouseStudio.Core.WPF.Views;

    using BRASATEC.Analysis.Cluster.Core;
    using BRASATEC.Analysis.Cluster.Dbscan;
    using BRASATEC.Analysis.Cluster.Ensemble;
    using BRASATEC.Analysis.Cluster.Hierarchical;
    using BRASATEC.Analysis.Cluster.KMeans;
    using BRASATEC.Analysis.Cluster.LatentClass;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.LighthouseStudio.Core;
    using BRASATEC.Shared.Serialization.Dictionary;
    using BRASATEC.ZaldeVia.Data;
    using BRASATEC.ZaldeVia.Interfaces;

    /// <summary>
    /// Analysis model for clustering analyses: EnsembleClustering, KMeansClustering,
    /// HierarchicalClustering, HdbscanClustering, and LatentClassClustering.
    /// </summary>
    internal class ClusteringAnalysisModel :
        IAnalysisModel,
        IClonePersistable<IAnalysisModel>,
        ICloneable<IAnalysisModel>,
        ICloneable,
        IEquatable<IAnalysisModel>,
        ISerializeSettings,
        ISupportErrorQueries,
        IBatchKMeansSettings,
        IClusterSeparationReportSettings,
        IClusterReproducibilityReportSettings,
        IEnsembleSettings,
        IHierarchicalSettings,
        IClusterMethodSettings,
        IHdbscanSettings,
        IBatchLatentClassSettings,
        IClusterDataAdjustmentSettings,
        ISupportSettingsUI
    {
        /// <summary>
        /// The same project instance is passed to every clone, analyzer and settings view model,
        /// and GetSettingsSummary uses it to load respondents. It is set once here and never
        /// reassigned.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClusteringAnalysisModel"/> class.
        /// </summary>
        /// <param name="lighthouseProject">
        /// The Lighthouse project hosting this analysis, used to resolve respondent
        /// filters at summary time.
        /// </param>
        /// <param name="analysisType">One of the supported clustering analysis types.</param>
        public ClusteringAnalysisModel(ILighthouseProject lighthouseProject, AnalysisType analysisType)
        {
            _lighthouseProject = lighthouseProject;
            AnalysisType = analysisType;
            // AnalysisType is assigned before this check, but a throw means the instance is never
            // returned, so the value does not matter.
            if (!analysisType.IsClustering())
            {
                throw new ArgumentException(
                    $"Invalid analysis type {analysisType} for ClusteringAnalysisModel",
                    nameof(analysisType));
            }

            // Variables and Filters start empty, not null, so Clone, Equals and the
            // VariableAdjustments view can enumerate them at once. With no variables, QueryErrors
            // reports an error.
            Variables = Array.Empty<string>();
            Filters = Array.Empty<string>();

            // With these defaults GroupSolutions is Enumerable.Range(2, 5 - 2 + 1), which gives
            // [2, 3, 4, 5].
            MinGroups = 2;
            MaxGroups = 5;
            // These batch defaults survive a version 1 load when their keys are missing, because
            // that loader passes the current values as fallbacks. A version 2 to 4 load replaces
            // them with int.MinValue instead.
            ReplicationCount = 30;
            IterationCount = 1000;
            RandomSeed = 1;
            MinimumGroupSize = 1;
            OutlierThreshold = 0;
            StartStrategy = ClusterLimits.StartStrategy_Default;
            // The portfolio starts with the default entries, but every loader builds a new list
            // from the saved keys. Saved data with a count of zero therefore loads an empty
            // portfolio, not these defaults.
            EnsemblePortfolio = DefaultEnsemblePortfolioEntries.GetDefaultEntries();
            CustomEnsembleVariables = Array.Empty<string>();
            // Augment here is also the value LoadCustomEnsembleSettings uses when the
            // CustomEnsembleMode key is absent, so new and older saved models agree on the mode.
            CustomEnsembleMode = CustomEnsembleMode.Augment;
            ConsensusMethod = EnsembleConsensusMethod.KMeans;
            LinkageMethod = HierarchicalLinkageMethod.Wards;
            // For versions 2 to 4, a missing MinClusterSize or MinPoints key loads as int.MinValue
            // and a missing Alpha as NaN, not 15, 10 or 1.0. Version 1 keeps whatever the model
            // currently holds.
            MinClusterSize = 15;
            MinPoints = 10;
            Alpha = 1.0;
            AllowSingleCluster = false;
            ClusterSelectionMethod = HdbscanClusterSelectionMethod.ExcessOfMass;
            ConvergenceThreshold = 0.001;
            BestReplicationCriterion = LatentClassReplicationCriterion.LogLikelihood;
            // Diagonal persists across loads of data that has no CovarianceType key, because every
            // loader reads that key only when it is present.
            CovarianceType = LatentClassCovarianceType.Diagonal;
            RowCenter = false;
            // An empty map means the VariableAdjustments view pairs each basis variable with a
            // default ClusterVariableAdjustment. For example, with Variables [A, B] and a map
            // holding only B, it yields [default, B's entry]. Labels that are not in Variables are
            // ignored.
            VariableAdjustmentsByLabel = new Dictionary<string, ClusterVariableAdjustment>();
            // Both report flags start off. A version 2 to 4 load with the key missing also yields
            // false, and version 1 never reads them.
            ShowSeparationStatistics = false;
            ShowReproducibility = false;
            // Every new model gets a unique Id; Clone overwrites it to keep the original identity.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>Gets or sets the clustering basis variable labels.</summary>
        public string[] Variables { get; set; }

        /// <summary>Gets or sets the filter question labels.</summary>
        public string[] Filters { get; set; }

        /// <inheritdoc />
        public ClusteringAnalysisModel Clone()
        {
            // The constructor sets a fresh Id that is then overwritten here, so the clone keeps
            // the same identity as the original. Arrays, portfolio entries and adjustments are
            // copied so that edits made through a settings dialog on the clone do not leak into
            // the original.
            return new ClusteringAnalysisModel(_lighthouseProject, AnalysisType)
            {
                Id = Id,
                Name = Name,
                AnalysisType = AnalysisType,
                OrderIndex = OrderIndex,
                LastRun = LastRun,
                Variables = Variables.Copy(),
                Filters = Filters.Copy(),
                MinGroups = MinGroups,
                MaxGroups = MaxGroups,
                ReplicationCount = ReplicationCount,
                IterationCount = IterationCount,
                RandomSeed = RandomSeed,
                MinimumGroupSize = MinimumGroupSize,
                OutlierThreshold = OutlierThreshold,
                StartStrategy = StartStrategy,
                EnsemblePortfolio =
                    EnsemblePortfolio.Select(x => x.Clone()).ToList(),
                CustomEnsembleVariables = CustomEnsembleVariables.Copy(),
                CustomEnsembleMode = CustomEnsembleMode,
                ConsensusMethod = ConsensusMethod,
                LinkageMethod = LinkageMethod,
                MinClusterSize = MinClusterSize,
                MinPoints = MinPoints,
                Alpha = Alpha,
                AllowSingleCluster = AllowSingleCluster,
                ClusterSelectionMethod = ClusterSelectionMethod,
                ConvergenceThreshold = ConvergenceThreshold,
                BestReplicationCriterion = BestReplicationCriterion,
                CovarianceType = CovarianceType,
                RowCenter = RowCenter,
                VariableAdjustmentsByLabel = CloneAdjustments(VariableAdjustmentsByLabel),
                ShowSeparationStatistics = ShowSeparationStatistics,
                ShowReproducibility = ShowReproducibility,
            };
        }

        /// <summary>
        /// This deep-copies each adjustment so that the clone and the original never share mutable
        /// adjustment objects; a null source yields an empty dictionary.
        /// </summary>
        private static Dictionary<string, ClusterVariableAdjustment> CloneAdjustments(
            IDictionary<string, ClusterVariableAdjustment>? source)
        {
            // A new dictionary is built even for null or empty input, so the result is never null
            // and never the source instance itself.
            var result = new Dictionary<string, ClusterVariableAdjustment>();
            if (source != null)
            {
                foreach (var kvp in source)
                {
                    // Only Standardize, Center and TreatAsContinuous are carried over. These are
                    // also the only flags that AdjustmentsEqual compares and that
                    // ToSettingsDictionary writes for each label. A source entry with Standardize
                    // true and the others false yields a separate object with the same three
                    // values.
                    result[kvp.Key] = new ClusterVariableAdjustment
                    {
                        Standardize = kvp.Value.Standardize,
                        Center = kvp.Value.Center,
                        TreatAsContinuous = kvp.Value.TreatAsContinuous,
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Both explicit interface Clone methods delegate to the public Clone, so callers holding
        /// the model as IAnalysisModel or as plain ICloneable get the same kind of copy.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <inheritdoc />
        public void UpdateFromClone(IAnalysisModel clone, bool resetIds = true)
        {
            // A clone of any other type is ignored without an error, and this model stays
            // unchanged. Id is never assigned here, so the stored model keeps its own identity
            // while taking every other setting from the edited copy.
            if (clone is ClusteringAnalysisModel concreteClone)
            {
                Name = concreteClone.Name;
                AnalysisType = concreteClone.AnalysisType;
                OrderIndex = concreteClone.OrderIndex;
                LastRun = concreteClone.LastRun;
                Variables = concreteClone.Variables.Copy();
                Filters = concreteClone.Filters.Copy();
                MinGroups = concreteClone.MinGroups;
                MaxGroups = concreteClone.MaxGroups;
                ReplicationCount = concreteClone.ReplicationCount;
                IterationCount = concreteClone.IterationCount;
                RandomSeed = concreteClone.RandomSeed;
                MinimumGroupSize = concreteClone.MinimumGroupSize;
                OutlierThreshold = concreteClone.OutlierThreshold;
                StartStrategy = concreteClone.StartStrategy;
                // A new list is built from each entry's Clone result, so this model never holds
                // the same list object as the clone. The adjustment map likewise goes through
                // CloneAdjustments below.
                EnsemblePortfolio =
                    concreteClone.EnsemblePortfolio.Select(x => x.Clone()).ToList();
                CustomEnsembleVariables = concreteClone.CustomEnsembleVariables.Copy();
                CustomEnsembleMode = concreteClone.CustomEnsembleMode;
                ConsensusMethod = concreteClone.ConsensusMethod;
                LinkageMethod = concreteClone.LinkageMethod;
                MinClusterSize = concreteClone.MinClusterSize;
                MinPoints = concreteClone.MinPoints;
                Alpha = concreteClone.Alpha;
                AllowSingleCluster = concreteClone.AllowSingleCluster;
                ClusterSelectionMethod = concreteClone.ClusterSelectionMethod;
                ConvergenceThreshold = concreteClone.ConvergenceThreshold;
                BestReplicationCriterion = concreteClone.BestReplicationCriterion;
                CovarianceType = concreteClone.CovarianceType;
                RowCenter = concreteClone.RowCenter;
                VariableAdjustmentsByLabel =
                    CloneAdjustments(concreteClone.VariableAdjustmentsByLabel);
                ShowSeparationStatistics = concreteClone.ShowSeparationStatistics;
                ShowReproducibility = concreteClone.ShowReproducibility;
            }
        }

        /// <inheritdoc />
        bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel? other)
        {
            // Equality covers every persisted setting plus Id and Name, but not OrderIndex or
            // LastRun. Portfolio entries are compared with their own Equals through SequenceEqual.
            if (!(other is ClusteringAnalysisModel otherConcrete))
            {
                // Null and every non-clustering model fall here, because the type pattern does not
                // match null.
                return false;
            }

            // Arrays are compared with SequenceEqual, so order matters: Variables [A, B] and [B,
            // A] make two models unequal. The portfolio is compared the same way, entry by entry
            // in list order.
            return Variables.SequenceEqual(otherConcrete.Variables)
                   && Filters.SequenceEqual(otherConcrete.Filters)
                   && Id == otherConcrete.Id
                   && Name == otherConcrete.Name
                   && AnalysisType == otherConcrete.AnalysisType
                   && MinGroups == otherConcrete.MinGroups
                   && MaxGroups == otherConcrete.MaxGroups
                   && ReplicationCount == otherConcrete.ReplicationCount
                   && IterationCount == otherConcrete.IterationCount
                   && RandomSeed == otherConcrete.RandomSeed
                   && MinimumGroupSize == otherConcrete.MinimumGroupSize
                   && OutlierThreshold == otherConcrete.OutlierThreshold
                   && StartStrategy == otherConcrete.StartStrategy
                   && EnsemblePortfolio.SequenceEqual(otherConcrete.EnsemblePortfolio)
                   && CustomEnsembleVariables.SequenceEqual(otherConcrete.CustomEnsembleVariables)
                   && CustomEnsembleMode == otherConcrete.CustomEnsembleMode
                   && ConsensusMethod == otherConcrete.ConsensusMethod
                   && LinkageMethod == otherConcrete.LinkageMethod
                   && MinClusterSize == otherConcrete.MinClusterSize
                   && MinPoints == otherConcrete.MinPoints
                   && Alpha == otherConcrete.Alpha
                   && AllowSingleCluster == otherConcrete.AllowSingleCluster
                   && ClusterSelectionMethod == otherConcrete.ClusterSelectionMethod
                   && ConvergenceThreshold == otherConcrete.ConvergenceThreshold
                   && BestReplicationCriterion == otherConcrete.BestReplicationCriterion
                   && CovarianceType == otherConcrete.CovarianceType
                   && RowCenter == otherConcrete.RowCenter
                   && ShowSeparationStatistics == otherConcrete.ShowSeparationStatistics
                   && ShowReproducibility == otherConcrete.ShowReproducibility
                   && AdjustmentsEqual(VariableAdjustmentsByLabel, otherConcrete.VariableAdjustmentsByLabel);
        }

        /// <summary>
        /// This treats a null dictionary and an empty one as equal. Otherwise each label must match
        /// with the same three flags, and the equal counts guarantee there are no extra keys in b.
        /// </summary>
        private static bool AdjustmentsEqual(
            IDictionary<string, ClusterVariableAdjustment>? a,
            IDictionary<string, ClusterVariableAdjustment>? b)
        {
            // Null counts as zero. Null against an empty map gives 0 == 0 and passes on to the
            // next check. Null against a one-entry map gives 0 != 1 and fails here.
            int aCount = a?.Count ?? 0;
            int bCount = b?.Count ?? 0;
            if (aCount != bCount)
            {
                return false;
            }

            // Returning here also guarantees that the null-forgiving dereferences below only run
            // when both counts are positive, which means both maps are non-null.
            if (aCount == 0)
            {
                return true;
            }

            foreach (var kvp in a!)
            {
                // A missing key ends the comparison at once. With a = {A, B} and b = {A, C}, B is
                // not found in b and the result is false.
                if (!b!.TryGetValue(kvp.Key, out var other))
                {
                    return false;
                }

                // All three flags must match. One difference, such as Center true against false,
                // is enough to make the whole models unequal.
                if (other.Standardize != kvp.Value.Standardize
                    || other.Center != kvp.Value.Center
                    || other.TreatAsContinuous != kvp.Value.TreatAsContinuous)
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Bump this Version when the key layout changes; LoadFromSettingsDictionary accepts
            // only the versions 1 to 4.
            var result = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = "4",
                [SerializationSettingHelpers.CreateKey(key, "Variables")] =
                    SerializationSettingHelpers.Serialize(Variables),
                [SerializationSettingHelpers.CreateKey(key, "Filters")] =
                    SerializationSettingHelpers.Serialize(Filters),
                [SerializationSettingHelpers.CreateKey(key, "MinGroups")] =
                    SerializationSettingHelpers.Serialize(MinGroups),
                [SerializationSettingHelpers.CreateKey(key, "MaxGroups")] =
                    SerializationSettingHelpers.Serialize(MaxGroups),
                [SerializationSettingHelpers.CreateKey(key, "ReplicationCount")] =
                    SerializationSettingHelpers.Serialize(ReplicationCount),
                [SerializationSettingHelpers.CreateKey(key, "IterationCount")] =
                    SerializationSettingHelpers.Serialize(IterationCount),
                [SerializationSettingHelpers.CreateKey(key, "RandomSeed")] =
                    SerializationSettingHelpers.Serialize(RandomSeed),
                [SerializationSettingHelpers.CreateKey(key, "MinimumGroupSize")] =
                    SerializationSettingHelpers.Serialize(MinimumGroupSize),
                [SerializationSettingHelpers.CreateKey(key, "OutlierThreshold")] =
                    SerializationSettingHelpers.Serialize(OutlierThreshold),
                [SerializationSettingHelpers.CreateKey(key, "StartStrategy")] =
                    SerializationSettingHelpers.Serialize(StartStrategy),
            };

            // Portfolio entries are stored as flat indexed keys preceded by their count; the
            // loader relies on the indices being contiguous from 0.
            var entryCount = EnsemblePortfolio?.Count ?? 0;
            // The count is written even when it is zero. A later load then reads 0 and builds an
            // empty portfolio, so the loop never depends on the missing-key sentinel.
            result[SerializationSettingHelpers.CreateKey(key, "EnsemblePortfolioCount")] =
                SerializationSettingHelpers.Serialize(entryCount);

            for (var i = 0; i < entryCount; i++)
            {
                // For a two-entry portfolio this writes the EnsemblePortfolio0_ and
                // EnsemblePortfolio1_ groups, four keys each, which makes eight keys plus the
                // count.
                var entry = EnsemblePortfolio[i];
                result[SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_Method")] =
                    SerializationSettingHelpers.Serialize(entry.Method);
                result[SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_RequestedGroupCount")] =
                    SerializationSettingHelpers.Serialize(entry.RequestedGroupCount);
                // A null strategy is written as an empty string, which ReadKMeansStartStrategy
                // reads back as null rather than applying its per-method fallback. A set strategy
                // is written by its enum name, which Enum.Parse turns back into the value.
                result[SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_KMeansStartStrategy")] =
                    SerializationSettingHelpers.Serialize(entry.KMeansStartStrategy?.ToString() ?? string.Empty);
                // The per-entry linkage goes through ToDescription here and FromDescription on
                // load, unlike the top-level LinkageMethod, which uses Serialize and Get. An empty
                // string stands for an entry with no linkage.
                result[SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_LinkageMethod")] =
                    SerializationSettingHelpers.Serialize(entry.LinkageMethod?.ToDescription() ?? string.Empty);
            }

            // A null CustomEnsembleVariables is written as an empty array, so the key is always
            // present for LoadCustomEnsembleSettings to find.
            result[SerializationSettingHelpers.CreateKey(key, "CustomEnsembleVariables")] =
                SerializationSettingHelpers.Serialize(CustomEnsembleVariables ?? Array.Empty<string>());
            result[SerializationSettingHelpers.CreateKey(key, "CustomEnsembleMode")] =
                SerializationSettingHelpers.Serialize(CustomEnsembleMode);
            result[SerializationSettingHelpers.CreateKey(key, "ConsensusMethod")] =
                SerializationSettingHelpers.Serialize(ConsensusMethod);

            result[SerializationSettingHelpers.CreateKey(key, "LinkageMethod")] =
                SerializationSettingHelpers.Serialize(LinkageMethod);
            result[SerializationSettingHelpers.CreateKey(key, "MinClusterSize")] =
                SerializationSettingHelpers.Serialize(MinClusterSize);
            result[SerializationSettingHelpers.CreateKey(key, "MinPoints")] =
                SerializationSettingHelpers.Serialize(MinPoints);
            result[SerializationSettingHelpers.CreateKey(key, "Alpha")] =
                SerializationSettingHelpers.Serialize(Alpha);
            result[SerializationSettingHelpers.CreateKey(key, "AllowSingleCluster")] =
                SerializationSettingHelpers.Serialize(AllowSingleCluster);
            result[SerializationSettingHelpers.CreateKey(key, "ClusterSelectionMethod")] =
                SerializationSettingHelpers.Serialize(ClusterSelectionMethod);
            result[SerializationSettingHelpers.CreateKey(key, "ConvergenceThreshold")] =
                SerializationSettingHelpers.Serialize(ConvergenceThreshold);
            result[SerializationSettingHelpers.CreateKey(key, "BestReplicationCriterion")] =
                SerializationSettingHelpers.Serialize(BestReplicationCriterion);
            result[SerializationSettingHelpers.CreateKey(key, "CovarianceType")] =
                SerializationSettingHelpers.Serialize(CovarianceType);
            result[SerializationSettingHelpers.CreateKey(key, "ShowSeparationStatistics")] =
                SerializationSettingHelpers.Serialize(ShowSeparationStatistics);
            result[SerializationSettingHelpers.CreateKey(key, "ShowReproducibility")] =
                SerializationSettingHelpers.Serialize(ShowReproducibility);

            // RowCenter and the adjustment keys form one group, which LoadVariableAdjustments
            // reads together at the end of a version 2 to 4 load.
            result[SerializationSettingHelpers.CreateKey(key, "RowCenter")] =
                SerializationSettingHelpers.Serialize(RowCenter);
            // Adjustments are indexed in dictionary enumeration order; the label is stored with
            // each entry so the order does not matter when loading.
            var adjustmentCount = VariableAdjustmentsByLabel?.Count ?? 0;
            // The count is always written. The loader's own fallback for a missing count is 0,
            // which covers data saved before this key existed.
            result[SerializationSettingHelpers.CreateKey(key, "VariableAdjustmentCount")] =
                SerializationSettingHelpers.Serialize(adjustmentCount);
            if (adjustmentCount > 0)
            {
                // The index rises by one per enumerated entry. This gives the contiguous 0-based
                // numbering that the loader walks up to the count.
                var i = 0;
                // The null-forgiving operator is backed by the check above: a positive count can
                // only come from a non-null map.
                foreach (var kvp in VariableAdjustmentsByLabel!)
                {
                    result[SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Label")] =
                        SerializationSettingHelpers.Serialize(kvp.Key);
                    result[SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Standardize")] =
                        SerializationSettingHelpers.Serialize(kvp.Value.Standardize);
                    result[SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Center")] =
                        SerializationSettingHelpers.Serialize(kvp.Value.Center);
                    result[SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_TreatAsContinuous")] =
                        SerializationSettingHelpers.Serialize(kvp.Value.TreatAsContinuous);
                    i++;
                }
            }

            return result;
        }

        /// <inheritdoc />
        public void LoadFromSettingsDictionary(
            string key,
            IDictionary<string, string> settings,
            params object[] dependencies)
        {
            // A missing Version key yields the empty string. That matches neither "1" nor the
            // accepted versions below, so it leads to the exception.
            var version = SerializationSettingHelpers.GetString(
                settings,
                SerializationSettingHelpers.CreateKey(key, "Version"),
                string.Empty);
            if (version == "1")
            {
                // Version 1 settings predate most keys, so this loader keeps the constructor
                // defaults for any key that is absent instead of overwriting them with sentinels.
                this.LoadVersion1(key, settings);
                return;
            }

            if (version != "2" && version != "3" && version != "4")
            {
                // Versions 2, 3 and 4 share one loader because later versions only add keys;
                // anything else, including a missing Version key, is rejected here so that an
                // unknown layout is never half-applied.
                throw new Exception("Invalid settings version");
            }

            // Variables and Filters are read without a fallback value and converted to arrays,
            // replacing whatever the model held before the load.
            Variables = SerializationSettingHelpers.GetStringCollection(
                settings,
                SerializationSettingHelpers.CreateKey(key, "Variables")).ToArray();
            Filters = SerializationSettingHelpers.GetStringCollection(
                settings,
                SerializationSettingHelpers.CreateKey(key, "Filters")).ToArray();

            // For versions 2 to 4 a missing numeric key yields int.MinValue or NaN rather than the
            // constructor default, so a key dropped from ToSettingsDictionary would load as a
            // sentinel value, not as a sensible default.
            MinGroups = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinGroups"), int.MinValue);
            MaxGroups = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MaxGroups"), int.MinValue);
            ReplicationCount = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "ReplicationCount"), int.MinValue);
            IterationCount = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "IterationCount"), int.MinValue);
            RandomSeed = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "RandomSeed"), int.MinValue);
            MinimumGroupSize = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinimumGroupSize"), int.MinValue);
            OutlierThreshold = SerializationSettingHelpers.GetDouble(
                settings, SerializationSettingHelpers.CreateKey(key, "OutlierThreshold"), double.NaN);
            // StartStrategy is only read when present, so older version 2 or 3 data keeps the
            // constructor default.
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "StartStrategy")))
            {
                StartStrategy = SerializationSettingHelpers.Get<KMeansStartStrategy>(
                    settings,
                    SerializationSettingHelpers.CreateKey(key, "StartStrategy"));
            }

            // A missing count gives int.MinValue, so the loop below runs zero times and the
            // portfolio loads empty rather than with the default entries.
            var entryCount = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "EnsemblePortfolioCount"),
                int.MinValue);
            // A new list replaces the old one before any entry is read, so loading never appends
            // to entries already in the model.
            EnsemblePortfolio = new List<EnsemblePortfolioEntry>();
            // For a count of 3 this reads entries 0, 1 and 2 in order, so the list keeps the saved
            // order that Equals compares.
            for (var i = 0; i < entryCount; i++)
            {
                // The entry's method is read with no fallback value. The other fields fall back to
                // int.MinValue for the group count, to the per-method strategy rule, or to no
                // linkage.
                var method = SerializationSettingHelpers.Get<EnsemblePortfolioClusteringMethod>(
                    settings,
                    SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_Method"));
                var requestedGroupCount = SerializationSettingHelpers.GetInt32(
                    settings,
                    SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_RequestedGroupCount"),
                    int.MinValue);
                // The KMeans start strategy of each entry is resolved per method, so entries saved
                // before the key existed still get a strategy when they are KMeans entries.
                var kMeansStartStrategy = this.ReadKMeansStartStrategy(key, settings, i, method);
                var linkageMethodString = SerializationSettingHelpers.GetString(
                    settings,
                    SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_LinkageMethod"),
                    string.Empty);
                // An empty linkage string becomes null, matching what ToSettingsDictionary writes
                // for an entry without a linkage.
                EnsemblePortfolio.Add(new EnsemblePortfolioEntry(
                    method,
                    requestedGroupCount,
                    kMeansStartStrategy,
                    string.IsNullOrEmpty(linkageMethodString) ? null : linkageMethodString.FromDescription<HierarchicalLinkageMethod>()));
            }

            // Custom ensemble keys may be absent in older data, so they are loaded with their own
            // fallbacks.
            this.LoadCustomEnsembleSettings(key, settings);

            // Unlike the version 1 loader, this one reads LinkageMethod, ClusterSelectionMethod
            // and BestReplicationCriterion without checking that their keys exist.
            LinkageMethod = SerializationSettingHelpers.Get<HierarchicalLinkageMethod>(
                settings,
                SerializationSettingHelpers.CreateKey(key, "LinkageMethod"));
            // These settings use the same sentinels as the batch settings. A missing
            // MinClusterSize therefore loads as int.MinValue rather than the constructor's 15.
            MinClusterSize = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinClusterSize"), int.MinValue);
            MinPoints = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinPoints"), int.MinValue);
            Alpha = SerializationSettingHelpers.GetDouble(
                settings, SerializationSettingHelpers.CreateKey(key, "Alpha"), double.NaN);
            // Missing boolean keys read as false here rather than falling back to the current
            // value. The constructor defaults for AllowSingleCluster and both report flags are
            // also false.
            AllowSingleCluster = SerializationSettingHelpers.GetBoolean(
                settings, SerializationSettingHelpers.CreateKey(key, "AllowSingleCluster"), false);
            ClusterSelectionMethod = SerializationSettingHelpers.Get<HdbscanClusterSelectionMethod>(
                settings, SerializationSettingHelpers.CreateKey(key, "ClusterSelectionMethod"));
            ConvergenceThreshold = SerializationSettingHelpers.GetDouble(
                settings, SerializationSettingHelpers.CreateKey(key, "ConvergenceThreshold"), double.NaN);
            BestReplicationCriterion = SerializationSettingHelpers.Get<LatentClassReplicationCriterion>(
                settings, SerializationSettingHelpers.CreateKey(key, "BestReplicationCriterion"));
            // CovarianceType is optional in saved data; without the key the current value is kept.
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "CovarianceType")))
            {
                CovarianceType = SerializationSettingHelpers.Get<LatentClassCovarianceType>(
                    settings, SerializationSettingHelpers.CreateKey(key, "CovarianceType"));
            }

            ShowSeparationStatistics = SerializationSettingHelpers.GetBoolean(
                settings, SerializationSettingHelpers.CreateKey(key, "ShowSeparationStatistics"), false);
            ShowReproducibility = SerializationSettingHelpers.GetBoolean(
                settings, SerializationSettingHelpers.CreateKey(key, "ShowReproducibility"), false);

            // RowCenter and the per-variable adjustments are read last and default to off or empty
            // when their keys are missing.
            this.LoadVariableAdjustments(key, settings);
        }

        /// <summary>
        /// Reads the three custom ensemble settings, each behind its own presence check. Data
        /// without these keys gets an empty variable list and Augment mode.
        /// </summary>
        private void LoadCustomEnsembleSettings(string key, IDictionary<string, string> settings)
        {
            CustomEnsembleVariables = settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "CustomEnsembleVariables"))
                ? SerializationSettingHelpers
                    .GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "CustomEnsembleVariables"))
                    .ToArray()
                : Array.Empty<string>();
            CustomEnsembleMode = settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "CustomEnsembleMode"))
                ? SerializationSettingHelpers.Get<CustomEnsembleMode>(settings, SerializationSettingHelpers.CreateKey(key, "CustomEnsembleMode"))
                : CustomEnsembleMode.Augment;
            // When ConsensusMethod is absent the loader falls back to LatentClass, whereas a new
            // model starts with KMeans; data saved without this key therefore loads with a
            // different method than a fresh analysis.
            ConsensusMethod = settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "ConsensusMethod"))
                ? SerializationSettingHelpers.Get<EnsembleConsensusMethod>(settings, SerializationSettingHelpers.CreateKey(key, "ConsensusMethod"))
                : EnsembleConsensusMethod.LatentClass;
        }

        /// <summary>
        /// Reads RowCenter and rebuilds the adjustment map from the indexed keys that
        /// ToSettingsDictionary wrote. Within an entry, each missing flag key reads as false.
        /// </summary>
        private void LoadVariableAdjustments(string key, IDictionary<string, string> settings)
        {
            RowCenter = SerializationSettingHelpers.GetBoolean(
                settings, SerializationSettingHelpers.CreateKey(key, "RowCenter"), false);
            // The map is replaced rather than cleared, so a dictionary obtained from this property
            // before the load keeps its old contents.
            VariableAdjustmentsByLabel = new Dictionary<string, ClusterVariableAdjustment>();
            // A missing count defaults to 0 here, unlike the portfolio count, so older data simply
            // loads no adjustments.
            var adjustmentCount = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "VariableAdjustmentCount"), 0);
            var i = 0;
            // Adjustment entries are numbered 0 to count-1 in the order they were enumerated when
            // saving; for example, a count of 3 reads VariableAdjustment0 through
            // VariableAdjustment2.
            while (i < adjustmentCount)
            {
                var label = SerializationSettingHelpers.GetString(
                    settings,
                    SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Label"),
                    string.Empty);

                // Entries with an empty label are skipped, because the label is the dictionary
                // key; a repeated label overwrites the earlier entry.
                if (!string.IsNullOrEmpty(label))
                {
                    // Example: a saved entry with Label Q5, Standardize true and no Center key
                    // loads as Q5 with Standardize true, Center false and TreatAsContinuous false.
                    VariableAdjustmentsByLabel[label] = new ClusterVariableAdjustment
                    {
                        Standardize = SerializationSettingHelpers.GetBoolean(
                            settings,
                            SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Standardize"),
                            false),
                        Center = SerializationSettingHelpers.GetBoolean(
                            settings,
                            SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_Center"),
                            false),
                        TreatAsContinuous = SerializationSettingHelpers.GetBoolean(
                            settings,
                            SerializationSettingHelpers.CreateKey(key, $"VariableAdjustment{i}_TreatAsContinuous"),
                            false),
                    };
                }

                // The index advances for skipped entries too, so an empty label at index 1 does
                // not shift the keys read for index 2.
                i++;
            }
        }

        /// <summary>
        /// This loader reads version 1 settings, falling back to the current property values for
        /// any key that is missing.
        /// </summary>
        private void LoadVersion1(string key, IDictionary<string, string> settings)
        {
            // Variables and Filters take no fallback here. Each scalar setting below passes its
            // current value as the fallback instead.
            Variables = SerializationSettingHelpers.GetStringCollection(
                settings,
                SerializationSettingHelpers.CreateKey(key, "Variables")).ToArray();
            Filters = SerializationSettingHelpers.GetStringCollection(
                settings,
                SerializationSettingHelpers.CreateKey(key, "Filters")).ToArray();

            // If MinGroups is missing and the model still holds the constructor's 2, it stays 2
            // instead of becoming int.MinValue as it would in versions 2 to 4.
            MinGroups = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "MinGroups"),
                MinGroups);
            MaxGroups = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "MaxGroups"),
                MaxGroups);
            ReplicationCount = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "ReplicationCount"),
                ReplicationCount);
            IterationCount = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "IterationCount"),
                IterationCount);
            RandomSeed = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "RandomSeed"),
                RandomSeed);
            MinimumGroupSize = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "MinimumGroupSize"),
                MinimumGroupSize);
            OutlierThreshold = SerializationSettingHelpers.GetDouble(
                settings,
                SerializationSettingHelpers.CreateKey(key, "OutlierThreshold"),
                OutlierThreshold);

            // The missing-count fallback here is 0, whereas versions 2 to 4 use int.MinValue. Both
            // end with an empty portfolio.
            var entryCount = SerializationSettingHelpers.GetInt32(
                settings,
                SerializationSettingHelpers.CreateKey(key, "EnsemblePortfolioCount"),
                0);
            EnsemblePortfolio = new List<EnsemblePortfolioEntry>();
            // A count of zero or less leaves the portfolio empty; unlike the constructor, no
            // default entries are restored.
            if (entryCount > 0)
            {
                for (var i = 0; i < entryCount; i++)
                {
                    var method = SerializationSettingHelpers.Get<EnsemblePortfolioClusteringMethod>(
                        settings,
                        SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_Method"));
                    var requestedGroupCount = SerializationSettingHelpers.GetInt32(
                        settings,
                        SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_RequestedGroupCount"),
                        int.MinValue);
                    // Entries follow the same strategy rule as versions 2 to 4, so a version 1
                    // KMeans entry with no strategy key gets Distance.
                    var kMeansStartStrategy = this.ReadKMeansStartStrategy(key, settings, i, method);
                    var linkageMethodString = SerializationSettingHelpers.GetString(
                        settings,
                        SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_LinkageMethod"),
                        string.Empty);
                    EnsemblePortfolio.Add(new EnsemblePortfolioEntry(
                        method,
                        requestedGroupCount,
                        kMeansStartStrategy,
                        string.IsNullOrEmpty(linkageMethodString) ? null : linkageMethodString.FromDescription<HierarchicalLinkageMethod>()));
                }
            }

            // Enum settings are read only when their key exists, since no fallback value is
            // passed. A missing key keeps the current value, just as the numeric fallbacks do.
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "LinkageMethod")))
            {
                LinkageMethod = SerializationSettingHelpers.Get<HierarchicalLinkageMethod>(
                    settings, SerializationSettingHelpers.CreateKey(key, "LinkageMethod"));
            }

            MinClusterSize = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinClusterSize"), MinClusterSize);
            MinPoints = SerializationSettingHelpers.GetInt32(
                settings, SerializationSettingHelpers.CreateKey(key, "MinPoints"), MinPoints);
            Alpha = SerializationSettingHelpers.GetDouble(
                settings, SerializationSettingHelpers.CreateKey(key, "Alpha"), Alpha);
            AllowSingleCluster = SerializationSettingHelpers.GetBoolean(
                settings, SerializationSettingHelpers.CreateKey(key, "AllowSingleCluster"), AllowSingleCluster);
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "ClusterSelectionMethod")))
            {
                ClusterSelectionMethod = SerializationSettingHelpers.Get<HdbscanClusterSelectionMethod>(
                    settings, SerializationSettingHelpers.CreateKey(key, "ClusterSelectionMethod"));
            }

            ConvergenceThreshold = SerializationSettingHelpers.GetDouble(
                settings, SerializationSettingHelpers.CreateKey(key, "ConvergenceThreshold"), ConvergenceThreshold);
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "BestReplicationCriterion")))
            {
                BestReplicationCriterion = SerializationSettingHelpers.Get<LatentClassReplicationCriterion>(
                    settings, SerializationSettingHelpers.CreateKey(key, "BestReplicationCriterion"));
            }

            // CovarianceType is the last setting version 1 reads. StartStrategy, the custom
            // ensemble settings, both report flags, RowCenter and the adjustment map are never
            // read here, so they keep the values the model held before the load.
            if (settings.ContainsKey(SerializationSettingHelpers.CreateKey(key, "CovarianceType")))
            {
                CovarianceType = SerializationSettingHelpers.Get<LatentClassCovarianceType>(
                    settings, SerializationSettingHelpers.CreateKey(key, "CovarianceType"));
            }
        }

        /// <summary>
        /// This reads the KMeans start strategy for portfolio entry i. A present key with an empty
        /// value means the entry was saved with no strategy and returns null. A missing key falls
        /// back to PlusPlus for KMeans entries and null for all other methods.
        /// </summary>
        private KMeansStartStrategy? ReadKMeansStartStrategy(
            string key,
            IDictionary<string, string> settings,
            int i,
            EnsemblePortfolioClusteringMethod method)
        {
            // The key is built per entry under the caller's prefix; for i = 2 it is
            // EnsemblePortfolio2_KMeansStartStrategy.
            var kMeansStartKey = SerializationSettingHelpers.CreateKey(key, $"EnsemblePortfolio{i}_KMeansStartStrategy");
            // Presence is tested before the value because the two cases differ. A stored empty
            // value means no strategy, while a missing key falls through to the method-based
            // fallback.
            if (settings.ContainsKey(kMeansStartKey))
            {
                var strategyName = SerializationSettingHelpers.GetString(settings, kMeansStartKey, string.Empty);
                if (!string.IsNullOrEmpty(strategyName))
                {
                    // Enum.Parse throws on a name that is not a KMeansStartStrategy member, which
                    // aborts the whole load.
                    return (KMeansStartStrategy)Enum.Parse(typeof(KMeansStartStrategy), strategyName);
                }

                return null;
            }

            if (method == EnsemblePortfolioClusteringMethod.KMeans)
            {
                // The strategy returned for a KMeans entry saved without this key is Distance.
                return KMeansStartStrategy.Distance;
            }

            return null;
        }

        /// <inheritdoc />
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object>? options = null)
        {
            // This method runs lazily as an iterator. It yields one error when there are no basis
            // variables, whether the array is null or empty, and an empty sequence otherwise; no
            // other setting is checked.
            if (Variables == null || Variables.Length == 0)
            {
                yield return new ErrorQueryResult(
                    ErrorQueryResultType.Error,
                    "No basis variables have been specified.");
            }
        }

        /// <inheritdoc />
        public string Id { get; set; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public AnalysisType AnalysisType { get; set; }

        /// <inheritdoc />
        public int OrderIndex { get; set; }

        /// <inheritdoc />
        public DateTime? LastRun { get; set; }

        /// <inheritdoc />
        public IDictionary<string, string> GetSettingsSummary()
        {
            // Loading respondents can fail on a bad filter definition. The failure is traced and
            // shown as text, so the summary itself never throws because of it.
            string GetRespondentCountMatchingFilter()
            {
                string count;
                try
                {
                    // A new respondent list is loaded from the project on every call, so each
                    // summary reflects the current Filters and the current data.
                    var recordList = new RespondentRecordList(_lighthouseProject);
                    recordList.Load(RespondentNumberingMethod.Internal, "sys_RespNum", Filters, null, null);
                    count = recordList.Count.ToString();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    count = "N/A (Filter errors)";
                }

                return count;
            }

            // The summary always has two entries. Variables are joined with ", ", so [Q1, Q2]
            // shows as "Q1, Q2", and a null or empty array shows "None selected". The respondent
            // count is computed while the dictionary is built.
            return new Dictionary<string, string>
            {
                ["Variables"] = Variables?.Any() == true
                    ? string.Join(", ", this.Variables)
                    : "None selected",
                ["Filtered respondent count"] = GetRespondentCountMatchingFilter(),
            };
        }

        /// <inheritdoc />
        public IAnalyzer CreateAnalyzer()
        {
            // Each analyzer receives the project and this model itself, which implements the
            // settings interfaces. AnalysisType has a public setter, so a value outside these five
            // cases reaches the default branch and throws.
            switch (AnalysisType)
            {
                case AnalysisType.EnsembleClustering:
                    return new EnsembleAnalyzer(_lighthouseProject, this);
                case AnalysisType.HierarchicalClustering:
                    return new HierarchicalAnalyzer(_lighthouseProject, this);
                case AnalysisType.KMeansClustering:
                    return new KMeansAnalyzer(_lighthouseProject, this);
                case AnalysisType.LatentClassClustering:
                    return new LatentClassClusteringAnalyzer(_lighthouseProject, this);
                case AnalysisType.HdbscanClustering:
                    return new HdbscanAnalyzer(_lighthouseProject, this);
                default:
                    throw new NotImplementedException(
                        $"No analyzer implemented for analysis type {AnalysisType}");
            }
        }

        // --- IBatchKMeansSettings ---
        public int MinGroups { get; set; }

        /// <summary>
        /// MinGroups and MaxGroups bound GroupSolutions, which lists every count between them
        /// inclusive. When MaxGroups is MinGroups - 1 the list is empty; any lower MaxGroups, such
        /// as the int.MinValue sentinel, makes Enumerable.Range throw ArgumentOutOfRangeException.
        /// </summary>
        public int MaxGroups { get; set; }

        /// <summary>
        /// These counts are stored as given; this class applies no range check to them, either on
        /// set or on load.
        /// </summary>
        public int ReplicationCount { get; set; }

        public int IterationCount { get; set; }

        public int MinimumGroupSize { get; set; }

        public double OutlierThreshold { get; set; }

        /// <summary>
        /// This is the model-wide k-means start. Each portfolio entry carries its own nullable
        /// strategy, written by name and read through ReadKMeansStartStrategy.
        /// </summary>
        public KMeansStartStrategy StartStrategy { get; set; }

        public int RandomSeed { get; set; }

        // --- IEnsembleSettings ---
        public IList<EnsemblePortfolioEntry> EnsemblePortfolio { get; set; }

        /// <summary>
        /// This array is non-null after construction and after a version 2 to 4 load.
        /// ToSettingsDictionary still writes an empty array if it has been set to null.
        /// </summary>
        public string[] CustomEnsembleVariables { get; set; }

        public CustomEnsembleMode CustomEnsembleMode { get; set; }

        public EnsembleConsensusMethod ConsensusMethod { get; set; }

        /// <inheritdoc />
        public IList<int> GroupSolutions => Enumerable
            .Range(MinGroups, (MaxGroups - MinGroups) + 1).ToList();

        // --- IHierarchicalSettings ---
        public HierarchicalLinkageMethod LinkageMethod { get; set; }

        // --- IHdbscanSettings ---
        public int MinClusterSize { get; set; }

        public int MinPoints { get; set; }

        public double Alpha { get; set; }

        public bool AllowSingleCluster { get; set; }

        public HdbscanClusterSelectionMethod ClusterSelectionMethod { get; set; }

        // --- IBatchLatentClassSettings ---
        public double ConvergenceThreshold { get; set; }

        public LatentClassReplicationCriterion BestReplicationCriterion { get; set; }

        /// <summary>
        /// In every version this is overwritten only when its key is saved, so a missing key keeps
        /// the current value.
        /// </summary>
        public LatentClassCovarianceType CovarianceType { get; set; }

        // --- IClusterDataAdjustmentSettings ---
        public IDictionary<string, ClusterVariableAdjustment> VariableAdjustmentsByLabel { get; set; }

        /// <summary>
        /// RowCenter is serialized next to the adjustment map and loaded with it by
        /// LoadVariableAdjustments, reading false when its key is missing.
        /// </summary>
        public bool RowCenter { get; set; }

        /// <inheritdoc />
        IReadOnlyList<ClusterVariableAdjustment> IClusterDataAdjustmentSettings.VariableAdjustments =>
            Variables.Select(variable =>
                    (VariableAdjustmentsByLabel != null
                     && VariableAdjustmentsByLabel.TryGetValue(variable, out var adjustment))
                        ? adjustment
                        : new ClusterVariableAdjustment())
                .ToList();

        // --- IClusterSeparationReportSettings ---
        public bool ShowSeparationStatistics { get; set; }

        // --- IClusterReproducibilityReportSettings ---
        public bool ShowReproducibility { get; set; }

        /// <inheritdoc />
        public AnalysisSettingsSaveAction ShowSettingsWindow(bool alreadyHasReport)
        {
            // The same prompt text serves every analysis type, and it is shown only when results
            // already exist.
            var message = "Some settings have changed, and the existing results will be removed. Continue?";
            // Each case follows one pattern. It builds the type's view model over this model and
            // the project, shows its window, and acts only if the dialog returns true and the view
            // model reports changes. Confirmed changes are saved and return DeleteResults. Every
            // other outcome, including No or a cancelled dialog, returns NothingChanged without
            // calling SaveToAnalysisModel.
            switch (this.AnalysisType)
            {
                case AnalysisType.KMeansClustering:
                {
                    var vm = new KMeansClusteringSettingsWindowViewModel(this, _lighthouseProject);
                    var win = new KMeansClusteringSettingsWindow { DataContext = vm };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) == true
                        && vm.IsDirty)
                    {
                        // When there is no report, the OR short-circuits, Present is never called,
                        // and the changes are saved without a prompt.
                        if (!alreadyHasReport ||
                            ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                                message,
                                "Settings Changed",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Warning) == UserInteractionResult.Yes)
                        {
                            // This is the only point in the method where the view model writes its
                            // values into this model, and it comes after any confirmation.
                            vm.SaveToAnalysisModel(this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }

                    return AnalysisSettingsSaveAction.NothingChanged;
                }

                case AnalysisType.EnsembleClustering:
                {
                    // Ensemble settings use their own view model and window; the dirty check,
                    // confirmation and return values match the KMeans case.
                    var vm = new EnsembleClusteringSettingsWindowViewModel(this, _lighthouseProject);
                    var win = new EnsembleClusteringSettingsWindow { DataContext = vm };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) == true
                        && vm.IsDirty)
                    {
                        if (!alreadyHasReport ||
                            ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                                message,
                                "Settings Changed",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Warning) == UserInteractionResult.Yes)
                        {
                            vm.SaveToAnalysisModel(this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }

                    return AnalysisSettingsSaveAction.NothingChanged;
                }

                case AnalysisType.HierarchicalClustering:
                {
                    // The hierarchical case differs from the others only in the view model and
                    // window types it creates.
                    var vm = new HierarchicalClusteringSettingsWindowViewModel(this, _lighthouseProject);
                    var win = new HierarchicalClusteringSettingsWindow { DataContext = vm };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) == true
                        && vm.IsDirty)
                    {
                        if (!alreadyHasReport ||
                            ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                                message,
                                "Settings Changed",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Warning) == UserInteractionResult.Yes)
                        {
                            vm.SaveToAnalysisModel(this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }

                    return AnalysisSettingsSaveAction.NothingChanged;
                }

                case AnalysisType.HdbscanClustering:
                {
                    // The HDBSCAN case likewise swaps only the view model and window types.
                    var vm = new HdbscanClusteringSettingsWindowViewModel(this, _lighthouseProject);
                    var win = new HdbscanClusteringSettingsWindow { DataContext = vm };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) == true
                        && vm.IsDirty)
                    {
                        if (!alreadyHasReport ||
                            ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                                message,
                                "Settings Changed",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Warning) == UserInteractionResult.Yes)
                        {
                            vm.SaveToAnalysisModel(this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }

                    return AnalysisSettingsSaveAction.NothingChanged;
                }

                case AnalysisType.LatentClassClustering:
                {
                    // The latent class case likewise swaps only the view model and window types;
                    // saving still returns DeleteResults.
                    var vm = new LatentClassClusteringSettingsWindowViewModel(this, _lighthouseProject);
                    var win = new LatentClassClusteringSettingsWindow { DataContext = vm };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) == true
                        && vm.IsDirty)
                    {
                        if (!alreadyHasReport ||
                            ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                                message,
                                "Settings Changed",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Warning) == UserInteractionResult.Yes)
                        {
                            vm.SaveToAnalysisModel(this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }

                    return AnalysisSettingsSaveAction.NothingChanged;
                }

                // This branch is reached before any view model or window is created, so an
                // unsupported type opens no dialog and changes no setting.
                default:
                    throw new NotImplementedException(
                        $"No settings window implemented for analysis type {AnalysisType}");
            }
        }
    }
}
