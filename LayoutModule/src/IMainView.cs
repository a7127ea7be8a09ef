namespace LayoutModule
{
    /// <summary>
    /// Interface of the layout's main view, under which the module registers and resolves it.
    /// </summary>
    public interface IMainView
    {
    }
}
