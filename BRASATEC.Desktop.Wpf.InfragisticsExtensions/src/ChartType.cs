namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// The kind of chart a series or graph is drawn as.
    /// </summary>
    public enum ChartType
    {
        Pie,
        Bar,
        Column,
        Line,
        Scatter
    }

    /// <summary>
    /// What the values of a chart stand for, which decides how they are labelled: single shares,
    /// cumulative shares, plain numbers, or values on the Y axis.
    /// </summary>
    public enum ChartValueType
    {
        Single,
        Cumulative,
        Numeric,
        Y
    }
}
