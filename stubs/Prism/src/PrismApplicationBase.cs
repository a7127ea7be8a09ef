// Stand-in for Prism (Prism.PrismApplicationBase of Prism.Wpf): written from the calls this code base makes.
// The container comes from CreateContainerExtension, which Prism.Unity / Prism.DryIoc supply.
using System.Windows;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;

namespace Prism
{
    /// <summary>
    /// Application that on start-up builds the container, registers the types, fills the module catalog,
    /// creates the shell, initializes the modules and shows the main window.
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        private IContainerExtension _containerExtension;
        private IModuleCatalog _moduleCatalog;

        public IContainerProvider Container => _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
            OnInitialized();
        }

        /// <summary>
        /// Unlike Prism's own Initialize, this stub configures no region adapter mappings, default
        /// region behaviors or view model locator factory; RegionManager adapts ContentControl and
        /// ItemsControl by itself.
        /// </summary>
        protected virtual void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            ContainerLocator.SetContainerExtension(_containerExtension);
            _moduleCatalog = CreateModuleCatalog();
            RegisterRequiredTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();

            ConfigureModuleCatalog(_moduleCatalog);

            var shell = CreateShell();
            if (shell != null)
            {
                RegionManager.SetRegionManager(shell, _containerExtension.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell(shell);
            }

            InitializeModules();
        }

        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Prism's own version also registers IEventAggregator and the navigation and dialog
        /// services; this stub registers none of them.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(_containerExtension);
            containerRegistry.RegisterInstance<IContainerProvider>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerRegistry>(_containerExtension);
            containerRegistry.RegisterInstance(_moduleCatalog);
            containerRegistry.RegisterSingleton<ILoggerFacade, TraceLogger>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterInstance<IModuleManager>(new ModuleManager(_moduleCatalog, _containerExtension.Resolve,
                _containerExtension, _containerExtension, null));
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected abstract Window CreateShell();

        protected virtual void InitializeShell(Window shell)
        {
            MainWindow = shell;
        }

        protected virtual void InitializeModules()
        {
            _containerExtension.Resolve<IModuleManager>().Run();
        }
    }
}
