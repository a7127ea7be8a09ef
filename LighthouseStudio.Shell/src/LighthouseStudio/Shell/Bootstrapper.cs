/*
 * Starts the application using Prism on an Autofac container: it registers shared services,
 * creates and shows the main window, and lists the feature modules to load. The registrations let
 * CreateShell resolve the Shell view along with whatever it depends on. InitializeShell then sets
 * process-wide networking and WinForms options, makes the shell the main window and passes it to
 * the dialog service. ConfigureModuleCatalog adds five modules by their assembly-qualified type
 * names.
 */
using System;
using System.Net;
using System.Windows;
using Autofac;
using LayoutModule;
using ZalmeRex;
using ZalmeRex.Core;
using BRASATEC;
using Prism.Autofac;
using Prism.Events;
using Prism.Modularity;
using LighthouseShellWpf.Views;
using RecentlyUsedModule;
using Shared.FormSettings;
using BRASATEC.ZaldeVia.Classes;
using WordImportModule;
using WPF.Core;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Classes.RequestHandling;
using System.Globalization;

namespace LighthouseStudio.Shell
{
    class Bootstrapper : AutofacBootstrapper
    {
        protected override void ConfigureContainerBuilder(ContainerBuilder builder)
        {
            base.ConfigureContainerBuilder(builder);
            // A single shared instance, so publishers and subscribers such as the shell view model
            // all use the same event aggregator.
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            builder.RegisterType<WinFormsMessageBoxPresenter>().As<IMessagePresenter>().SingleInstance();
            builder.RegisterType<DialogService>().As<IDialogService>().SingleInstance();
            // Without SingleInstance, Autofac builds a new provider and REST handler for each
            // resolve.
            builder.RegisterType<PerlToolsApiProvider>().As<IPerlToolsApiProvider>();
            builder.RegisterType<RestHandler>().As<IRestHandler>();
            builder.RegisterType<FormSettingsHelpers>().As<IFormSettingsHelpers>().SingleInstance();
            builder.RegisterType<FormsSettings>().As<IFormsSettings>().SingleInstance();
            builder.RegisterType<DataSettings>().As<IDataSettings>().SingleInstance();
            builder.RegisterType<BRASATEC.Application.Licensing.Licensing>()
                .As<BRASATEC.Application.Licensing.ILicensing>().WithParameter("locale", null).SingleInstance();
            builder.RegisterType<LicenseManager>().As<ILicenseManager>().SingleInstance();
        }

        protected override DependencyObject CreateShell() => Container.Resolve<LighthouseShellWpf.Views.Shell>();

        protected override void InitializeShell()
        {
            ServicePointManager.Expect100Continue = true;
            // SetCompatibleTextRenderingDefault throws if a WinForms window already exists, so
            // these calls must come before any is created.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            base.InitializeShell();
            // The cast assumes the resolved shell is a Window; it is registered as the Shell view
            // type.
            Application.Current.MainWindow = (Window) Shell;
            // Runs after MainWindow is assigned, so the dialog service receives the shell window.
            Container.Resolve<IDialogService>().Show(Application.Current.MainWindow, false);
            BRASATEC.Windows.Application.HelpProvider.HelpFile = "HelpReadme\\LighthouseStudio.chm";
        }

        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();

            // The cast throws if the base catalog is not a ModuleCatalog.
            var moduleCatalog = (ModuleCatalog)ModuleCatalog;
            
            AddModuleToCatalog(typeof(RecentlyUsedModule.ModuleInit), moduleCatalog);
            AddModuleToCatalog(typeof(WordImportModule.ModuleInit), moduleCatalog);
            AddModuleToCatalog(typeof(ZalmeRex.Core.ModuleInit), moduleCatalog);
            AddModuleToCatalog(typeof(ZalmeRex.ZalmeRex), moduleCatalog);
            AddModuleToCatalog(typeof(LayoutModule.ModuleInit), moduleCatalog);
        }

        private void AddModuleToCatalog(Type ModuleType, ModuleCatalog Catalog)
        {
            // Both the name and the type are the assembly-qualified name, so each module type gets
            // a distinct name and Prism can load it by type.
            var module = new ModuleInfo()
            {
                ModuleName = ModuleType.AssemblyQualifiedName,
                ModuleType = ModuleType.AssemblyQualifiedName
            };

            Catalog.AddModule(module);
        }
    }
}
