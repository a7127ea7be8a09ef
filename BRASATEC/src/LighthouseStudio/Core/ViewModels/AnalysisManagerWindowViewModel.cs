/*
 * Backs the window that lists a project's analysis runs, lets the user add, duplicate, rename and
 * delete them, and routes analysis progress to a run's view model. The public constructor loads
 * the stored runs, ordered by OrderIndex, into AnalysisRuns and builds the ribbon gallery of
 * new-run options. Gallery keys encode the exercise and analysis type, and NewAnalysisRunExecute
 * decodes them to build a model. AddAnalysisRun is the single path that persists a new or cloned
 * model, wraps it in an AnalysisRunViewModel and selects it. SelectedAnalysisRun is the state
 * shared by the commands, label validation and progress methods, and most of them read it without
 * a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using LighthouseStudio.Core.Abstractions;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Acts as the label validator for run tabs, as the progress adapter for running analyses, and
    /// as a progress sink itself.
    /// </summary>
    public class AnalysisManagerWindowViewModel : BindableBase, IEditableTextLabelValidationInfoProvider,
        IAnalysisManagerProgressAdapter, IInitializeProgress, IProgress<ProgressUpdate>
    {
        /// <summary>
        /// Stands in for the exercise part of gallery keys whose analyses are not tied to an
        /// exercise, so the new-run handler can tell them apart from exercise-based options.
        /// </summary>
        private const string NoExerciseKey = "~OTHER~";

        private readonly ILighthouseProject _lighthouseProject;
        private ObservableCollection<AnalysisRunViewModel> _analysisRuns;
        private String _errorText;
        private AnalysisRunViewModel _selectedAnalysisRun;
        private ObservableCollection<GalleryItem> _newAnalysisRunOptions;
        private ObservableCollection<GalleryItemGroup> _newAnalysisRunGroups;

        /// <summary>
        /// The ribbon application menu is always hidden in this window.
        /// </summary>
        public Visibility AppMenuVisibility => Visibility.Collapsed;

        public String WindowTitle { get; }

        public ObservableCollection<AnalysisRunViewModel> AnalysisRuns
        {
            get => _analysisRuns;
            private set => SetProperty(ref _analysisRuns, value);
        }

        public String ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        public AnalysisRunViewModel SelectedAnalysisRun
        {
            get => _selectedAnalysisRun;
            set
            {
                // SetProperty returns true only when the value actually changes, so the newly
                // selected run is refreshed once, while HasAnyReportingOptions is re-raised on
                // every assignment.
                if (SetProperty(ref _selectedAnalysisRun, value))
                {
                    _selectedAnalysisRun?.RefreshView();
                }

                RaisePropertyChanged(nameof(HasAnyReportingOptions));
            }
        }

        /// <summary>
        /// False when no run is selected; the progress callbacks raise a change for this property
        /// on every update.
        /// </summary>
        public bool IsAnalyzing => SelectedAnalysisRun?.IsAnalyzing ?? false;

        public bool HasAnyReportingOptions =>
            SelectedAnalysisRun != null && (SelectedAnalysisRun.HasReport ||
                                            SelectedAnalysisRun.HasConjointUtilities ||
                                            SelectedAnalysisRun.HasMaxDiffUtilities ||
                                            SelectedAnalysisRun.HasClusterMembership ||
                                            SelectedAnalysisRun.ShowOutputFolder);

        public ObservableCollection<GalleryItem> NewAnalysisRunOptions
        {
            get => _newAnalysisRunOptions;
            private set => SetProperty(ref _newAnalysisRunOptions, value);
        }

        public ObservableCollection<GalleryItemGroup> NewAnalysisRunGroups
        {
            get => _newAnalysisRunGroups;
            private set => SetProperty(ref _newAnalysisRunGroups, value);
        }

        public DelegateCommand<GalleryItemEventArgs> NewAnalysisRunCommand { get; }
        private void NewAnalysisRunExecute(GalleryItemEventArgs eventArgs)
        {
            var galleryItem = eventArgs.Item;
            // Gallery keys are built as "exercise_type", so the exercise name is everything before
            // the last underscore and the analysis type is everything after it.
            var key = eventArgs.Item.Key;
            var separatorIndex = key.LastIndexOf('_');
            var exerciseName = key.Substring(0, separatorIndex);
            var analysisType = key.Substring(separatorIndex + 1).FromString<AnalysisType>();

            // Seeded with the names of all current runs before Uniqueify is asked for the new
            // label.
            var uniqueifier = new UniqueLabelManager();
            uniqueifier.AddRange(AnalysisRuns.Select(v => v.RunName));

            String analysisName = null;
            IAnalysisModel analysisModel = null;
            // Key driver and clustering options take their label straight from the gallery text.
            // Both key driver types share KeyDriverAnalysisModel, each clustering model receives
            // its type, and the remaining types throw NotSupportedException.
            if (exerciseName == NoExerciseKey)
            {
                analysisName = uniqueifier.Uniqueify(galleryItem.Text ?? "");
                analysisModel = analysisType switch
                {
                    AnalysisType.KeyDriverAnalysis => new KeyDriverAnalysisModel(_lighthouseProject),
                    AnalysisType.StackedKeyDriverAnalysis => new KeyDriverAnalysisModel(_lighthouseProject),
                    AnalysisType.EnsembleClustering => new ClusteringAnalysisModel(_lighthouseProject, analysisType),
                    AnalysisType.HierarchicalClustering => new ClusteringAnalysisModel(_lighthouseProject, analysisType),
                    AnalysisType.KMeansClustering => new ClusteringAnalysisModel(_lighthouseProject, analysisType),
                    AnalysisType.LatentClassClustering => new ClusteringAnalysisModel(_lighthouseProject, analysisType),
                    AnalysisType.HdbscanClustering => new ClusteringAnalysisModel(_lighthouseProject, analysisType),
                    AnalysisType.HierarchicalBayesRegression => throw new NotSupportedException(),
                    AnalysisType.LogisticRegression => throw new NotSupportedException(),
                    AnalysisType.OlsRegression => throw new NotSupportedException(),
                    AnalysisType.CrossTabulation => throw new NotSupportedException(),
                    _ => throw new NotSupportedException()
                };
            }
            else
            {
                // Exercise-based runs are labelled "exercise text" and made file-name compatible
                // before being made unique, and the exercise itself creates the model.
                analysisName = uniqueifier.Uniqueify((exerciseName + " " + galleryItem.Text).MakeFileNameCompatible());
                analysisModel = _lighthouseProject.GetExerciseByName(exerciseName).CreateAnalysisModel();
            }

            // Assigned after either branch, so these values replace whatever the model was created
            // with.
            analysisModel.Name = analysisName;
            analysisModel.AnalysisType = analysisType;

            // rename is false because the name has already been made unique and the model keeps
            // the Id it was created with.
            AddAnalysisRun(analysisModel, false);
        }

        /// <summary>
        /// Persists the model, wraps it in a view model and selects it. When rename is true, as for
        /// duplicates, the copy is first given a fresh Id and a unique name so it becomes a
        /// separate record.
        /// </summary>
        private void AddAnalysisRun(IAnalysisModel analysisModel, bool rename)
        {
            if (rename)
            {
                analysisModel.Id = Guid.NewGuid().ToString();

                var uniqueifier = new UniqueLabelManager();
                uniqueifier.AddRange(AnalysisRuns.Select(v => v.RunName));
                analysisModel.Name = uniqueifier.Uniqueify(analysisModel.Name);
            }

            // The new run goes after every existing one; for example, runs with OrderIndex 0, 2
            // and 5 give the new run 6. LastRun is cleared so a clone does not carry over its
            // source's run time.
            analysisModel.OrderIndex = AnalysisRuns.MaxOrDefault(x => x.OrderIndex) + 1;
            analysisModel.LastRun = null;

            // Blocks the calling thread until the data manager has stored the run, so the view
            // model is only added after the save completes.
            _lighthouseProject.DataManager.CreateAnalysisRun(analysisModel).GetAwaiter().GetResult();
            // Each run gets the binding-refresh callback and a callback that re-enters this method
            // with rename set, which is how a run asks for a copy of itself.
            var viewModel = new AnalysisRunViewModel(analysisModel, _lighthouseProject, RefreshBindingProperties,
                model => { AddAnalysisRun(model, true); });

            AnalysisRuns.Add(viewModel);

            SelectedAnalysisRun = viewModel;

            // Only plain key driver runs open their settings immediately; stacked key driver runs
            // do not.
            if (analysisModel.AnalysisType == AnalysisType.KeyDriverAnalysis)
            {
                SelectedAnalysisRun.OpenSettingsCommand.Execute();
            }
        }

        public DelegateCommand<XamDockManagerSelectedTabInfo> DeleteAnalysisRunCommand { get; }
        /// <summary>
        /// With tab info, finds the visible content pane whose header text equals the tab ID,
        /// activates it and closes it as the active document. With null, as the CollectionChanged
        /// handler passes on a removal, only the selection reset and refresh run.
        /// </summary>
        private void DeleteAnalysisRunExecute(XamDockManagerSelectedTabInfo info)
        {
            if (info != null)
            {
                var activeWindow = info.DockManager
                    .GetPanes(PaneNavigationOrder.VisibleOrder)
                    .OfType<ContentPane>();

                foreach (var window in activeWindow)
                {
                    if (window.Header.ToString() == info.ID)
                    {
                        window.Activate();
                        break;
                    }
                }

                DockManagerCommands.CloseActiveDocument.Execute(null, info.DockManager);
            }

            if (AnalysisRuns.Count == 0)
            {
                SelectedAnalysisRun = null;
            }

            RefreshRuns();
        }

        public DelegateCommand DuplicateAnalysisRunCommand { get; }
        /// <summary>
        /// Null when nothing is selected, which compares unequal to false, so duplicating is
        /// disabled both with no selection and while a label is being edited.
        /// </summary>
        private Boolean DuplicateAnalysisRunCanExecute()
        {
            return SelectedAnalysisRun?.IsEditingLabel == false;
        }
        private void DuplicateAnalysisRunExecute()
        {
            AddAnalysisRun(SelectedAnalysisRun.CloneAnalysisModel(), true);
        }

        public DelegateCommand RenameAnalysisRunCommand { get; }
        private Boolean RenameAnalysisRunCanExecute()
        {
            // Same rule as duplication: a run must be selected and not already in label editing.
            return SelectedAnalysisRun?.IsEditingLabel == false;
        }
        private void RenameAnalysisRunExecute()
        {
            SelectedAnalysisRun.IsEditingLabel = true;
        }

        public DelegateCommand<CancelEventArgs> ClosingWindowCommand { get; }
        /// <summary>
        /// Checks run in order and the first failure sets ErrorText. Two blank labels therefore
        /// report "must be unique" rather than "cannot be blank". The null check comes before the
        /// length check, so RunName.Length is never read on a null name.
        /// </summary>
        private Boolean CanCloseWindow()
        {
            // Cleared first so a message from an earlier failed attempt does not linger once the
            // labels are valid.
            ErrorText = "";

            var names = AnalysisRuns.Select(v => v.RunName);
            if (names.Distinct().Count() != names.Count())
            {
                ErrorText = "Analysis run labels must be unique.";
                return false;
            }

            if (AnalysisRuns.Any(v => String.IsNullOrEmpty(v.RunName)))
            {
                ErrorText = "Analysis run labels cannot be blank.";
                return false;
            }

            if (AnalysisRuns.Any(v => v.RunName.Length > 100))
            {
                ErrorText = "Analysis run labels must be 100 characters or less.";
                return false;
            }

            if (AnalysisRuns.Any(v => FileHelpers.ContainsInvalidFileNameCharacters(v.RunName)))
            {
                ErrorText = "Analysis run labels cannot contain any of the following characters:" +
                            Environment.NewLine + "   " + FileHelpers.InvalidFileNameCharacterDisplayList;
                return false;
            }

            if (AnalysisRuns.Any(v => v.IsAnalyzing))
            {
                ErrorText = "Wait for all analysis runs to complete.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// A failed check shows ErrorText in a dialog and cancels the close. The loop below still
        /// saves every run, whether or not the close goes ahead.
        /// </summary>
        private void ClosingWindow(CancelEventArgs args)
        {
            if (!CanCloseWindow())
            {
                ((IUserInteraction)BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService)
                    .Present(ErrorText, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                args.Cancel = true;
            }

            // Save all runs
            foreach (var analysisRun in AnalysisRuns)
            {
                analysisRun.UpdateAnalysisRun();
            }
        }

        /// <summary>
        /// Validates a label typed for the selected run. The selected run's current name is
        /// excluded from the duplicate check, so keeping it is allowed. For example, with runs "A"
        /// and "B" and "A" selected, "A" passes and "B" fails. Whitespace-only text is rejected
        /// here, and length is not checked.
        /// </summary>
        public bool ValidateText(string text, out string error)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                error = "Run names cannot be blank.";
                return false;
            }

            // Reads SelectedAnalysisRun.RunName, so a run must be selected when this is called.
            if (AnalysisRuns.Select(x => x.RunName).Except(new[] { SelectedAnalysisRun.RunName }).ToList().Contains(text))
            {
                error = "A run with this label already exists.";
                return false;
            }

            if (FileHelpers.ContainsInvalidFileNameCharacters(text))
            {
                error = $"Run names cannot contain any of the following characters:{Environment.NewLine}   {FileHelpers.InvalidFileNameCharacterDisplayList}";
                return false;
            }

            error = String.Empty;
            return true;
        }

        /// <summary>
        /// Progress is bound to whichever run is selected when it starts. The callback keeps
        /// writing to that run even if the selection changes mid-run.
        /// </summary>
        public ProgressInterfaceResult StartInterfaceProgress(bool enableCancel, bool isDeterminate)
        {
            if (SelectedAnalysisRun != null)
            {
                // The cancel state is reset before the run's token is handed out, so the new
                // operation starts uncancelled.
                SelectedAnalysisRun.IsCancelEnabled = enableCancel;
                SelectedAnalysisRun.IsIndeterminate = !isDeterminate;
                SelectedAnalysisRun.ResetCancel();
                var analysisRun = SelectedAnalysisRun;
                return new ProgressInterfaceResult()
                {
                    Progress = new Progress<ProgressUpdate>((progressUpdate =>
                    {
                        // Progress<T> posts this callback to the synchronization context captured
                        // when it is constructed, so when started from the UI thread these
                        // property updates run on that thread.
                        RaisePropertyChanged(nameof(IsAnalyzing));

                        // An invalid value switches the bar to indeterminate instead of setting
                        // ProgressValue, while the status text is updated either way.
                        if (!progressUpdate.Value.IsValid())
                        {
                            analysisRun.IsIndeterminate = true;
                        }
                        else
                        {
                            analysisRun.ProgressValue = progressUpdate.Value;
                        }
                        analysisRun.ProgressStatus = progressUpdate.Status;
                    })),
                    CancellationToken = SelectedAnalysisRun.CancellationToken
                };
            }
            // Starting progress requires a selected run; without one this throws instead of
            // returning a result.
            throw new NullReferenceException("Cannot start progress when the selected utility run is not set.");
        }
        public void EndInterfaceProgress()
        {
            // Ending only returns the selected run's bar to indeterminate, and assumes a run is
            // still selected.
            SelectedAnalysisRun.IsIndeterminate = true;
        }

        /// <summary>
        /// Starts with cancelling disabled and an indeterminate bar. Unlike interface progress, the
        /// callback reads SelectedAnalysisRun each time it runs, so changing the selection
        /// mid-operation sends later updates to the newly selected run.
        /// </summary>
        public ProgressInterfaceResult StartCustomProgress()
        {
            if (SelectedAnalysisRun != null)
            {
                SelectedAnalysisRun.IsCancelEnabled = false;
                SelectedAnalysisRun.IsIndeterminate = true;
                SelectedAnalysisRun.ResetCancel();
                return new ProgressInterfaceResult()
                {
                    Progress = new Progress<ProgressUpdate>((progressUpdate =>
                    {
                        RaisePropertyChanged(nameof(IsAnalyzing));

                        if (!progressUpdate.Value.IsValid())
                        {
                            SelectedAnalysisRun.IsIndeterminate = true;
                        }
                        else
                        {
                            SelectedAnalysisRun.ProgressValue = progressUpdate.Value;
                        }
                        SelectedAnalysisRun.ProgressStatus = progressUpdate.Status;
                    })),
                    CancellationToken = SelectedAnalysisRun.CancellationToken
                };
            }
            throw new NullReferenceException("Cannot start progress when the selected utility run is not set.");
        }
        public void EndCustomProgress()
        {
            SelectedAnalysisRun.IsIndeterminate = true;
        }

        /// <summary>
        /// Updates passed to this instance directly are discarded; runs only see progress through
        /// the Progress objects returned by the start methods.
        /// </summary>
        public void Report(ProgressUpdate value)
        {
        }

        /// <summary>
        /// Builds the commands. ObservesProperty makes duplicate and rename re-query their
        /// CanExecute whenever SelectedAnalysisRun changes, and the closing command whenever
        /// ErrorText changes.
        /// </summary>
        private AnalysisManagerWindowViewModel()
        {
            NewAnalysisRunCommand = new DelegateCommand<GalleryItemEventArgs>(NewAnalysisRunExecute);
            DuplicateAnalysisRunCommand = new DelegateCommand(DuplicateAnalysisRunExecute, DuplicateAnalysisRunCanExecute)
                .ObservesProperty(() => SelectedAnalysisRun);

            DeleteAnalysisRunCommand = new DelegateCommand<XamDockManagerSelectedTabInfo>(DeleteAnalysisRunExecute);
            ClosingWindowCommand = new DelegateCommand<CancelEventArgs>(ClosingWindow)
                    .ObservesProperty(() => ErrorText);

            RenameAnalysisRunCommand = new DelegateCommand(RenameAnalysisRunExecute, RenameAnalysisRunCanExecute)
                .ObservesProperty(() => SelectedAnalysisRun);
        }

        /// <summary>
        /// Chains to the private constructor, so every command exists before runs are loaded; the
        /// CollectionChanged handler relies on DeleteAnalysisRunCommand.
        /// </summary>
        public AnalysisManagerWindowViewModel(ILighthouseProject lighthouseProject, bool isDemo)
            : this()
        {
            _lighthouseProject = lighthouseProject;
            WindowTitle = isDemo ? "Analysis Manager - Demo" : "Analysis Manager";

            PopulateAnalysisRuns();
            (NewAnalysisRunOptions, NewAnalysisRunGroups) = CreateNewRunOptions();

            void PopulateAnalysisRuns()
            {
                // Stored runs are shown in OrderIndex order, and each view model gets the same two
                // callbacks that AddAnalysisRun supplies.
                var analysisRuns = _lighthouseProject.DataManager.ReadAnalysisRuns();
                AnalysisRuns = new ObservableCollection<AnalysisRunViewModel>(analysisRuns
                    .OrderBy(x => x.OrderIndex)
                    .Select(x => new AnalysisRunViewModel(x, _lighthouseProject, () =>
                    {
                        RefreshBindingProperties();
                    }, model =>
                    {
                        AddAnalysisRun(model, true);
                    })));

                // Any removal from the collection, for example a tab closed in the dock manager,
                // re-runs the delete command with null so the selection reset and refresh happen.
                AnalysisRuns.CollectionChanged += (sender, args) =>
                {
                    if (args.Action == NotifyCollectionChangedAction.Remove)
                    {
                        DeleteAnalysisRunCommand.Execute(null);
                    }
                };

                // Selects the first run, or null when the project has none.
                SelectedAnalysisRun = AnalysisRuns.FirstOrDefault();
            }

            (ObservableCollection<GalleryItem>, ObservableCollection<GalleryItemGroup>) CreateNewRunOptions()
            {
                var items = new ObservableCollection<GalleryItem>();
                var groups = new ObservableCollection<GalleryItemGroup>();

                // Exercises without data are skipped. Each remaining exercise gets a group titled
                // with its name and type description, holding one item per available analysis
                // type.
                foreach (var exerciseName in _lighthouseProject.GetAllExerciseNames(true))
                {
                    if (_lighthouseProject.DataManager.HasDataForExercise(exerciseName))
                    {
                        var exercise = _lighthouseProject.GetExerciseByName(exerciseName);

                        var availableTypes = exercise.ExerciseType.GetAvailableAnalysisTypes(exercise);
                        var group = new GalleryItemGroup
                        {
                            Title = exerciseName + " (" + exercise.ExerciseType.ToDescription() + ")"
                        };

                        foreach (var availableType in availableTypes)
                        {
                            // The type's Key is shown to the user, while its Value becomes the
                            // suffix that NewAnalysisRunExecute parses back into an AnalysisType.
                            var item = new GalleryItem
                            {
                                Text = availableType.Key,
                                Key = $"{exerciseName}_{availableType.Value}"
                            };
                            items.Add(item);
                            // Groups refer to items only by key, so each key must be unique across
                            // the whole gallery.
                            group.ItemKeys.Add(item.Key);
                        }

                        groups.Add(group);
                    }
                }

                // The key driver and clustering groups are always added after the exercise groups,
                // with keys built on NoExerciseKey so they take the non-exercise branch when
                // chosen.
                var keyDrivers = new GalleryItemGroup
                {
                    Title = "Key Drivers"
                };

                var keyDriverItem = new GalleryItem
                {
                    Text = "Key Driver Analysis",
                    Key = $"{NoExerciseKey}_{AnalysisType.KeyDriverAnalysis}"
                };
                items.Add(keyDriverItem);
                keyDrivers.ItemKeys.Add(keyDriverItem.Key);

                var stackedKeyDriverItem = new GalleryItem
                {
                    Text = "Stacked Key Driver Analysis",
                    Key = $"{NoExerciseKey}_{AnalysisType.StackedKeyDriverAnalysis}"
                };
                items.Add(stackedKeyDriverItem);
                keyDrivers.ItemKeys.Add(stackedKeyDriverItem.Key);

                groups.Add(keyDrivers);

                var clusteringGroup = new GalleryItemGroup
                {
                    Title = "Clustering"
                };
                foreach (var clusterType in AnalysisTypeExtensions.GetClusteringAnalysisTypes())
                {
                    var item = new GalleryItem
                    {
                        Text = clusterType.Key,
                        Key = $"{NoExerciseKey}_{clusterType.Value}"
                    };
                    items.Add(item);
                    clusteringGroup.ItemKeys.Add(item.Key);
                }

                groups.Add(clusteringGroup);

                return (items, groups);
            }
        }

        /// <summary>
        /// Re-raises the collection and selection, refreshes the selected run's view and re-queries
        /// the closing command; called at the end of every delete.
        /// </summary>
        internal void RefreshRuns()
        {
            RaisePropertyChanged(nameof(AnalysisRuns));
            RaisePropertyChanged(nameof(SelectedAnalysisRun));
            SelectedAnalysisRun?.RefreshView();
            ClosingWindowCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Passed to every run view model as its refresh callback, so a change inside a run updates
        /// the selection binding and the reporting buttons.
        /// </summary>
        private void RefreshBindingProperties()
        {
            RaisePropertyChanged(nameof(SelectedAnalysisRun));
            RaisePropertyChanged(nameof(HasAnyReportingOptions));
        }
    }
}
