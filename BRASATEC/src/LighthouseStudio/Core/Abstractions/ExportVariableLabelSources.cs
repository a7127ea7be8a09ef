using System;

namespace LighthouseStudio.Core.Abstractions
{
    /// <summary>
    /// Defines sources of variable label content that can be exported.
    /// </summary>
    [Flags]
    public enum ExportVariableLabelSources
    {
        /// <summary>
        /// Distinct bits allow combined sources; Header1 | Question is 5, and None means no label.
        /// </summary>
        None = 0,
        Header1 = 1,
        Header2 = 1 << 1,
        Question = 1 << 2,
        Additional = 1 << 3
    }
}
