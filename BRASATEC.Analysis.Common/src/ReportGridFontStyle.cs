namespace BRASATEC.Analysis.Common
{
    /// <summary>
    /// Font style of a report cell in the older report API; the values match the current
    /// <see cref="BRASATEC.Shared.ReportGrid.Abstractions.ReportGridFontStyles"/>.
    /// </summary>
    public enum ReportGridFontStyle
    {
        Regular = 0,
        Plain = Regular,
        Normal = Regular,
        None = Regular,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }
}
