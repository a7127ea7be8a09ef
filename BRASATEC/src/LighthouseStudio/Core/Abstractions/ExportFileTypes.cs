using System;

namespace LighthouseStudio.Core.Abstractions
{
    /// <summary>
    /// An enumeration of known file types exported by Lighthouse Studio.
    /// </summary>
    [Flags]
    public enum ExportFileTypes
    {
        /// <summary>
        /// Each member is a distinct bit, so several types combine in one value; Csv | Excel is 9.
        /// </summary>
        None = 0,
        Csv = 1,
        Spss = 1 << 1,
        Tab = 1 << 2,
        Excel = 1 << 3,
        Excel2007 = 1 << 4
    }
}
