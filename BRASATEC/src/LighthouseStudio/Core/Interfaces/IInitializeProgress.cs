/*
 * Pairs a progress start, with cancel and determinate switches, and its end.
 */
namespace BRASATEC.LighthouseStudio.Core.Interfaces;

public interface IInitializeProgress
{
    ProgressInterfaceResult StartInterfaceProgress(bool enableCancel, bool isDeterminate);

    void EndInterfaceProgress();
}
