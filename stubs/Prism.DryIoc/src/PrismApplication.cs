// Stand-in for Prism.DryIoc (Prism.DryIoc.PrismApplication): DryIoc is not served here, so the application's
// container is the Unity one of Prism.Unity.
using Prism.Ioc;
using Prism.Unity;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected override IContainerExtension CreateContainerExtension()
        {
            return new UnityContainerExtension();
        }
    }
}
