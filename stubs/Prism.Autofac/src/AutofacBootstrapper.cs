// Stand-in for Prism.Autofac (Prism.Autofac.AutofacBootstrapper): starts a Prism application on an Autofac
// container, in the order of Prism's bootstrapper: module catalog, container, shell, modules.
using System;
using System.Linq;
using System.Windows;
using Autofac;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Autofac
{
    public abstract class AutofacBootstrapper
    {
        public IContainer Container { get; protected set; }

        protected DependencyObject Shell { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        /// <summary>
        /// Only the catalog, container, shell and module steps run in this stub. Prism's
        /// bootstrapper Run also configures the service locator, region adapter mappings and
        /// default region behaviors, and none of these happen here.
        /// </summary>
        public void Run()
        {
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();

            var builder = CreateContainerBuilder();
            ConfigureContainerBuilder(builder);
            Container = builder.Build();
            var selfRegistration = new ContainerBuilder();
            selfRegistration.RegisterInstance(Container).As<IContainer>();
            selfRegistration.Update(Container);

            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }

            InitializeModules();
        }

        protected virtual ContainerBuilder CreateContainerBuilder()
        {
            return new ContainerBuilder();
        }

        /// <summary>Registers the services Prism itself needs; overrides add the application's own.</summary>
        protected virtual void ConfigureContainerBuilder(ContainerBuilder builder)
        {
            builder.RegisterInstance(builder);
            builder.RegisterInstance(ModuleCatalog).As<IModuleCatalog>();
            builder.RegisterType<TraceLogger>().As<ILoggerFacade>().SingleInstance();
            builder.RegisterType<RegionManager>().As<IRegionManager>().SingleInstance();
            builder.Register(c => new ModuleManager(c.Resolve<IModuleCatalog>(), CreateModule, null, null, c.Resolve<ILoggerFacade>()))
                .As<IModuleManager>().SingleInstance();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            Container.Resolve<IModuleManager>().Run();
        }

        /// <summary>Creates a module through its longest constructor, each argument resolved from the container.</summary>
        private object CreateModule(Type moduleType)
        {
            if (Container.IsRegistered(moduleType))
            {
                return Container.Resolve(moduleType);
            }

            var constructor = moduleType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Container.Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }

    public static class AutofacExtensions
    {
        /// <summary>Registers a view under its type name, so navigation by that name creates it.</summary>
        public static void RegisterTypeForNavigation<T>(this ContainerBuilder builder, string name = null)
        {
            builder.RegisterType<T>().Named<object>(string.IsNullOrWhiteSpace(name) ? typeof(T).Name : name);
        }
    }
}
