/*
 * Bit-flag cell border sides plus Outline, combinable with bitwise OR, and marked obsolete.
 */
using System;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[Flags]
[Obsolete]
public enum FarPointCellBorderStyles
{
    None = 0,
    Left = 1,
    Right = 1 << 1,
    Top = 1 << 2,
    Bottom = 1 << 3,
    Outline = 1 << 4
}
