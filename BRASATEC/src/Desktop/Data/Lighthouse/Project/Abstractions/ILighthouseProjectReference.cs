/*
 * Exposes a held project and a method that replaces that reference.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

public interface ILighthouseProjectReference
{
    ILighthouseProject LighthouseProject { get; }

    void UpdateProjectReference(ILighthouseProject lighthouseProject);
}
