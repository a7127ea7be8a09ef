/*
 * Backs a dialog that lists solution names and reports through ShouldProceed whether the user
 * saved or cancelled.
 */
using System.Collections.Generic;
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class LatentClassUtilityRunChooserViewModel : ViewModelBase
    {
        public LatentClassUtilityRunChooserViewModel()
        {
            CloseWindowSaveCommand = new BasicCommand(CloseWindowSave);
            CloseWindowCancelCommand = new BasicCommand(CloseWindowCancel);
            WindowTitle = "Lighthouse Studio";
        }

        /// <summary>
        /// SolutionNames and SelectedSolutionName raise no change notifications, so they should be
        /// set before the view binds.
        /// </summary>
        public List<string> SolutionNames { get; set; }

        public string SelectedSolutionName { get; set; }

        public string WindowTitle { get; set; }

        public BasicCommand CloseWindowSaveCommand { get; set; }
        public BasicCommand CloseWindowCancelCommand { get; set; }

        /// <summary>
        /// Stays false unless the save command ran, so closing the window any other way means do
        /// not proceed.
        /// </summary>
        public bool ShouldProceed { get; set; } = false;

        private void CloseWindowCancel(object o)
        {
            ShouldProceed = false;
            CloseWindow(o);
        }

        private static void CloseWindow(object o)
        {
            ((Window)o).Close();
        }

        private void CloseWindowSave(object o)
        {
            ShouldProceed = true;
            CloseWindow(o);
        }
    }
}
