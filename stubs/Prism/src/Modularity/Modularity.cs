// Stand-in for Prism (Prism.Modularity): written from the calls this code base makes.
// The code base holds modules of two Prism generations: older ones with Initialize(), newer ones with
// RegisterTypes(IContainerRegistry) and OnInitialized(IContainerProvider). IModule therefore names no
// member here, and ModuleManager calls whichever of those methods a module has.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Ioc;
using Prism.Logging;

namespace Prism.Modularity
{
    /// <summary>A module of the application, initialized by <see cref="ModuleManager"/>.</summary>
    public interface IModule
    {
    }

    /// <summary>Names a module and its type.</summary>
    public class ModuleInfo
    {
        public ModuleInfo()
        {
        }

        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        /// <summary>Assembly-qualified name of the module type.</summary>
        public string ModuleType { get; set; }

        public bool IsInitialized { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>Holds the modules in the order they were added; module names must be unique.</summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public virtual IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
            {
                throw new InvalidOperationException($"A duplicated module with name {moduleInfo.ModuleName} has been found by the loader.");
            }

            _modules.Add(moduleInfo);
            return this;
        }
    }

    public static class ModuleCatalogExtensions
    {
        public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog, string name) where T : IModule
        {
            return catalog.AddModule(new ModuleInfo(name, typeof(T).AssemblyQualifiedName));
        }
    }

    public interface IModuleManager
    {
        void Run();
    }

    /// <summary>Creates every module of the catalog in order and initializes it.</summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly Func<Type, object> _createModule;
        private readonly IContainerRegistry _containerRegistry;
        private readonly IContainerProvider _containerProvider;
        private readonly ILoggerFacade _logger;

        public ModuleManager(IModuleCatalog moduleCatalog, Func<Type, object> createModule,
            IContainerRegistry containerRegistry, IContainerProvider containerProvider, ILoggerFacade logger)
        {
            _moduleCatalog = moduleCatalog;
            _createModule = createModule;
            _containerRegistry = containerRegistry;
            _containerProvider = containerProvider;
            _logger = logger ?? new TraceLogger();
        }

        public void Run()
        {
            foreach (var moduleInfo in _moduleCatalog.Modules.Where(m => !m.IsInitialized).ToList())
            {
                _logger.Log($"Initializing module {moduleInfo.ModuleName}", Category.Info, Priority.Low);
                var moduleType = Type.GetType(moduleInfo.ModuleType, true);
                var module = (IModule)_createModule(moduleType);
                InitializeModule(module);
                moduleInfo.IsInitialized = true;
            }
        }

        private void InitializeModule(IModule module)
        {
            var type = module.GetType();
            var registerTypes = type.GetMethod("RegisterTypes", new[] { typeof(IContainerRegistry) });
            var onInitialized = type.GetMethod("OnInitialized", new[] { typeof(IContainerProvider) });
            if (registerTypes != null || onInitialized != null)
            {
                Invoke(registerTypes, module, _containerRegistry);
                Invoke(onInitialized, module, _containerProvider);
                return;
            }

            Invoke(type.GetMethod("Initialize", Type.EmptyTypes), module);
        }

        private static void Invoke(MethodInfo method, object target, params object[] arguments)
        {
            if (method == null)
            {
                return;
            }

            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfoThrow(ex.InnerException);
            }
        }

        private static void ExceptionDispatchInfoThrow(Exception exception)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
