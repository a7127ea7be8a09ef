/*
 * Backs the connection profile window. It holds the profile being edited and lets the user close
 * the window as accepted or cancelled. It can export the profile to an XML file through a save
 * dialog, reporting the outcome through the application dialog service. It can also preview the
 * remote folder layout the profile would produce for the open project, which is built on a
 * thread-pool thread and shown in its own window. The OK and Cancel commands expect the window as
 * their command parameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using LighthouseStudio.Core.WPF.Views;

using Microsoft.Win32;

using Prism.Commands;
using Prism.Mvvm;


using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.Publishing;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Wraps a <see cref="SelfHostedProfileViewModel"/> for view in the connection profile window. The profile is rendered
    /// with its live bindings, so editing controls the caller's copy of the connection info directly.
    /// </summary>
    public class ConnectionProfileWindowViewModel : BindableBase
    {
        /// <summary>
        /// Null when no project is open; only the preview command and its guard read it.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <param name="profile">The connection profile under edit.</param>
        /// <param name="lighthouseProject">
        /// The open project, when one exists. The structure preview needs its root folders and survey name, so the command
        /// is disabled when this is omitted.
        /// </param>
        public ConnectionProfileWindowViewModel(SelfHostedProfileViewModel profile, ILighthouseProject lighthouseProject = null)
        {
            Profile = profile ?? throw new ArgumentNullException(nameof(profile));
            _lighthouseProject = lighthouseProject;

            OkCommand = new DelegateCommand<Window>(Ok);
            CancelCommand = new DelegateCommand<Window>(Cancel);
            ExportCommand = new DelegateCommand(Export);
            // The CanExecute predicate depends only on a readonly field, so the command's enabled
            // state is settled at construction and never needs re-raising.
            PreviewStructureCommand = new DelegateCommand(PreviewStructure, () => _lighthouseProject != null);
        }

        public SelfHostedProfileViewModel Profile { get; }

        public DelegateCommand PreviewStructureCommand { get; }

        private async void PreviewStructure()
        {
            if (_lighthouseProject == null)
            {
                return;
            }

            // Set before the build starts; the finally block clears it on every exit path.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // The build runs off the UI thread so the window stays responsive. The await
                // resumes on the captured UI context, where the window below is created. No
                // cancellation is offered.
                RemoteStructureNode root = await Task.Run(() => RemoteStructurePreviewBuilder.Build(_lighthouseProject, Profile.Model, CancellationToken.None));

                RemoteStructurePreviewWindow window = new RemoteStructurePreviewWindow
                {
                    DataContext = new RemoteStructurePreviewViewModel(root),
                };

                // Cleared before the preview is shown so it does not appear under a wait cursor.
                Mouse.OverrideCursor = null;

                LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
            }

            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;

                // Any failure, including one thrown inside the build, ends here. The method is
                // async void, so an exception escaping it could not be observed by a caller.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The remote structure could not be previewed: {ex.Message}",
                    "Remote Folder Structure",
                    Desktop.Application.Abstractions.UserInteractionOption.OK);
            }

            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public DelegateCommand ExportCommand { get; }

        private void Export()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Title = "Export Connection Profile",
                Filter = "Lighthouse connection profiles (*.xml)|*.xml|All files (*.*)|*.*",
                DefaultExt = "xml",
                FileName = SanitizeFileName(Profile.Name) + ".xml",
            };

            // The result is nullable, so both false and null (dialog dismissed) return without
            // exporting.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) != true)
            {
                return;
            }

            // Only this one profile is exported, wrapped in a single-element array.
            BRASATEC.Shared.OperationResult.OperationResult result =
                SelfHostedProfileTransfer.Export(new[] { Profile.Model }, dialog.FileName);

            // Any status other than Error is reported as success, with a reminder that passwords
            // are left out of the file.
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                result.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Error
                    ? result.Message
                    : "The connection profile was exported.\n\nPasswords are not included, so whoever imports it will need to enter the FTP and database passwords.",
                "Export Connection Profile",
                Desktop.Application.Abstractions.UserInteractionOption.OK);
        }

        /// <summary>
        /// Replaces each character the file system forbids in names with an underscore, e.g. "Site
        /// A/B" becomes "Site A_B". A null, empty or whitespace name falls back to
        /// "connection-profile".
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return "connection-profile";
            }

            char[] invalid = Path.GetInvalidFileNameChars();

            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        public DelegateCommand<Window> OkCommand { get; }
        public DelegateCommand<Window> CancelCommand { get; }

        private void Ok(Window window) => CloseWithResult(window, true);

        private void Cancel(Window window) => CloseWithResult(window, false);

        /// <summary>
        /// With no window passed as the command parameter this does nothing. Otherwise it sets the
        /// window's DialogResult and closes it.
        /// </summary>
        private static void CloseWithResult(Window window, bool result)
        {
            if (window is not null)
            {
                window.DialogResult = result;
                window.Close();
            }
        }
    }
}
