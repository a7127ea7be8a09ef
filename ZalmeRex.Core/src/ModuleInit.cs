/*
 * Prism module that takes the Autofac container and, on Initialize, applies an empty builder to
 * it.
 */
using Autofac;
using Prism.Modularity;

namespace ZalmeRex.Core
{
	public class ModuleInit : IModule
	{
		private readonly IContainer _container;

		public ModuleInit(IContainer container)
		{
			_container = container;
		}

		public void Initialize()
		{
			var builder = new ContainerBuilder();
			builder.Update(_container);
		}
	}
}
