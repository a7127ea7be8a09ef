/*
 * Adds the layout module's managers, view model and views to an existing Autofac container, then
 * resolves the main view and the tree/verify view and puts them into the "MainRegion" and
 * "MainWorkspace" regions, so registration has to come before those resolves.
 */
namespace LayoutModule
{
    using System.Globalization;
    using Prism.Modularity;
    using Autofac;
    using Prism.Regions;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;
    using LayoutModule.Views;
    using LayoutModule.ViewModels;
    using LighthouseStudio.Core.Classes.PrintStudy;
    using Shared;

    public class ModuleInit : IModule
	{
		private readonly IRegionManager _regionManager;
		private readonly IContainer _container;
		private CultureInfo _cultureInfo = CultureInfo.CreateSpecificCulture("en-US");

		public ModuleInit(IRegionManager regionManager, IContainer container)
		{
			_regionManager = regionManager;
			_container = container;
		}

		public void Initialize()
		{
			var autoFacContainerBuilder = new ContainerBuilder();
			// Views are registered per dependency, so each resolve builds a new view, while the
			// managers, the global singleton and the tree/verify view model are SingleInstance and
			// shared by every resolve.
			autoFacContainerBuilder.RegisterType<MainView>().As<IMainView>();
			autoFacContainerBuilder.RegisterType<EventManager>().As<IEventManager>().SingleInstance();
			autoFacContainerBuilder.RegisterType<QuestionManager>().As<IQuestionManager>().SingleInstance();
			autoFacContainerBuilder.RegisterType<ListManager>().As<IListManager>().SingleInstance();
			autoFacContainerBuilder.RegisterType<PaperAndPencilManager>().As<IPaperAndPencilManager>().SingleInstance();
			autoFacContainerBuilder.RegisterType<GlobalVariablesSingleton>().SingleInstance();
			autoFacContainerBuilder.RegisterType<TreeViewAndStudyVerifyViewModel>().SingleInstance();
			autoFacContainerBuilder.RegisterType<TreeViewAndStudyVerifyView>().As<ITreeViewAndStudyVerifyView>();
			// Update adds these registrations to the container passed to the constructor; the
			// Resolve calls below depend on them.
			autoFacContainerBuilder.Update(_container);

			// force create
			var singleton = _container.Resolve<GlobalVariablesSingleton>();
			var mainLayout = _container.Resolve<IMainView>();
			_regionManager.Regions["MainRegion"].Add(mainLayout);
			
			//Create the tree/verify panes
			var treeVerify = _container.Resolve<ITreeViewAndStudyVerifyView>();
			_regionManager.Regions["MainWorkspace"].Add(treeVerify);
		}

  }
}
