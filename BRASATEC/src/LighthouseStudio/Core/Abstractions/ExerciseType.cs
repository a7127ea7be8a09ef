using System.ComponentModel;

namespace LighthouseStudio.Core.Abstractions;

/// <summary>
/// Defines the available exercise types.
/// </summary>
public enum ExerciseType
{
    /// <summary>
    /// Values are explicit and not in declaration order, so code must go by value rather than
    /// position; Cva is 1 and Acbc is 5.
    /// </summary>
    [Description ("ACA")] Aca = 2,
    [Description ("ACBC")] Acbc = 5,
    [Description ("CBC")] Cbc = 3,
    [Description ("CVA")] Cva = 1,
    [Description ("MaxDiff")] MaxDiff = 4
}
