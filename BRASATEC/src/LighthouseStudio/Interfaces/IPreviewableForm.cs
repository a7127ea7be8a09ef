/*
 * A form contract offering a bool verify, a save and a preview display.
 */
namespace BRASATEC.LighthouseStudio.Interfaces;

public interface IPreviewableForm
{
    bool Verify();

    void Save();

    void ShowPreview();
}
