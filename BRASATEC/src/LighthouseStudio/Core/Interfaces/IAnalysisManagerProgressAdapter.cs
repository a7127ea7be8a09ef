/*
 * Adds a custom progress start and end to the inherited interface-progress pair.
 */
namespace BRASATEC.LighthouseStudio.Core.Interfaces;

public interface IAnalysisManagerProgressAdapter : IInitializeProgress
{
    ProgressInterfaceResult StartCustomProgress();

    void EndCustomProgress();
}
