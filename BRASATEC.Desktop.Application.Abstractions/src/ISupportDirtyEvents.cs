/*
 * Contract for a dirty flag with setters and a DirtyChanged notification event.
 */
namespace BRASATEC.Desktop.Application.Abstractions;

public interface ISupportDirtyEvents
{
    event DirtyEventHandler DirtyChanged;

    bool IsDirty { get; }

    void SetDirty();
    void ClearDirty();
}
