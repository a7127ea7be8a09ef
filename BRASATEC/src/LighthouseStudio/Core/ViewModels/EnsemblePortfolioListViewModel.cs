/*
 * Keeps an editable table of ensemble clustering entries, one row per entry holding a method
 * description and a group count, and converts it to and from EnsemblePortfolioEntry models. The
 * constructor flattens each model's method and its start strategy or linkage into one EntryMethod
 * description via ToEntryMethod. ToModels reverses this with ToModel after parsing the description
 * back. Row changes and clears on the shared table are reported to the parent settings view model
 * as dirty. ValidatePortfolioEntries returns problems as messages, while ToModels throws on the
 * first bad row.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Analysis.Cluster.Ensemble;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class EnsemblePortfolioListViewModel : BindableBase
    {
        /// <summary>
        /// Nine choices that merge the clustering method with its k-means start strategy or
        /// hierarchical linkage. The Description text, not the member name, is what the Method
        /// column stores and what FromDescription parses back, so each description must stay
        /// distinct.
        /// </summary>
        public enum EntryMethod
        {
            [Description("k-Means (Random start)")]
            KMeans_Random,
            [Description("k-Means (Distance start)")]
            KMeans_Distance,
            [Description("k-Means (Hierarchical start)")]
            KMeans_Hierarchical,
            [Description("k-Means (Density start)")]
            KMeans_Density,
            [Description("Hierarchical (Single linkage)")]
            Hierarchical_Single,
            [Description("Hierarchical (Complete linkage)")]
            Hierarchical_Complete,
            [Description("Hierarchical (Average linkage)")]
            Hierarchical_Average,
            [Description("Hierarchical (Wards method)")]
            Hierarchical_Wards,
            [Description("Latent Class")]
            LatentClass,
        }

        /// <summary>
        /// Backing field for PortfolioEntries; assigned once by the public constructor and then
        /// changed in place by the clear and reset commands.
        /// </summary>
        private DataTable _portfolioEntries;

        /// <summary>
        /// Creates both commands; the public constructor chains here through this() so they exist
        /// before the table is built.
        /// </summary>
        private EnsemblePortfolioListViewModel()
        {
            ClearCommand = new DelegateCommand(ClearExecute);
            DefaultCommand = new DelegateCommand(DefaultExecute);
        }

        public EnsemblePortfolioListViewModel(IList<EnsemblePortfolioEntry> portfolioEntries, EnsembleClusteringSettingsWindowViewModel parentVM) : this()
        {
            DataTable entriesTable = new DataTable();
            // Any added or edited row and any clear of the table marks the parent dirty, so
            // changes made here count as unsaved settings changes.
            entriesTable.RowChanged += (object o, DataRowChangeEventArgs args) => parentVM.SetDirty();
            entriesTable.TableCleared += (object o, DataTableClearEventArgs args) => parentVM.SetDirty();

            var methodColumn = entriesTable.Columns.Add("Method", typeof(string));
            // New rows start as k-means with hierarchical start and 2 groups, and neither column
            // accepts null.
            methodColumn.DefaultValue = EntryMethod.KMeans_Hierarchical.ToDescription();
            methodColumn.AllowDBNull = false;

            var groupsColumn = entriesTable.Columns.Add("Groups", typeof(int));
            groupsColumn.DefaultValue = 2;
            groupsColumn.AllowDBNull = false;

            // A null list gives an empty table rather than an error.
            if (portfolioEntries != null)
            {
                foreach (var entry in portfolioEntries)
                {
                    var row = entriesTable.NewRow();
                    row["Method"] = ToEntryMethod(entry).ToDescription();
                    row["Groups"] = entry.RequestedGroupCount;
                    entriesTable.Rows.Add(row);
                }
            }

            // Commits the loaded rows so they start Unchanged; later edits then show up as Added,
            // Modified or Deleted row states.
            entriesTable.AcceptChanges();
            PortfolioEntries = entriesTable;
        }

        /// <summary>
        /// Commits pending edits: rows marked Deleted are removed from the table and the rest
        /// become Unchanged.
        /// </summary>
        public void RefreshEntries()
        {
            UIServices.SetBusyState();
            PortfolioEntries.AcceptChanges();
        }

        /// <summary>
        /// Collects one message per bad row instead of throwing. Row numbers count every row,
        /// including deleted ones, so they match positions in Rows; for example a table whose
        /// second row has Groups 1 gives "Row 2: Number of groups must be greater than 1 (current
        /// value: 1)". Only the group count is checked, not the method.
        /// </summary>
        public IList<string> ValidatePortfolioEntries()
        {
            List<string> errors = new List<string>();

            if (PortfolioEntries != null)
            {
                int rowNumber = 0;
                foreach (DataRow row in PortfolioEntries.Rows)
                {
                    rowNumber++;
                    
                    // Deleted rows are skipped before any field is read, because reading the
                    // current value of a deleted DataRow throws.
                    if (row.RowState == DataRowState.Deleted)
                        continue;

                    // Validate group count using column name
                    var groupsValue = row["Groups"];
                    if (groupsValue is int validGroupCount)
                    {
                        if (validGroupCount <= 1)
                        {
                            errors.Add($"Row {rowNumber}: Number of groups must be greater than 1 (current value: {validGroupCount})");
                        }
                    }
                    else
                    {
                        // Separates a non-integer value from a missing one so the message says
                        // which.
                        if (!row.IsNull("Groups"))
                        {
                            errors.Add($"Row {rowNumber}: Number of groups must be a valid integer");
                        }
                        else
                        {
                            errors.Add($"Row {rowNumber}: Number of groups is required");
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Builds one model per row in table order, throwing on the first row it cannot convert. A
        /// row reaches the list only when its method is a string that parses to an EntryMethod and
        /// its group count is an int above 1; every other row ends at a throw. An empty or null
        /// table yields an empty list.
        /// </summary>
        public IList<EnsemblePortfolioEntry> ToModels()
        {
            var portfolioEntries = new List<EnsemblePortfolioEntry>();

            if (PortfolioEntries != null)
            {
                int rowNumber = 0;
                foreach (DataRow row in PortfolioEntries.Rows)
                {
                    rowNumber++;
                    
                    var methodDescription = row["Method"] as string;

                    if (methodDescription != null)
                    {
                        var groupsValue = row["Groups"];

                        if (groupsValue is int validGroupCount)
                        {
                            // Parse method - if this fails, it's a programming error
                            EntryMethod method = EntryMethod.KMeans_Hierarchical; // Safe default
                            try
                            {
                                method = EnumerationExtensions.FromDescription<EntryMethod>(methodDescription);
                            }
                            catch
                            {
                                // The parse error is replaced by one naming the row and the text,
                                // e.g. "Row 4: Invalid method description 'x'".
                                throw new Exception($"Row {rowNumber}: Invalid method description '{methodDescription}'");
                            }

                            if (validGroupCount > 1)
                            {
                                portfolioEntries.Add(ToModel(method, validGroupCount));
                                // continue skips the final throw below, which catches a null
                                // method or a non-integer group count.
                                continue;
                            }
                            else
                            {
                                throw new Exception($"Row {rowNumber}: Number of groups must be greater than 1 (current value: {validGroupCount})");
                            }
                        }
                    }

                    throw new Exception($"Row {rowNumber}: Invalid data - method or group count is missing or invalid");
                }
            }

            return portfolioEntries;
        }

        /// <summary>
        /// Descriptions of every EntryMethod in declaration order; these are the strings the Method
        /// column is expected to hold, since ToModels parses them back.
        /// </summary>
        public static IEnumerable<string> AvailableMethodDescriptions
        {
            get => EnumerationExtensions.GetValues<EntryMethod>().Select(x => x.ToDescription());
        }

        public DataTable PortfolioEntries
        {
            get { return _portfolioEntries; }
            // The setter is private and raises PropertyChanged through SetProperty. Only the
            // constructor assigns it, so both commands edit the same table instance.
            private set { SetProperty(ref _portfolioEntries, value); }
        }

        public DelegateCommand ClearCommand { get; }
        /// <summary>
        /// Asks for confirmation and, only on Yes, removes every row and commits, leaving no
        /// pending row states; No leaves the table untouched.
        /// </summary>
        public void ClearExecute()
        {
            var r = LighthouseApplicationSingleton.Instance.DialogService.Present(
                "Are you sure you want to clear all entries from the ensemble portfolio?", 
                "Confirm Clear", 
                UserInteractionOption.YesNo, 
                UserInteractionIcon.None);

            if (r == UserInteractionResult.Yes)
            {
                // Clear all entries
                PortfolioEntries.Rows.Clear();
                PortfolioEntries.AcceptChanges();
            }
        }

        public DelegateCommand DefaultCommand { get; }
        /// <summary>
        /// After a Yes, replaces all rows with the entries from DefaultEnsemblePortfolioEntries,
        /// converted the same way the constructor converts its input, then commits so the reset
        /// rows start Unchanged.
        /// </summary>
        public void DefaultExecute()
        {
            var r = LighthouseApplicationSingleton.Instance.DialogService.Present(
                "Are you sure you want to reset the ensemble portfolio to the default entries?", 
                "Confirm Reset", 
                UserInteractionOption.YesNo, 
                UserInteractionIcon.None);

            if (r == UserInteractionResult.Yes)
            {
                // Clear all entries
                PortfolioEntries.Rows.Clear();
                
                // Add default entries from the original source of truth
                var defaultEntries = DefaultEnsemblePortfolioEntries.GetDefaultEntries();
                foreach (var entry in defaultEntries)
                {
                    var row = PortfolioEntries.NewRow();
                    row["Method"] = ToEntryMethod(entry).ToDescription();
                    row["Groups"] = entry.RequestedGroupCount;
                    PortfolioEntries.Rows.Add(row);
                }
                
                PortfolioEntries.AcceptChanges();
            }
        }

        /// <summary>
        /// Maps a model to its single EntryMethod. For k-means, a start strategy other than the
        /// four named falls back to KMeans_Hierarchical, the same as the column default. For
        /// hierarchical, an unmatched linkage breaks out of the switch and, like any unlisted
        /// method, ends in InvalidOperationException.
        /// </summary>
        private static EntryMethod ToEntryMethod(EnsemblePortfolioEntry entry)
        {
            switch (entry.Method)
            {
                case EnsemblePortfolioClusteringMethod.KMeans:
                    switch (entry.KMeansStartStrategy)
                    {
                        case KMeansStartStrategy.Random:
                            return EntryMethod.KMeans_Random;
                        case KMeansStartStrategy.Distance:
                            return EntryMethod.KMeans_Distance;
                        case KMeansStartStrategy.Hierarchical:
                            return EntryMethod.KMeans_Hierarchical;
                        case KMeansStartStrategy.Density:
                            return EntryMethod.KMeans_Density;
                    }
                    return EntryMethod.KMeans_Hierarchical;

                case EnsemblePortfolioClusteringMethod.Hierarchical:
                    switch (entry.LinkageMethod)
                    {
                        case HierarchicalLinkageMethod.Single:
                            return EntryMethod.Hierarchical_Single;
                        case HierarchicalLinkageMethod.Complete:
                            return EntryMethod.Hierarchical_Complete;
                        case HierarchicalLinkageMethod.Average:
                            return EntryMethod.Hierarchical_Average;
                        case HierarchicalLinkageMethod.Wards:
                            return EntryMethod.Hierarchical_Wards;
                    }
                    break;

                case EnsemblePortfolioClusteringMethod.LatentClass:
                    return EntryMethod.LatentClass;
            }

            throw new InvalidOperationException("Unknown clustering method");
        }

        /// <summary>
        /// Inverse of ToEntryMethod: k-means entries carry a start strategy and a null linkage,
        /// hierarchical entries a null strategy and a linkage, and latent class entries neither.
        /// For each of the nine members, ToEntryMethod(ToModel(m, n)) returns m again; for example
        /// Hierarchical_Wards gives method Hierarchical with linkage Wards, which maps back to
        /// Hierarchical_Wards.
        /// </summary>
        private static EnsemblePortfolioEntry ToModel(EntryMethod method, int requestedGroupCount)
        {
            EnsemblePortfolioEntry entry;
            switch (method)
            {
                case EntryMethod.KMeans_Random:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.KMeans, 
                        requestedGroupCount, 
                        KMeansStartStrategy.Random,
                        null);
                    break;

                case EntryMethod.KMeans_Distance:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.KMeans, 
                        requestedGroupCount, 
                        KMeansStartStrategy.Distance, 
                        null);
                    break;

                case EntryMethod.KMeans_Hierarchical:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.KMeans, 
                        requestedGroupCount, 
                        KMeansStartStrategy.Hierarchical, 
                        null);
                    break;

                case EntryMethod.KMeans_Density:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.KMeans, 
                        requestedGroupCount, 
                        KMeansStartStrategy.Density, 
                        null);
                    break;

                case EntryMethod.Hierarchical_Single:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.Hierarchical, 
                        requestedGroupCount, 
                        null,
                        HierarchicalLinkageMethod.Single);
                    break;

                case EntryMethod.Hierarchical_Complete:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.Hierarchical, 
                        requestedGroupCount, 
                        null,
                        HierarchicalLinkageMethod.Complete);
                    break;

                case EntryMethod.Hierarchical_Average:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.Hierarchical, 
                        requestedGroupCount, 
                        null,
                        HierarchicalLinkageMethod.Average);
                    break;

                case EntryMethod.Hierarchical_Wards:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.Hierarchical, 
                        requestedGroupCount, 
                        null,
                        HierarchicalLinkageMethod.Wards);
                    break;

                case EntryMethod.LatentClass:
                    entry = new EnsemblePortfolioEntry(
                        EnsemblePortfolioClusteringMethod.LatentClass, 
                        requestedGroupCount, 
                        null,
                        null);
                    break;

                default:
                    // Only a value outside the nine named members reaches here.
                    throw new InvalidOperationException("Unknown entry method");
            }
            return entry;
        }
    }
}
