using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Both properties are read-only, so callers get names from it but cannot replace either set.
    /// </summary>
    public interface IVariableNameProvider
    {
        /// <summary>
        /// Returns all of the saved variable names--BOTH SEGMENT AND PROGRAM.
        /// </summary>
        IEnumerable<String> MergedVariableNames { get; }

        /// <summary>
        /// Returns all of the saved variable names that are local to the current program under edit.
        /// </summary>
        IEnumerable<String> SegmentVariableNames { get; }
    }
}
