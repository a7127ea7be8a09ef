/*
 * Picker dialog filled by Initialize, which shows the project's file version and lists the
 * installs, newest first. Clicking an entry launches it with the stored project and closes with
 * DialogResult true. The close button closes with false.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Lighthouse.VersionLauncher {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        private string _project;

        public MainWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before ShowDialog, because it stores the project used later by Version_Click.
        /// </summary>
        public void Initialize(string project, IEnumerable<string> executeables) {
            _project = project;
            if (File.Exists(_project)) {
                using (StreamReader fileReader = new StreamReader(project)) {
                    fileReader.ReadLine();
                    fileReader.ReadLine();
                    // The first two lines are skipped, and the third line of the project file is
                    // shown as its version.
                    _fileVersion.Text = fileReader.ReadLine().Trim();
                }
            } else {
                _fileVersion.Text = "Unknown";
            }

            // Versions sort by major, then minor, then build, so 10.0.1 comes before 9.15.2.
            IEnumerable<ExecutableInfo> info = executeables.Select((x) => new ExecutableInfo(x)).OrderByDescending((v) => v.Version);
            foreach (ExecutableInfo install in info) {
                _installedVersions.Items.Add(install);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void Version_Click(object sender, RoutedEventArgs e) {
            // Each button's DataContext is its list item, an ExecutableInfo added in Initialize.
            App.LaunchVersion((((Button)sender).DataContext as ExecutableInfo).Executable, _project);
            DialogResult = true;
            Close();
        }
    }
}
