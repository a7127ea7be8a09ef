/*
 * Drives a dialog that either uploads the current project to a remote server or deletes it from
 * there, and shows progress while the work runs. The constructor picks one of the two commands as
 * AutoUploadAction and sets the matching caption, so the view binds a single command. Both
 * commands take the owning Window and close it when they finish. Each run builds its own
 * AutoUploader from the project's admin credentials, the legacy remote account and the upload
 * settings. It reports progress through StatusText, IsIndeterminate and ProgressValue and leaves
 * the outcome in StudyUrl, CgiBinUrl or FtpErrorMessage.
 */
using LighthouseStudio.Core.Classes.Upload;
using LighthouseStudio.Core.ViewModels;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Shared.Ftp.EnterpriseDT;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures;
using BRASATEC.ZaldeVia.Windows;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace BRASATEC.ZaldeVia.ViewModels
{
	public class AutoUploadViewModel : BindableBase
	{
		private readonly ILighthouseProject _lighthouseProject;
		private readonly RemoteAccount _legacyRemoteAccount;
		private readonly UploadSettings _uploadSettings;

		private ICommand _autoUploadAction;
		private string _actionText;
		private string _serverName;
		private string _statusText;
		private bool _isIndeterminate;
		private double _progressValue;

		/// <summary>
		/// Both commands are created for every instance, even though only one becomes
		/// AutoUploadAction.
		/// </summary>
		private AutoUploadViewModel()
		{
			UploadAsyncCommand = new DelegateCommand<Window>(UploadAsync);
			DeleteFromServerAsyncCommand = new DelegateCommand<Window>(DeleteFromServerAsync);
		}
		public AutoUploadViewModel(ILighthouseProject lighthouseProject, AutoUploadActionType autoUploadActionType, RemoteAccount legacyRemoteAccount, UploadSettings uploadSettings) : this()
		{
			_lighthouseProject = lighthouseProject;
			_legacyRemoteAccount = legacyRemoteAccount;
			_uploadSettings = uploadSettings;
			// The log folder is "FTP Logs" under the application data folder from
			// LighthouseApplicationSettings, and each AutoUploader gets this same path.
			LoggingPath = Path.Combine(LighthouseApplicationSettings.GetLighthouseAppDataFolderLoc(true), "FTP Logs");

			// legacyRemoteAccount must be non-null, because its Name is read here.
			ServerName = legacyRemoteAccount.Name;

			switch (autoUploadActionType)
			{
				case (AutoUploadActionType.Upload):
					AutoUploadAction = UploadAsyncCommand;
					ActionText = "Uploading to:";
					break;
				case (AutoUploadActionType.DeleteFromServer):
					AutoUploadAction = DeleteFromServerAsyncCommand;
					ActionText = "Deleting from server:";
					break;
				// Any other action type makes construction fail, so an instance always has a
				// command in AutoUploadAction.
				default: throw new ArgumentException("Invalid AutoUploadActionType.", nameof(autoUploadActionType));
			}
		}

		public DelegateCommand<Window> UploadAsyncCommand { get; private set; }
		/// <summary>
		/// Because this command handler is async void, exceptions other than AutoUploadException
		/// are not caught here. They surface on the calling synchronization context after the
		/// finally block has closed the window.
		/// </summary>
		private async void UploadAsync(Window owningWindow)
		{
			// Progress<T> posts ProgressChanged to the synchronization context captured here, so
			// when the command runs on the UI thread the bound properties are updated on that
			// thread. A NaN update shows a moving bar with value 0; a later update of 40 sets
			// IsIndeterminate to false and ProgressValue to 40.
			var progress = new Progress<ProgressUpdate>();
			progress.ProgressChanged += (sender, progressUpdate) =>
			{
				Trace.WriteLine($"Progress {progressUpdate.Value} - {progressUpdate.Status}");
				StatusText = progressUpdate.Status;
				if (double.IsNaN(progressUpdate.Value))
				{
					IsIndeterminate = true;
					ProgressValue = 0;
				}
				else
				{
					IsIndeterminate = false;
					ProgressValue = progressUpdate.Value;
				}
			};

			var ftpConnectionFactory = new FtpConnectionFactory();
			var localServer = new RestHandler();

			var adminModuleCredentials = _lighthouseProject.ServerSettings.AdminUser;
			// The admin-module provider gets the local RestHandler, the study name from the upload
			// settings, and the project's admin user name and password.
			var adminModuleApiProvider = new AdminModuleApiProvider(localServer, _uploadSettings.StudyName, null, adminModuleCredentials.UserName, adminModuleCredentials.Password);
			var autoUploader = new AutoUploader(adminModuleApiProvider, ftpConnectionFactory, new RestHandler(), _legacyRemoteAccount, _uploadSettings, LoggingPath);
			try
			{
				await autoUploader.UploadAsync(_lighthouseProject, progress);

				// The URLs are copied only after UploadAsync completes without throwing. On an
				// AutoUploadException they keep their previous values and the message goes to
				// FtpErrorMessage instead.
				StudyUrl = autoUploader.StudyUrl;
				CgiBinUrl = autoUploader.CgiBinUrl;
			}
			catch (AutoUploadException exception)
			{
				FtpErrorMessage = exception.Message;
			}
			finally
			{
				// Because the close is in finally, the dialog closes on success, after a caught
				// failure, and on any other exception.
				owningWindow.Close();
			}
		}

		public DelegateCommand<Window> DeleteFromServerAsyncCommand { get; private set; }
		/// <summary>
		/// Uses the same progress handling and uploader setup as UploadAsync, but calls DeleteAsync
		/// and records no URLs.
		/// </summary>
		private async void DeleteFromServerAsync(Window owningWindow)
		{
			var progress = new Progress<ProgressUpdate>();
			progress.ProgressChanged += (sender, progressUpdate) =>
			{
				Trace.WriteLine($"Progress {progressUpdate.Value} - {progressUpdate.Status}");
				StatusText = progressUpdate.Status;
				if (double.IsNaN(progressUpdate.Value))
				{
					IsIndeterminate = true;
					ProgressValue = 0;
				}
				else
				{
					IsIndeterminate = false;
					ProgressValue = progressUpdate.Value;
				}
			};

			var ftpConnectionFactory = new FtpConnectionFactory();
			var localServer = new RestHandler();

			var adminModuleCredentials = _lighthouseProject.ServerSettings.AdminUser;
			var adminModuleApiProvider = new AdminModuleApiProvider(localServer, _uploadSettings.StudyName, null, adminModuleCredentials.UserName, adminModuleCredentials.Password);
			var autoUploader = new AutoUploader(adminModuleApiProvider, ftpConnectionFactory, new RestHandler(), _legacyRemoteAccount, _uploadSettings, LoggingPath);
			try
			{
				await autoUploader.DeleteAsync(progress);
			}
			catch (AutoUploadException exception)
			{
				FtpErrorMessage = exception.Message;
			}
			finally
			{
				owningWindow.Close();
			}
		}

		/// <summary>
		/// FtpErrorMessage, StudyUrl and CgiBinUrl raise no PropertyChanged, so bindings to them do
		/// not refresh; code has to read them directly after the run.
		/// </summary>
		public string FtpErrorMessage { get; private set; }

		public string LoggingPath { get; }

		public string StudyUrl { get; private set; }

		public string CgiBinUrl { get; private set; }

		/// <summary>
		/// The setters below use SetProperty, which raises PropertyChanged only when the new value
		/// differs from the stored one.
		/// </summary>
		public ICommand AutoUploadAction
		{
			get => _autoUploadAction;
			set => SetProperty(ref _autoUploadAction, value);
		}

		public string ActionText
		{
			get => _actionText;
			set => SetProperty(ref _actionText, value);
		}

		public string ServerName
		{
			get => _serverName;
			set => SetProperty(ref _serverName, value);
		}

		public string StatusText
		{
			get => _statusText;
			set => SetProperty(ref _statusText, value);
		}

		public bool IsIndeterminate
		{
			get => _isIndeterminate;
			set => SetProperty(ref _isIndeterminate, value);
		}

		public double ProgressValue
		{
			get => _progressValue;
			set => SetProperty(ref _progressValue, value);
		}
	}
}
