/*
 * A section exposes only a read-only title string.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public interface IPublishingManagerSection
{
    string Title { get; }
}
