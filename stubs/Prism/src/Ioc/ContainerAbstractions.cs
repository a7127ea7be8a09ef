// Stand-in for Prism (Prism.Ioc container abstractions): written from the calls this code base makes.
// The container itself is handed on to a real one by Prism.Unity / Prism.DryIoc (stubs beside this one).
using System;

namespace Prism.Ioc
{
    /// <summary>Resolves instances from the container.</summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    /// <summary>Registers types and instances in the container.</summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);
    }

    /// <summary>A container that both registers and resolves.</summary>
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        /// <summary>Called once all registrations are made.</summary>
        void FinalizeExtension();
    }

    /// <summary>A container extension that wraps a container of type <typeparamref name="TContainer"/>.</summary>
    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }

    /// <summary>The container of the running application, for code built outside of it (views made by XAML).</summary>
    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; private set; }

        public static void SetContainerExtension(IContainerExtension container)
        {
            Container = container;
        }
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry containerRegistry, TInterface instance)
        {
            return containerRegistry.RegisterInstance(typeof(TInterface), instance);
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.RegisterSingleton(typeof(T), typeof(T));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.Register(typeof(TFrom), typeof(TTo));
        }

        /// <summary>Registers a view under its type name, so navigation by that name creates it.</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
        {
            var viewType = typeof(TView);
            return containerRegistry.Register(typeof(object), viewType, string.IsNullOrWhiteSpace(name) ? viewType.Name : name);
        }
    }
}
