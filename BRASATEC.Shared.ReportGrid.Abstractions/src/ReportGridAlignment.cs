namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>
    /// Horizontal alignment of a cell. Default leaves the renderer's own alignment.
    /// </summary>
    public enum ReportGridAlignment
    {
        Default = 0,
        Automatic = Default,
        DefaultAlignment = Default,
        Main = Default,
        Left = 1,
        LEFT = Left,
        Center = 2,
        Right = 3,
        RIGHT = Right,
        RightJustify = Right,
    }
}
