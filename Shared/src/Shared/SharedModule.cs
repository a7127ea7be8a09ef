using Autofac;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;

namespace Shared
{
    // event class signifies a study being opened or created "save as"
    public class StudyChangeSaveAs : PubSubEvent<string> { }
    // this event class is to signify a study being version compatible
    public class InitializeVerify : PubSubEvent<IVerifyResultsLog> { }
    // this event class is to signify a path being changed in the workspace
    public class StudyPathChanged : PubSubEvent<string> { }
    // this event class is to signify a study location being saved
    public class UpdateStudy : PubSubEvent { }
    // this event class is to signify studies being closed
    public class CloseStudy : PubSubEvent { }
    // this event class is to signify the application exiting
    public class ApplicationExiting : PubSubEvent { }

    /// <summary>
    /// Initialize is empty, so loading this module registers no types or views. It only keeps the
    /// builder and region manager handed to its constructor.
    /// </summary>
    public class SharedModule : IModule
    {
        private IRegionManager _regionManager;
        private ContainerBuilder _builder;

        public SharedModule(ContainerBuilder builder, IRegionManager regionManager)
        {
            _builder = builder;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
        }
    }
}
