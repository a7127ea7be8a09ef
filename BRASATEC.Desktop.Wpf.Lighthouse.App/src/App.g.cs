using Prism.Ioc;
using Prism.Modularity;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.App {
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class App : Prism.DryIoc.PrismApplication {
    private const int UnhandledExceptionEventId = 3500;
    private static readonly string _defaultImportPluginFileName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Brightwater Analytics, Inc\\Lighthouse Studio", "ImportPlugins.json");
    private string _traceFile;

    protected override void OnStartup(System.Windows.StartupEventArgs e) {
        System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        LighthouseApplicationSingleton.Instance.Version = version;
        InitializeFeatureFlags();
        _traceFile = System.IO.Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(true), string.Format("application{0}.log", version));
        if (System.IO.File.Exists(_traceFile)) {
            try {
                System.IO.File.Delete(_traceFile);
            } catch {
            }
        }
        System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(_traceFile, "lhsAppTrace"));
        SetupUnhandledExceptionHandlers();
        System.Diagnostics.Trace.WriteLine("WinForms Visual Styles...");
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        System.Windows.Forms.Application.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        base.OnStartup(e);
    }

    private static void InitializeFeatureFlags() {
        bool strictMode = false;
        BRASATEC.Shared.FeatureFlags.FeatureFlags.Initialize(
            new BRASATEC.Shared.FeatureFlags.JsonFileFeatureFlagOverrideStore(BRASATEC.Shared.FeatureFlags.FeatureFlags.GetDefaultOverrideFilePath()),
            key => System.Configuration.ConfigurationManager.AppSettings[key],
            strictMode);
    }

    protected override void OnExit(System.Windows.ExitEventArgs e) {
        System.Diagnostics.Trace.Flush();
        base.OnExit(e);
    }

    private void SetupUnhandledExceptionHandlers() {
        DispatcherUnhandledException += (sender, args) => HandleUnhandledException(args.Exception, "UI thread (Dispatcher)");
        System.Windows.Forms.Application.ThreadException += (sender, args) => HandleUnhandledException(args.Exception, "WinForms UI thread");
        System.AppDomain.CurrentDomain.UnhandledException += (sender, args) => HandleUnhandledException(args.ExceptionObject as System.Exception, "Background thread");
        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) => HandleUnhandledException(args.Exception, "Unobserved task");
    }

    private void HandleUnhandledException(System.Exception ex, string source) {
        try {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} - Unhandled exception ({1}): {2}", System.DateTime.Now, source, ex));
            System.Diagnostics.Trace.Flush();
        } catch {
        }
        try {
            string message = "Lighthouse Studio encountered an unexpected error and may need to close.\n\nWhere: " + source
                + "\nError: " + ex?.GetType().Name + ": " + ex?.Message
                + "\n\nA detailed log has been saved to:\n" + _traceFile
                + "\n\nPlease send this log file to Brightwater Analytics support so we can investigate.\n\n"
                + string.Format("Details:\n{0}", ex);
            LighthouseApplicationSingleton.Instance.EventLogManager?.WriteError(message, UnhandledExceptionEventId);
        } catch {
        }
        try {
            System.Windows.MessageBox.Show(
                "Lighthouse Studio encountered an unexpected error and may need to close.\n\nError: " + ex?.GetType().Name + ": " + ex?.Message
                + "\n\nA detailed log has been saved to:\n" + _traceFile
                + "\n\nThe Windows Event Viewer (Applications and Services Logs > Brightwater Analytics) may contain more information. Please include the log file when contacting Brightwater Analytics support.",
                "Lighthouse Studio", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        } catch {
        }
    }

    protected override System.Windows.Window CreateShell() {
        return Container.Resolve<BRASATEC.Desktop.Wpf.Lighthouse.Application.Views.ApplicationWindow>();
    }

    protected override void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry) {
        containerRegistry.RegisterSingleton<Prism.Events.IEventAggregator, Prism.Events.EventAggregator>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService, BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core.DialogService>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.ILighthouseApplicationSettings, LighthouseApplicationSettings>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Licensing.LicenseManager.ILicensing, BRASATEC.Desktop.Licensing.LicenseManager.Licensing>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager, BRASATEC.Desktop.Licensing.LicenseManager.LicenseManager>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Application.Telemetry.ITelemetry, BRASATEC.Desktop.Application.Telemetry.Telemetry>();
        containerRegistry.RegisterSingleton<BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IExternalProcessService, ExternalProcessService>();
    }

    protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog) {
        base.ConfigureModuleCatalog(moduleCatalog);
        moduleCatalog.AddModule<BRASATEC.Desktop.Wpf.Lighthouse.Application.ModuleInit>(typeof(BRASATEC.Desktop.Wpf.Lighthouse.Application.ModuleInit).AssemblyQualifiedName);
    }

    protected override void InitializeShell(System.Windows.Window shell) {
        try {
            System.Diagnostics.Trace.WriteLine("Initializing Shell...");
            base.InitializeShell(shell);
            BRASATEC.Desktop.Wpf.Application.HelpProvider.HelpFile = "HelpReadme\\LighthouseStudio.chm";
            BRASATEC.Desktop.Wpf.Application.HelpProvider.Telemetry = Container.Resolve<BRASATEC.Desktop.Application.Telemetry.ITelemetry>();
            System.Diagnostics.Trace.WriteLine("Showing MainWindow...");
            System.Windows.Application.Current.MainWindow = shell;
            LighthouseApplicationSingleton.Instance.ApplicationSettings = Container.Resolve<BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.ILighthouseApplicationSettings>();
            LighthouseApplicationSingleton.Instance.DialogService = Container.Resolve<BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService>();
            LighthouseApplicationSingleton.Instance.LicenseManager = Container.Resolve<BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager>();
            LighthouseApplicationSingleton.Instance.EventAggregator = Container.Resolve<Prism.Events.IEventAggregator>();
            LighthouseApplicationSingleton.Instance.Telemetry = Container.Resolve<BRASATEC.Desktop.Application.Telemetry.ITelemetry>();
            LighthouseApplicationSingleton.Instance.LocalTestServer = new BRASATEC.Desktop.LocalServer.LighthouseStudio.LocalTestServer(LighthouseApplicationSingleton.Instance);
            BRASATEC.ZaldeVia.Extensions.ProcessExtensions.Instance = Container.Resolve<BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IExternalProcessService>();
            try {
                if (System.IO.File.Exists(_defaultImportPluginFileName)) {
                    LighthouseApplicationSingleton.Instance.ImportPlugins = BRASATEC.Desktop.Data.Lighthouse.Import.Plugin.ImportPluginReader.Read(_defaultImportPluginFileName);
                }
            } catch (System.Exception ex) {
                System.Windows.MessageBox.Show("Error loading import plugins:\n\n" + ex.Message, "Lighthouse Studio", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                System.Diagnostics.Trace.WriteLine(string.Format("{0} - Error loading import plugins: {1}", System.DateTime.Now, ex));
                LighthouseApplicationSingleton.Instance.ImportPlugins = null;
            }
            LighthouseApplicationSingleton.Instance.DialogService.Show(System.Windows.Application.Current.MainWindow, false);
        } catch (System.Exception ex) {
            System.Windows.MessageBox.Show("Application Load Error:\n\n" + ex.Message, "Lighthouse Studio", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            System.Diagnostics.Trace.WriteLine(string.Format("{0} - Startup error: {1}", System.DateTime.Now, ex));
            System.Environment.Exit(1);
        }
    }
}
}
