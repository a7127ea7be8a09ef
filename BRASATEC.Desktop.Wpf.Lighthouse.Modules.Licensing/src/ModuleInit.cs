/*
 * Prism module that wires up the licensing views. RegisterTypes makes SawtoothAccountView
 * available for navigation. OnInitialized then resolves the region manager and attaches that view
 * to the region named AccountInformationRegion.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.Views;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing
{
    public class ModuleInit : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            var regionManager = containerProvider.Resolve<IRegionManager>();
            regionManager.RegisterViewWithRegion("AccountInformationRegion", typeof(SawtoothAccountView));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<SawtoothAccountView>();
        }
    }
}
