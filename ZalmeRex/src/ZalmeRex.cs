/*
 * Prism module that, when initialized, registers the account view for navigation and places it in
 * the AccountInformationRegion region.
 */
using Autofac;
using Prism.Autofac;
using Prism.Modularity;
using Prism.Regions;
using ZalmeRex.Core;
using ZalmeRex.Views;

namespace ZalmeRex
{
    public class ZalmeRex : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly ContainerBuilder _builder;

        public ZalmeRex(ContainerBuilder builder, IRegionManager regionManager)
        {
            _builder = builder;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // This goes through the Autofac builder, so it has effect only if the container is
            // built after Initialize runs.
            _builder.RegisterTypeForNavigation<SawtoothAccountView>();

            _regionManager.RegisterViewWithRegion("AccountInformationRegion", typeof(SawtoothAccountView));
        }
    }
}
