/*
 * Builds the data for a dialog in which the user picks one run's level values. The constructor
 * turns each run into a row of per-attribute value lists, aligned by position with the attribute
 * labels. It then moves the current run's row to the top and attaches the label lists to that row.
 * The OK command stores the single selected row in SelectedRunLevelValues, while Cancel stores
 * null, and both expect the window as their parameter and close it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ChooseLevelValuesViewModel : ViewModelBase
    {
        bool _showError;

        public ChooseLevelValuesViewModel(string myStrRunName, List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible,
            List<KeyValuePair<string, List<string>>> dictLevelLabels)
        {
            RunLevelValues = new ObservableCollection<RunLevelValuesViewModel>();
            RunLevelValuesViewModel myRunLevelValues = null;
            foreach (var run in runsAndLevelsNotCompatible)
            {
                // A key naming several runs becomes one row, e.g. ["A", "B"] gives "A & B". The
                // row counts as current if any of those names equals myStrRunName.
                var rlvvm = new RunLevelValuesViewModel
                {
                    RunName = string.Join(" & ", run.Key),
                    IsCurrentRun = run.Key.Contains(myStrRunName),
                    LevelValues = new ObservableCollection<LevelValuesViewModel>()
                };
                foreach (var levelLabels in dictLevelLabels)
                {
                    var attLabel = levelLabels.Key;
                    // SingleOrDefault throws if the run lists the same attribute label twice. With
                    // no match it returns a default pair with null key and value, which the next
                    // check detects.
                    var levelValues = run.Value.SingleOrDefault(v => v.Key == attLabel);
                    if (levelValues.Equals(new KeyValuePair<string, List<double>>()))
                    {
                        // An empty placeholder keeps one entry per attribute label, so index i in
                        // every row matches index i in LevelLabels.
                        rlvvm.LevelValues.Add(new LevelValuesViewModel());
                    }
                    else
                    {
                        rlvvm.LevelValues.Add(new LevelValuesViewModel
                        {
                            AttributeName = attLabel,
                            Values =
                                new ObservableCollection<string>(
                                    levelValues.Value.Select(v => v.NoScientificNotation())
                                )
                        });
                    }
                }

                // If several runs contain the current name, only the last one is kept as the
                // current row, and earlier ones end up in neither list.
                if (!rlvvm.IsCurrentRun)
                    RunLevelValues.Add(rlvvm);
                else
                    myRunLevelValues = rlvvm;
            }

            LevelLabels = new ObservableCollection<LevelValuesViewModel>();
            foreach (var level in dictLevelLabels)
            {
                LevelLabels.Add(new LevelValuesViewModel
                {
                    AttributeName = level.Key,
                    Values = new ObservableCollection<string>(level.Value)
                });
            }
            // Requires that some run contained myStrRunName, or else myRunLevelValues is still
            // null here and this line throws. Labels are paired by position, which relies on the
            // placeholder alignment above.
            for (var i = 0; i < myRunLevelValues.LevelValues.Count; i++)
            {
                myRunLevelValues.LevelValues[i].Labels = LevelLabels[i].Values;
            }
            RunLevelValues.Insert(0, myRunLevelValues);

            CloseWindowCancelCommand = new BasicCommand(o =>
            {
                SelectedRunLevelValues = null;
                ((Window)o).Close();
            });
            CloseWindowOkCommand = new BasicCommand(o =>
                {
                    // Single throws unless exactly one row is selected, while the can-execute
                    // check below only ensures at least one.
                    SelectedRunLevelValues = RunLevelValues.Single(v => v.IsSelected);
                    ((Window)o).Close();
                },
                a =>
                {
                    // Evaluating can-execute also updates ShowError, so the error appears whenever
                    // the command is checked with nothing selected.
                    var isATupleSelected = RunLevelValues.Any(v => v.IsSelected);
                    ShowError = !isATupleSelected;

                    return isATupleSelected;
                });
            WindowTitle = "Lighthouse Studio";
        }

        public class RunLevelValuesViewModel : ViewModelBase
        {
            public string RunName { get; set; }

            public ObservableCollection<LevelValuesViewModel> LevelValues { get; set; }

            public bool IsCurrentRun { get; set; }

            public bool IsSelected { get; set; }


        }

        public class LevelValuesViewModel : ViewModelBase
        {
            public string AttributeName { get; set; } = "";

            public ObservableCollection<string> Values { get; set; } = new ObservableCollection<string>();

            public ObservableCollection<string> Labels { get; set; } = new ObservableCollection<string>();
        }

        public ObservableCollection<LevelValuesViewModel> LevelLabels { get; set; }
        public ObservableCollection<RunLevelValuesViewModel> RunLevelValues { get; set; }

        public RunLevelValuesViewModel SelectedRunLevelValues { get; set; }

        public BasicCommand CloseWindowOkCommand { get; set; }

        public BasicCommand CloseWindowCancelCommand { get; set; }

        public string WindowTitle { get; set; }

        public bool ShowError
        {
            get { return _showError; }
            set
            {
                _showError = value;
                RaisePropertyChanged("ShowError");
            }
        }
    }
}
