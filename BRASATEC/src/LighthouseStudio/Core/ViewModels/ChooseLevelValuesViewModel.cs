/*
 * Compares two conjoint analysis runs and lists every attribute that both runs code as linear but
 * whose level values differ, then lets the user pick which run's values to use. The constructor
 * reads each run's attribute model, walks the attributes by index and adds one
 * AttributeLevelValuesViewModel for each attribute that differs. Each choose command records the
 * chosen run's name in SelectedRunName and closes the dialog with a true result. Cancel closes it
 * with false and leaves SelectedRunName null.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.ViewModels
{
    internal class ChooseLevelValuesViewModel : BindableBase
    {
        #region Constructor

        private ChooseLevelValuesViewModel()
        {
            ChooseFirstCommand = new DelegateCommand(ChooseFirstExecute);
            ChooseSecondCommand = new DelegateCommand(ChooseSecondExecute);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public ChooseLevelValuesViewModel(IConjointAnalysisModel first, IConjointAnalysisModel second) : this()
        {
            FirstRunName = first.Name;
            SecondRunName = second.Name;
            Attributes = new ObservableCollection<AttributeLevelValuesViewModel>();

            // Attributes are paired by index and the loop bound comes from the first run only, so
            // the second run must list at least as many attributes, in the same order.
            var attributeModel1 = first.GetAttributeModel(false);
            var attributeModel2 = second.GetAttributeModel(false);
            for(int i = 0; i < attributeModel1.Count; i++)
            {
                // An attribute that either run codes other than linear is skipped, even when its
                // values differ.
                if(attributeModel1.AttributeCodingMethods[i] == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear && attributeModel2.AttributeCodingMethods[i] == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear)
                {
                    var values1 = attributeModel1[i].GetLevelValues();
                    var values2 = attributeModel2[i].GetLevelValues();
                    // SequenceEqual compares element by element in order, so {1, 2, 3} against {1,
                    // 2, 4}, and also against {3, 2, 1}, counts as different and the attribute is
                    // listed.
                    if(!values1.SequenceEqual(values2))
                    {
                        // Values are formatted with the invariant culture, so 2.5 reads "2.5" on
                        // any locale; the level labels are taken from the first run only.
                        Attributes.Add(new AttributeLevelValuesViewModel()
                        {
                            AttributeLabel = attributeModel1[i].Label,
                            LevelLabels = attributeModel1[i].GetLevelLabels().ToArray(),
                            FirstLevelValues = values1.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray(),
                            SecondLevelValues = values2.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray()
                        });

                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stays null until one of the choose commands runs, so a cancelled dialog leaves it unset.
        /// </summary>
        public string SelectedRunName { get; private set; }

        public string FirstRunName { get; }

        /// <summary>
        /// For a run named Run1 this reads Use 'Run1'.
        /// </summary>
        public string FirstButtonText => "Use '" + FirstRunName + "'";

        public string SecondRunName { get; }

        public string SecondButtonText => "Use '" + SecondRunName + "'";

        public ObservableCollection<AttributeLevelValuesViewModel> Attributes { get; }

        #endregion

        #region Commands

        public DelegateCommand ChooseFirstCommand { get; }

        private void ChooseFirstExecute()
        {
            // The name is stored before closing, so it is already set when the dialog returns.
            SelectedRunName = FirstRunName;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow?.Close();
        }

        public DelegateCommand ChooseSecondCommand { get; }

        private void ChooseSecondExecute()
        {
            SelectedRunName = SecondRunName;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow?.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            // Sets a false result, so ShowDialog returns false and SelectedRunName stays null.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow?.Close();
        }

        #endregion

        /// <summary>
        /// A plain data holder with no change notification; it is filled once in the constructor,
        /// and later edits would not refresh a bound view.
        /// </summary>
        public class AttributeLevelValuesViewModel
        {
            public string AttributeLabel { get; set; }
            public string[] LevelLabels { get; set; }
            public string[] FirstLevelValues { get; set; }
            public string[] SecondLevelValues { get; set; }
        }
    }
}
