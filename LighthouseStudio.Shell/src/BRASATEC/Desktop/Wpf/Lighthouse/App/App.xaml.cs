/*
 * Boots the WPF application on Prism with DryIoc. On startup it publishes the assembly version to
 * shared static holders, sets up feature flags, starts a trace log file named for the version,
 * hooks last-chance exception handlers and prepares WinForms rendering before handing control to
 * Prism. Prism then calls RegisterTypes, ConfigureModuleCatalog, CreateShell and InitializeShell
 * in turn. InitializeShell copies the resolved services into the static application singleton and
 * the older forms' globals before the window is shown. The trace file path is kept in a field so
 * the exception handler can point the user to the log, and OnExit flushes the trace.
 */
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing;

namespace BRASATEC.Desktop.Wpf.Lighthouse.App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Event ID written with every unhandled-exception entry in the event log, so those entries
        /// can be filtered apart from others.
        /// </summary>
        private const int UnhandledExceptionEventId = 3500;
        /// <summary>
        /// Set in OnStartup and read by HandleUnhandledException for its messages; it is still null
        /// if an exception is handled before OnStartup assigns it.
        /// </summary>
        private string _traceFile;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Version of this executing assembly, which is then stored in both the application
            // singleton and the shared version constants.
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            LighthouseApplicationSingleton.Instance.Version = assemblyVersion;
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.Version = assemblyVersion;
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.FullVersionPeriods = assemblyVersion.FormatAsString();
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.FullVersionUnderscores = assemblyVersion.FormatAsString('_');
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.MajorMinorVersionUnderscores = assemblyVersion.FormatAsString('_', false);
            // Runs before base.OnStartup, so the flags are set before Prism registers types and
            // loads modules.
            InitializeFeatureFlags();

            _traceFile = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(),
                $"application{assemblyVersion}.log");

            if (File.Exists(_traceFile))
            {
                // Deleting gives each run a fresh log for this version; a failed delete is ignored
                // so startup still goes on.
                try { File.Delete(_traceFile); } catch { }
            }

            // Added to the process-wide Trace listeners, so every Trace.WriteLine in the process
            // writes to this file.
            Trace.Listeners.Add(new TextWriterTraceListener(_traceFile, "lhsAppTrace"));

            // Hooked after the listener exists, so the handlers' trace writes reach the log file.
            SetupUnhandledExceptionHandlers();

            Trace.WriteLine("WinForms Visual Styles...");

            // These WinForms settings must come before any WinForms window is created;
            // SetCompatibleTextRenderingDefault throws once a window exists.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // Fixes the current thread's culture to en-US, so formatting of numbers and dates does
            // not follow the user's regional settings.
            System.Windows.Forms.Application.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            // Prism's bootstrapping runs from here, so the version, flags, log and handlers above
            // are already in place for it.
            base.OnStartup(e);
        }

        private static void InitializeFeatureFlags()
        {
            bool strictMode = false;
            // Overrides are read from a JSON file at the default path, and base values come from
            // the config file's appSettings by key.
            BRASATEC.Shared.FeatureFlags.FeatureFlags.Initialize(
                new BRASATEC.Shared.FeatureFlags.JsonFileFeatureFlagOverrideStore(BRASATEC.Shared.FeatureFlags.FeatureFlags.GetDefaultOverrideFilePath()),
                key => System.Configuration.ConfigurationManager.AppSettings[key],
                strictMode);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Trace.AutoFlush is false by default, so buffered trace text is written to the file
            // here before the process ends.
            Trace.Flush();
            base.OnExit(e);
        }

        /// <summary>
        /// Registers a last-chance handler per UI framework so the user always
        /// gets a message instead of a silent crash.
        /// </summary>
        private void SetupUnhandledExceptionHandlers()
        {
            // The event is not marked handled, so WPF still treats the exception as unhandled
            // after the message is shown.
            DispatcherUnhandledException += (_, args) =>
            {
                HandleUnhandledException(args.Exception, "UI thread (Dispatcher)");
            };

            System.Windows.Forms.Application.ThreadException += (_, args) =>
            {
                HandleUnhandledException(args.Exception, "WinForms UI thread");
            };

            AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            {
                // ExceptionObject can be something other than an Exception; the cast then gives
                // null, which the handler copes with through its null-conditional uses.
                HandleUnhandledException(args.ExceptionObject as Exception, "Background thread");
            };

            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (_, args) =>
            {
                HandleUnhandledException(args.Exception, "Unobserved task");
            };
        }

        /// <summary>
        /// Runs three independent steps in order: trace log, event log, message box. Each step has
        /// its own try, so a failure in one does not stop the later ones.
        /// </summary>
        private void HandleUnhandledException(Exception ex, string source)
        {
            // Write to the trace log so support can correlate what the user saw.
            try
            {
                Trace.WriteLine($"{DateTime.Now} - Unhandled exception ({source}): {ex}");
                Trace.Flush();
            }
            catch { }

            // Also write an entry to the Windows Event Log.
            try
            {
                // The event log text adds the source and the full exception details that the
                // message box leaves out.
                string message =
                    $"Lighthouse Studio encountered an unexpected error and may need to close.\n\n" +
                    $"Where: {source}\n" +
                    $"Error: {ex?.GetType().Name}: {ex?.Message}\n\n" +
                    $"A detailed log has been saved to:\n{_traceFile}\n\n" +
                    $"Please send this log file to Brightfield Research support so we can investigate.\n\n" +
                    $"Details:\n{ex}";
                // EventLogManager may be null, for example before startup has assigned it; in that
                // case nothing is written to the event log.
                LighthouseApplicationSingleton.Instance.EventLogManager?.WriteError(message, UnhandledExceptionEventId);
            }
            catch { }

            // Best-effort user-facing message. By the time this fires, DI/Prism
            // singletons may not be resolvable, so we fall back to a static
            // MessageBox.
            try
            {
                MessageBox.Show(
                    $"Lighthouse Studio encountered an unexpected error and may need to close.\n\n" +
                    $"Error: {ex?.GetType().Name}: {ex?.Message}\n\n" +
                    $"A detailed log has been saved to:\n{_traceFile}\n\n" +
                    $"The Windows Event Viewer (Applications and Services Logs > Brightfield Research) " +
                    $"may contain more information. Please include the log file when contacting " +
                    $"Brightfield Research support.",
                    "Lighthouse Studio",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            catch { }
        }

        protected override Window CreateShell()
        {
            // Resolving through the container injects the window's dependencies, using the
            // registrations made in RegisterTypes.
            return Container.Resolve<ApplicationWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            //start with registering event aggregator for publishing and subscription events
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            // Each service is a singleton, so the instances that InitializeShell later copies into
            // the static singleton are the same ones the modules receive.
            containerRegistry.RegisterSingleton<IDialogService, DialogService.Core.DialogService>();
            containerRegistry.RegisterSingleton<ILighthouseApplicationSettings, LighthouseApplicationSettings>();
            containerRegistry.RegisterSingleton<ILicensing, BRASATEC.Desktop.Licensing.LicenseManager.Licensing>();
            containerRegistry.RegisterSingleton<ILicenseManager, LicenseManager>();
            containerRegistry.RegisterSingleton<ITelemetry, Telemetry>();
            containerRegistry.RegisterSingleton<IExternalProcessService, ExternalProcessService>();

        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);
            // Modules are added by assembly-qualified type name, and the licensing module is added
            // before the application module.
            moduleCatalog.AddModule<Modules.Licensing.ModuleInit>(
                typeof(Modules.Licensing.ModuleInit).AssemblyQualifiedName);

            moduleCatalog.AddModule<Modules.Application.ModuleInit>(
                typeof(Modules.Application.ModuleInit).AssemblyQualifiedName);
        }

        protected override void InitializeShell(Window shell)
        {
            try
            {
                Trace.WriteLine("Initializing Shell...");
                base.InitializeShell(shell);

                HelpProvider.HelpFile = "HelpReadme\\LighthouseStudio.chm";
                // Help uses the same telemetry singleton as the rest of the application.
                HelpProvider.Telemetry = Container.Resolve<ITelemetry>();

                Trace.WriteLine("Showing MainWindow...");

                System.Windows.Application.Current.MainWindow=shell;
                // These static properties let code without constructor injection reach the
                // container's singletons; they can only be filled after registration, which is why
                // this happens in InitializeShell.
                LighthouseApplicationSingleton.Instance.ApplicationSettings = Container.Resolve<ILighthouseApplicationSettings>();
                LighthouseApplicationSingleton.Instance.DialogService = Container.Resolve<IDialogService>();
                LighthouseApplicationSingleton.Instance.LicenseManager = Container.Resolve<ILicenseManager>();
                LighthouseApplicationSingleton.Instance.EventAggregator = Container.Resolve<IEventAggregator>();
                LighthouseApplicationSingleton.Instance.Telemetry = Container.Resolve<ITelemetry>();
                // Receives the application singleton, so it is created only after the services
                // above are assigned to it.
                LighthouseApplicationSingleton.Instance.LocalTestServer = new BRASATEC.Desktop.LocalServer.LighthouseStudio.LocalTestServer(LighthouseApplicationSingleton.Instance);
                // The older forms read the program's event manager, form settings (the one settings file, through
                // its helper) and folder from GlobalVariablesSingleton; its constructor sets the first three.
                var formsSettings = (global::Shared.FormSettings.IFormsSettings)LighthouseApplicationSingleton.Instance.ApplicationSettings;
                // The cast throws if the settings implementation does not also implement
                // IFormsSettings; the catch below then shows an error and ends the process.
                new BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton(new BRASATEC.ZaldeVia.Classes.EventManager(), formsSettings, new global::Shared.FormSettings.FormSettingsHelpers(formsSettings));
                BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.ApplicationPath = LighthouseApplicationSingleton.Instance.GetApplicationFolder();
                BRASATEC.ZaldeVia.Extensions.ProcessExtensions.Instance = Container.Resolve<IExternalProcessService>();
                // Comes last, after every global is set, so code run by the window can rely on
                // them.
                LighthouseApplicationSingleton.Instance.DialogService.Show(System.Windows.Application.Current.MainWindow, false);
            }
            catch (Exception e)
            {
                // Any failure while setting up the shell is shown to the user, traced with its
                // full details, and ends the process with exit code 1.
                System.Windows.MessageBox.Show("Application Load Error:\n\n" + e.Message, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Warning);
                Trace.WriteLine($"{DateTime.Now} - Startup error: {e}");
                Environment.Exit(1);
            }
        }
    }
}
