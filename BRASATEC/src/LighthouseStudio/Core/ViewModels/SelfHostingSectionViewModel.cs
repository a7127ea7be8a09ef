/*
 * Keeps an editable list of self-hosted connection profiles and runs three server tasks with them:
 * upload, delete from the server, and preparing files for manual upload. Each profile is held as a
 * SelfHostedProfileViewModel working copy. Edits happen on a clone in a modal editor, and the
 * clone replaces the list entry only when the dialog is accepted. Each change sets HasChanges, and
 * the owner reads it together with BuildProfileList when saving. Every task validates first, then
 * starts a fresh LoggingProgressViewModel and sets IsBusy, which disables all profile commands;
 * IsBusy is cleared in a finally block. Upload and delete first copy the chosen profile and the
 * admin credentials into the shared ServerSettings instance.
 */
using LighthouseStudio.Core.WPF.Views;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload;
using BRASATEC.Desktop.Wpf.Lighthouse.Publishing;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Shared.FeatureFlags;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// The Publishing Manager section that holds the connection profiles used to publish the
    /// survey to a web or FTP server.
    /// </summary>
    public class SelfHostingSectionViewModel : BindableBase, IPublishingManagerSection
    {
        private readonly ILighthouseProject _lighthouseProject;
        private readonly ServerSettings _serverSettings;
        private readonly AdminModuleUsersSectionViewModel _adminModuleUsers;
        private readonly Func<SelfHostedSurveyConnectionInfo, bool, IProgress<ProgressUpdate>, CancellationToken, Task> _prepareWebUploadFolder;
        private readonly IEventAggregator _eventAggregator;
        private bool _obfuscateQst;
        /// <summary>
        /// Backs IsBusy. Every command's can-execute check reads it, and ObservesProperty
        /// re-evaluates those checks whenever it changes.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// The progress model of the current or most recent operation. BeginOperation disposes it
        /// before replacing it.
        /// </summary>
        private LoggingProgressViewModel _progressVM;

        /// <summary>
        /// Creates the collection and commands. The public constructor chains here, so both exist
        /// before any profile is added.
        /// </summary>
        private SelfHostingSectionViewModel()
        {
            Profiles = new ObservableCollection<SelfHostedProfileViewModel>();
            // Add and Import only depend on the busy state. The profile commands also need a
            // non-null command parameter through CanActOnProfile.
            AddProfileCommand = new DelegateCommand(AddProfile, () => !IsBusy).ObservesProperty(() => IsBusy);
            ImportProfilesCommand = new DelegateCommand(ImportProfiles, () => !IsBusy).ObservesProperty(() => IsBusy);
            EditProfileCommand = new DelegateCommand<SelfHostedProfileViewModel>(EditProfile, CanActOnProfile).ObservesProperty(() => IsBusy);
            RemoveProfileCommand = new DelegateCommand<SelfHostedProfileViewModel>(RemoveProfile, CanActOnProfile).ObservesProperty(() => IsBusy);
            UploadCommand = new DelegateCommand<SelfHostedProfileViewModel>(Upload, CanActOnProfile).ObservesProperty(() => IsBusy);
            PrepareFilesCommand = new DelegateCommand<SelfHostedProfileViewModel>(PrepareFiles, CanActOnProfile).ObservesProperty(() => IsBusy);
            DeleteFromServerCommand = new DelegateCommand<SelfHostedProfileViewModel>(DeleteFromServer, CanActOnProfile).ObservesProperty(() => IsBusy);
        }

        public SelfHostingSectionViewModel(IEnumerable<SelfHostedSurveyConnectionInfo> profiles,
            ILighthouseProject lighthouseProject, ServerSettings serverSettings, AdminModuleUsersSectionViewModel adminModuleUsers,
            Func<SelfHostedSurveyConnectionInfo, bool, IProgress<ProgressUpdate>, CancellationToken, Task> prepareWebUploadFolder,
            IEventAggregator eventAggregator) : this()
        {
            _lighthouseProject = lighthouseProject ?? throw new ArgumentNullException(nameof(lighthouseProject));
            _serverSettings = serverSettings ?? throw new ArgumentNullException(nameof(serverSettings));
            _adminModuleUsers = adminModuleUsers ?? throw new ArgumentNullException(nameof(adminModuleUsers));
            _prepareWebUploadFolder = prepareWebUploadFolder ?? throw new ArgumentNullException(nameof(prepareWebUploadFolder));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

            // A null profiles sequence leaves the list empty instead of throwing.
            foreach (var profile in profiles ?? Enumerable.Empty<SelfHostedSurveyConnectionInfo>())
            {
                // Each wrapper gets MarkDirty as its callback, so edits made through it set
                // HasChanges.
                Profiles.Add(new SelfHostedProfileViewModel(profile, MarkDirty, _lighthouseProject));
            }
        }

        public string Title => "Self Hosting";

        /// <summary>
        /// The working copies of the connection profiles; <see cref="BuildProfileList"/> produces
        /// the list that is saved.
        /// </summary>
        public ObservableCollection<SelfHostedProfileViewModel> Profiles { get; }

        /// <summary>
        /// Builds the list of connection profiles to be saved.
        /// </summary>
        public SelfHostedSurveyConnectionInfoList BuildProfileList()
        {
            // Takes each wrapper's Model in list order. A profile replaced by ShowEditor therefore
            // contributes its edited clone.
            var profiles = new SelfHostedSurveyConnectionInfoList();
            profiles.AddRange(Profiles.Select(x => x.Model));
            return profiles;
        }

        private bool CanActOnProfile(SelfHostedProfileViewModel profile) => profile != null && !IsBusy;

        /// <summary>
        /// Determines whether the Obfuscate QST option is visible and accessible (feature flag).
        /// </summary>
        public bool IsObfuscateQstOptionVisible => FeatureFlags.IsEnabled("ObfuscateQst");

        /// <summary>
        /// Gets or sets whether to obfuscate the .qst file in the web upload folder.
        /// </summary>
        public bool ObfuscateQst
        {
            get => _obfuscateQst;
            set => SetProperty(ref _obfuscateQst, value);
        }

        /// <summary>
        /// Gets whether QST obfuscation should actually occur; always true when the feature
        /// flag is disabled.
        /// </summary>
        private bool EffectiveObfuscateQst => !FeatureFlags.IsEnabled("ObfuscateQst") || ObfuscateQst;

        /// <summary>
        /// Gets or sets whether to show the progress popup.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Holds the progress information for a self-hosting operation (upload, delete, prepare),
        /// displayed in the popup.
        /// </summary>
        public LoggingProgressViewModel ProgressVM
        {
            get => _progressVM;
            private set => SetProperty(ref _progressVM, value);
        }

        /// <summary>
        /// True once the profile list has been edited since it was loaded.
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// Only ever sets the flag; nothing here clears it, and no property change notification is
        /// raised.
        /// </summary>
        private void MarkDirty() => HasChanges = true;

        /// <summary>
        /// Adds a new connection profile and opens it for editing.
        /// </summary>
        public DelegateCommand AddProfileCommand { get; }

        private void AddProfile()
        {
            // The name is made unique against the current profiles before this one is added. It is
            // added before the editor opens so that ShowEditor can find it by index and replace it
            // on OK.
            var profile = new SelfHostedProfileViewModel(new SelfHostedSurveyConnectionInfo { Name = UniqueName("New Profile") }, MarkDirty, _lighthouseProject);
            Profiles.Add(profile);
            MarkDirty();
            // When the editor is cancelled, the placeholder is removed again. HasChanges stays
            // true from the MarkDirty call above.
            if (!ShowEditor(profile))
            {
                Profiles.Remove(profile);
            }
        }

        /// <summary>
        /// Imports connection profiles from a file.
        /// </summary>
        public DelegateCommand ImportProfilesCommand { get; }

        private void ImportProfiles()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = "Import Connection Profiles",
                Filter = "Lighthouse connection profiles (*.xml)|*.xml|All files (*.*)|*.*"
            };

            // Show returns a nullable bool. Anything other than true, including null, ends the
            // import.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog) != true)
            {
                return;
            }

            // The result carries a Status, a Message for errors, and the imported profiles in
            // Model.
            var importResult = SelfHostedProfileTransfer.Import(openFileDialog.FileName);
            if (importResult.Status == OperationResultStatus.Error)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(importResult.Message, "Import Connection Profiles");
                return;
            }

            // A file that reads without error but holds no profiles is reported, and HasChanges is
            // not set.
            if (importResult.Model.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("No connection profiles were found in the file.", "Import Connection Profiles");
                return;
            }

            foreach (var profile in importResult.Model)
            {
                // Each imported name is made unique against every profile already in the list,
                // including ones added earlier in this loop, because each is added before the next
                // is renamed.
                profile.Name = UniqueName(profile.Name);
                Profiles.Add(new SelfHostedProfileViewModel(profile, MarkDirty, _lighthouseProject));
            }
            MarkDirty();

            // Drives the plural in the message: 1 gives "profile" and 3 gives "profiles".
            var imported = importResult.Model.Count;
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"Imported {imported} connection profile{(imported == 1 ? string.Empty : "s")}. Enter the FTP and database passwords before uploading.",
                "Import Connection Profiles");
        }

        /// <summary>
        /// Opens the selected connection profile for editing.
        /// </summary>
        public DelegateCommand<SelfHostedProfileViewModel> EditProfileCommand { get; }

        private void EditProfile(SelfHostedProfileViewModel profile)
        {
            if (profile != null)
            {
                ShowEditor(profile);
            }
        }

        /// <summary>
        /// Binds the editor to a clone with no dirty callback and no project, so nothing in the
        /// list or HasChanges changes until the window returns true. Returns whether it did.
        /// </summary>
        private bool ShowEditor(SelfHostedProfileViewModel profile)
        {
            var clone = profile.Model.Clone();
            var editor = new SelfHostedProfileViewModel(clone, null, null);
            var window = new ConnectionProfileWindow
            {
                DataContext = new ConnectionProfileWindowViewModel(editor, _lighthouseProject)
            };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(window) != true)
            {
                return false;
            }

            // Replace the working copy so its model (and derived display values) refresh.
            var index = Profiles.IndexOf(profile);
            // If the profile is no longer in the list, IndexOf gives -1 and nothing is replaced.
            // HasChanges is still set and true is still returned.
            if (index >= 0)
            {
                // Assigning by index replaces the item rather than mutating it, so bound views get
                // a collection Replace notification.
                Profiles[index] = new SelfHostedProfileViewModel(clone, MarkDirty, _lighthouseProject);
            }
            MarkDirty();
            return true;
        }

        /// <summary>
        /// Removes the selected connection profile after confirmation.
        /// </summary>
        public DelegateCommand<SelfHostedProfileViewModel> RemoveProfileCommand { get; }

        private void RemoveProfile(SelfHostedProfileViewModel profile)
        {
            if (profile == null)
            {
                return;
            }

            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Present($"Delete the connection profile '{profile.Name}'?",
                "Lighthouse Studio", UserInteractionOption.YesNo);
            // Any answer other than Yes leaves the list and HasChanges untouched.
            if (dialogResult != UserInteractionResult.Yes)
            {
                return;
            }

            Profiles.Remove(profile);
            MarkDirty();
        }

        /// <summary>
        /// Uploads the survey to the profile's server.
        /// </summary>
        public DelegateCommand<SelfHostedProfileViewModel> UploadCommand { get; }

        /// <summary>
        /// Deletes the survey folder from the profile's server.
        /// </summary>
        public DelegateCommand<SelfHostedProfileViewModel> DeleteFromServerCommand { get; }

        /// <summary>
        /// Being async void, this returns to the command at the first await. Only
        /// OperationCanceledException and AutoUploadException are handled here.
        /// </summary>
        private async void Upload(SelfHostedProfileViewModel profile)
        {
            // Validation runs before BeginOperation. A failed check therefore leaves ProgressVM
            // and IsBusy as they were.
            if (!VerifyProfile(profile) || !_adminModuleUsers.Verify())
            {
                return;
            }

            // Created before the try so that the finally block always has a progress model to
            // complete.
            var progress = BeginOperation($"Uploading survey to '{profile.Name}'...");
            try
            {
                IsBusy = true;
                _lighthouseProject.SendUploadTelemetry("UploadSelfHosting");

                var results = _lighthouseProject.StudyVerify();
                // Adds the profile's own checks to the project verification results.
                profile.Model.StudyVerify(_lighthouseProject, results);

                if (results.GetErrorCount() > 0 || results.GetWarningCount() > 0)
                {
                    var errorListWindow = new ErrorListWindow();
                    // The second argument is true only when there are warnings but no errors.
                    errorListWindow.Initialize(results, results.GetErrorCount() == 0, true);
                    // Only an explicit false result stops the upload. A null result carries on
                    // like true.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow) == false)
                    {
                        progress.AppendLine("Upload stopped: the project has errors.");
                        return;
                    }
                }

                // The settings are filled in and assigned to the project before the uploader is
                // built, so the upload sees the selected account, the remote path and the admin
                // users.
                ApplyToServerSettings(profile);
                _lighthouseProject.ServerSettings = _serverSettings;

                var uploader = new AutoUploader(_lighthouseProject, profile.Model,
                    profile.RemoteSurveyPath, _serverSettings.AdminUser);
                var result = await uploader.UploadAsync(progress.Progress, progress.CancellationToken);
                // The admin module address is the published SurveyUrl with "/admin.html" appended.
                _serverSettings.AdminModuleURL = result.SurveyUrl + "/admin.html";
                progress.AppendLine($"Upload complete. The survey is published at {result.SurveyUrl}.");
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Upload cancelled.");
            }
            catch (AutoUploadException exception)
            {
                progress.AppendLine($"Upload failed: {exception.Message}");
                ShowUploadError(exception);
            }
            finally
            {
                // Runs on every path, including the early return after the error list, so IsBusy
                // is always cleared and the progress model completed.
                EndOperation(progress);
            }
        }

        private async void DeleteFromServer(SelfHostedProfileViewModel profile)
        {
            if (!VerifyProfile(profile) || !_adminModuleUsers.Verify())
            {
                return;
            }

            // The message includes the project label so the user can see which project's server
            // files and respondent data would be removed.
            var confirmQuestion = "This will remove all files (including ALL respondent data) from the server for the" +
                 $" '{_lighthouseProject.GetProjectLabel()}' project. Are you sure you want to continue?";
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Present(confirmQuestion,
                "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning);
            // Any answer but Yes stops before a progress model is created or IsBusy is set.
            if (dialogResult != UserInteractionResult.Yes)
            {
                return;
            }

            var progress = BeginOperation($"Deleting survey from '{profile.Name}'...");
            try
            {
                IsBusy = true;
                ApplyToServerSettings(profile);

                var uploader = new AutoUploader(_lighthouseProject, profile.Model,
                    profile.RemoteSurveyPath, _serverSettings.AdminUser);
                await uploader.DeleteAsync(progress.Progress);
                progress.AppendLine("Delete complete.");
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Delete cancelled.");
            }
            catch (AutoUploadException exception)
            {
                progress.AppendLine($"Delete failed: {exception.Message}");
                ShowUploadError(exception);
            }
            finally
            {
                EndOperation(progress);
            }
        }

        /// <summary>
        /// Overwrites the shared settings with the admin module credentials and the profile's name
        /// and remote path. A null remote path is stored as an empty string.
        /// </summary>
        private void ApplyToServerSettings(SelfHostedProfileViewModel profile)
        {
            _serverSettings.Users = _adminModuleUsers.AdminModuleCredentials;
            _serverSettings.SelfHostSelectedAccount = profile.Name;
            _serverSettings.SelfHostRemoteStudyPath = profile.RemoteSurveyPath ?? string.Empty;
        }

        private void ShowUploadError(AutoUploadException exception)
        {
            var errorWindow = new AutoUploadErrorWindow
            {
                DataContext = new AutoUploadErrorViewModel(exception.Message, () => AutoUploader.FtpLogFolderPath.OpenFolder())
            };
            LighthouseApplicationSingleton.Instance.DialogService.Show(errorWindow);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, showing one message and returning
        /// false. With requireFtpSettings false, the FTP checks are skipped.
        /// </summary>
        private bool VerifyProfile(SelfHostedProfileViewModel profile, bool requireFtpSettings = true)
        {
            if (profile == null)
            {
                Present("Please select a connection profile to be used by the survey.");
                return false;
            }

            if (string.IsNullOrWhiteSpace(profile.Name))
            {
                Present("The connection profile needs a name.");
                return false;
            }

            // The threshold is greater than one because the profile being checked is itself in the
            // list. The comparison ignores case, so "Prod" and "prod" count as duplicates.
            if (Profiles.Count(x => string.Equals(x.Name, profile.Name, StringComparison.InvariantCultureIgnoreCase)) > 1)
            {
                Present("Connection profile names must be unique.");
                return false;
            }

            // The database name and user are required only when the profile does not use
            // environment variables.
            if (!profile.UseEnvironmentVariables)
            {
                if (string.IsNullOrWhiteSpace(profile.DatabaseName))
                {
                    Present("The database name cannot be empty.");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(profile.DatabaseUserName))
                {
                    Present("The database user name cannot be empty.");
                    return false;
                }
            }

            return !requireFtpSettings || VerifyFtpSettings(profile);
        }

        private bool VerifyFtpSettings(SelfHostedProfileViewModel profile)
        {
            // The trimmed Web Root URL must parse as an absolute URI with an http or https scheme
            // and a non-empty host. A value with no scheme fails TryCreate.
            if (string.IsNullOrWhiteSpace(profile.WebRootUrl)
                || !Uri.TryCreate(profile.WebRootUrl.Trim(), UriKind.Absolute, out var webRoot)
                || (webRoot.Scheme != Uri.UriSchemeHttp && webRoot.Scheme != Uri.UriSchemeHttps)
                || webRoot.Host.Length == 0)
            {
                Present("Please enter a valid Web Root URL, beginning with http:// or https://.");
                return false;
            }

            var ftpHostName = profile.FtpHostName?.Trim() ?? string.Empty;
            if (ftpHostName.Length == 0)
            {
                Present("Please enter the host name.");
                return false;
            }

            var hostPrefix = Regex.Match(ftpHostName, "^([^:]*)://");
            if (hostPrefix.Success && hostPrefix.Groups[1].Value != Uri.UriSchemeFtp)
            {
                Present($"Host name cannot begin with '{hostPrefix.Groups[1].Value}'. Please remove '{hostPrefix.Groups[1].Value}://' from the host name.");
                return false;
            }

            if (string.IsNullOrWhiteSpace(profile.FtpUserName))
            {
                Present("Please enter a user name.");
                return false;
            }

            return true;
        }

        private static void Present(string message)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio");
        }

        /// <summary>
        /// Disposes the previous progress model and publishes the new one through ProgressVM.
        /// VerifyAsync reads it from there, so this must run before VerifyAsync.
        /// </summary>
        private LoggingProgressViewModel BeginOperation(string openingLine)
        {
            ProgressVM?.Dispose();
            var progress = new LoggingProgressViewModel();
            progress.AppendLine(openingLine);
            ProgressVM = progress;
            return progress;
        }

        private void EndOperation(LoggingProgressViewModel progress)
        {
            // Completes the progress model first, then clears IsBusy, which re-enables the
            // commands.
            progress.Complete();
            IsBusy = false;
        }

        /// <summary>
        /// Prepares the survey files for manual upload using the selected profile.
        /// </summary>
        public DelegateCommand<SelfHostedProfileViewModel> PrepareFilesCommand { get; }

        /// <summary>
        /// Unlike Upload and Delete, the profile fields are not validated here. Only the project
        /// verification in VerifyAsync gates the run.
        /// </summary>
        private async void PrepareFiles(SelfHostedProfileViewModel profile)
        {
            var progress = BeginOperation($"Preparing files for manual upload using '{profile.Name}'...");
            try
            {
                IsBusy = true;
                // Runs after BeginOperation, so the ProgressVM read inside VerifyAsync is this
                // operation's progress model.
                if (!await VerifyAsync())
                {
                    progress.AppendLine("Preparation stopped.");
                    return;
                }

                await _prepareWebUploadFolder(profile.Model, EffectiveObfuscateQst, progress.Progress, progress.CancellationToken);
                progress.AppendLine("Files are ready for manual upload.");
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Preparation cancelled.");
            }
            finally
            {
                EndOperation(progress);
            }
        }

        /// <summary>
        /// Verifies the project, reporting errors and asking whether to continue on warnings.
        /// </summary>
        /// <returns>True if there were no errors and the user chose to continue despite any warnings.</returns>
        private async Task<bool> VerifyAsync()
        {
            ProgressVM.Progress.Report(double.NaN, "Verifying the project, please wait...");

            ErrorQueryResultList results = null;
            // Runs the verification on the thread pool and reads results after the await. If it
            // throws OperationCanceledException, the await rethrows it and PrepareFiles reports
            // the cancellation.
            await Task.Run(() => results =
                _lighthouseProject.StudyVerify(ProgressVM.Progress, ProgressVM.CancellationToken));

            // Any error stops preparation without asking. The published
            // ProjectVerifyRequestedEvent asks other listeners to run project verification.
            if (results.GetErrorCount() > 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Unable to prepare files due to errors in the project. Please fix the errors and try again.",
                    "Prepare for Manual Upload");
                _eventAggregator.GetEvent<ProjectVerifyRequestedEvent>().Publish();
                return false;
            }

            // The && short-circuits, so the prompt appears only when there are warnings. Only an
            // explicit No stops the run.
            if (results.GetWarningCount() > 0 && LighthouseApplicationSingleton.Instance.DialogService.Present(
                "There are warnings in the project. Would you like to continue?",
                "Prepare for Manual Upload", UserInteractionOption.YesNo) == UserInteractionResult.No)
            {
                _eventAggregator.GetEvent<ProjectVerifyRequestedEvent>().Publish();
                return false;
            }

            return true;
        }

        private string UniqueName(string desiredName)
        {
            // Rebuilt on every call from the current profile names, so it always reflects
            // additions and removals.
            var namesManager = new UniqueLabelManager(moveLeftWhenSplittingOnDelimiters: false);
            namesManager.AddRange(Profiles.Select(x => x.Name), trackOriginal: true);
            // A blank or null desired name falls back to "New Profile" before it is made unique.
            return namesManager.Uniqueify(string.IsNullOrWhiteSpace(desiredName) ? "New Profile" : desiredName);
        }
    }
}
