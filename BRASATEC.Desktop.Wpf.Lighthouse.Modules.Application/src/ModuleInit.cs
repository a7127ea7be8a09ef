/*
 * Registers the module's main view and one shared recently-used list with the container. Once the
 * module is initialized, it resolves the main view and places it in the "MainRegion" region.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.Views;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application
{
public class ModuleInit : IModule
{
	public void OnInitialized(IContainerProvider containerProvider)
	{
		var regionManager = containerProvider.Resolve<IRegionManager>();
		var mainView = containerProvider.Resolve<IMainView>();
		regionManager.Regions["MainRegion"].Add(mainView);
	}

	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.Register<IMainView, MainView>();
		// As a singleton, every consumer shares one list, and its settings are read only once.
		containerRegistry.RegisterSingleton<IRecentlyUsedMenu, RecentlyUsedMenu>();
	}
}
}
