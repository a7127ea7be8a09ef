/*
 * Connects an open Study to the layout view: it exposes a tree of StudyTreeViewItem nodes for
 * navigating the study and collects verification messages as an IVerifyResultsLog. SetStudy and
 * the UpdateStudy event publish InitializeVerify with this instance and then refresh the tree,
 * while CloseStudy and a null study clear the Initialized flag. TreeViewItems rebuilds the tree
 * from the study on every read, so a refresh only raises a change notification. Messages arrive
 * through AppendVerifyMessage, are emptied by ClearLog on each SetStudy, and are announced by
 * Finish.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using ZalmeRex.Core;
using Shared;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace LayoutModule.ViewModels
{
    public class TreeViewAndStudyVerifyViewModel : BindableBase, IVerifyResultsLog
    {
        private readonly IEventAggregator _eventAggregator;
        private Study _study;
        /// <summary>
        /// Records whether InitializeVerify has been published for the current study; a null study
        /// or CloseStudy resets it, so the next SetStudy publishes again.
        /// </summary>
        private bool _initialized;
        private readonly ILicenseManager _licenseManager;


        public ObservableCollection<string> VerificationStrings { get; set; } = new ObservableCollection<string>();

        public TreeViewAndStudyVerifyViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager)
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;

            // Unlike SetStudy, an update republishes InitializeVerify every time, without checking
            // or changing Initialized.
            _eventAggregator.GetEvent<UpdateStudy>().Subscribe(() =>
            {
                _eventAggregator.GetEvent<InitializeVerify>().Publish(this);
                RefreshTreeView();
            });

            // Closing only clears the flag; _study and the log remain until the next SetStudy.
            _eventAggregator.GetEvent<CloseStudy>().Subscribe(() =>
            {
                Initialized = false;
            });
        }

        public void SetStudy(Study study)
        {
            _study = study;
            if (_study == null)
            {
                Initialized = false;
            }
            else
            {
                // Setting another study while the flag is still set skips the publish, so
                // InitializeVerify goes out once until the flag is reset.
                if (!Initialized)
                {
                    _eventAggregator.GetEvent<InitializeVerify>().Publish(this);
                    Initialized = true;
                }
            }
            // The log is cleared for null and non-null studies alike, before the tree is
            // refreshed.
            ClearLog();
            RefreshTreeView();
        }

        public bool Initialized
        {
            get
            {
                return _initialized;
            }
            set { SetProperty(ref _initialized, value); }
        }

        // I cannot find a way to Raise this just the property "TreeViewItems" so refreshing the whole tree.
        private void RefreshTreeView()
        {
            RaisePropertyChanged(nameof(TreeViewItems));
        }

        /// <summary>
        /// With no study the result is empty. Otherwise it holds one "Study" root with children in
        /// a fixed order: Questions, Exercises when any exist, Lists, then Questionnaire Access and
        /// Passwords. Every read creates new items and commands.
        /// </summary>
        public ObservableCollection<StudyTreeViewItem> TreeViewItems
        {
            get
            {
                var items = new ObservableCollection<StudyTreeViewItem>();
                if (_study != null)
                {
                    var studyTreeViewItem = new StudyTreeViewItem
                    {
                        Name = "Study",
                    };

                    // The Ciw size
                    string writeQuestionnaireCommandName = null;
                    int sizeCiw = _study.QuestionManager.GetCiwFieldCount(_study);
                    // A size of -1 from GetCiwFieldCount is shown as "Exceeded" instead of a count, e.g.
                    // "Questions (Exceeded/500 Data Fields)".
                    string backData = sizeCiw == -1 ? "Exceeded" : sizeCiw.ToString();
                    // An unlimited license ignores CiwSize; otherwise, e.g., 120 fields against a
                    // limit of 500 gives "Questions (120/500 Data Fields)".
                    if (_licenseManager.IsCiWUnlimited)
                    {
                        writeQuestionnaireCommandName = "Questions (" + backData + "/Unlimited Data Fields)";
                    }
                    else
                    {
                        int limitCiw = _licenseManager.CiwSize;
                        writeQuestionnaireCommandName = string.Format("Questions ({0}/{1} Data Fields)", backData, limitCiw);
                    }

                    studyTreeViewItem.Children.Add(new StudyTreeViewItem
                    {
                        Name = writeQuestionnaireCommandName,
                        ClickCommand = new DelegateCommand(() => _study.ShowSurveyManager())
                    });

                    // The Exercises node has no ClickCommand of its own and is left out entirely
                    // when the study has no exercise names.
                    if (_study.GetAllExerciseNames().Any())
                    {
                            var exercisesSTVI = new StudyTreeViewItem
                            {
                                Name = "Exercises"
                            };
                            foreach (var exerciseName in _study.GetAllExerciseNames())
                            {
                                // Each foreach iteration has its own exerciseName variable, so
                                // every command opens the exercise it was built for.
                                exercisesSTVI.Children.Add(new StudyTreeViewItem
                                {
                                    Name = exerciseName,
                                    ClickCommand = new DelegateCommand(() => OpenExercise(exerciseName))
                                });
                            }
                            studyTreeViewItem.Children.Add(exercisesSTVI);
                    }

                    studyTreeViewItem.Children.Add(new StudyTreeViewItem
                    {
                        Name = "Lists",
                        ClickCommand = new DelegateCommand(() => _study.ShowListManager())
                    });


                    studyTreeViewItem.Children.Add(new StudyTreeViewItem
                    {
                        Name = "Questionnaire Access and Passwords",
                        ClickCommand = new DelegateCommand(() => _study.ShowSurveyAccessWindow())
                    });
                    items.Add(studyTreeViewItem);
                }
                return items;
            }
        }

        private void OpenExercise(string exerciseName)
        {
            // The exercise is looked up by name when the node is clicked. Its type then picks the
            // settings window, which opens with its id; any other type throws
            // ArgumentOutOfRangeException naming the exerciseName parameter.
            var exercise = _study.GetExerciseByName(exerciseName);
            switch (exercise.ExerciseType)
            {
                case ExerciseType.Aca:
                    _study.ShowAcaSettingsWindow(exercise.ExerciseId);
                    break;
                case ExerciseType.Acbc:
                    _study.ShowAcbcSettingsWindow(exercise.ExerciseId);
                    break;
                case ExerciseType.Cbc:
                    _study.ShowCbcSettingsWindow(exercise.ExerciseId);
                    break;
                case ExerciseType.Cva:
                    _study.ShowCvaSettingsWindow(exercise.ExerciseId);
                    break;
                case ExerciseType.MaxDiff:
                    _study.ShowMaxDiffSettingsWindow(exercise.ExerciseId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(exerciseName));
            }
        }

        #region Implementation of IVerifyResultsLog

        public void AppendVerifyMessage(string strMessage)
        {
            // Messages keep their arrival order, and the collection itself notifies bindings of
            // each addition.
            VerificationStrings.Add(strMessage);
        }

        public void ClearLog()
        {
            VerificationStrings.Clear();
        }

        public void Finish()
        {
            // Raising a change for the whole VerificationStrings property lets bindings re-read
            // the log once a run is done.
            RaisePropertyChanged(nameof(VerificationStrings));
        }

        #endregion
    }
}
