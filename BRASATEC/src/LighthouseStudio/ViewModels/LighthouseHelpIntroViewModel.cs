/*
 * View model for an introductory help window. One command closes the window passed as its
 * parameter; the other opens the getting-started help topic first and then closes that window.
 */
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public class LighthouseHelpIntroViewModel : ViewModelBase
    {
        public LighthouseHelpIntroViewModel()
        {
            CloseWindowCommand = new BasicCommand(CloseWindow);
            LaunchGettingStartedCommand = new BasicCommand(LaunchGettingStarted);
        }

        public bool DontShowAgain { get; set; }
        public BasicCommand CloseWindowCommand { get; set; }
        public BasicCommand LaunchGettingStartedCommand { get; set; }

        void CloseWindow(object o)
        {
            // The command parameter must be a Window; anything else makes this cast throw.
            Window modalWindow = (Window)o;
            modalWindow.Close();
        }

        void LaunchGettingStarted(object obj)
        {
            HelpProvider.ShowHelpTopic("GettingStarted45_MinuteTou");
            CloseWindow(obj);
        }
    }
}
