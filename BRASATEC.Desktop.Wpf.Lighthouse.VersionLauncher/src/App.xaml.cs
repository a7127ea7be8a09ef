/*
 * Takes the project path from the second command-line argument and searches the machine-wide
 * uninstall registry entries for matching installs. On 64-bit Windows it also searches the 32-bit
 * registry view. With one install it launches it directly with the project. With several it shows
 * MainWindow so the user can pick one. A missing project or no installs ends in an error message,
 * and the application shuts down on every path.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.VersionLauncher {
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application {
		private void Application_Startup(object e, StartupEventArgs startupEventArgs) {
			try {
				string[] args = startupEventArgs.Args;

				string project = string.Empty;
				if (args != null) {
					if (args.Length >= 2) { 
						// Only the second argument is used as the project, with any quote
						// characters removed from both ends.
						project = args[1].TrimStart('\"').TrimEnd('\"');
					}
				}

				// Any argument matches, compared case-insensitively, so "/VERBOSE" also works.
				bool verbose = args.Any((x) => string.Compare(x, "/verbose", true) == 0);

				if (!string.IsNullOrEmpty(project) && File.Exists(project)) {
					List<string> executables = GetExecutables(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\").ToList();
					if (Environment.Is64BitOperatingSystem) {
						// On 64-bit Windows, 32-bit installs are registered under WOW6432Node, so
						// both views are merged.
						executables.AddRange(GetExecutables(@"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"));
					}

					if (verbose) {
						MessageBox.Show($"Found {executables.Count} installs");
					} 

					if (executables.Count == 0) {
						throw new Exception("No executables found");
					} else if (executables.Count == 1) {
						// The return still runs the finally block, so the application shuts down
						// after launching.
						LaunchVersion(executables.Single(), project);
						return;
					} else if (executables.Count > 1) {
						MainWindow window = new MainWindow();
						window.Initialize(project, executables);
						window.ShowDialog();
					}
				} else {
					throw new FileNotFoundException($"Could not find '{project}'");
				}
			} catch (Exception ex) {
				MessageBox.Show($"Encountered the following error:\n{ex.Message}");
			} finally {
				// The dialog is modal, so Shutdown runs only after the picker closes or an error
				// is shown.
				Shutdown();
			}
		}

		/// <summary>
		/// Results are yielded lazily, so the registry is read only when the caller enumerates
		/// them, here through ToList or AddRange.
		/// </summary>
		private IEnumerable<string> GetExecutables(string registryLocation) {
			using (RegistryKey root = Registry.LocalMachine.OpenSubKey(registryLocation)) {
				string[] installs = root.GetSubKeyNames();

				foreach (string install in installs) {
					if (install.StartsWith("LIGHTHOUSE")) {
						using (RegistryKey product = root.OpenSubKey(install)) {
							if ((product.GetValue("Publisher") as string)?.StartsWith("Sawtooth Software") == true) {
								// The DisplayIcon value is taken as the executable path to launch.
								if (product.GetValue("DisplayIcon") is string executable && !string.IsNullOrEmpty(executable)) {
									yield return executable;
								}
							}
						}
					}
				}
			}
		}

		internal static void LaunchVersion(string executable, string project) {
			// The project path is quoted after /p so that paths with spaces stay one argument.
			System.Diagnostics.Process.Start(executable, $"/p \"{project}\"");
		}
	}
}
