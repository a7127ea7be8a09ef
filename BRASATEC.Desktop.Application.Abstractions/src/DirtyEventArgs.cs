/*
 * Carries one dirty flag; Dirty and NotDirty each build a new instance, and nothing else can.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public class DirtyEventArgs
{
    public bool IsDirty { get; }
    private DirtyEventArgs(bool isDirty)
    {
        IsDirty = isDirty;
    }
    public static DirtyEventArgs Dirty => new DirtyEventArgs(true);
    public static DirtyEventArgs NotDirty => new DirtyEventArgs(false);
}
