/*
 * Registers the recently-used menu service in the shared Autofac container when Prism initializes
 * the module, so every later resolution of IRecentlyUsedMenu gets the same instance.
 */
using Autofac;
using Prism.Modularity;
using Prism.Regions;

namespace RecentlyUsedModule
{
    public class ModuleInit : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IContainer _container;

        public ModuleInit(IRegionManager regionManager,
            IContainer container)
        {
            _regionManager = regionManager;
            _container = container;
        }

        public void Initialize()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<RecentlyUsedMenu>().As<IRecentlyUsedMenu>().SingleInstance();
            // Update adds the registration to the already-built container passed to the
            // constructor instead of building a new one.
            builder.Update(_container);
        }
    }
}
