/*
 * Backs a dialog that lets the user pick one latent class utility run by name from a fixed list.
 * The constructor copies the names into an array and preselects the first, or null when the list
 * is empty. OK and Cancel close the dialog service's current window with a true or false result,
 * and SelectedSolutionName holds the choice afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace LighthouseStudio.Core.ViewModels
{
    internal class LatentClassUtilityRunChooserViewModel : BindableBase
    {
        #region Constructor

        private LatentClassUtilityRunChooserViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        /// <summary>
        /// The sequence is enumerated twice, by ToArray and by FirstOrDefault, so it must yield the
        /// same items both times.
        /// </summary>
        public LatentClassUtilityRunChooserViewModel(IEnumerable<string> solutionNames) : this()
        {
            SolutionNames = solutionNames.ToArray();
            SelectedSolutionName = solutionNames.FirstOrDefault();
        }

        #endregion

        #region Properties

        public string[] SolutionNames { get; }

        private string _selectedSolutionName;
        public string SelectedSolutionName
        {
            get => _selectedSolutionName;
            // SetProperty raises PropertyChanged only when the name actually changes.
            set => SetProperty(ref _selectedSolutionName, value);
        }

        #endregion

        #region Commands

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// OK has no CanExecute, so it runs even when SelectedSolutionName is null.
        /// </summary>
        private void CloseWindowOkExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }
}
