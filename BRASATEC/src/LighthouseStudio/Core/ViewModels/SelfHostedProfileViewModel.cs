using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Shared.Ftp.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// One link displayed under the Survey Links group of the Self-hosted
    /// profile — a self-hosting target's respondent URL or its survey admin
    /// module URL.
    /// </summary>
    public sealed class SelfHostedSurveyLink
    {
        /// <summary>Display label for the link (e.g. "Respondent Link").</summary>
        public string Title { get; set; }

        /// <summary>Absolute URL the link points at.</summary>
        public string Url { get; set; }

        /// <summary>True if the URL is the admin module, so opening it goes
        /// through the project's admin-module launch first.</summary>
        public bool IsAdminModule { get; set; }
    }

    /// <summary>Pairs an enum value with its display label for the type combo boxes.</summary>
    public sealed class EnumOption<T>
    {
        public EnumOption(T value, string label)
        {
            Value = value;
            Label = label;
        }

        public T Value { get; }
        public string Label { get; }
    }

    /// <summary>
    /// Form-bound view of a <see cref="SelfHostedSurveyConnectionInfo"/> profile.
    /// Edits are written straight through to the wrapped model instance.
    /// </summary>
    public class SelfHostedProfileViewModel : BindableBase
    {
        private readonly SelfHostedSurveyConnectionInfo _model;
        private readonly Action _markDirty;
        /// <summary>Project context, used to derive the self-hosting target's respondent and admin-module URLs.</summary>
        private readonly ILighthouseProject _project;

        public SelfHostedProfileViewModel(SelfHostedSurveyConnectionInfo model, Action markDirty,
            ILighthouseProject project = null)
        {
            // The model is required because every property reads through it. markDirty and project
            // may be null. Without a project, no links are built and the admin link opens as a
            // plain URL.
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _markDirty = markDirty;
            _project = project;

            OpenLinkCommand = new DelegateCommand<SelfHostedSurveyLink>(OpenLink);
            CopyLinkCommand = new DelegateCommand<SelfHostedSurveyLink>(CopyLink);
            // The links are built here from the values the profile holds at construction, and
            // rebuilt (with notification) whenever WebRootUrl or RemoteSurveyPath changes.
            SurveyLinks = BuildSurveyLinks();
        }

        /// <summary>The live model instance this view-model wraps.</summary>
        public SelfHostedSurveyConnectionInfo Model => _model;

        // Display name

        public string Name
        {
            get => _model.Name;
            // The Name setter goes through CallerMemberName, so it raises "Name"; DisplayName is
            // derived from it and needs its own notification here.
            set => SetModel(v => _model.Name = v, _model.Name, value,
                after: () => RaisePropertyChanged(nameof(DisplayName)));
        }

        /// <summary>Name with a fallback for unnamed/default profiles.</summary>
        public string DisplayName =>
            !string.IsNullOrWhiteSpace(_model.Name) ? _model.Name : "(unnamed profile)";

        /// <summary>One-line prose summary of the connection (protocol + host).</summary>
        public string ConnectionSummary
        {
            get
            {
                // A blank or whitespace host shows as "no host set", so the summary never ends in
                // an empty segment.
                var host = string.IsNullOrWhiteSpace(FtpHostName) ? "no host set" : FtpHostName;
                return $"{ProtocolLabel} · {host}";
            }
        }

        private string ProtocolLabel
        {
            get
            {
                // Automatic and any unlisted value both show as "Auto". FTPES shows as "FTPS",
                // matching the "FTPS (SSL)" option label.
                switch (SelectedConnectionType)
                {
                    case FtpConnectionType.Ftp: return "FTP";
                    case FtpConnectionType.Ftps: return "FTPS";
                    case FtpConnectionType.Sftp: return "SFTP";
                    default: return "Auto";
                }
            }
        }

        // Survey Path

        /// <summary>Remote survey folder, relative to the web root.</summary>
        public string RemoteSurveyPath
        {
            get => _model.RemoteSurveyPath;
            set => SetModel(v => _model.RemoteSurveyPath = v, _model.RemoteSurveyPath, value,
                after: RefreshSurveyLinks);
        }

        // Connection Settings

        public string WebRootUrl
        {
            get => _model.FtpConnectionInfo.WebRootUrl;
            set => SetModel(v => _model.FtpConnectionInfo.WebRootUrl = v,
                _model.FtpConnectionInfo.WebRootUrl, value,
                after: RefreshSurveyLinks);
        }

        // FTP Tab

        public FtpConnectionType SelectedConnectionType
        {
            get => _model.FtpConnectionInfo.ConnectionType;
            // Changing the connection type refreshes the flags that enable the transfer-mode and
            // SSL controls, and the summary, which includes the protocol label.
            set => SetModel(
                v => _model.FtpConnectionInfo.ConnectionType = v,
                _model.FtpConnectionInfo.ConnectionType,
                value,
                after: () =>
                {
                    RaisePropertyChanged(nameof(SupportsTransferMode));
                    RaisePropertyChanged(nameof(SupportsSslMode));
                    RaisePropertyChanged(nameof(ConnectionSummary));
                });
        }

        /// <summary>
        /// The option lists are static and shared by every instance. The order of each array is the
        /// order shown in the combo box.
        /// </summary>
        public static IReadOnlyList<EnumOption<FtpConnectionType>> ConnectionTypeOptions { get; } =
            new[]
            {
                new EnumOption<FtpConnectionType>(FtpConnectionType.Auto, "Auto-detect"),
                new EnumOption<FtpConnectionType>(FtpConnectionType.Ftp, "FTP"),
                new EnumOption<FtpConnectionType>(FtpConnectionType.Ftps, "FTPS (SSL)"),
                new EnumOption<FtpConnectionType>(FtpConnectionType.Sftp, "SFTP (SSH)"),
            };

        /// <summary>
        /// Passive and active transfer mode is an FTP setting only, so it is hidden for SFTP and
        /// shown for every other type, including Automatic.
        /// </summary>
        public bool SupportsTransferMode => SelectedConnectionType != FtpConnectionType.Sftp;

        // SSL/TLS is a setting for explicit-SSL FTP ("FTPS (SSL)") and for Automatic detection
        // only — not plain FTP, and not SFTP (SSH has no SSL negotiation).
        public bool SupportsSslMode
        {
            get
            {
                var type = SelectedConnectionType;
                return type == FtpConnectionType.Ftps || type == FtpConnectionType.Auto;
            }
        }

        public string FtpHostName
        {
            get => _model.FtpConnectionInfo.HostName;
            set => SetModel(v => _model.FtpConnectionInfo.HostName = v,
                _model.FtpConnectionInfo.HostName, value,
                after: () => RaisePropertyChanged(nameof(ConnectionSummary)));
        }

        public string FtpUserName
        {
            get => _model.FtpConnectionInfo.UserName;
            set => SetModel(v => _model.FtpConnectionInfo.UserName = v,
                _model.FtpConnectionInfo.UserName, value);
        }

        public string FtpPassword
        {
            get => _model.FtpConnectionInfo.Password;
            set => SetModel(v => _model.FtpConnectionInfo.Password = v,
                _model.FtpConnectionInfo.Password, value);
        }

        /// <summary>
        /// Ports are kept as text, exactly as the model stores them. Nothing here checks that they
        /// are numeric or within range, and the same holds for LowerPort, HigherPort and
        /// DatabasePort.
        /// </summary>
        public string FtpPort
        {
            get => _model.FtpConnectionInfo.Port;
            set => SetModel(v => _model.FtpConnectionInfo.Port = v,
                _model.FtpConnectionInfo.Port, value);
        }

        public string DefaultRemoteFolder
        {
            get => _model.FtpConnectionInfo.DefaultRemoteFolder;
            set => SetModel(v => _model.FtpConnectionInfo.DefaultRemoteFolder = v,
                _model.FtpConnectionInfo.DefaultRemoteFolder, value);
        }

        public bool IsPassive
        {
            get => _model.FtpConnectionInfo.IsPassive;
            // IsActive is the negation of IsPassive and stores nothing itself, so a change to
            // IsPassive must also notify IsActive.
            set => SetModel(v => _model.FtpConnectionInfo.IsPassive = v,
                _model.FtpConnectionInfo.IsPassive, value,
                after: () => RaisePropertyChanged(nameof(IsActive)));
        }

        public bool IsActive
        {
            get => !_model.FtpConnectionInfo.IsPassive;
            // Setting IsActive routes through IsPassive, so the model write, both notifications
            // and the dirty mark happen once, under the name "IsPassive".
            set => IsPassive = !value;
        }

        public bool IsExplicit
        {
            get => _model.FtpConnectionInfo.IsExplicit;
            set => SetModel(v => _model.FtpConnectionInfo.IsExplicit = v,
                _model.FtpConnectionInfo.IsExplicit, value,
                after: () => RaisePropertyChanged(nameof(IsImplicit)));
        }

        public bool IsImplicit
        {
            get => !_model.FtpConnectionInfo.IsExplicit;
            // Same as IsActive: IsImplicit has no storage and writes through IsExplicit.
            set => IsExplicit = !value;
        }

        public bool LimitLocalPorts
        {
            get => _model.FtpConnectionInfo.LimitLocalPorts;
            set => SetModel(v => _model.FtpConnectionInfo.LimitLocalPorts = v,
                _model.FtpConnectionInfo.LimitLocalPorts, value);
        }

        public string LowerPort
        {
            get => _model.FtpConnectionInfo.LowerPort;
            set => SetModel(v => _model.FtpConnectionInfo.LowerPort = v,
                _model.FtpConnectionInfo.LowerPort, value);
        }

        public string HigherPort
        {
            get => _model.FtpConnectionInfo.HigherPort;
            set => SetModel(v => _model.FtpConnectionInfo.HigherPort = v,
                _model.FtpConnectionInfo.HigherPort, value);
        }

        // Server Paths

        public string AdminPath
        {
            get => _model.AdminPath;
            set => SetModel(v => _model.AdminPath = v, _model.AdminPath, value);
        }

        public string CgiBinPath
        {
            get => _model.CgiBinPath;
            set => SetModel(v => _model.CgiBinPath = v, _model.CgiBinPath, value);
        }

        public string GraphicsPath
        {
            get => _model.GraphicsPath;
            set => SetModel(v => _model.GraphicsPath = v, _model.GraphicsPath, value);
        }

        public string SurveyFolderPermissions
        {
            get => _model.FtpConnectionInfo.SurveyFolderPermissions;
            set => SetModel(v => _model.FtpConnectionInfo.SurveyFolderPermissions = v,
                _model.FtpConnectionInfo.SurveyFolderPermissions, value);
        }

        public string AdminFolderPermissions
        {
            get => _model.FtpConnectionInfo.AdminFolderPermissions;
            set => SetModel(v => _model.FtpConnectionInfo.AdminFolderPermissions = v,
                _model.FtpConnectionInfo.AdminFolderPermissions, value);
        }

        public string DbSetupFolderPermissions
        {
            get => _model.FtpConnectionInfo.DbSetupFolderPermissions;
            set => SetModel(v => _model.FtpConnectionInfo.DbSetupFolderPermissions = v,
                _model.FtpConnectionInfo.DbSetupFolderPermissions, value);
        }

        public string CgiBinFolderPermissions
        {
            get => _model.FtpConnectionInfo.CgiBinFolderPermissions;
            set => SetModel(v => _model.FtpConnectionInfo.CgiBinFolderPermissions = v,
                _model.FtpConnectionInfo.CgiBinFolderPermissions, value);
        }

        public string GraphicsFolderPermissions
        {
            get => _model.FtpConnectionInfo.GraphicsFolderPermissions;
            set => SetModel(v => _model.FtpConnectionInfo.GraphicsFolderPermissions = v,
                _model.FtpConnectionInfo.GraphicsFolderPermissions, value);
        }

        // Database Tab

        public bool UseEnvironmentVariables
        {
            get => _model.DatabaseConnectionInfo.UseEnvironmentVariables;
            // The database fields are enabled only while environment variables are off, so this
            // flag must be refreshed with it.
            set => SetModel(v => _model.DatabaseConnectionInfo.UseEnvironmentVariables = v,
                _model.DatabaseConnectionInfo.UseEnvironmentVariables, value,
                after: () => RaisePropertyChanged(nameof(AreDatabaseFieldsEnabled)));
        }

        public bool AreDatabaseFieldsEnabled => !UseEnvironmentVariables;

        public DatabaseServerType SelectedServerType
        {
            get => _model.DatabaseConnectionInfo.ServerType;
            set => SetModel(v => _model.DatabaseConnectionInfo.ServerType = v,
                _model.DatabaseConnectionInfo.ServerType, value);
        }

        public static IReadOnlyList<EnumOption<DatabaseServerType>> ServerTypeOptions { get; } =
            new[]
            {
                new EnumOption<DatabaseServerType>(DatabaseServerType.MYSQL, "MySQL"),
                new EnumOption<DatabaseServerType>(DatabaseServerType.MSSQL, "Microsoft SQL"),
            };

        public string DatabaseHostName
        {
            get => _model.DatabaseConnectionInfo.HostName;
            set => SetModel(v => _model.DatabaseConnectionInfo.HostName = v,
                _model.DatabaseConnectionInfo.HostName, value);
        }

        public string DatabasePort
        {
            get => _model.DatabaseConnectionInfo.Port;
            set => SetModel(v => _model.DatabaseConnectionInfo.Port = v,
                _model.DatabaseConnectionInfo.Port, value);
        }

        public string DatabaseName
        {
            get => _model.DatabaseConnectionInfo.DatabaseName;
            set => SetModel(v => _model.DatabaseConnectionInfo.DatabaseName = v,
                _model.DatabaseConnectionInfo.DatabaseName, value);
        }

        public string DatabaseUserName
        {
            get => _model.DatabaseConnectionInfo.UserName;
            set => SetModel(v => _model.DatabaseConnectionInfo.UserName = v,
                _model.DatabaseConnectionInfo.UserName, value);
        }

        public string DatabasePassword
        {
            get => _model.DatabaseConnectionInfo.Password;
            set => SetModel(v => _model.DatabaseConnectionInfo.Password = v,
                _model.DatabaseConnectionInfo.Password, value);
        }

        public int MaxDatabaseFieldsPerTable
        {
            get => _model.DatabaseConnectionInfo.MaxDatabaseFieldsPerTable;
            set => SetModel(v => _model.DatabaseConnectionInfo.MaxDatabaseFieldsPerTable = v,
                _model.DatabaseConnectionInfo.MaxDatabaseFieldsPerTable, value);
        }

        // Survey Links — the respondent and admin-module URLs of this profile's
        // self-hosting target, derived from the web root and survey path.

        /// <summary>The respondent and admin-module links to display, derived
        /// from the self-hosting target's profile address. Rebuilt when the web root or survey path changes.</summary>
        public IReadOnlyList<SelfHostedSurveyLink> SurveyLinks { get; private set; }

        /// <summary>
        /// This is re-notified whenever SurveyLinks is rebuilt.
        /// </summary>
        public bool HasSurveyLinks => SurveyLinks.Count > 0;

        private void RefreshSurveyLinks()
        {
            SurveyLinks = BuildSurveyLinks();
            RaisePropertyChanged(nameof(SurveyLinks));
            RaisePropertyChanged(nameof(HasSurveyLinks));
        }

        public DelegateCommand<SelfHostedSurveyLink> OpenLinkCommand { get; }
        public DelegateCommand<SelfHostedSurveyLink> CopyLinkCommand { get; }

        /// <summary>
        /// Derives the links from the Web Root joined with the Survey Path, plus
        /// <c>admin.html</c> for the admin module. The survey project and
        /// respondent lists come from the open Lighthouse Studio project.
        /// Empty when there is no project or the profile has no web root
        /// (a blank "http://" or "https://" counts as none).
        /// </summary>
        private IReadOnlyList<SelfHostedSurveyLink> BuildSurveyLinks()
        {
            var links = new List<SelfHostedSurveyLink>();

            var webRoot = _model.FtpConnectionInfo.WebRootUrl?.Trim() ?? string.Empty;
            if (_project == null ||
                webRoot.Length == 0 ||
                string.Equals(webRoot, "http://", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(webRoot, "https://", StringComparison.OrdinalIgnoreCase))
            {
                return links;
            }

            var folder = string.IsNullOrWhiteSpace(_model.RemoteSurveyPath)
                ? string.Empty
                : "/" + _model.RemoteSurveyPath.Trim();
            var respondentBase = webRoot + folder;
            var accessManager = _project.SurveyAccessManager;
            var projectLabel = _project.GetProjectLabel();

            // Login questionnaires load at login.html.
            var hasLogin = _project.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);
            // When the questionnaire has any Login question, respondents start at
            // "<base>/login.html" instead of the bare folder.
            var respondentLink = hasLogin ? respondentBase + "/login.html" : respondentBase;

            var variableLink = SurveyAccessManager.CreatePreviewLink(
                respondentBase,
                projectLabel,
                _project.ProjectId,
                accessManager.RespondentIdentifiers.Select(x => x.Name),
                accessManager.LinkVariables.Select(x => x.Name),
                true, true, false);

            // The admin module path comes from the respondent base, not from AdminPath, so editing
            // AdminPath does not change this link.
            var adminLink = respondentBase + "/admin.html";

            links.Add(new SelfHostedSurveyLink { Title = "Respondent Link", Url = respondentLink });
            // The variable link is added only when it is non-empty and differs from the plain
            // respondent link, which avoids listing the same URL twice.
            if (!string.IsNullOrEmpty(variableLink) &&
                !string.Equals(variableLink, respondentLink, StringComparison.Ordinal))
            {
                links.Add(new SelfHostedSurveyLink { Title = "Respondent Link (w/ variables)", Url = variableLink });
            }
            // The admin link is always listed last and is the only one flagged IsAdminModule,
            // which OpenLink uses to route it through the project.
            links.Add(new SelfHostedSurveyLink { Title = "Admin Module Link", Url = adminLink, IsAdminModule = true });
            return links;
        }

        private void OpenLink(SelfHostedSurveyLink link)
        {
            // A null link, or one with a null or empty URL, is ignored. This lets the command run
            // with a missing CommandParameter.
            if (string.IsNullOrEmpty(link?.Url)) return;

            // For the admin link, the project's launch is tried first. If it throws, the exception
            // is swallowed and the URL is opened like any other link.
            if (link.IsAdminModule && _project != null)
            {
                try
                {
                    _project.AutoOpenAdminModule(link.Url);
                    return;
                }
                catch
                {
                    // Fall through to opening the plain URL.
                }
            }

            try
            {
                // Process.Start with a URL hands it to the shell's default handler for the scheme.
                // Any failure is swallowed, so nothing reaches the user when no handler exists.
                Process.Start(link.Url);
            }
            catch
            {
                // No browser handler available — the user can copy the link instead.
            }
        }

        private void CopyLink(SelfHostedSurveyLink link)
        {
            // Clipboard.SetText can throw when another process holds the clipboard; the copy is
            // then skipped.
            try
            {
                if (!string.IsNullOrEmpty(link?.Url)) Clipboard.SetText(link.Url);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Clipboard unavailable — the user can try again.
            }
        }

        /// <summary>
        /// Updates the model, raises the change notification, applies any extra
        /// UI notifications, and marks the workspace dirty — only when the value
        /// actually changed.
        /// </summary>
        private void SetModel<T>(
            Action<T> setter,
            T current,
            T value,
            [CallerMemberName] string propertyName = null,
            Action after = null)
        {
            // Equal values return before the setter runs, so re-binding the same value neither
            // raises PropertyChanged nor marks the project dirty. For strings this is ordinal
            // equality, so "abc" and "abc " still count as a change.
            if (EqualityComparer<T>.Default.Equals(current, value)) return;

            setter(value);
            // The property's own notification fires before the dependent ones in after, and the
            // dirty callback runs last, once the model and every bound display already hold the
            // new value.
            RaisePropertyChanged(propertyName);
            after?.Invoke();
            _markDirty?.Invoke();
        }
    }
}
