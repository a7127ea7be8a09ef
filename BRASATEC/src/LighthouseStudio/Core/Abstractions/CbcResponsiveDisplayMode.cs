/*
 * Three display modes, where zero, the default value, means None.
 */
namespace LighthouseStudio.Core.Abstractions;

public enum CbcResponsiveDisplayMode
{
    None = 0,
    Horizontal = 1,
    Vertical = 2,
}
