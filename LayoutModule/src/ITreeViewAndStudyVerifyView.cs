namespace LayoutModule
{
    /// <summary>
    /// Interface of the study tree and verify view, under which the module registers and resolves it.
    /// </summary>
    public interface ITreeViewAndStudyVerifyView
    {
    }
}
