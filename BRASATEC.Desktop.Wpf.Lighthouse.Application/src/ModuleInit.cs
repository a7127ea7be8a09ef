/*
 * Registers the module's types with Prism. It then resolves the main view and adds it to the main
 * region, and attaches the account view to the account information region.
 */
namespace BRASATEC.Desktop.Wpf.Lighthouse.Application
{
    using System.Diagnostics.CodeAnalysis;
    using Prism.Ioc;

    /// <summary>
    /// Initializes this module.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ModuleInit : Prism.Modularity.IModule
    {
        /// <inheritdoc />
        public void OnInitialized(Prism.Ioc.IContainerProvider containerProvider)
        {
            var regionManager = containerProvider.Resolve<Prism.Regions.IRegionManager>();
            var mainView = containerProvider.Resolve<IMainView>();
            regionManager.Regions["MainRegion"].Add(mainView);
            regionManager.RegisterViewWithRegion("AccountInformationRegion", typeof(Licensing.SawtoothAccountView));
        }

        /// <inheritdoc />
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IMainView, Views.MainView>();
            // Singleton, so every consumer shares one list, and its constructor loads the saved
            // entries only once.
            containerRegistry.RegisterSingleton<IRecentlyUsedMenu, RecentlyUsedMenu>();
        }
    }
}
