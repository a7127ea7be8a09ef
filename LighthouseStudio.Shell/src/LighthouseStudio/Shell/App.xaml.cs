/*
 * Starts the Prism application. It refuses to run on ARM, sets CefSharp, HTTP and WinForms
 * defaults, registers services in the container, adds the licensing and application modules, and
 * shows the main window through the dialog service. base.OnStartup hands control to Prism, which
 * then calls the overrides below to register types, build the module catalog, create the shell and
 * initialize it. Any exception while showing the shell ends the process with exit code 1.
 */
using CefSharp;
using LighthouseShellWpf.Views;
using LighthouseStudio.Core.Classes.Extensions;
using LighthouseStudio.Core.Classes.Parsing;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.AssemblyInfo;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using ApplicationModuleInit = BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ModuleInit;
using LicensingModuleInit = BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ModuleInit;

namespace LighthouseStudio.Shell
{
    public partial class App : PrismApplication
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // On ARM the message is shown and the app shuts down without calling base.OnStartup,
            // so no container, module or window is ever created.
            if (RuntimeInformation.OSArchitecture.IsOneOf(Architecture.Arm, Architecture.Arm64))
            {
                MessageBox.Show("We've detected that you're trying to run Lighthouse Studio using an ARM-based environment. Lighthouse Studio only runs in x86 or x84 based environments.",
                    "Incompatible Environment");
                Current.Shutdown();
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Cef High DPI...");
                // Runs before Prism creates any window, so the high-DPI setting is in place before
                // any CefSharp browser exists.
                Cef.EnableHighDPISupport();

                // Process-wide setting for ServicePointManager-based HTTP, so requests with a body
                // send an Expect: 100-continue header first.
                ServicePointManager.Expect100Continue = true;

                System.Diagnostics.Trace.WriteLine("WinForms Visual Styles...");
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application
                    .SetCompatibleTextRenderingDefault(defaultValue: false);
                // Fixes the current thread's culture to en-US, so number and date formatting on
                // the UI thread ignores the user's regional settings.
                System.Windows.Forms.Application.CurrentCulture = CultureInfo
                    .CreateSpecificCulture("en-US");

                System.Diagnostics.Trace.WriteLine("Starting up...");
                base.OnStartup(e);
            }
        }

        protected override Window CreateShell() => Container.Resolve<ApplicationWindow>();

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Builds three function tables, for authoring, analysis and data generation. Each uses
            // TokenUtilities.StringComparer for name lookup and is filled by its own extension
            // method. Each is wrapped in a WritePerlSymbolTable and passed to CalvaVelManager next
            // to its matching configuration, so changing the argument order would mismatch tables
            // and configurations.
            ICalvaVelManager BuildCalvaVelManager()
            {
                IDictionary<string, ISet<TypeCheckFunctionSymbol>> authoringFunctions =
                    new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
                authoringFunctions.AddAuthoringFunctions();
                var authoringWriteSymbols = new WritePerlSymbolTable()
                {
                    FunctionSymbolTable = authoringFunctions,
                };
                IDictionary<string, ISet<TypeCheckFunctionSymbol>> analysisFunctions =
                    new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
                analysisFunctions.AddAnalysisFunctions();
                var analysisWriteSymbols = new WritePerlSymbolTable()
                {
                    FunctionSymbolTable = analysisFunctions,
                };
                IDictionary<string, ISet<TypeCheckFunctionSymbol>> programmingFunctions =
                    new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
                programmingFunctions.AddDataGeneratorFunctions();
                var programmingWriteSymbols = new WritePerlSymbolTable()
                {
                    FunctionSymbolTable = programmingFunctions,
                };

                return new CalvaVelManager(authoringWriteSymbols,
                    new AuthoringCalvaVelConfiguration(),
                    analysisWriteSymbols,
                    new AnalysisCalvaVelConfiguration(),
                    programmingWriteSymbols,
                    new DataGeneratorCalvaVelConfiguration());

            }

            // Singleton registrations share one instance per container. PerlToolsApiProvider and
            // RestHandler are registered as transient, so every resolve gets a new instance.
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.Register<IPerlToolsApiProvider, PerlToolsApiProvider>();
            containerRegistry.Register<IRestHandler, RestHandler>();
            containerRegistry.RegisterSingleton<ILighthouseApplicationSettings, LighthouseApplicationSettings>();
            containerRegistry.RegisterSingleton<IDataSettings, DataSettings>();
            containerRegistry.RegisterSingleton<ILicensing, Licensing>();
            containerRegistry.RegisterSingleton<ILicenseManager, LicenseManager>();
            // The manager is built immediately, during registration, and that single instance is
            // handed out on every resolve.
            containerRegistry.RegisterInstance(BuildCalvaVelManager());
            // Registered by concrete type, so consumers must ask for DynamicLanguageResources and
            // AuthoringVariables directly rather than through an interface.
            containerRegistry.RegisterSingleton<DynamicLanguageResources>();
            containerRegistry.RegisterSingleton<AuthoringVariables>();
            containerRegistry.RegisterSingleton<ITelemetry, Telemetry>();
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);
            // Both modules are registered under their assembly-qualified type names as module
            // names.
            moduleCatalog.AddModule<LicensingModuleInit>(typeof(LicensingModuleInit).AssemblyQualifiedName);
            moduleCatalog.AddModule<ApplicationModuleInit>(typeof(ApplicationModuleInit).AssemblyQualifiedName);
        }

        protected override void InitializeShell(Window shell)
        {
            // Any failure while initializing or showing the shell is caught below rather than left
            // for WPF's unhandled-exception handling.
            try
            {
                System.Diagnostics.Trace.WriteLine("Initializing Shell...");
                base.InitializeShell(shell);
                HelpProvider.HelpFile = @"HelpReadme\LighthouseStudio.chm";

                System.Diagnostics.Trace.WriteLine($"Showing {nameof(MainWindow)}...");
                Current.MainWindow = shell;
                // The main window is shown through the dialog service rather than by calling Show
                // on it directly.
                Container.Resolve<IDialogService>().Show(Current.MainWindow, false);
            }
            catch (Exception ex)
            {
                // The user sees only the exception message. The full exception, with a timestamp,
                // goes to the trace output on the next line.
                MessageBox.Show("Application Load Error:\n\n" + ex.Message,
                    "Lighthouse Studio",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Startup error: {ex}");
                // Environment.Exit ends the process at once with code 1, without returning into
                // Prism's startup.
                System.Environment.Exit(1);
            }
        }
    }
}
